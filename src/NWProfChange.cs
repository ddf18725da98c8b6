using UnityEngine;

/// <summary>
/// Request class for changing the user's current world. The server replies with refreshed user
/// status.
/// </summary>
public class NWProfChange : NetWorkBase {

	/// <summary>
	/// 送信データClass
	/// </summary>
	[System.Serializable]
	public class SendData : SendDataCommon
	{
        /// <summary>
        /// 現在World番号
        /// </summary>
        public  string          current_world_no;
		
		/// <summary>
		/// 送信データ初期化
		/// </summary>
        public SendData(string WorldNo)
		{
            // The world number is sent as a string here, while UserInfo.current_world_no in the
            // reply is an int. Do not change either type without the server agreeing.
            current_world_no = WorldNo;
		}
	}
	
	/// <summary>
	/// ユーザー情報Class
	/// </summary>
	[System.Serializable]
	public class UserInfo
	{
		/// <summary>
		/// モード（不明）
		/// </summary>
		public long			mode;
		
		/// <summary>
		/// レベル
		/// </summary>
		public int			user_level;
		
		/// <summary>
		/// ポイント
		/// </summary>
		public int			exp_point;
		
		/// <summary>
		/// ゲーム内通貨
		/// </summary>
		public int			kitty_coins_num;
		
		/// <summary>
		/// りんご
		/// </summary>
		public int			apples_num;
		
		/// <summary>
		/// ダイヤ
		/// </summary>
		public int			kitty_gems_num;
		
		/// <summary>
		/// 行動回復後
		/// </summary>
		public int			movable_count_remain;
		
		/// <summary>
		/// 行動回数最大
		/// </summary>
		public int			movable_count_max;
		
		/// <summary>
		/// 現在着せ回し
		/// </summary>
		public int			current_coordi_no;
		
        /// <summary>
        /// 現在World番号
        /// </summary>
        public  int         current_world_no;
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
		// This is only valid after a response has been parsed into m_Response.
		get { return m_Response.Status; }
	}
	
    /// <summary>
    /// ユーザー情報Setter
    /// </summary>
    public UserInfo user_info
	{
        // This can be null if the reply has no User_info key. The key name's case must match the
        // field name exactly.
        get { return m_Response.User_info; }
	}
	/// <summary>
	/// APIのURLを登録
	/// </summary>
	protected override void SetRequestAPI()
	{
		// This endpoint is a script path, unlike the slash-style paths used by the other requests.
		m_RequestAPI = "profChange.php";
	}

	/// <summary>
	/// 送信データ整形
	/// </summary>
	protected override void SetPost ()
	{
		m_SendData.password = UserDataManager.Instance.AccessPassword;
		// The password is attached at build time, then the whole SendData is serialized to JSON.
		m_PostData = JsonUtility.ToJson(m_SendData);
	}
	
	/// <summary>
	/// 受信データ整形
	/// </summary>
	protected override void GetReturnData ()
	{
		base.GetReturnData();
        // JsonUtility reads the 64-bit mode value into a long. Any keys missing from the reply
        // stay at zero or null.
        m_Response = JsonUtility.FromJson<Response>(m_JsonText);
	}
	
	/// <summary>
	/// APIと通信
	/// </summary>
	/// <param name="sendData">Send data.</param>
    public NWProfChange Connect(SendData sendData, System.Action<NetWorkError.ErrorStatus, NetWorkBase> onSuccess=null,System.Action<NetWorkError.ErrorStatus, string, NetWorkBase> onFailure=null)
	{
		// Assign this before Post, because SetPost uses m_SendData.
		m_SendData = sendData;
		SetAction(onSuccess, onFailure);
		Post();
		return this;
	}
}
