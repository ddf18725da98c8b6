using UnityEngine;

/// <summary>
/// 盤上のシンボルコンポーネント.
/// </summary>
public class GridPanelSymbol : MonoBehaviour
{
	/// <summary>
	/// シンボルの種類.
	/// </summary>
	public enum SymbolType
	{
		/// <summary>
		/// Values index m_Model, so the prefab array must follow this order.
		/// </summary>
		Goal = 0,
		MultiGoal,
		RoadClosed,
		AreaClosed
	}

	private GridPanel m_Panel = null;
	[SerializeField] private GameObject[] m_Model = null;
	private SymbolType m_SymbolType = SymbolType.Goal;
	private GridSymbol m_Compo = null;
	private bool m_Suicide = false;

	/// <summary>
	/// パネルデータ.
	/// </summary>
	public GridPanel Panel
	{
		get { return m_Panel; }
	}

	/// <summary>
	/// シンボルタイプの取得.
	/// </summary>
	public SymbolType Type
	{
		get { return m_SymbolType; }
	}

	/// <summary>
	/// Awake this instance.
	/// </summary>
	void Awake()
	{
	}

	/// <summary>
	/// Update this instance.
	/// </summary>
	void Update()
	{
		// 自殺するとき.
		if (m_Suicide)
		{
			// 死んだ.
			if (m_Compo == null || (m_Compo != null && !m_Compo.gotoDead))
			{
				Debug.Log("Dead.");
				Destroy(this.gameObject);
			}
		}
	}

	/// <summary>
	/// グリッドの初期化.
	/// </summary>
	public void InitializeGrid(SymbolType symType, GridPanel panelData, Vector3 offset = default(Vector3))
	{
		GameObject objSym = GameObject.Instantiate(m_Model[(int)symType]);

		m_SymbolType = symType;

		objSym.transform.parent = this.transform;
		objSym.transform.localPosition = offset;
		objSym.transform.localScale = Vector3.one;
		
		// The symbol is pushed 0.4 along z, behind the square sprite at the same position.
		this.transform.localPosition = Vector3.forward * 0.4f;

		// シンボルのスクリプト.
		m_Compo = objSym.GetComponent<GridSymbol>();
		m_Compo.Initialize();

		// シンボルが探索済みなら消しておく.
		if (symType == SymbolType.Goal && App.SingletonMonoBehaviour<BoardItemManager>.Instance != null &&
			App.SingletonMonoBehaviour<BoardItemManager>.Instance.IsHideGoalItem)
		{
			m_Compo.Hide();
		}

		m_Panel = panelData;

		m_Suicide = false;
	}

	/// <summary>
	/// Determines whether this instance is idle.
	/// </summary>
	/// <returns><c>true</c> if this instance is idle; otherwise, <c>false</c>.</returns>
	public bool IsIdle()
	{
		if (m_Compo != null)
		{
			return m_Compo.isIdle;
		}

		// With no symbol component, this never reports idle.
		return false;
	}

	/// <summary>
	/// 自殺させる.
	/// </summary>
	public void Terminate()
	{
		if (m_Compo != null)
		{
			m_Compo.Terminate();
		}
	
		// Destruction happens later in Update, after the symbol has handled Terminate.
		m_Suicide = true;
	}

	/// <summary>
	/// 表示する.
	/// </summary>
	public void Show()
	{
		if (m_Compo != null)
		{
			m_Compo.Show();
		}
	}

	/// <summary>
	/// 非表示.
	/// </summary>
	public void Hide()
	{
		if (m_Compo != null)
		{
			m_Compo.Hide();
		}		
	}
}
