using UnityEngine;

/// <summary>
/// Request class for playing the board roulette on one world and map. The reply gives the hit key
/// and the list of reels.
/// </summary>
public class NWRoulette : NetWorkBase {

	/// <summary>
	/// 送信データClass(待受クラスのみ定義)
	/// </summary>
	[System.Serializable]
	public class SendData : SendDataCommon
	{
		/// <summary>
		/// ワールド番号
		/// </summary>
		public	int		world_id;
		
		/// <summary>
		/// マップ番号
		/// </summary>
		public	int		map_id;

		/// <summary>
		/// 送信データ初期化
		/// </summary>
		/// <param name="worldId">ワールド番号</param>
		/// <param name="mapId">マップ番号</param>
		public SendData( int worldId, int mapId )
		{
			// World and map are sent as plain ints. Whether they are valid is checked on the
			// server.
			world_id = worldId;
			map_id	 = mapId;
		}
	}
	
	/// <summary>
	/// One reel slot, holding a reward type and an amount.
	/// </summary>
	[System.Serializable]
	public class ReelInfo
	{
		/// <summary>
		/// 報酬タイプ
		/// </summary>
		public int		reward_type;

		/// <summary>
		/// 報酬数
		/// </summary>
		public int		reward_num;
	}

	/// <summary>
	/// 受信データClass(待受クラスのみ定義)
	/// </summary>
	[System.Serializable]
	public class Response
	{
		/// <summary>
		/// レスポンスステータス
		/// </summary>
		public int		Status;

		/// <summary>
		/// 当たり報酬
		/// </summary>
		public int		Hit_key;

		/// <summary>
		/// リール情報リスト
		/// </summary>
		public ReelInfo[] Reel_list;
	}
	
	// Send data
	private SendData		m_SendData;
	
	// Response data
	[SerializeField] private Response m_Response;

	/// <summary>
	/// レスポンスステータスSetter
	/// </summary>
	public int response_code
	{
		// This is only valid after the reply has been parsed.
		get { return m_Response.Status; }
	}

	/// <summary>
	/// 当たり報酬Setter
	/// </summary>
	public int hit_key
	{
		// This value comes from the server as it is. How it maps onto reel_info is not decided
		// here.
		get { return m_Response.Hit_key; }
	}

	/// <summary>
	/// リール情報リストSetter
	/// </summary>
	public ReelInfo[] reel_info
	{
		// This can be null if Reel_list is absent from the reply.
		get { return m_Response.Reel_list; }
	}

	/// <summary>
	/// This is the endpoint path for a roulette play.
	/// </summary>
	protected override void SetRequestAPI()
	{
		m_RequestAPI = "boardroulette/play";
	}
	
	/// <summary>
	/// 送信データ整形
	/// </summary>
	protected override void SetPost ()
	{
		m_SendData.password = UserDataManager.Instance.AccessPassword;
		// The body holds world_id, map_id and the password.
		m_PostData = JsonUtility.ToJson(m_SendData);
	}
	
	/// <summary>
	/// 受信データ整形
	/// </summary>
	protected override void GetReturnData ()
	{
		base.GetReturnData();
		// The key case must match exactly: Hit_key and Reel_list.
		m_Response = JsonUtility.FromJson<Response>(m_JsonText);
	}
	
	/// <summary>
	/// APIと通信
	/// </summary>
	/// <param name="sendData">Send data.</param>
	public NWRoulette Connect(SendData sendData, System.Action<NetWorkError.ErrorStatus, NetWorkBase> onSuccess=null,System.Action<NetWorkError.ErrorStatus, string, NetWorkBase> onFailure=null)
	{
		// Store this before Post, because SetPost reads it.
		m_SendData = sendData;
		SetAction(onSuccess, onFailure);
		Post();
		return this;
	}
}
