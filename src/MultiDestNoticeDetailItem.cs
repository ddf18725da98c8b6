/*
 * Holds one bonus entry and a first-in-list flag, and passes both to the assigned info display
 * whenever the table cell is refreshed. The base cell update runs before the display is set up.
 */
using UnityEngine;
using UnityEngine.UI;

//===================================================================================================================
// クラス名 : MultiDestNoticeDetailItem
// 概  要   : マルチデスティネーション 行き先表示管理
//===================================================================================================================
public class MultiDestNoticeDetailItemData {
	public bool IsFirst = false;
	public NWMultiGoalTodaySchedule.BonusList BonusData = new NWMultiGoalTodaySchedule.BonusList ();

	/// <summary>
	/// The constructor runs after the field initializers, so calling it with no arguments leaves
	/// BonusData null, and callers assign BonusData afterwards.
	/// </summary>
	public MultiDestNoticeDetailItemData(NWMultiGoalTodaySchedule.BonusList bonus = null, bool isFirst = false) {
		BonusData = bonus;
		IsFirst = isFirst;
	}
}

public class MultiDestNoticeDetailItem : UITableViewCell<MultiDestNoticeDetailItemData> {
	[SerializeField]
	private MultiDestNoticeDetailItemInfo m_ItemInfoDisplay = null;

	public override void UpdateContent(MultiDestNoticeDetailItemData itemData) {
		base.UpdateContent (itemData);

		m_ItemInfoDisplay.Setup(itemData, itemData.IsFirst);
	}
}
