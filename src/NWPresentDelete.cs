using UnityEngine;

/// <summary>
/// Request class for deleting one gift-box entry. Connect fills the send data, and the response
/// carries only a status code.
/// </summary>
public class NWPresentDelete : NetWorkBase {
	/// <summary>
	/// 送信データClass(待受クラスのみ定義)
	/// </summary>
	[System.Serializable]
	public class SendData : SendDataCommon
	{
		/// <summary>
		/// 削除対象プレゼントID
		/// </summary>
		public int		id;
		
		/// <summary>
		/// 送信データ初期化
		/// </summary>
		/// <param name="delete_id">削除対象プレゼントID</param>
		public SendData( int delete_id )
		{
			// This field name is the JSON key sent to the server, because JsonUtility serializes
			// public fields by their names.
			id = delete_id;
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
		// This reads m_Response, which GetReturnData assigns, so it only holds a server value
		// after a response has been parsed.
		get { return m_Response.Status; }
	}
	
	/// <summary>
	/// APIのURLを登録(継承先で定義する)
	/// </summary>
	protected override void SetRequestAPI()
	{
		// This is the endpoint path set for this request. Each subclass sets its own path here.
		m_RequestAPI = "user/present/delete";
	}
	
	/// <summary>
	/// 送信データ整形
	/// </summary>
	protected override void SetPost ()
	{
		// The password is filled in when the post body is built rather than at construction. This
		// means callers never set it, and the current UserDataManager value is used.
		m_SendData.password = UserDataManager.Instance.AccessPassword;
		m_PostData = JsonUtility.ToJson(m_SendData);
	}
	
	/// <summary>
	/// 受信データ整形
	/// </summary>
	protected override void GetReturnData ()
	{
		base.GetReturnData();
		// Call the base first so it can process m_JsonText before this parse. JsonUtility leaves
		// missing keys at their defaults, so an absent Status reads as 0.
		m_Response	=	JsonUtility.FromJson< Response >(m_JsonText);
	}
	
	/// <summary>
	/// APIと通信
	/// </summary>
	/// <param name="sendData">Send data.</param>
	public NWPresentDelete Connect(SendData sendData, System.Action<NetWorkError.ErrorStatus, NetWorkBase> onSuccess=null,System.Action<NetWorkError.ErrorStatus, string, NetWorkBase> onFailure=null)
	{
		// Assign the send data before Post, because SetPost dereferences m_SendData when it builds
		// the body.
		m_SendData = sendData;
		SetAction(onSuccess, onFailure);
		Post();
		return this;
	}
}
