/*
 * Keeps one pre-built object per loading effect type, each created hidden under this component in
 * Start from the prefab slot with the same index and kept across scene loads. Awake must run first
 * so the array exists. Callers choose a type with Entry, Show activates only that object, and Hide
 * deactivates them all and clears the choice.
 */
using UnityEngine;

/// <summary>
/// Loading擬似演出管理
/// </summary>
public class MenuLoadingAnimation : MonoBehaviour
{
	//=========================================================================
	// 定数・列挙型定義

	/// <summary>
	/// Loading擬似演出タイプ
	/// </summary>
	public enum Types
	{
		MapChange = 0,

		/// <summary>
		/// Num sizes the object array and also serves as the "nothing selected" value of
		/// m_ActiveType.
		/// </summary>
		Num,
	}
	//=========================================================================
	// メンバ変数

	/// <summary>
	/// プレハブ
	/// </summary>
	[SerializeField]
	private GameObject[] m_Prefab = null;


	/// <summary>
	/// 演出生成オブジェクト
	/// </summary>
	protected GameObject[] m_AnimationObjects = null;

	/// <summary>
	/// 登録演出種別
	/// </summary>
	private Types m_ActiveType = Types.Num;



	//=========================================================================
	// パブリック定義

	/// <summary>
	/// Awake時処理
	/// </summary>
	public void Awake()
	{
		m_AnimationObjects = new GameObject[(int)Types.Num];
		m_ActiveType = Types.Num;
	}

	/// <summary>
	/// 初期化
	/// </summary>
	public void Start()
	{
		for (int i = 0; i < (int)Types.Num; ++i)
		{
			// m_Prefab is indexed by type value, so it needs at least Num entries in enum order. A
			// null slot leaves that type's object null, and Show then skips it.
			this.Create(m_Prefab[i], ref m_AnimationObjects[i]);
		}
	}

	/// <summary>
	/// 生成
	/// </summary>
	private void Create(GameObject prefab, ref GameObject refGmObj)
	{
		if (prefab != null)
		{
			refGmObj = GameObject.Instantiate(prefab, Vector3.zero, Quaternion.Euler(0.0f, 0.0f, 0.0f));
			// Called while the object is still a root, before it is parented under this transform
			// without keeping world position.
			DontDestroyOnLoad(refGmObj.gameObject);
			refGmObj.transform.SetParent(this.transform, false);
			refGmObj.SetActive(false);
		}
	}

	/// <summary>
	/// 演出処理登録
	/// </summary>
	public void Entry(Types type)
	{
		m_ActiveType = type;
	}

	/// <summary>
	/// 表示
	/// </summary>
	public void Show()
	{
		if (m_AnimationObjects == null)
		{
			return;
		}

		// Num means Entry was never called or Hide has already run.
		if (m_ActiveType == Types.Num)
		{
			return;
		}

		if (m_AnimationObjects[(int)m_ActiveType] != null)
		{
			m_AnimationObjects[(int)m_ActiveType].SetActive(true);
		}
	}

	/// <summary>
	/// 非表示
	/// </summary>
	public void Hide()
	{
		if (m_AnimationObjects == null)
		{
			return;
		}

		for (int i = 0; i < m_AnimationObjects.Length; ++i)
		{
			if (m_AnimationObjects[i] != null)
			{
				m_AnimationObjects[i].SetActive(false);
			}
		}

		// Because the choice is reset here, every Show needs a fresh Entry.
		m_ActiveType = Types.Num;
	}
}
