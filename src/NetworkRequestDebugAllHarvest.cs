/*
 * Sends an argument-free NWDebugAllHarvest call and keeps only the result code. After logging at
 * warning level, Request connects the NWDebugAllHarvest instance from NetWorkHelper with the base
 * callbacks. Perther copies the server's response_code into a new Response, and ErrorPerther
 * stores the failure status instead. Neither handler changes local user data.
 */
using UnityEngine;

public class NetworkRequestDebugAllHarvest : NetworkRequestBase
{
    /// <summary>
    /// リクエストパラメータ
    /// </summary>
    NWDebugAllHarvest.SendData m_Param;

    /// <summary>
    /// レスポンスデータ
    /// </summary>
    Response m_ResponseData;

    /// <summary>
    /// コンストラクタ
    /// </summary>
    public NetworkRequestDebugAllHarvest()
    {
        Debug.Log("call:DebugAllHarvest.Constructor");
        m_Param = new NWDebugAllHarvest.SendData();
        m_Suicide = true;
    }

    /// <summary>
    /// リクエスト送信
    /// </summary>
    public override void Request()
    {
        // Logged as a warning, like the other debug requests, so it stands apart from the plain
        // logs.
        Debug.LogWarning("call:DebugAllHarvest.Request");
        NWDebugAllHarvest networkObj = NetWorkHelper.Instance.GetNWClass<NWDebugAllHarvest>();
        if (networkObj != null)
        {
            networkObj.Connect(m_Param, m_OnNetworkSuccess, m_OnNetworkFail);
        }
        // Kept even when null; the null check in Destroy depends on it.
        m_NWObj = networkObj;

    }

    /// <summary>
    /// 通信成功時
    /// </summary>
    /// <param name="status"></param>
    /// <param name="networkBase"></param>
    public override void Perther(NetWorkError.ErrorStatus status, NetWorkBase networkBase)
    {
        Debug.Log("call:DebugAllHarvest.Perther");
        NWDebugAllHarvest networkClass = networkBase as NWDebugAllHarvest;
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
        Debug.Log("call:DebugAllHarvest.ErrorPerther");
        m_ResponseData = new Response();
        m_ResponseData.result_code = status;
    }

    /// <summary>
    /// 後始末
    /// </summary>
    public override void Destroy()
    {
        Debug.Log("call:DebugAllHarvest.Destroy");
        if (m_NWObj == null)
        {
            return;
        }
        NetWorkHelper.Instance.DelNWClass<NWDebugAllHarvest>();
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
