/*
 * Table cell for one CordeItemData. UpdateContent passes the data to CordeDataDisplay and keeps it
 * in m_ItemData, so the button handlers can forward a click or long press to the callbacks stored
 * on that data. A tap also plays the cursor sound, even when no click callback is set.
 */
using UnityEngine;

using FenreTec;
using MasterData;


/// <summary>
/// UITableViewCell領域の制御を書いたクラス
/// このサイズに表示領域を合わせる
/// UITableViewに表示される
/// </summary>
public class CordeItem : UITableViewCell<CordeItemData>
{
	/// <summary>
	/// ボタン
	/// </summary>
	[SerializeField]
	private MultiButton m_Button;

	/// <summary>
	/// セルに表示するUI
	/// </summary>
	[SerializeField]
	private CordeDataDisplay m_ItemDataDisplay;

	/// <summary>
	/// カラー
	/// </summary>
	[SerializeField]
	private Color m_DefaultColor;

	/// <summary>
	/// 選択時カラー
	/// </summary>
	[SerializeField]
	private Color m_SelectColor;

	/// <summary>
	/// Null until the first non-null UpdateContent; both handlers do nothing while it is null.
	/// </summary>
	protected CordeItemData m_ItemData;

	#region Public Methods

	/// <summary>
	/// Content(CordeConfig)の内容を元に初期化
	/// </summary>
	public override void UpdateContent(CordeItemData data)
	{
		// A null item returns before anything is updated, so the cell keeps its previous data and
		// display.
		if (data == null)
			return;

		base.UpdateContent(data);

		if (data.IsSelectCorde != null)
		{
			data.IsSelectCorde(data.Id);
		}
		

		if (m_ItemDataDisplay != null)
		{
			m_ItemDataDisplay.Setup(data);
		}

		m_ItemData = data;
	}

	#endregion Public Methods
	#region UIEvent

	/// <summary>
	/// ボタンが押されたときの動作
	/// </summary>
	public void OnClickButton()
	{
		if (m_ItemData == null)
			return;

		if (m_ItemData.ClickAction != null)
			m_ItemData.ClickAction(m_ItemData);

		SoundUtil.PlaySystemSE(SoundUtil.SystemSE.Cursor);
	}

	/// <summary>
	/// 長押ししたときの動作
	/// </summary>
	public void OnLongPress()
	{
		if (m_ItemData == null)
			return;

		if (m_ItemData.LongPressAction != null)
			m_ItemData.LongPressAction(m_ItemData);
	}
   	
	#endregion UIEvent
}
