/*
 * Posts the friend's user id to "friend/wish/request" and exposes the status, button state and
 * remaining-send count from the reply. Connect stores the SendData, registers the callbacks and
 * starts the post. SetPost needs that stored SendData to add the access password and build the
 * JSON body. GetReturnData parses m_JsonText into m_Response after the base handling.
 */
using System;

/// <summary>
/// なでなで申請
/// </summary>
public class NWFriendWishRequest : NetWorkBase
{
	#region サーバ通信用パラメータ
	/// <summary>
	/// 送信データ
	/// </summary>
	[Serializable]
	public class SendData : SendDataCommon
	{
		public string friend_user_id = null;
	
		public SendData(string strUserID)
		{
			friend_user_id = strUserID;
		}
	}
	
	/// <summary>
	/// 受信データ
	/// </summary>
	[Serializable]
	public class Response
	{
		public int	Status;
		public int	ButtonStatus;
		/// <summary>
		/// Exposed as rest_send. The accept and dice classes also parse RestSend, but only this
		/// class makes it readable.
		/// </summary>
		public int	RestSend;
	}
	#endregion
	
	private SendData m_SendData;

	[UnityEngine.SerializeField]
	private Response	m_Response;
	
// エクスポート用パブリックプロパティ
//======================================================
	public int response_code
	{
		get
		{
			return m_Response.Status;
		}
	}
	
	public int button_status
	{
		get
		{
			return m_Response.ButtonStatus;
		}
	}
	
	public int rest_send
	{
		get
		{
			return m_Response.RestSend;
		}
	}
	
	protected override void SetRequestAPI()
	{
		m_RequestAPI = "friend/wish/request";
	}
	
	protected override void SetPost()
	{
		m_SendData.password		= App.SingletonMonoBehaviour<UserDataManager>.Instance.AccessPassword;

		m_PostData = UnityEngine.JsonUtility.ToJson(m_SendData);
	}
	
	protected override void GetReturnData()
	{
		//--------------------
		// 共通部分
		//--------------------
		base.GetReturnData();
		
		m_Response			= UnityEngine.JsonUtility.FromJson<Response>(m_JsonText);
	}

	public NWFriendWishRequest Connect(SendData sendData, Action<NetWorkError.ErrorStatus, NetWorkBase> onSuccess = null, Action<NetWorkError.ErrorStatus, string, NetWorkBase> onFailure = null)
	{
		m_SendData = sendData;

		SetAction(onSuccess, onFailure);

		Post();
		return this;
	}
}
