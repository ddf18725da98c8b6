/*
 * Fetches the day's multi-goal schedule for a world from the multigoal/todayschedule endpoint. The
 * reply nests four levels. Each TodaySchedule has a bonus rate, start and end times and goal
 * towns, and each GoalCity has lists of bonuses by rank band. Each BonusList holds the rewards for
 * its band. Connect, SetPost and GetReturnData follow the same store, serialize and parse order as
 * the other requests.
 */
using System;
using UnityEngine;


/// <summary>
/// 本日のスケジュール
/// </summary>
public class NWMultiGoalTodaySchedule : NetWorkBase
{
	// ----------------------------------------------- [ GET / SET ]

	private SendData m_SendData = null;

	/// <summary>
	/// レスポンスパラメータ
	/// </summary>
	[SerializeField] private Response m_Response = null;



	// ----------------------------------------------- [ プロパティ ]

	/// <summary>
	/// レスポンスコード
	/// </summary>
	public int response_code { get { return m_Response.Status; } }

	/// <summary>
	/// 本日の情報
	/// </summary>
	public TodaySchedule[] today_schedule { get { return m_Response.TodaySchedule; } }


	// ----------------------------------------------- [ 通信を行う為の設定 ]

	/// <summary>
	/// APIの設定をする
	/// </summary>
	protected override void SetRequestAPI()
	{
		this.m_RequestAPI = "multigoal/todayschedule";
	}

	/// <summary>
	/// POST送信のデータを設定
	/// </summary>
	protected override void SetPost()
	{
		m_SendData.password = App.SingletonMonoBehaviour<UserDataManager>.Instance.AccessPassword;
		m_PostData = JsonUtility.ToJson( m_SendData );
	}

	/// <summary>
	/// 電文が戻って来た後の共通処理
	/// </summary>
	protected override void GetReturnData()
	{
		base.GetReturnData();
		this.m_Response = JsonUtility.FromJson<Response>(this.m_JsonText);
	}
	// ----------------------------------------------- [ 送信用パラメータ ]

	[Serializable]
	public class SendData : NetWorkBase.SendDataCommon
	{
		// ワールド番号
		public int world_id;

		public SendData(int worldId)
		{
			this.world_id = worldId;
		}
	}

	/// <summary>
	/// 通信を開始する
	/// </summary>
	public NWMultiGoalTodaySchedule Connect(SendData sendData, Action<NetWorkError.ErrorStatus, NetWorkBase> onSuccess = null, Action<NetWorkError.ErrorStatus, string, NetWorkBase> onFailure = null)
	{
		// 送信データを設定
		this.m_SendData = sendData;

		SetAction(onSuccess, onFailure);
		Post();
		return this;
	}

	// ----------------------------------------------- [ 引き渡し専用パラメータ ]

	[Serializable]
	public class Response
	{
		// レスポンスコード
		public int Status;
		// 本日のスケジュール
		public TodaySchedule[] TodaySchedule;
	}
	/// <summary>
	/// NWMultiGoalNowInformation also uses this type for now_info. start_time and end_time stay as
	/// strings and are not parsed here.
	/// </summary>
	[Serializable]
	public class TodaySchedule
	{
		// ボーナス率
		public int bonus;
		// 開始時刻
		public string start_time;
		// 終了時刻
		public string end_time;
		// ゴール市町村情報
		public GoalCity[] goal_city;
	}
	[Serializable]
	public class GoalCity
	{
		// ゴール市町村のID
		public string city_id;
		// ゴールボーナス情報
		public BonusList[] bonus_list;
	}
	/// <summary>
	/// Per the field comments, start_rank and end_rank bound a range of finishing ranks, and reward
	/// lists what that range receives.
	/// </summary>
	[Serializable]
	public class BonusList
	{
		// 開始順位
		public int start_rank;
		// 終了順位
		public int end_rank;
		// 報酬情報
		public Reward[] reward;
	}
	[Serializable]
	public class Reward
	{
		// 報酬アイテムのタイプ
		public int reward_item_type;
		// 報酬アイテムのID
		public int reward_item_id;
		// 報酬アイテムの数
		public int reward_item_num;
		// アイテムを渡すか応援報酬として表示するか
		public bool is_present;

		/// <summary>
		/// is_present is set to false explicitly, which matches the bool default. Per its comment,
		/// it decides whether the reward is handed over or only shown as a support reward.
		/// </summary>
		public Reward()
		{
			this.is_present = false;
		}
	}
}
