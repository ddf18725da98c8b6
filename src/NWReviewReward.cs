/*
 * Asks the "review/reward" endpoint for the reward tied to one review id and exposes the decoded
 * reply. Connect stores the request and callbacks, then calls Post. SetPost adds the access
 * password and turns the request into JSON in m_PostData. GetReturnData parses m_JsonText into
 * m_Response, which the getters read.
 */
using UnityEngine;

public class NWReviewReward : NetWorkBase {

	[System.Serializable]
	public class SendData : SendDataCommon
	{
		public int		review_id;
		
		public SendData( int revId )
		{
			review_id = revId;
		}
	}
	
	[System.Serializable]
	public class ReviewInfo
	{
		/// <summary>
		/// レビューID
		/// </summary>
		public int		review_id;
		
		/// <summary>
		/// レビュー記載済み
		/// </summary>
		public bool		flag;

		/// <summary>
		/// ダイヤもらい済み
		/// </summary>
		public bool		is_get;
	}
	
	[System.Serializable]
	public class Response
	{
		/// <summary>
		/// レスポンスステータス
		/// </summary>
		public int		Status;
		
		public ReviewInfo[]	Result;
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
		get { return m_Response.Status; }
    }
    
    /// <summary>
    /// レビュー情報受信変数
    /// </summary>
    public ReviewInfo[] review_info
    {
        get { return m_Response.Result; }
    }

	/// <summary>
	/// APIのURLを登録(継承先で定義する)
	/// </summary>
	protected override void SetRequestAPI()
	{
		m_RequestAPI = "review/reward";
	}
	
	/// <summary>
	/// 送信データ整形
	/// </summary>
	protected override void SetPost ()
	{
		// The password is filled in when the post is built, not in the SendData constructor, so
		// the current UserDataManager value is sent.
		m_SendData.password = UserDataManager.Instance.AccessPassword;
		m_PostData = JsonUtility.ToJson(m_SendData);
	}
	
	/// <summary>
	/// 受信データ整形
	/// </summary>
	protected override void GetReturnData ()
	{
		base.GetReturnData();
        // JsonUtility matches reply keys to field names exactly, such as "Status" and "Result";
        // any key the reply lacks leaves that field at its default.
        m_Response = JsonUtility.FromJson<Response>(m_JsonText);
	}
	
	/// <summary>
	/// APIと通信
	/// </summary>
	public NWReviewReward Connect(SendData sendData, System.Action<NetWorkError.ErrorStatus, NetWorkBase> onSuccess = null, System.Action<NetWorkError.ErrorStatus, string, NetWorkBase> onFailure = null)
	{
		// The request must be stored before Post, because SetPost reads m_SendData.
		m_SendData = sendData;
		SetAction(onSuccess, onFailure);
		Post();
		// Returning this lets the caller keep the instance and read response_code and review_info
		// once the reply has been parsed.
		return this;
	}
}
