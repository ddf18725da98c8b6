/*
 * Runs the login call and copies the returned user record into the shared UserDataManager profile.
 * The constructor builds the send data, and Request fetches an NWLogin from NetWorkHelper and
 * connects it with the base class callbacks. On success Perther fills the Response and the
 * profile, sets the server time, reports registration and login to SdkManagers, and can also send
 * analytics. ErrorPerther records only the status, and Destroy releases the NWLogin through
 * NetWorkHelper.
 */
using UnityEngine;
using UnityEngine.Analytics;

public class NetworkRequestLogin : NetworkRequestBase
{
    private NWLogin.SendData m_Param = null;
    /// <summary>
    /// Set from the constructor argument; when true, Perther also sends the two analytics events at
    /// its end.
    /// </summary>
    private bool m_WakeWebInfo = false;
    /// <summary>
    /// Stays null until Perther or ErrorPerther runs, so a caller reading response before the call
    /// completes gets null.
    /// </summary>
    private Response m_ResponseData = null;

    public class Response : NetworkRequestBase.Response
    {
        public NWLogin.UserInfo user_info;
    }

    public Response response
    {
        get { return m_ResponseData; }
    }

    public NetworkRequestLogin(bool maintenanceInfo = false)
    {
        Debug.Log("call:Login.Constructor");
        m_WakeWebInfo = maintenanceInfo;
        m_Param = new NWLogin.SendData();
        // Set true here, as in most requests in this document; NetworkRequestLuckey and
        // NetworkRequestMaintenanceCheck set it false.
        m_Suicide = true;
    }

    public override void Request()
    {
        Debug.Log("call:Login.Request");
        NWLogin rw = App.SingletonMonoBehaviour<NetWorkHelper>.Instance.GetNWClass<NWLogin>();
        if (rw != null)
        {
            rw.Connect(m_Param, m_OnNetworkSuccess, m_OnNetworkFail);
        }
        // Assigned even when GetNWClass returned null, so Destroy then sees null and skips the
        // DelNWClass call.
        m_NWObj = rw;
    }

