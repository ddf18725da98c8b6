/*
 * Posts the friend's user id to "friend/wish/accept", then exposes the status, the button state
 * and the reward and present lists from the reply. Connect stores the SendData and callbacks and
 * starts the post. SetPost adds the access password and turns the data into JSON. GetReturnData
 * runs the base handling before parsing m_JsonText into m_Response. RestSend is parsed, but no
 * property exposes it.
 */
using System;

/// <summary>
/// なでなで承諾
/// </summary>
public class NWFriendWishAccept : NetWorkBase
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
		/// <summary>
		/// The field names are the JSON keys read by JsonUtility, so ButtonStatus and Status must
		/// match the server's spelling and casing.
		/// </summary>
		public int			ButtonStatus;
		public int			RestSend;
		public RewardInfo[]	Reward;
		public RewardInfo[]	Present;
		public int 			Status;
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
	
	public RewardInfo[] reward
	{
		get
		{
			return m_Response.Reward;
		}
	}
	
	public RewardInfo[] present
	{
		get
		{
			return m_Response.Present;
		}
	}

	protected override void SetRequestAPI()
	{
		m_RequestAPI = "friend/wish/accept";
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

	public NWFriendWishAccept Connect(SendData sendData, Action<NetWorkError.ErrorStatus, NetWorkBase> onSuccess = null, Action<NetWorkError.ErrorStatus, string, NetWorkBase> onFailure = null)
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
	/// 報酬情報
	/// </summary>
	[Serializable]
	public class RewardInfo
	{
		/// <summary>
		/// Reward and Present share this shape. Here category is a raw int, whereas NWGachaPlay
		/// parses its category as MenuDefs.ItemType.
		/// </summary>
		public int 		category 	= 0;
		public int		count 		= 0;
		public int		item_id 	= 0;
	}
	#endregion
}
