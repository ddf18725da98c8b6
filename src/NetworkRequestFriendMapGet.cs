/*
 * Fetches one friend's map and turns the raw reply into a profile, a map position and an array of
 * decoration data for the caller to read through response. Request obtains the NWFriendMapGet
 * object and connects it with the base success and fail callbacks. Perther changes no shared
 * manager; it only builds m_ResponseData. ErrorPerther leaves every field but result_code at its
 * default. Destroy releases the network object only when Request obtained one.
 */
using System;
using App;
using UnityEngine;
using UnityEngine.SocialPlatforms;

/// <summary>
/// フレンドのマップ取得時のAPIリクエスト/レスポンス処理
/// </summary>
public class NetworkRequestFriendMapGet : NetworkRequestBase
{
	/// <summary>
	/// レスポンスデータ
	/// </summary>
	public class Response : NetworkRequestBase.Response
	{
		public int FriendStatus			      = 0;
		/// <summary>
		/// Derived from friend_mapid by splitting it into thousands and remainder; see Perther.
		/// </summary>
		public Vector2i FriendPosition;
		public UserProfileData profile	      = null;
		public UserDecopartsData[] decoInfo	  = null;
		/// <summary>
		/// Copied as given from harvest_decoId_list, with the same array reference.
		/// </summary>
		public int[]                harvestList   = null;
	}

	private NWFriendMapGet.SendData m_Param;
	private NetworkRequestFriendMapGet.Response m_ResponseData;

	/// <summary>
	/// コンストラクタ
	/// </summary>
	public NetworkRequestFriendMapGet(string friend_id)
	{
		NetworkRequestBase.Debug.Log("call:FriendMapGet.Constructor");
		this.m_Param = new NWFriendMapGet.SendData(friend_id);
		// Set to false, as in NetworkRequestFriendGood; most other request classes here set it to
		// true.
		this.m_Suicide = false;
	}

	/// <summary>
	/// リクエスト処理を呼び出す
	/// </summary>
	public override void Request()
	{
		NetworkRequestBase.Debug.Log("call:FriendMapGet.Request");
		NWFriendMapGet APIObject = App.SingletonMonoBehaviour<NetWorkHelper>.Instance.GetNWClass<NWFriendMapGet>();
		if(APIObject != null)
		{
			APIObject.Connect(this.m_Param, this.m_OnNetworkSuccess, this.m_OnNetworkFail);
		}
		// A null here makes Destroy skip DelNWClass.
		this.m_NWObj = APIObject;
	}


	/// <summary>
	/// リクエストOK時の処理内容
	/// データ更新など基本的な処理はここに記述してください
	/// </summary>
	public override void Perther(NetWorkError.ErrorStatus status, NetWorkBase networkBase)
	{
		NetworkRequestBase.Debug.Log("call:FriendMapGet.Perther");
		NWFriendMapGet ResponseData = networkBase as NWFriendMapGet;
		this.m_ResponseData = new NetworkRequestFriendMapGet.Response();
		this.m_ResponseData.result_code = (NetWorkError.ErrorStatus)ResponseData.response_code;
		this.m_ResponseData.FriendStatus = ResponseData.is_friend;
		this.m_ResponseData.harvestList  = ResponseData.harvest_decoId_list;
		// Integer division and remainder by 1000 split the value, so 12345 becomes (12, 345), and
		// any value below 1000 gives a first component of 0.
		this.m_ResponseData.FriendPosition = new Vector2i(ResponseData.friend_mapid / 1000, ResponseData.friend_mapid % 1000);
		this.m_ResponseData.profile = new UserProfileData();
		this.m_ResponseData.profile.m_UserID       = ResponseData.friend_info.user_id;
		this.m_ResponseData.profile.m_UserName     = ResponseData.friend_info.user_name;
		this.m_ResponseData.profile.m_UserLevel    = ResponseData.friend_info.user_level;
		this.m_ResponseData.profile.m_NowExp       = ResponseData.friend_info.exp_point;
		this.m_ResponseData.profile.m_Coin         = ResponseData.friend_info.kitty_coins_num;
		this.m_ResponseData.profile.m_Apple        = ResponseData.friend_info.apples_num;//リンゴ
		this.m_ResponseData.profile.m_Gem          = ResponseData.friend_info.kitty_gems_num;
		// One is subtracted only when corde_set_id is above 1, so 0 gives 0, 1 gives 1, 2 gives 1
		// and 3 gives 2; both 1 and 2 end up as wear 1.
		this.m_ResponseData.profile.m_SelectedWear = ResponseData.friend_info.corde_set_id - ((ResponseData.friend_info.corde_set_id > 1) ? 1 : 0);
		this.m_ResponseData.profile.m_PlayWorld    = ResponseData.friend_info.current_world_no;
        // Only index 0 of m_HappyPoint is written, which relies on UserProfileData already having
        // allocated that array.
        this.m_ResponseData.profile.m_HappyPoint[0] = ResponseData.friend_info.happy_point;
        // There is one slot per deco_list entry, so an empty list yields a zero-length array
        // rather than null.
        this.m_ResponseData.decoInfo = new UserDecopartsData[ResponseData.deco_list.Length];
		for(int i=0; i<ResponseData.deco_list.Length; i++)
		{
			NWFriendMapGet.DecoInfo deco = ResponseData.deco_list[i];
			UserDecopartsData temp = new UserDecopartsData(deco.decoparts_id, deco.id);
			temp.World    = deco.world_id;
			temp.Region   = (AreaDefs.Region)deco.region;
			// Any nonzero reversal value counts as inverted, not just 1.
			temp.Invert   = (deco.reversal == 0) ? false : true;
			temp.Position = new Vector2i(deco.position_x, deco.position_y);
			temp.Level    = deco.level;
			// A null or empty last_harvest_date calls ResetResource(0) and does not set
			// BeforeHarvest.
			if (string.IsNullOrEmpty (deco.last_harvest_date)) {
				temp.ResetResource (0);
			} else {
				// DateTime.Parse follows the current culture and throws FormatException on text it
				// cannot read, which would stop the loop with decoInfo only partly filled.
				DateTime temp_dt = DateTime.Parse (deco.last_harvest_date);
				// Ticks count 100-nanosecond units from 0001-01-01, so dividing by 10,000,000
				// gives whole seconds since then and drops any fraction.
				temp.BeforeHarvest = temp_dt.Ticks / 10000000L;
			}
			this.m_ResponseData.decoInfo[i] = temp;
		}
	}


	/// <summary>
	/// リクエストKO時の処理内容
	/// </summary>
	public override void ErrorPerther(NetWorkError.ErrorStatus status, NetWorkBase networkBase)
	{
		NetworkRequestBase.Debug.Log("call:FriendMapGet.ErrorPerther");
		this.m_ResponseData = new NetworkRequestFriendMapGet.Response();
		// On failure, profile, decoInfo and harvestList stay null and FriendStatus stays 0, so
		// callers must check result_code before using them.
		this.m_ResponseData.result_code = status;
	}


	/// <summary>
	/// リクエスト終了時、最後に呼び出される処理
	/// </summary>
	public override void Destroy()
	{
		NetworkRequestBase.Debug.Log("call:FriendMapGet.Destroy");
		if(this.m_NWObj == null)
		{
			return;
		}
		App.SingletonMonoBehaviour<NetWorkHelper>.Instance.DelNWClass<NWFriendMapGet>();
	}

	/// <summary>
	/// 直近のレスポンスデータを取得します
	/// </summary>
	public NetworkRequestFriendMapGet.Response response
	{
		get { return this.m_ResponseData; }
	}
}
