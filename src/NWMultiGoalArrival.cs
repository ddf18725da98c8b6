/*
 * Reports reaching a goal map in a world to the multigoal/goal endpoint, and exposes the rank,
 * rewards, support rewards and bonus rate from the reply. Connect stores the world and map IDs and
 * registers the callbacks before calling Post. SetPost adds the access password and serializes the
 * IDs. GetReturnData parses the reply into Response.
 */
using System;
using UnityEngine;
using App;


/// <summary>
/// マルチゴール到着
/// </summary>
public class NWMultiGoalArrival : NetWorkBase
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
	/// These accessors forward the latest parsed reply. Reward and Present share the RewardInfo
	/// type but are separate lists.
	/// </summary>
	public int rank { get { return m_Response.Rank; } }
	public RewardInfo[] reward_list { get { return m_Response.Reward; } }
	public RewardInfo[] present_list { get { return m_Response.Present; } }
	public int bonus { get { return m_Response.Bonus; } }


	// ----------------------------------------------- [ 通信を行う為の設定 ]

	/// <summary>
	/// APIの設定をする
	/// </summary>
	protected override void SetRequestAPI()
	{
		this.m_RequestAPI = "multigoal/goal";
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
		// マップ番号	ゴールした市町村のマップ番号を設定してください
		public int map_id;

		/// <summary>
		/// Per the field comment, mapId is the map number of the town where the goal was reached.
		/// </summary>
		public SendData(int worldId, int mapId)
		{
			this.world_id = worldId;
			this.map_id = mapId;
		}
	}

	/// <summary>
	/// 通信を開始する
	/// </summary>
	public NWMultiGoalArrival Connect(SendData sendData, Action<NetWorkError.ErrorStatus, NetWorkBase> onSuccess = null, Action<NetWorkError.ErrorStatus, string, NetWorkBase> onFailure = null)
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
		// ゴールした順位
		public int Rank;
		// 報酬アイテム情報
		public RewardInfo[] Reward;
		// 応援報酬
		public RewardInfo[] Present;
		// ボーナス率
		public int Bonus;
	}
	/// <summary>
	/// category is an enum, which JsonUtility reads and writes as its integer value, so the
	/// server's number is taken as a GameDefs.RewardItemType value as it is.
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
}
