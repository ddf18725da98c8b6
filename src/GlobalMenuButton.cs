using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// グローバルメニューのボタン.
/// </summary>
public class GlobalMenuButton : MonoBehaviour
{
	/// <summary>
	/// ボタンを押せるかどうか.
	/// </summary>
	public bool interactable { set { if( m_Button != null ){ m_Button.interactable = value; } } }

	/// <summary>
	/// ボタン.
	/// </summary>
	[SerializeField]
	private Button m_Button = null;

	/// <summary>
	/// タイプ.
	/// </summary>
	[SerializeField]
	private MenuDefs.GlobalMenuType m_Type = MenuDefs.GlobalMenuType.Shop;
	public MenuDefs.GlobalMenuType Type{ get{ return m_Type; } }

	/// <summary>
	/// 通知マーク.
	/// </summary>
	[SerializeField]
	private GameObject m_NoticeMarkObject = null;

	/// <summary>
	/// 開始.
	/// </summary>
	private void Awake()
	{
		// 通知マークはあらかじめ非表示にしておく
		if( m_NoticeMarkObject != null )
		{
			// Starts hidden so the mark only appears once SetNoticeMarkVisible is called from the
			// notification state.
			m_NoticeMarkObject.SetActive( false );
		}
	}

	/// <summary>
	/// 通知マーク更新
	/// </summary>
	public void SetNoticeMarkVisible( bool isVisible )
	{
		if( m_NoticeMarkObject != null )
		{
			// With no notice mark assigned, calls do nothing, so a button without a mark can still
			// take a type in SetGlobalMenuNoticeMark.
			m_NoticeMarkObject.SetActive( isVisible );
		}
	}
}
