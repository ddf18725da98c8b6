/*
 * Turns an array of bonus entries into horizontal table rows, one row per entry in array order,
 * then rebuilds and refreshes the table.
 */
using UnityEngine;
using System.Collections.Generic;

//===================================================================================================================
// クラス名 : MultiDestNoticeDetailItemScroll
// 概  要   : マルチデスティネーション 行き先表示スクロール管理
//===================================================================================================================
public class MultiDestNoticeDetailItemScroll : UITableViewHorizontalController<MultiDestNoticeDetailItemData> {
    protected override void Awake() {
        base.Awake ();
    }
		
	public virtual void LoadData(NWMultiGoalTodaySchedule.BonusList[] bonus) {
		m_TableData = new List<MultiDestNoticeDetailItemData> ();
		int iLen = bonus.Length;
		if (bonus.Length > 0) {
			for (int i = 0; i < iLen; i++) {
				MultiDestNoticeDetailItemData data = new MultiDestNoticeDetailItemData ();
				data.BonusData = bonus [i];

				// Only index 0 is flagged first, so three entries get the flags true, false,
				// false.
				if (i == 0) {
					data.IsFirst = true;
				} else {
					data.IsFirst = false;
				}

				m_TableData.Add (data);
			}
		}

		// This also runs for an empty array, which rebuilds the table with zero rows. Contents are
		// initialized before they are updated.
		InitializeContents ();
		UpdateContents ();
	}
}
