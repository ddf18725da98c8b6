using UnityEngine;

/// <summary>
/// Request class for fetching one page of the gift box. The response includes the page index and
/// the total page count for paging.
/// </summary>
public class NWPresentListGet : NetWorkBase {
	/// <summary>
	/// 送信データClass
	/// </summary>
	[System.Serializable]
	public class SendData : SendDataCommon
	{
		/// <summary>
		/// ページ番号
		/// </summary>
		public int		page;
		
		/// <summary>
		/// 送信データ初期化
		/// </summary>
		/// <param name="pageNum">ページ番号</param>
		public SendData( int pageNum )
		{
			// The page number is passed to the server as it stands. Its base and range are set by
			// the server, not checked here.
			page = pageNum;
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
		/// プレゼントメッセージテキストID
		/// </summary>
		public int	text_id;
		
		/// <summary>
		/// プレゼント種別チェック
		/// </summary>
		public int		present_type;
		
		/// <summary>
		/// アイテム付与数
		/// </summary>
		public int		count;
		
		/// <summary>
		/// 添付ファイル開封期限
		/// </summary>
		public string	limit_date;
		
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
		/// プレゼントリスト
		/// </summary>
		public PresentInfo[]	PresentList;

		/// <summary>
		/// 現在ページ
		/// </summary>
		public int	Page;

		/// <summary>
		/// 全ページ
		/// </summary>
		public int	PageAll;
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
		// This only holds a server value after GetReturnData has parsed a response.
		get { return m_Response.Status; }
	}
	
	/// <summary>
	/// プレゼントリストSetter
	/// </summary>
	public PresentInfo[] present_list
	{
		// This can be null if the response has no PresentList key. Callers should check for null
		// before iterating.
		get { return m_Response.PresentList; }
	}
	
	/// <summary>
	/// 現在ページSetter
	/// </summary>
	public int now_page
	{
		// These page values come from the server as they are. Compare now_page with all_page to
		// decide whether another page exists.
		get { return m_Response.Page; }
	}
	
	/// <summary>
	/// 全ページSetter
	/// </summary>
	public int all_page
	{
		get { return m_Response.PageAll; }
	}
	/// <summary>
	/// APIのURLを登録
	/// </summary>
	protected override void SetRequestAPI()
	{
		m_RequestAPI = "user/present/list";
	}

	/// <summary>
	/// 送信データ整形
	/// </summary>
	protected override void SetPost ()
	{
		// Set the password right before serialization so the body always carries the current
		// access password.
		m_SendData.password = UserDataManager.Instance.AccessPassword;
		m_PostData = JsonUtility.ToJson( m_SendData );
	}
	
	/// <summary>
	/// 受信データ整形
	/// </summary>
	protected override void GetReturnData ()
	{
		base.GetReturnData();
		// Field names in Response must match the JSON keys exactly, including case, or those
		// fields stay at their defaults.
		m_Response	=	JsonUtility.FromJson< Response >(m_JsonText);
	}
	
	/// <summary>
	/// APIと通信
	/// </summary>
	/// <param name="sendData">Send data.</param>
	public NWPresentListGet Connect(SendData sendData, System.Action<NetWorkError.ErrorStatus, NetWorkBase> onSuccess=null,System.Action<NetWorkError.ErrorStatus, string, NetWorkBase> onFailure=null)
	{
		// SetPost reads m_SendData, so it must be assigned before Post.
		m_SendData = sendData;
		SetAction(onSuccess, onFailure);
		Post();
		return this;
	}
}
