/*
 * Asks the multigoal/nowinformation endpoint whether the goal in a world has been reached, and
 * requests that goal's current schedule entry. Connect stores the world ID and registers the
 * callbacks before calling Post. SetPost adds the access password and serializes the request, and
 * GetReturnData parses the reply into Response.
 */
using System;
using UnityEngine;
using App;


/// <summary>
/// 現在のゴール参加
/// </summary>
public class NWMultiGoalNowInformation : NetWorkBase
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
	/// is_goal is an int flag, not a bool. now_info reuses the TodaySchedule type of
	/// NWMultiGoalTodaySchedule, so a change to that class also changes how this reply is parsed.
	/// </summary>
	public int is_goal { get { return m_Response.IsGoal; } }
	public NWMultiGoalTodaySchedule.TodaySchedule now_info { get { return m_Response.NowInfo; } }


	// ----------------------------------------------- [ 通信を行う為の設定 ]

	/// <summary>
	/// APIの設定をする
	/// </summary>
	protected override void SetRequestAPI()
	{
		this.m_RequestAPI = "multigoal/nowinformation";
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

		/// <summary>
		/// Besides the common fields and the password, only the world ID is sent.
		/// </summary>
		public SendData(int worldId)
		{
			this.world_id = worldId;
		}
	}

	/// <summary>
	/// 通信を開始する
	/// </summary>
	public NWMultiGoalNowInformation Connect(SendData sendData, Action<NetWorkError.ErrorStatus, NetWorkBase> onSuccess = null, Action<NetWorkError.ErrorStatus, string, NetWorkBase> onFailure = null)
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
		// ゴールしているかのフラグ
		public int IsGoal;
		// ゴールの本日情報
		public NWMultiGoalTodaySchedule.TodaySchedule NowInfo;
	}
}
