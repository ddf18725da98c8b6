using System;
using UnityEngine;
using App;


/// <summary>
/// ミッション報酬
/// </summary>
public class NWMissionReward : NetWorkBase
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
	/// ユーザープロフィール
	/// </summary>
	public UserProfile user_profile { get { return m_Response.UserProfile; } }

	/// <summary>
	/// ご褒美報酬
	/// </summary>
	public RewardInfo[] reward_list { get { return m_Response.Reward; } }

	/// <summary>
	/// 応援報酬
	/// </summary>
	public RewardInfo[] present_list { get { return m_Response.Present; } }

	/// <summary>
	/// エリア開放情報
	/// </summary>
	public AreaOpenInfo[] area_open { get { return m_Response.AreaOpen; } }

	/// <summary>
	/// 新しい市街地
	/// </summary>
	public int[] new_dist { get { return m_Response.NewGoalCity; } }

	/// <summary>
	/// どこかのワールドへの移動フラグ
	/// </summary>
	public int world_change { get { return m_Response.WorldChange; } }


	// ----------------------------------------------- [ 通信を行う為の設定 ]

	/// <summary>
	/// APIの設定をする
	/// </summary>
	protected override void SetRequestAPI()
	{
		// Claims the reward of one mission; the reply may also carry area and world changes.
		this.m_RequestAPI = "mission/reward";
	}

	/// <summary>
	/// POST送信のデータを設定
	/// </summary>
	protected override void SetPost()
	{
		// m_SendData must be set by Connect before this runs.
		m_SendData.password = App.SingletonMonoBehaviour<UserDataManager>.Instance.AccessPassword;
		// Only mission_id and the common fields are sent.
		m_PostData = JsonUtility.ToJson( m_SendData );
	}

	/// <summary>
	/// 電文が戻って来た後の共通処理
	/// </summary>
	protected override void GetReturnData()
	{
		base.GetReturnData();
		// Reward arrays missing from the JSON stay null, so check them before use.
		this.m_Response = JsonUtility.FromJson<Response>(this.m_JsonText);
	}
	// ----------------------------------------------- [ 送信用パラメータ ]

	[Serializable]
	public class SendData : NetWorkBase.SendDataCommon
	{
		// 受け取りに行くミッションID
		public int mission_id;

		/// <summary>
		/// One mission is claimed per request.
		/// </summary>
		public SendData(int missionId)
		{
			this.mission_id = missionId;
		}
	}

	/// <summary>
	/// 通信を開始する
	/// </summary>
	public NWMissionReward Connect(SendData sendData, Action<NetWorkError.ErrorStatus, NetWorkBase> onSuccess = null, Action<NetWorkError.ErrorStatus, string, NetWorkBase> onFailure = null)
	{
		// 送信データを設定
		this.m_SendData = sendData;

		// Handlers first, then the send.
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
		// ユーザープロフィール
		public UserProfile UserProfile;
		// ご褒美報酬
		public RewardInfo[] Reward;
		// 応援報酬
		public RewardInfo[] Present;
		// エリア開放情報
		public AreaOpenInfo[] AreaOpen;
		// 新しい市街地
		public int[] NewGoalCity;
		// どこかのワールドへの移動フラグ
		public int WorldChange;
	}
	/// <summary>
	/// Only exp_point is read; other profile keys in the reply are ignored.
	/// </summary>
	[Serializable]
	public class UserProfile
	{
		// エクスペリエンスポイント
		public int exp_point;
	}
	/// <summary>
	/// category is parsed from its integer value into the enum; a value with no named member still
	/// parses.
	/// </summary>
	[Serializable]
	public class RewardInfo
	{
		// 報酬アイテム種類
		public GameDefs.RewardItemType category;
		// 報酬アイテムID
		public int item_id;
		// 報酬アイテム個数
		public int count;
	}
	/// <summary>
	/// All three fields are raw ints from the server.
	/// </summary>
	[Serializable]
	public class AreaOpenInfo
	{
		// 報酬種類
		public int reward_type;
		// 報酬ID
		public int reward_id;
		// 報酬値
		public int reward_value;
	}
}
