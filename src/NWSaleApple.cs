using UnityEngine;

/// <summary>
/// リンゴを売る/アイテム画面より
/// </summary>
public class NWSaleApple : NetWorkBase {

	/// <summary>
	/// 送信データClass
	/// </summary>
	[System.Serializable]
	public class SendData : SendDataCommon
	{
		/// <summary>
        /// 売却数
        /// </summary>
        public int	count;
		
		/// <summary>
		/// 送信データ初期化
		/// </summary>
		/// <param name="num">売却数</param>
		public SendData( int num )
		{
		    // The count is sent unchecked. Zero, negative or excessive amounts are left to the
		    // server to reject.
		    count = num;
		}
	}
	
	/// <summary>
	/// ユーザー情報Class (受信専用)
	/// </summary>
	[System.Serializable]
	public class UserInfo
	{
		/// <summary>
		/// りんご
		/// </summary>
        public int		apples_num;
		
		/// <summary>
		/// ゲーム内通貨
		/// </summary>
        public int		kitty_coins_num;
	}

	/// <summary>
	/// 受信データClass
	/// </summary>
	[System.Serializable]
	public class Response
	{
		/// <summary>
		/// レスポンスステータス
		/// </summary>
        public int		Status;
        
		/// <summary>
		/// ユーザー情報Class (受信専用)
		/// </summary>
        public UserInfo User_info;

		/// <summary>
        /// 価格
        /// </summary>
        public int Price;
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
		// This is only valid after a response has been parsed.
		get { return m_Response.Status; }
	}
	
	/// <summary>
	/// ユーザー情報Setter
	/// </summary>
	public UserInfo user_info
	{
		// This holds the apple and coin totals after the sale, not the amounts that changed.
		get { return m_Response.User_info; }
	}
	
	/// <summary>
	/// 価格Setter
	/// </summary>
	public int price
	{
        // Price is read from the server's reply and is not computed on the client. It stays 0 if
        // the key is missing.
        get { return m_Response.Price; }
	}

	/// <summary>
	/// APIのURLを登録
	/// </summary>
	protected override void SetRequestAPI()
	{
		// This is the endpoint path for selling apples.
		m_RequestAPI = "sale/apple";
	}

	/// <summary>
	/// 送信データ整形
	/// </summary>
	protected override void SetPost ()
	{
		m_SendData.password = UserDataManager.Instance.AccessPassword;
		// The body holds count and the current password.
		m_PostData = JsonUtility.ToJson( m_SendData );
	}
	
	/// <summary>
	/// 受信データ整形
	/// </summary>
	protected override void GetReturnData ()
	{
		base.GetReturnData();
		// The base class runs first, then the reply is mapped onto Response by field name.
		m_Response	=	JsonUtility.FromJson< Response >(m_JsonText);
	}
	
	/// <summary>
	/// APIと通信
	/// </summary>
	/// <param name="sendData">Send data.</param>
	public NWSaleApple Connect(SendData sendData, System.Action<NetWorkError.ErrorStatus, NetWorkBase> onSuccess=null,System.Action<NetWorkError.ErrorStatus, string, NetWorkBase> onFailure=null)
	{
		// SetPost reads m_SendData, so it must be set before Post.
		m_SendData = sendData;
		SetAction(onSuccess, onFailure);
		Post();
		return this;
	}
}
