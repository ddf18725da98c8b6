/*
 * Posts the friend's user id to "friend/wish/get/dice" and exposes the status, the button state
 * and the caller's movement counts from the reply. Connect must run first: it stores the SendData
 * that SetPost later reads, adds the callbacks and starts the post. SetPost fills in the access
 * password and serializes with JsonUtility. GetReturnData calls the base handling before parsing
 * m_JsonText into m_Response. RestSend is parsed but not exposed.
 */
using System;

/// <summary>
/// サイコロ取得
/// </summary>
public class NWFriendWishDiceGet : NetWorkBase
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
		public int 		Status;
		public int		RestSend;
		public int		ButtonStatus;
		/// <summary>
		/// The key is "User_info" with exactly that casing; JsonUtility will not match "user_info"
		/// or "UserInfo".
		/// </summary>
		public UserInfo	User_info;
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
	
	public UserInfo user_info
	{
		get
		{
			return m_Response.User_info;
		}
	}
	
	protected override void SetRequestAPI()
	{
		m_RequestAPI = "friend/wish/get/dice";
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

	public NWFriendWishDiceGet Connect(SendData sendData, Action<NetWorkError.ErrorStatus, NetWorkBase> onSuccess = null, Action<NetWorkError.ErrorStatus, string, NetWorkBase> onFailure = null)
	{
		m_SendData = sendData;

		SetAction(onSuccess, onFailure);

		Post();
		return this;
	}
	
	
	//===============================================
	// 使いまわしをするとき
	// クラスの中にクラスを作るとき
	// ParceJson で使用する場合は、publicに
	//===============================================
	#region 独自構造体
	/// <summary>
	/// 自分の情報
	/// </summary>
	[Serializable]
	public class UserInfo
	{
		/// <summary>
		/// Only these two movement counters are declared, so JsonUtility skips any other keys in
		/// the user object.
		/// </summary>
		public int	movable_count_remain;
		public int	movable_count_max;
	}
	#endregion
}
