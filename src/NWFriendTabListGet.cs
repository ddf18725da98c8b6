/*
 * Requests the friend list for one tab from the "friend/list" endpoint and exposes the parsed
 * reply through read-only properties. A caller builds a SendData with the tab number and passes it
 * to Connect, which stores it, registers the success and failure callbacks and starts the post.
 * SetPost fills in the user's access password and serializes the stored SendData to JSON with
 * Unity's JsonUtility. GetReturnData runs the shared base handling and then parses m_JsonText into
 * m_Response. Every property reads straight from m_Response, so its values only mean something
 * once a reply has been parsed.
 */
using System;

/// <summary>
/// フレンドタブ表示用
/// </summary>
public class NWFriendTabListGet : NetWorkBase
{
	#region サーバ通信用パラメータ
	/// <summary>
	/// 送信データ
	/// </summary>
	[Serializable]
	public class SendData : SendDataCommon
	{
		/// <summary>
		/// Sent under the JSON key "tab", because JsonUtility uses the field name as the key;
		/// renaming the field changes the request.
		/// </summary>
		public int	tab;
		public SendData(int Tab)
		{
			tab = Tab;
		}
	}

	/// <summary>
	/// 受信データ
	/// </summary>
	[Serializable]
	public class Response
	{
		/// <summary>
		/// JsonUtility matches JSON keys to these field names exactly, case included, so each name
		/// must match the server's key. Keys with no matching field are ignored.
		/// </summary>
		public int			Status;
		public FriendInfo[]	Friends;
		public FriendInfo[]	Requests;
		public FriendInfo[]	Sends;
		public CordeInfo[]	Cordes;
		public int			TodaySend;
		public int			TodaySendMax;
		public int			FriendCount;
		public int			FriendCountMax;
		public bool[]		TabNew;
	}
	#endregion
	
	/// <summary>
	/// Set by Connect and dereferenced by SetPost, so it must be assigned before the post body is
	/// built.
	/// </summary>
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
	
	public FriendInfo[] friends
	{
		get
		{
			return m_Response.Friends;
		}
	}
	
	public FriendInfo[] requests
	{
		get
		{
			return m_Response.Requests;
		}
	}
	
	public FriendInfo[] sends
	{
		get
		{
			return m_Response.Sends;
		}
	}
	
	public CordeInfo[] cordes
	{
		get
		{
			return m_Response.Cordes;
		}
	}

	public int today_send
	{
		get
		{
			return m_Response.TodaySend;
		}
	}
	
	public int today_send_max
	{
		get
		{
			return m_Response.TodaySendMax;
		}
	}
	
	public int friend_count
	{
		get
		{
			return m_Response.FriendCount;
		}
	}
	
	public int friend_count_max
	{
		get
		{
			return m_Response.FriendCountMax;
		}
	}
	
	public bool[] tab_new
	{
		get
		{
			return m_Response.TabNew;
		}
	}

	protected override void SetRequestAPI()
	{
		m_RequestAPI = "friend/list";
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
		
		m_Response					= UnityEngine.JsonUtility.FromJson<Response>(m_JsonText);
	}

	public NWFriendTabListGet Connect(SendData sendData, Action<NetWorkError.ErrorStatus, NetWorkBase> onSuccess = null, Action<NetWorkError.ErrorStatus, string, NetWorkBase> onFailure = null)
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
	/// フレンド情報
	/// </summary>
	[Serializable]
	public class FriendInfo
	{
		public string 	user_id			= null;
		public string	user_name		= null;
		public int		user_level;
		
		public int		happy_point		= 0;
		public int		happy_point_max	= 0;
		
		public int		kitty_coins_num	= 0; // キティーコイン
		public int		friend_point	= 0; // フレンドポイント
		
		public int		corde_set_id	= 0; // セットしているコーデID
		
		public int		current_world_no; // 最終プレイワールドNO
		public string	mutter			= null; // つぶやき
		
		public string	update_date		= null;
		public string	last_login		= null;
		public int		good_count		= 0; // フレンドがユーザーを「すごい」した数
		
		public int		wish			= 0; // 0:設定なし， 1:なでなでする申請中， 2:なでなでされる申請中， 3:申請中
		public bool		is_new			= false;
		
		public int		interaction_count	= 0;
	}
	
	/// <summary>
	/// コーデ情報
	/// </summary>
	[Serializable]
	public class CordeInfo
	{
		public string		UserId;
		/// <summary>
		/// Each CordeInfo pairs one UserId with that user's list of sets. Each CordeListInfo holds
		/// a SetId string and its CordeSet as a plain int array.
		/// </summary>
		public CordeListInfo[] CordeList;
	}
	
	[Serializable]
	public class CordeListInfo
	{
		public string	SetId;
		public int[]	CordeSet;
	}
	#endregion
}