    public override void Perther(NetWorkError.ErrorStatus status, NetWorkBase networkBase)
    {
        Debug.Log("call:Login.Perther");
        NWLogin nwClass = networkBase as NWLogin;
        m_ResponseData = new Response();
        // The raw response_code is cast straight to ErrorStatus; the status argument passed in is
        // not used here.
        m_ResponseData.result_code = (NetWorkError.ErrorStatus)nwClass.response_code;
        m_ResponseData.user_info = nwClass.user_info;

        // The password from user_info replaces the stored access password, and local DateTime.Now
        // ticks (100-nanosecond units) are stored as its update time.
        App.SingletonMonoBehaviour<UserDataManager>.Instance.AccessPassword = nwClass.user_info.password;
        App.SingletonMonoBehaviour<UserDataManager>.Instance.AccessPasswordUpdateTime = System.DateTime.Now.Ticks;
        Debug.Log("UpdatePassword");


        //---PlayerInfomation
        App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_UserName = nwClass.user_info.user_name;
        App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_UserID = nwClass.user_info.user_id;
        App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_UserDisplayID = nwClass.user_info.display_id;
        App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_UserLevel = nwClass.user_info.user_level;
        App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_NowExp = nwClass.user_info.exp_point;
        //この場合Happy値はMap全体のみ。
        App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_HappyPoint[0] = nwClass.user_info.happy_point;
        App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_MaxMove = nwClass.user_info.movable_count_max;
        // Remaining moves and the last update value go through Profile methods rather than plain
        // field writes.
        App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.InitialMoveNum(nwClass.user_info.movable_count_remain);
        App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.RecoveryRemainTimeDirectSet(nwClass.user_info.last_movable_count_update);
        App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_RecoveryTicket = nwClass.user_info.dice_ticket_num;
        App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_Coin = nwClass.user_info.kitty_coins_num;
        App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_Apple = nwClass.user_info.apples_num;
        App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_Gem = nwClass.user_info.kitty_gems_num;
        // Turns the server outfit number into the profile's index by subtracting one when it is
        // positive: 3 becomes 2, 1 becomes 0 and 0 stays 0, so 0 and 1 give the same index.
        App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_SelectedWear = nwClass.user_info.current_coordi_no - (nwClass.user_info.current_coordi_no>0 ? 1 : 0); //コーデNO
        App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_PlayWorld = nwClass.user_info.current_world_no;
        App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_FriendPoint = nwClass.user_info.friend_point;
        App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_Ticket = nwClass.user_info.gacha_ticket;
        // Unlike the other values, the good count is read from nwClass itself, not from user_info.
        App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_GoodPoint = nwClass.good_count;

        App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_TutorialServerPlayNumber = nwClass.user_info.tutorial_num;
        // Any nonzero tutorial_end counts as finished, e.g. 2 gives true.
        App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_TutorialEnd = (nwClass.user_info.tutorial_end == 0) ? false : true;

        App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_UserMessage = nwClass.user_info.mutter;

        App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_CreateRoleTime = nwClass.user_info.create_date;
        Debug.LogWarning("=================" + App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_CreateRoleTime);

        // サーバータイム設定.
        if (App.SingletonMonoBehaviour<InGameDateTime>.Instance != null && !string.IsNullOrEmpty(nwClass.server_time)) {
            App.SingletonMonoBehaviour<InGameDateTime>.Instance.SetBaseTime(nwClass.server_time);
        }

        // おトクボーナスのNewアイコン表示設定 : 30日より長く間をあけていれば新着フラグを立てる
        if (nwClass.bonus_30_diff > 30) {
            App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_IsNoticeOtokuBonusFlag = true;
        }
        else {
            App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_IsNoticeOtokuBonusFlag = false;
            App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_IsAlreadyReadOtokuBonusFlag = false;
        }

        // ユーザー登録
        if (!App.SingletonMonoBehaviour<UserDataManager>.Instance.IsRegisted) {
            App.SingletonMonoBehaviour<SdkManagers>.Instance.SetUserInfo(SdkNeedSetUserInfoType.CreateRole,
                    App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_UserDisplayID,
                    App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_UserName,
                    App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_UserLevel.ToString(),
                    "1", "Kitty", App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_Gem.ToString(),
                    "1", string.Empty, App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_CreateRoleTime);

            App.SingletonMonoBehaviour<UserDataManager>.Instance.SetRegist();
        }

        // ユーザーログイン
        App.SingletonMonoBehaviour<SdkManagers>.Instance.SetUserInfo(SdkNeedSetUserInfoType.Login,
            App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_UserDisplayID,
                    App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_UserName,
                    App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_UserLevel.ToString(),
                    "1", "Kitty", App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_Gem.ToString(),
                    "1", string.Empty, App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_CreateRoleTime);

        // 解析イベント
        if (m_WakeWebInfo) {
            Analytics.CustomEvent("OnLoggedIn", new System.Collections.Generic.Dictionary<string, object> {
						{ "UserID", App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_UserDisplayID },
						{ "UserLevel", App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_UserLevel },
						{ "AppleMax", App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_MaxApple },
						{ "HaveApple", App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_Apple },
						{ "HappyPoint_All", App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_HappyPoint[0] },
						{ "NumHaveDeco", App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.NumMove },
						{ "NumDiamond", App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_Gem },
						{ "NumCoin", App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_Coin },
						{ "Hour", System.DateTime.Now.Hour } } );
            var nowMapPos = App.SingletonMonoBehaviour<UserDataManager>.Instance.Board.Position;
            // Only x and y of the board position are kept; the two-argument Vector3 constructor
            // sets z to 0.
            var nowWorld = new Vector3(nowMapPos.x, nowMapPos.y);
            Analytics.CustomEvent("OnLoggeInPosition", nowWorld);
        }
    }

    /// <summary>
    /// Builds a Response holding only the failure status; user_info stays null and the profile is
    /// left unchanged.
    /// </summary>
    public override void ErrorPerther (NetWorkError.ErrorStatus status, NetWorkBase networkBase)
    {
        Debug.Log ("call:Login.ErrorPerther");
        m_ResponseData = new Response ();
        m_ResponseData.result_code = status;
    }

    public override void Destroy()
    {
        Debug.Log ("call:Login.Destroy");
        // Returns without releasing anything when Request never obtained an NWLogin.
        if (m_NWObj == null) {
            return;
        }
        App.SingletonMonoBehaviour<NetWorkHelper>.Instance.DelNWClass<NWLogin> ();
    }
}
