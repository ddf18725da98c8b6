/*
 * Loads the gacha list from "gacha/list": the banners, the gacha entries and a snapshot of the
 * user's values. SendData has no fields of its own, so the body holds only what SendDataCommon
 * provides, with the password set in SetPost. Connect stores the SendData and callbacks and starts
 * the post. GetReturnData parses m_JsonText into m_Response after the base handling, and the four
 * properties then read its fields.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// ガチャ一覧
/// </summary>
public class NWGachaListGet : NetWorkBase
{
	#region サーバ通信用パラメータ
	/// <summary>
	/// 送信データ
	/// </summary>
	[Serializable]
	public class SendData : SendDataCommon
	{
		/// <summary>
		/// Takes no arguments, but Connect still needs an instance, because SetPost writes the
		/// password into it.
		/// </summary>
		public SendData()
		{
		}
	}
	
	/// <summary>
	/// 受信データ
	/// </summary>
	[Serializable]
	public class Response
	{
		public int			Status;
		public BannerInfo[] Banner;
		public GachaInfo[]	List;
		public UserInfo 	User_info;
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
	
	public BannerInfo[] bannerList
	{
		get
		{
			return m_Response.Banner;
		}
	}

	/// <summary>
	/// Returns the parsed array itself, not a copy, so any change a caller makes to its elements is
	/// seen by every later reader of this object.
	/// </summary>
	public GachaInfo[] gachaList
	{
		get
		{
			return m_Response.List;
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
		m_RequestAPI = "gacha/list";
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

	public NWGachaListGet Connect(SendData sendData, Action<NetWorkError.ErrorStatus, NetWorkBase> onSuccess = null, Action<NetWorkError.ErrorStatus, string, NetWorkBase> onFailure = null)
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
	/// バナー情報
	/// </summary>
	[Serializable]
	public class BannerInfo
	{
		public int 		gacha_id 	= 0;
		public string 	image_path	= null;
	}

	/// <summary>
	/// ガチャ情報
	/// </summary>
	[Serializable]
	public class GachaInfo
	{
		public int		gacha_id			= 0;
		public int		button				= 0;
		/// <summary>
		/// The date, day and time fields are kept as unparsed strings. biginner_hour is a string
		/// here but an int in NWGlobalShopLineup.LineupInfo, even though both use the same key.
		/// </summary>
		public int		priority			= 0;
		public int		gacha_type			= 0;
		public int		play_type			= 0;
		public int		currency			= 0;
		public int		price				= 0;
		public int		daily_free			= 0;
		public string	exist_start_date	= null;
		public string	exist_end_date		= null;
		public string	week_day			= null;
		public string	month_day			= null;
		public string	open_time			= null;
		public string	close_time			= null;
		public string	biginner_hour		= null;
		public int		rest_free			= 0;
	}

	/// <summary>
	/// ユーザー情報
	/// </summary>
	[Serializable]
	public class UserInfo
	{
		/// <summary>
		/// This UserInfo matches NWGachaPlay.UserInfo field for field but is a separate type, so
		/// values from the two replies cannot be assigned across without copying each field.
		/// </summary>
		public long		mode;
		public string	password				= null;
		public string	display_id				= null;
		public string 	user_name				= null;
		public int 		user_level;
		public int 		exp_point				= 0;
		public int 		happy_point				= 0;
		public int 		happy_point_max			= 0;
		public int 		kitty_coins_num			= 0;
		public int 		apples_num				= 0;
		public int 		kitty_gems_num			= 0;
		public int 		payment_gems_num		= 0;
		public int 		movable_count_remain 	= 0;
		public int 		movable_count_max 		= 0;
		public int 		dice_ticket_num 		= 0;
		public string	last_movable_count_update;
		public int 		current_coordi_no 		= 0;
		public int 		current_world_no 		= 0;
		public int 		friend_point			= 0;
		public int 		gacha_ticket 			= 0;
	}
	#endregion
}
