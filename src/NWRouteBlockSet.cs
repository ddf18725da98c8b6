using UnityEngine;

/// <summary>
/// Request class for setting a route block on one world and map. The reply holds only a status.
/// </summary>
public class NWRouteBlockSet : NetWorkBase {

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
			// These are sent as they are. The server decides whether they are valid.
			world_id = worldId;
			map_id	 = mapId;
		}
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
		// This holds a server value only after GetReturnData.
		get { return m_Response.Status; }
	}

	/// <summary>
	/// This is the endpoint path for setting a blocked route.
	/// </summary>
	protected override void SetRequestAPI()
	{
		m_RequestAPI = "board/blockway/set";
	}
	
	/// <summary>
	/// 送信データ整形
	/// </summary>
	protected override void SetPost ()
	{
		m_SendData.password = UserDataManager.Instance.AccessPassword;
		// The password is attached just before serialization.
		m_PostData = JsonUtility.ToJson(m_SendData);
	}
	
	/// <summary>
	/// 受信データ整形
	/// </summary>
	protected override void GetReturnData ()
	{
		base.GetReturnData();
		// Only Status is mapped from the reply.
		m_Response = JsonUtility.FromJson<Response>(m_JsonText);
	}
	
	/// <summary>
	/// APIと通信
	/// </summary>
	/// <param name="sendData">Send data.</param>
	public NWRouteBlockSet Connect(SendData sendData, System.Action<NetWorkError.ErrorStatus, NetWorkBase> onSuccess=null,System.Action<NetWorkError.ErrorStatus, string, NetWorkBase> onFailure=null)
	{
		// Assign this before Post, because SetPost dereferences it.
		m_SendData = sendData;
		SetAction(onSuccess, onFailure);
		Post();
		return this;
	}
}
