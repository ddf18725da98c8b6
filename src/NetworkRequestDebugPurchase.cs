/*
 * Sends a purchase of a contents id, with currency and price strings, through NWDebugPurchase. It
 * then copies the returned user_info into both the Response and the player profile. After a
 * warning-level log, Request connects the NWDebugPurchase instance from NetWorkHelper. Perther
 * writes level, experience, happy point, move counts, coins, apples, gems, selected wear and
 * current world. ErrorPerther records only the failure status and leaves the profile untouched.
 */
using UnityEngine;

public class NetworkRequestDebugPurchase : NetworkRequestBase
{
    /// <summary>
    /// リクエストパラメータ
    /// </summary>
    NWDebugPurchase.SendData m_Param;

    /// <summary>
    /// レスポンスデータ
    /// </summary>
    Response m_ResponseData;

    /// <summary>
    /// コンストラクタ
    /// </summary>
    public NetworkRequestDebugPurchase(string contents_id, string currency, string price)
    {
        Debug.Log("call:DebugPurchase.Constructor");
        m_Param = new NWDebugPurchase.SendData(contents_id, currency, price);
        m_Suicide = true;
        // This is the only request in this set that assigns m_RetryCount; the others leave it
        // unassigned.
        m_RetryCount = -1;
    }

    /// <summary>
    /// リクエスト送信
    /// </summary>
    public override void Request()
    {
        Debug.LogWarning("call:DebugPurchase.Request");
        NWDebugPurchase networkObj = NetWorkHelper.Instance.GetNWClass<NWDebugPurchase>();
        if (networkObj != null)
        {
            networkObj.Connect(m_Param, m_OnNetworkSuccess, m_OnNetworkFail);
        }
        // Stored even when null, so Destroy can skip DelNWClass.
        m_NWObj = networkObj;

    }

    /// <summary>
    /// 通信成功時
    /// </summary>
    /// <param name="status"></param>
    /// <param name="networkBase"></param>
    public override void Perther(NetWorkError.ErrorStatus status, NetWorkBase networkBase)
    {
        Debug.Log("call:DebugPurchase.Perther");
        NWDebugPurchase networkClass = networkBase as NWDebugPurchase;
        m_ResponseData = new Response();
        m_ResponseData.result_code = (NetWorkError.ErrorStatus)networkClass.response_code;
        // Callers read the same user_info reference that is written into the profile below.
        m_ResponseData.user_info = networkClass.user_info;

        // ユーザデータの更新
        UserDataManager.Instance.Profile.m_UserLevel = networkClass.user_info.user_level;
        UserDataManager.Instance.Profile.m_NowExp = networkClass.user_info.exp_point;
        // Only the first element of m_HappyPoint is updated.
        UserDataManager.Instance.Profile.m_HappyPoint[0] = networkClass.user_info.happy_point;
        UserDataManager.Instance.Profile.m_MaxMove = networkClass.user_info.movable_count_max;
        // The remaining move count goes through InitialMoveNum instead of a plain field write, and
        // this happens after m_MaxMove has been set.
        UserDataManager.Instance.Profile.InitialMoveNum(networkClass.user_info.movable_count_remain);
        UserDataManager.Instance.Profile.m_Coin = networkClass.user_info.kitty_coins_num;
        UserDataManager.Instance.Profile.m_Apple = networkClass.user_info.apples_num;
        UserDataManager.Instance.Profile.m_Gem = networkClass.user_info.kitty_gems_num;
        // A positive current_coordi_no is shifted down by one, and zero stays zero: 3 gives 2, 1
        // gives 0, and 0 gives 0.
        UserDataManager.Instance.Profile.m_SelectedWear = networkClass.user_info.current_coordi_no - (networkClass.user_info.current_coordi_no > 0 ? 1 : 0);
        UserDataManager.Instance.Profile.m_PlayWorld = networkClass.user_info.current_world_no;
    }

    /// <summary>
    /// 通信失敗時
    /// </summary>
    /// <param name="status"></param>
    /// <param name="networkBase"></param>
    public override void ErrorPerther(NetWorkError.ErrorStatus status, NetWorkBase networkBase)
    {
        Debug.Log("call:DebugPurchase.ErrorPerther");
        m_ResponseData = new Response();
        m_ResponseData.result_code = status;
    }

    /// <summary>
    /// 後始末
    /// </summary>
    public override void Destroy()
    {
        Debug.Log("call:DebugPurchase.Destroy");
        if (m_NWObj == null)
        {
            return;
        }
        NetWorkHelper.Instance.DelNWClass<NWDebugPurchase>();
    }

    /// <summary>
    /// レスポンスデータの取得
    /// </summary>
    public Response response
    {
        // Null until Perther or ErrorPerther has run.
        get { return m_ResponseData; }
    }

    /// <summary>
    /// レスポンスデータ
    /// </summary>
    public class Response : NetworkRequestBase.Response
    {
        // ユーザ情報
        public NWDebugPurchase.UserInfo user_info;
    }
}
