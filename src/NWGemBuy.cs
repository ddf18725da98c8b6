/*
 * Posts the cid, cporderid and displayid values to "/quick/sdk/check/quick/pay" and exposes the
 * updated user values from the reply. Connect stores the SendData and callbacks and starts the
 * post. SetPost adds the access password, serializes with JsonUtility and then raises the request
 * timeout. GetReturnData parses m_JsonText into m_Response after the base handling.
 */
using System;

/// <summary>
/// ジェム購入
/// </summary>
public class NWGemBuy : NetWorkBase
{
	#region サーバ通信用パラメータ
	/// <summary>
	/// 送信データ
	/// </summary>
	[Serializable]
	public class SendData : SendDataCommon
	{
		public string cid = null;
		public string cporderid = null;
		public string displayid = null;

		/// <summary>
		/// The third parameter, Didplayid, is stored in displayid. The field names, not the
		/// parameter names, become the JSON keys.
		/// </summary>
		public SendData(string Cid, string Cporderid, string Didplayid)
		{
			cid 		= Cid;
			cporderid 	= Cporderid;
			displayid 	= Didplayid;
		}
	}
	
	/// <summary>
	/// 受信データ
	/// </summary>
	[Serializable]
	public class Response
	{
		public int		Status;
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
	
	public UserInfo user_info
	{
		get
		{
			return m_Response.User_info;
		}
	}

	protected override void SetRequestAPI()
	{
		m_RequestAPI = "/quick/sdk/check/quick/pay";
	}
	
	protected override void SetPost()
	{
		m_SendData.password		= App.SingletonMonoBehaviour<UserDataManager>.Instance.AccessPassword;

		m_PostData = UnityEngine.JsonUtility.ToJson(m_SendData);
		// Set inside SetPost, after the body has been built, so the longer limit is configured
		// while this request's post is being prepared.
		SetTimeOut(180); // Playstationストアの支払い完了まで数分かかる場合がある為
	}
	
	protected override void GetReturnData()
	{
		//--------------------
		// 共通部分
		//--------------------
		base.GetReturnData();
		
		m_Response			= UnityEngine.JsonUtility.FromJson<Response>(m_JsonText);
	}

	public NWGemBuy Connect(SendData sendData, Action<NetWorkError.ErrorStatus, NetWorkBase> onSuccess = null, Action<NetWorkError.ErrorStatus, string, NetWorkBase> onFailure = null)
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
	/// ユーザー情報
	/// </summary>
	[Serializable]
	public class UserInfo
	{
		/// <summary>
		/// A smaller user snapshot than the other replies. It has no happy_point, payment_gems_num,
		/// dice_ticket_num, friend_point or gacha_ticket fields, so JsonUtility ignores those keys
		/// if the reply sends them.
		/// </summary>
		public string 	user_id	 				= null;
		public string	user_name				= null;
		public int 	 	user_level;
		public int		exp_point				= 0;
		public int		kitty_coins_num			= 0;
		public int		apples_num				= 0;
		public int		apples_num_max			= 0;
		public int		kitty_gems_num			= 0;
		public int		movable_count_remain		= 0;
		public int		movable_count_max			= 0;
		public int		current_coordi_no		= 0;
		public int		current_world_no			= 0;
	}
	#endregion
}
