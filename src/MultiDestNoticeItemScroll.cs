/*
 * Builds one horizontal table row per scheduled entry, with every row sharing the same move-button
 * callback, then rebuilds and refreshes the table.
 */
using UnityEngine;
using System.Collections.Generic;

//===================================================================================================================
// クラス名 : MultiDestNoticeItemScroll
// 概  要   : マルチデスティネーション 開催予定表示スクロール管理
//===================================================================================================================
public class MultiDestNoticeItemScroll : UITableViewHorizontalController<MultiDestNoticeItemData> {
    protected override void Awake() {
        base.Awake ();
    }
		
	public virtual void LoadData(NWMultiGoalTodaySchedule.TodaySchedule[] todaySchedule, System.Action<int> moveButtonCallback) {
		m_TableData = new List<MultiDestNoticeItemData> ();
		// A null array is handled like an empty one, so the table is still rebuilt, with no rows.
		// CanPush stays at its default of true for every row.
		if (todaySchedule != null) {
			int iLen = todaySchedule.Length;
			if (todaySchedule.Length > 0) {
				for (int i = 0; i < iLen; i++) {
					MultiDestNoticeItemData data = new MultiDestNoticeItemData ();
					data.TodaySchedule = todaySchedule [i];
					data.MoveButtonCallBack = moveButtonCallback;

					m_TableData.Add (data);
				}
			}
		}

		InitializeContents ();
		UpdateContents ();
	}
}
