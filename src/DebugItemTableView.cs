using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// デバッグセル用データ.
/// </summary>
public class DebugItemData 
{
	/// <summary>
	/// デバッグセルに表示する文字列.
	/// </summary>
	public string			m_Name;
	/// <summary>
	/// ボタン押したときに呼び出すアクション.
	/// </summary>
	public UnityEngine.Events.UnityAction	m_Callback = null;
}

/// <summary>
/// デバッグ用テーブル.
/// アイテムのスクロール機能
/// </summary>
public class DebugItemTableView : UITableViewCell<DebugItemData> {
	/// <summary>
	/// Both references are set in the inspector; UpdateContent dereferences them with no null
	/// check.
	/// </summary>
	[SerializeField]	
	private Button		m_Button;
	[SerializeField]	
	private Text		m_Text;
	/// <summary>
	/// 表示更新.
	/// 
	/// </summary>
	/// <param name="itemData">Item data.</param>
	public override void	UpdateContent (DebugItemData itemData)
	{
		// 文字列更新
		m_Text.text	= itemData.m_Name;
		// ボタン更新
		m_Button.onClick.RemoveAllListeners();
		if (itemData.m_Callback != null)
		{
			// Listeners from earlier rows are removed above, so only this row's callback fires.
			m_Button.onClick.AddListener(itemData.m_Callback);
		}
	}
}
