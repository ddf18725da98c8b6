/*
 * Asks the server, through NWDebugAreaOpen, to open areas up to a given level in a given world,
 * and keeps only the result code. The constructor packs both values, and Request connects the
 * NWDebugAreaOpen instance from NetWorkHelper after a warning-level log. The result handlers each
 * build a Response with result_code set. Neither handler changes local data.
 */
using UnityEngine;

public class NetworkRequestDebugAreaOpen : NetworkRequestBase
{
    /// <summary>
    /// リクエストパラメータ
    /// </summary>
    NWDebugAreaOpen.SendData m_Param;

    /// <summary>
    /// レスポンスデータ
    /// </summary>
    Response m_ResponseData;

    /// <summary>
    /// コンストラクタ
    /// </summary>
    public NetworkRequestDebugAreaOpen(int world, int areaLv)
    {
        Debug.Log("call:DebugAreaOpen.Constructor");
        // world and areaLv are sent as given; unlike the area open list request, the board's area
        // state is not touched.
        m_Param = new NWDebugAreaOpen.SendData(world, areaLv);
        m_Suicide = true;
    }

    /// <summary>
    /// リクエスト送信
    /// </summary>
    public override void Request()
    {
        Debug.LogWarning("call:DebugAreaOpen.Request");
        NWDebugAreaOpen networkObj = NetWorkHelper.Instance.GetNWClass<NWDebugAreaOpen>();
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
        Debug.Log("call:DebugAreaOpen.Perther");
        NWDebugAreaOpen networkClass = networkBase as NWDebugAreaOpen;
        m_ResponseData = new Response();
        // The numeric response_code is cast directly to NetWorkError.ErrorStatus.
        m_ResponseData.result_code = (NetWorkError.ErrorStatus)networkClass.response_code;
    }

    /// <summary>
    /// 通信失敗時
    /// </summary>
    /// <param name="status"></param>
    /// <param name="networkBase"></param>
    public override void ErrorPerther(NetWorkError.ErrorStatus status, NetWorkBase networkBase)
    {
        Debug.Log("call:DebugAreaOpen.ErrorPerther");
        m_ResponseData = new Response();
        m_ResponseData.result_code = status;
    }

    /// <summary>
    /// 後始末
    /// </summary>
    public override void Destroy()
    {
        Debug.Log("call:DebugAreaOpen.Destroy");
        if (m_NWObj == null)
        {
            return;
        }
        NetWorkHelper.Instance.DelNWClass<NWDebugAreaOpen>();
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
