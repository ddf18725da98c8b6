using UnityEngine;

/// <summary>
/// Request class for opening gifts. Several IDs can be sent in one call, and the opened entries
/// come back in Open.
/// </summary>
public class NWPresentReceive : NetWorkBase {
	/// <summary>
	/// 送信データClass
	/// </summary>
	[System.Serializable]
	public class SendData : SendDataCommon
	{
		/// <summary>
		/// プレゼントID
		/// </summary>
		public int[]		present_ids;
		
		/// <summary>
		/// 送信データ初期化
		/// </summary>
		/// <param name="ids">プレゼントIDリスト</param>
		public SendData( int[] ids )
		{
			// The array is stored by reference, so changing it after construction but before
			// SetPost changes what is sent.
			present_ids = ids;
		}
	}
	
	/// <summary>
	/// プレゼント情報Class
	/// </summary>
	[System.Serializable]
	public class PresentInfo
	{
		/// <summary>
		/// ユーザーID
		/// </summary>
		public int		user_id;
		
		/// <summary>
		/// プレゼントID
		/// </summary>
		public int		present_id;
		
		/// <summary>
		/// 開封チェック
		/// </summary>
		public int		is_open;
		
		/// <summary>
		/// アイテムID
		/// </summary>
		public int		item_id;
		
		/// <summary>
		/// カテゴリID
		/// </summary>
		public int		category;
		
		/// <summary>
		/// プレゼントメッセージ
		/// </summary>
		public string	message;
		
		/// <summary>
		/// プレゼント種別チェック
		/// </summary>
		public int		present_type;
		
		/// <summary>
		/// アイテム付与数
		/// </summary>
		public int		count;
		
		/// <summary>
		/// プレゼント送信時間
		/// </summary>
		public string	send_date;
		
		/// <summary>
		/// アイテム最大持ち数
		/// </summary>
		public int		max;
		
		/// <summary>
		/// アイテム所持数
		/// </summary>
		public int		have;
		
		/// <summary>
		/// プレゼント状態
		/// </summary>
		public int		status;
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
		/// 開封リスト
		/// </summary>
		public PresentInfo[]	Open;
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
		// This holds a server value only once GetReturnData has run.
		get { return m_Response.Status; }
	}
	
	/// <summary>
	/// 開封リストSetter
	/// </summary>
	public PresentInfo[] present_list
	{
		// This maps to the JSON key Open. It can be null if the server omits the key, for example
		// when nothing was opened.
		get { return m_Response.Open; }
	}
	/// <summary>
	/// APIのURLを登録
	/// </summary>
	protected override void SetRequestAPI()
	{
		// The endpoint is named open, while the class is named Receive.
		m_RequestAPI = "user/present/open";
	}

	/// <summary>
	/// 送信データ整形
	/// </summary>
	protected override void SetPost ()
	{
		m_SendData.password = UserDataManager.Instance.AccessPassword;
		// JsonUtility serializes present_ids as a JSON array together with the inherited password
		// field.
		m_PostData = JsonUtility.ToJson(m_SendData);
	}
	
	/// <summary>
	/// 受信データ整形
	/// </summary>
	protected override void GetReturnData ()
	{
		base.GetReturnData();
		// Let the base class handle the raw text first, then map it onto Response.
		m_Response	=	JsonUtility.FromJson< Response >(m_JsonText);
	}
	
	/// <summary>
	/// APIと通信
	/// </summary>
	/// <param name="sendData">Send data.</param>
	public NWPresentReceive Connect(SendData sendData, System.Action<NetWorkError.ErrorStatus, NetWorkBase> onSuccess=null,System.Action<NetWorkError.ErrorStatus, string, NetWorkBase> onFailure=null)
	{
		// Store the send data first, because Post leads to SetPost reading it.
		m_SendData = sendData;
		SetAction(onSuccess, onFailure);
		Post();
		return this;
	}
}
