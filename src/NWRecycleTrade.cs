using UnityEngine;

/// <summary>
/// リサイクル交換通信クラス
/// </summary>
public class NWRecycleTrade : NetWorkBase {

	/// <summary>
	/// 送信データClass
	/// </summary>
	[System.Serializable]
	public class SendData : SendDataCommon
	{
		/// <summary>
		/// This is the recycle_id from an ItemInfo in the lineup reply, not its lineup_column_id.
		/// </summary>
		public int	recycle_id;

		public SendData( int id )
		{
			recycle_id = id;
		}
	}
	
	/// <summary>
	/// ユーザー情報Class (受信専用)
	/// </summary>
	[System.Serializable]
	public class UserInfo
	{
		/// <summary>
		/// ダイヤ
		/// </summary>
		public int		kitty_gems_num;

		/// <summary>
		/// ゲーム内通貨
		/// </summary>
		public int		kitty_coins_num;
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
    /// レスポンスデータ
    /// </summary>
    public Response response
	{
        // This gives access to the full reply. It is null until a response has been parsed.
        get { return m_Response; }
    }
    
	/// <summary>
	/// レスポンスステータスSetter
	/// </summary>
	public int response_code
	{
		get { return m_Response.Status; }
    }

	/// <summary>
	/// レスポンスユーザ情報
	/// </summary>
	public UserInfo user_info
	{
		// This holds only the gem and coin balances after the trade.
		get { return m_Response.User_info; }
	}

	/// <summary>
	/// This is the trade endpoint that pairs with recycle/lineup.
	/// </summary>
	protected override void SetRequestAPI()
	{
		m_RequestAPI = "recycle/trade";
	}
	
	/// <summary>
	/// 送信データ整形
	/// </summary>
	protected override void SetPost ()
	{
		m_SendData.password = UserDataManager.Instance.AccessPassword;
		// The body holds recycle_id plus the current password.
		m_PostData = JsonUtility.ToJson(m_SendData);
	}
	
	/// <summary>
	/// 受信データ整形
	/// </summary>
	protected override void GetReturnData ()
	{
		base.GetReturnData();
		// JsonUtility maps the reply onto Response by exact field names.
		m_Response = JsonUtility.FromJson<Response>(m_JsonText);
	}
	
	/// <summary>
	/// APIと通信
	/// </summary>
	/// <param name="sendData">Send data.</param>
	public NWRecycleTrade Connect(SendData sendData, System.Action<NetWorkError.ErrorStatus, NetWorkBase> onSuccess=null,System.Action<NetWorkError.ErrorStatus, string, NetWorkBase> onFailure=null)
	{
		// Assign this before Post, because SetPost dereferences it.
		m_SendData = sendData;
		SetAction(onSuccess, onFailure);
		Post();
		return this;
	}
}
