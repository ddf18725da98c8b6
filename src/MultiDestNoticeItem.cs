/*
 * Shows one scheduled multi-destination entry as a table cell with up to three goal cities. On
 * refresh the cell copies the schedule's goal cities and the move callback into its own fields. It
 * then works out the open status from the in-game clock and the board state to show or hide a lock
 * overlay, and hands the data to the info display. The three move handlers and the three reward
 * handlers read the copied cities by fixed slots 0, 1 and 2, so they rely on UpdateContent having
 * run first.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Collections.Generic;
using MasterData;

//===================================================================================================================
// クラス名 : MultiDestNoticeItem
// 概  要   : マルチデスティネーション 開催予定表示管理
//===================================================================================================================
public class MultiDestNoticeItemData {
	public System.Action<int> MoveButtonCallBack;
	public NWMultiGoalTodaySchedule.TodaySchedule TodaySchedule = new NWMultiGoalTodaySchedule.TodaySchedule ();
	public bool CanPush = true;

	// @param	callback	移動ボタン押下時に行われるコールバック
	public MultiDestNoticeItemData(NWMultiGoalTodaySchedule.TodaySchedule todaySchedule = null, System.Action<int> callback = null, bool canPush = true) {
		TodaySchedule = todaySchedule;
		CanPush = canPush;
		MoveButtonCallBack = callback;
	}
}

public class MultiDestNoticeItem : UITableViewCell<MultiDestNoticeItemData> {
	[SerializeField]
	private MultiDestNoticeItemInfo m_ItemInfoDisplay = null;
	[SerializeField]
	private Button m_DestMoveButton = null;
	[SerializeField]
	private Button m_RewardButton = null;

	[SerializeField]
	private GameObject m_LockObject = null;

	public enum MultiDestOpenStatus
	{
		READY = 0,
		OPEN,
		END,

	}


	private System.Action m_UpdateCallback = null;
	private System.Action<int> m_MoveButtonCallback = null;
	/// <summary>
	/// Starts as three null slots, so the move handlers do nothing until a schedule with goal
	/// cities is loaded.
	/// </summary>
	private NWMultiGoalTodaySchedule.GoalCity[] m_DestCity = new NWMultiGoalTodaySchedule.GoalCity[3];

	public override void UpdateContent(MultiDestNoticeItemData itemData) {
		base.UpdateContent (itemData);
		// With no schedule the slots are reset to three nulls, and every move handler then does
		// nothing.
		m_DestCity = itemData.TodaySchedule != null ? itemData.TodaySchedule.goal_city : new NWMultiGoalTodaySchedule.GoalCity[3];
		m_MoveButtonCallback = itemData.MoveButtonCallBack;

		// Without a schedule the lock overlay keeps the state it already had. END shows the lock,
		// while OPEN and READY both hide it.
		if (itemData.TodaySchedule != null) {
			MultiDestOpenStatus status = CheckMultiDestStatus (itemData.TodaySchedule);
			if (status == MultiDestOpenStatus.END) {
				if (m_LockObject != null) {
					m_LockObject.SetActive (true);
				}
			} else if (status == MultiDestOpenStatus.OPEN) {
				if (m_LockObject != null) {
					m_LockObject.SetActive (false);
				}
			} else {
				if (m_LockObject != null) {
					m_LockObject.SetActive (false);
				}
			}
		}

		m_ItemInfoDisplay.Setup(itemData);
	}

	/// <summary>
	/// 報酬詳細ボタン押下時の処理
	/// </summary>
	private System.Collections.IEnumerator OpenDetailWindow (int selNo) {
		Debug.Log ("SelNo: " + selNo.ToString ());
		MultiDestNoticeDetailWindow.OpenParameter customParam = new MultiDestNoticeDetailWindow.OpenParameter ();
		customParam.BonusList = m_DestCity [selNo].bonus_list;
		customParam.CityId = m_DestCity [selNo].city_id;

		DialogParameter.OpenParameter openParam = new DialogParameter.OpenParameter (
			string.Empty,
			string.Empty,
			null,
			customParam,
			TextAnchor.UpperCenter);

		App.SingletonMonoBehaviour<MenuDialogManager>.Instance.OpenDialog (MenuDialogId.MultiDestNoticeDetail, null, openParam, true);
		yield break;
	}

	/// <summary>
	/// 開催ステータスチェック
	/// </summary>
	private MultiDestOpenStatus CheckMultiDestStatus(NWMultiGoalTodaySchedule.TodaySchedule todaySchedule) {
		// Returns READY whenever the times can't be used, meaning either string fails to parse or
		// any of start, end or now equals the default DateTime.
		MultiDestOpenStatus status = MultiDestOpenStatus.READY;
		// 開催時間の確認
		DateTime start, end;
		DateTime now = App.SingletonMonoBehaviour<InGameDateTime>.Instance.now;
		Debug.Log ("Start: " + todaySchedule.start_time + " End: " + todaySchedule.end_time + " Now: " + now.ToString ());
		// The schedule's start_time and end_time are appended to the in-game current date, so a
		// window of 10:00 to 12:00 is compared against today's 10:00 and 12:00.
		string startStr = now.ToString ("yyyy/MM/dd ") + todaySchedule.start_time;
		string endStr = now.ToString ("yyyy/MM/dd ") + todaySchedule.end_time;
		Debug.Log ("Start: " + startStr + " End: " + endStr + " Now: " + now.ToString ());
		if (!DateTime.TryParse (startStr, out start) || !DateTime.TryParse (endStr, out end)) {
			return status;
		}
		Debug.Log ("Start: " + start.ToString () + " End: " + end.ToString () + " Now: " + now.ToString ());
		DateTime DefDateTime;
		DefDateTime = new DateTime ();
		if (start.CompareTo (DefDateTime) == 0 || end.CompareTo (DefDateTime) == 0 || now.CompareTo (DefDateTime) == 0) {
			return status;
		}

		// For a 10:00 to 12:00 window, now 09:00 gives READY, and now 12:00 or later gives END
		// because end is exclusive. Now 11:00 gives OPEN, unless the board is not in a scheduled
		// goal and already reports a correct goal city, in which case it gives END.
		int startJudge = DateTime.Compare (now, start);
		// 開始前
		if (startJudge < 0) {
			status = MultiDestOpenStatus.READY;
		// 開始後
		} else if (startJudge >= 0) {
			int endJudge = DateTime.Compare (now, end);
			// 終了前
			if (endJudge < 0) {
				// ゴール中でない ゴール時刻内
				if (!App.SingletonMonoBehaviour<UserDataManager>.Instance.Board.IsNowScheduleGoalIn ()) {
					// ゴール後ゴールに到着しているかチェック
					if (App.SingletonMonoBehaviour<UserDataManager>.Instance.Board.IsGoalCityCorrect(todaySchedule.goal_city)) {
						status = MultiDestOpenStatus.END;
					} else { // ゴールが出現していない
						status = MultiDestOpenStatus.OPEN;
					}
				// ゴール中
				} else {
					status = MultiDestOpenStatus.OPEN;
				}
			} else {
				// 終了後
				status = MultiDestOpenStatus.END;
			}
		}

		Debug.Log ("Open check return: " + status.ToString ());
		return status;
	}

	/// <summary>
	/// 一番上の (#^ω^)移動ボタン  非同期処理はしないので直接
	/// </summary>
	public void OnUpperMoveButtonClick() {
		if (m_MoveButtonCallback != null && m_DestCity [0] != null) {
			int tmpID = 0;
			// TryParse leaves tmpID at 0 when city_id is not a number, so an unparsable id and an
			// id of 0 both skip the callback.
			int.TryParse (m_DestCity [0].city_id, out tmpID);
			if (tmpID != 0) {
				m_MoveButtonCallback.Invoke (tmpID);
			}
		}
	}

	/// <summary>
	/// 中間の (^ω^)移動ボタン  非同期処理はしないので直接
	/// </summary>
	public void OnMiddleMoveButtonClick() {
		if (m_MoveButtonCallback != null && m_DestCity [1] != null) {
			int tmpID = 0;
			int.TryParse (m_DestCity [1].city_id, out tmpID);
			if (tmpID != 0) {
				m_MoveButtonCallback.Invoke (tmpID);
			}
		}
	}

	/// <summary>
	/// 一番下の(°ω°)移動ボタン  非同期処理はしないので直接
	/// </summary>
	public void OnBottomMoveButtonClick() {
		if (m_MoveButtonCallback != null && m_DestCity [2] != null) {
			int tmpID = 0;
			int.TryParse (m_DestCity [2].city_id, out tmpID);
			if (tmpID != 0) {
				m_MoveButtonCallback.Invoke (tmpID);
			}
		}
	}

	/// <summary>
	/// 一番上の報酬ボタン  非同期処理はしないので直接
	/// </summary>
	public void OnUpperRewardButtonClick() {
		// Slot 0 belongs to the top reward button, and the middle and bottom buttons use slots 1
		// and 2.
		this.StartCoroutine (OpenDetailWindow(0));
	}

	/// <summary>
	/// 中間の報酬ボタン  非同期処理はしないので直接
	/// </summary>
	public void OnMiddleRewardButtonClick() {
		this.StartCoroutine (OpenDetailWindow(1));
	}

	/// <summary>
	/// 一番下の報酬ボタン  非同期処理はしないので直接
	/// </summary>
	public void OnBottomRewardButtonClick() {
		this.StartCoroutine (OpenDetailWindow(2));
	}
}
