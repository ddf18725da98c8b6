/*
 * Draws a gacha by posting gacha_id and button to "gacha/play". It then exposes the drawn items,
 * decoration entries, updated user values and the reward, present and all-results lists. Connect
 * stores the SendData and callbacks and starts the post. SetPost adds the access password and
 * serializes with JsonUtility. GetReturnData parses m_JsonText into m_Response after the base
 * handling. Several result types carry a MenuDefs.ItemType category, which JsonUtility reads as
 * the enum's integer value.
 */
using System;

/// <summary>
/// ガチャ引く
/// </summary>
public class NWGachaPlay : NetWorkBase
{
	#region サーバ通信用パラメータ
	/// <summary>
	/// 送信データ
	/// </summary>
	[Serializable]
	public class SendData : SendDataCommon
	{
		public int gacha_id = 0;
		/// <summary>
		/// Sent under the key "button" next to gacha_id. Both values go to the server exactly as
		/// passed to the constructor.
		/// </summary>
		public int button 	= 0;

		public SendData(int id, int button_id)
		{
			this.gacha_id 	= id;
			this.button		= button_id;
		}
	}
	
	/// <summary>
	/// 受信データ
	/// </summary>
	[Serializable]
	public class Response
	{
		public int			Status;
		public GachaInfo[]	Gacha_result;
		public DecoInfo[]	Deco_list;
		public UserInfo		User_info;
		public RewardInfo[]	Reward;
		/// <summary>
		/// RewardInfo, PresentInfo and GachaAllInfo have the same four fields but are separate
		/// types. The distinct keys "Reward", "Present" and "All" decide which array each JSON list
		/// lands in.
		/// </summary>
		public PresentInfo[]Present;
		public GachaAllInfo[]All;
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
	
	public GachaInfo[] gacha_info
	{
		get
		{
			return m_Response.Gacha_result;
		}
	}
	
	public DecoInfo[] deco_list
	{
		get
		{
			return m_Response.Deco_list;
		}
	}
	
	public UserInfo user_info
	{
		get
		{
			return m_Response.User_info;
		}
	}
	
	public RewardInfo[] reward_info
	{
		get
		{
			return m_Response.Reward;
		}
	}
	
	public PresentInfo[] present_info
	{
		get
		{
			return m_Response.Present;
		}
	}
	
	public GachaAllInfo[] gacha_all_info
	{
		get
		{
			return m_Response.All;
		}
	}
	
	protected override void SetRequestAPI()
	{
		m_RequestAPI = "gacha/play";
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

	public NWGachaPlay Connect(SendData sendData, Action<NetWorkError.ErrorStatus, NetWorkBase> onSuccess = null, Action<NetWorkError.ErrorStatus, string, NetWorkBase> onFailure = null)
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
	
	/// <summary>
	/// 報酬情報
	/// </summary>
	[Serializable]
	public class RewardInfo
	{
		/// <summary>
		/// category is an enum, and JsonUtility writes and reads enums as their integer value. So
		/// the JSON carries a number, which becomes a MenuDefs.ItemType.
		/// </summary>
		public MenuDefs.ItemType	category;
		public int					item_id 	= 0;
		public int					count 		= 0;
		/// <summary>
		/// is_new is an int here, not the bool used in NWFriendTabListGet.FriendInfo, so it is
		/// parsed from a JSON number.
		/// </summary>
		public int					is_new 		= 0;
	}
	
	/// <summary>
	/// プレゼント情報
	/// </summary>
	[Serializable]
	public class PresentInfo
	{
		public MenuDefs.ItemType	category;
		public int					item_id 	= 0;
		public int					count 		= 0;
		public int					is_new 		= 0;
	}
	
	/// <summary>
	/// ガチャ結果情報
	/// </summary>
	[Serializable]
	public class GachaAllInfo
	{
		public MenuDefs.ItemType	category;
		public int					item_id 	= 0;
		public int					count 		= 0;
		public int					is_new 		= 0;
	}

	/// <summary>
	/// ガチャ結果情報
	/// </summary>
	[Serializable]
	public class GachaInfo
	{
		/// <summary>
		/// Carries only item_id and category; count and is_new exist only on the Reward, Present
		/// and All types.
		/// </summary>
		public int					item_id 	= 0;
		public MenuDefs.ItemType	category;
	}

	/// <summary>
	/// インテリア情報
	/// </summary>
	[Serializable]
	public class DecoInfo
	{
		public int	id 				= 0;
		public int	decoparts_id 	= 0;
	}
	#endregion
}
