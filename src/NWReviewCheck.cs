using UnityEngine;

/// <summary>
/// Request class for reading the review state. It sends no parameters and returns one entry per
/// review ID.
/// </summary>
public class NWReviewCheck : NetWorkBase {

    /// <summary>
    /// This class is empty, so the request body is only the inherited password.
    /// </summary>
    [System.Serializable]
    public class SendData : SendDataCommon
    {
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
		
		/// <summary>
		/// This maps to the JSON key Result and can be null if the key is absent.
		/// </summary>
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
        // This returns the parsed array as it stands. Each entry's flag and is_get show whether
        // the review is written and whether its reward was already claimed.
        get { return m_Response.Result; }
    }
    
	/// <summary>
	/// APIのURLを登録(継承先で定義する)
	/// </summary>
	protected override void SetRequestAPI()
	{
		// This is the read-only check endpoint. Claiming goes through review/reward.
		m_RequestAPI = "review/check";
	}
	
	/// <summary>
	/// 送信データ整形
	/// </summary>
	protected override void SetPost ()
	{
		m_SendData.password = UserDataManager.Instance.AccessPassword;
		// The password is set at build time, then serialized.
		m_PostData = JsonUtility.ToJson(m_SendData);
	}
	
	/// <summary>
	/// 受信データ整形
	/// </summary>
	protected override void GetReturnData ()
	{
		base.GetReturnData();
        // Missing keys stay at their defaults: 0, false or null.
        m_Response = JsonUtility.FromJson<Response>(m_JsonText);
	}
	
	/// <summary>
	/// APIと通信
	/// </summary>
	public NWReviewCheck Connect(SendData sendData, System.Action<NetWorkError.ErrorStatus, NetWorkBase> onSuccess = null, System.Action<NetWorkError.ErrorStatus, string, NetWorkBase> onFailure = null)
	{
		// SetPost writes into m_SendData, so it must be stored before Post.
		m_SendData = sendData;
		SetAction(onSuccess, onFailure);
		Post();
		return this;
	}
}
