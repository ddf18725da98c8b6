using UnityEngine;

/// <summary>
/// 行動回復通信クラス
/// </summary>
public class NWRecovery : NetWorkBase {

	/// <summary>
	/// 送信データClass(現在引数なし)
	/// </summary>
	[System.Serializable]
	public class SendData : SendDataCommon
	{
	}
	
	/// <summary>
	/// ユーザー情報Class (受信専用)
	/// </summary>
	[System.Serializable]
	public class UserInfo
	{
		/// <summary>
		/// 残り行動回数
		/// </summary>
		public int		movable_count_remain;

		/// <summary>
		/// 行動最大回数
		/// </summary>
		public int		movable_count_max;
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
		/// ユーザー情報
		/// </summary>
		public UserInfo	User_info;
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
		// This is only meaningful after a response has been parsed.
		get { return m_Response.Status; }
	}

	/// <summary>
	/// ユーザー情報Setter
	/// </summary>
	public UserInfo user_info
	{
		// This holds only the remaining and maximum move counts. Other user fields are not
		// returned by this endpoint.
		get { return m_Response.User_info; }
	}

	/// <summary>
	/// This is the endpoint path for the move-recovery request.
	/// </summary>
	protected override void SetRequestAPI()
	{
		m_RequestAPI = "user/recovery";
	}
	
	/// <summary>
	/// 送信データ整形
	/// </summary>
	protected override void SetPost ()
	{
		m_SendData.password = UserDataManager.Instance.AccessPassword;
		// The body holds only the password, because SendData declares no fields.
		m_PostData = JsonUtility.ToJson(m_SendData);
	}
	
	/// <summary>
	/// 受信データ整形
	/// </summary>
	protected override void GetReturnData ()
	{
		base.GetReturnData();
		// Keys not declared in Response are dropped during parsing.
		m_Response = JsonUtility.FromJson<Response>(m_JsonText);
	}
	
	/// <summary>
	/// APIと通信
	/// </summary>
	/// <param name="sendData">Send data.</param>
	public NWRecovery Connect(SendData sendData, System.Action<NetWorkError.ErrorStatus, NetWorkBase> onSuccess=null,System.Action<NetWorkError.ErrorStatus, string, NetWorkBase> onFailure=null)
	{
		// SetPost writes into m_SendData, so it must be non-null before Post.
		m_SendData = sendData;
		SetAction(onSuccess, onFailure);
		Post();
		return this;
	}
}
