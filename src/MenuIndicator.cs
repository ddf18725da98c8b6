/*
 * Creates one indicator object per type from m_Prefab in Start and shows at most one of them. Show
 * and Hide set per-type request flags, then ShowSub activates the first requested type in enum
 * order and deactivates the rest. SetDisable hides them all without clearing the requests, so
 * SetEnable brings back the current winner.
 */
using UnityEngine;

public class MenuIndicator : MonoBehaviour {

	public enum Types
	{
		Loading,		// ローディングマーク
		Connect,		// 通信中マーク
		Processing,		// 処理中マーク
		Num,			// 総数
	}

	// プレハブ
	[SerializeField]
	private GameObject[]	m_Prefab		= null;

	// オブジェクト
	protected GameObject[]	m_GameObject	= null;

	// 非表示
	[SerializeField]
	private bool			m_Disable		= false;

	// 表示中
	[SerializeField]
	private bool[]			m_IsDisp		= null;

	// 初期化
	public void Awake() {
		// Runtime arrays sized by Num replace any serialized m_IsDisp values. m_Prefab must hold
		// at least Num entries for Start to read.
		m_GameObject	= new GameObject[(int)Types.Num];
		m_IsDisp		= new bool[(int)Types.Num];

		for ( int i=0; i<m_IsDisp.Length; i++ ) {
			m_IsDisp[i] = false;
		}
		m_Disable = false;
	}

	// Start
	public void Start() {
		for( int i=0; i<(int)Types.Num; i++ ) {
			Create( m_Prefab[i], ref m_GameObject[i] );
		}
	}

	private void Create( GameObject prefab, ref GameObject refGmObj ) {
		if ( prefab != null ) {
		    refGmObj = GameObject.Instantiate( prefab, Vector3.zero, Quaternion.Euler( 0f, 0f, 0f ));
			GameObject.DontDestroyOnLoad(refGmObj.gameObject);
			refGmObj.transform.SetParent(this.transform, false); // このindicatorを親に設定.
			refGmObj.SetActive(false);
		}
	}

	public void SetEnable() {
		m_Disable = false;
		ShowSub();
	}

	public void SetDisable() {
		m_Disable = true;
		ShowSub();
	}

	// リセット
	public void	Reset() {
		for( int i=0; i<(int)Types.Num; i++ ) {
			m_IsDisp[i] = false;
		}
		ShowSub();
	}

	// ぐるぐる表示
	public void	Show( Types type ) {
		int id = (int)type;
		// A type with no prefab ignores Show and Hide and always reports as not shown.
		if ( m_GameObject[id] == null ) {
			return;
		}
		m_IsDisp[id] = true;
		ShowSub();
	}

	// ぐるぐる削除
	public void	Hide( Types type ) {
		int id = (int)type;
		if ( m_GameObject[id] == null ) {
			return;
		}
		m_IsDisp[id] = false;
		ShowSub();
	}

	// 表示しているかどうか
	public bool IsShow( Types type ) {
		int id = (int)type;
		if ( m_GameObject[id] == null ) {
			return false;
		}
		return m_IsDisp[id];
	}


	private void	ShowSub() {
		bool first = true;
		for( int disp=0; disp<(int)Types.Num; disp++ ) {
			if ( m_GameObject[disp] == null ) {
				continue;
			}
			// 表示要求のある最初の一つだけを表示する.
			if ( m_IsDisp[disp] && first && !m_Disable ) {
				// Slots without a prefab are skipped above, so this object exists.
				m_GameObject[disp].SetActive(true);
				first = false;
			}
			else {
				m_GameObject[disp].SetActive(false);
			}
		}
	}
}
