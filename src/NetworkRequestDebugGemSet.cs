/*
 * Asks the server, through NWDebugGemSet, to set the gem count, then copies the count the server
 * returns into the profile. The constructor packs gem_num, and Request connects the NWDebugGemSet
 * instance from NetWorkHelper after a warning-level log. Perther records the result code before
 * overwriting Profile.m_Gem. ErrorPerther leaves the profile as it was.
 */
using UnityEngine;

public class NetworkRequestDebugGemSet : NetworkRequestBase
{
    /// <summary>
    /// リクエストパラメータ
    /// </summary>
    NWDebugGemSet.SendData m_Param;

    /// <summary>
    /// レスポンスデータ
    /// </summary>
    Response m_ResponseData;

    /// <summary>
    /// コンストラクタ
    /// </summary>
    public NetworkRequestDebugGemSet(int gem_num)
    {
        Debug.Log("call:DebugGemSet.Constructor");
        m_Param = new NWDebugGemSet.SendData(gem_num);
        m_Suicide = true;
    }

    /// <summary>
    /// リクエスト送信
    /// </summary>
    public override void Request()
    {
        Debug.LogWarning("call:DebugGemSet.Request");
        NWDebugGemSet networkObj = NetWorkHelper.Instance.GetNWClass<NWDebugGemSet>();
        if (networkObj != null)
        {
            networkObj.Connect(m_Param, m_OnNetworkSuccess, m_OnNetworkFail);
        }
        // Saved even when null; the null check in Destroy relies on it.
        m_NWObj = networkObj;

    }

    /// <summary>
    /// 通信成功時
    /// </summary>
    /// <param name="status"></param>
    /// <param name="networkBase"></param>
    public override void Perther(NetWorkError.ErrorStatus status, NetWorkBase networkBase)
    {
        Debug.Log("call:DebugGemSet.Perther");
        NWDebugGemSet networkClass = networkBase as NWDebugGemSet;
        m_ResponseData = new Response();
        m_ResponseData.result_code = (NetWorkError.ErrorStatus)networkClass.response_code;

        // Takes the server's kitty_gems_num rather than the requested gem_num, so the profile
        // follows whatever value the server returned.
        UserDataManager.Instance.Profile.m_Gem = networkClass.user_info.kitty_gems_num;
    }

    /// <summary>
    /// 通信失敗時
    /// </summary>
    /// <param name="status"></param>
    /// <param name="networkBase"></param>
    public override void ErrorPerther(NetWorkError.ErrorStatus status, NetWorkBase networkBase)
    {
        Debug.Log("call:DebugGemSet.ErrorPerther");
        m_ResponseData = new Response();
        m_ResponseData.result_code = status;
    }

    /// <summary>
    /// 後始末
    /// </summary>
    public override void Destroy()
    {
        Debug.Log("call:DebugGemSet.Destroy");
        if (m_NWObj == null)
        {
            return;
        }
        NetWorkHelper.Instance.DelNWClass<NWDebugGemSet>();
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
    }
}
