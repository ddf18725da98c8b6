/*
 * Asks the server, through NWDebugAddCoin, to add a given coin amount and reports only the result
 * code. The constructor packs the amount. Request logs at warning level and connects the
 * NWDebugAddCoin instance from NetWorkHelper. Each of the two result handlers builds a new
 * Response. The local profile's coin value is not changed by this request.
 */
using UnityEngine;

public class NetworkRequestDebugAddCoin : NetworkRequestBase
{
    /// <summary>
    /// リクエストパラメータ
    /// </summary>
    NWDebugAddCoin.SendData m_Param;

    /// <summary>
    /// レスポンスデータ
    /// </summary>
    Response m_ResponseData;

    /// <summary>
    /// コンストラクタ
    /// </summary>
    public NetworkRequestDebugAddCoin(int addCoin)
    {
        Debug.Log("call:DebugAddCoin.Constructor");
        m_Param = new NWDebugAddCoin.SendData(addCoin);
        m_Suicide = true;
    }

    /// <summary>
    /// リクエスト送信
    /// </summary>
    public override void Request()
    {
        // Warning level makes this debug call show up among console warnings, unlike the plain
        // logs used elsewhere.
        Debug.LogWarning("call:DebugAddCoin.Request");
        NWDebugAddCoin networkObj = NetWorkHelper.Instance.GetNWClass<NWDebugAddCoin>();
        if (networkObj != null)
        {
            networkObj.Connect(m_Param, m_OnNetworkSuccess, m_OnNetworkFail);
        }
        // Saved even when null, so Destroy can skip DelNWClass.
        m_NWObj = networkObj;

    }

    /// <summary>
    /// 通信成功時
    /// </summary>
    /// <param name="status"></param>
    /// <param name="networkBase"></param>
    public override void Perther(NetWorkError.ErrorStatus status, NetWorkBase networkBase)
    {
        Debug.Log("call:DebugAddCoin.Perther");
        NWDebugAddCoin networkClass = networkBase as NWDebugAddCoin;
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
        Debug.Log("call:DebugAddCoin.ErrorPerther");
        m_ResponseData = new Response();
        m_ResponseData.result_code = status;
    }

    /// <summary>
    /// 後始末
    /// </summary>
    public override void Destroy()
    {
        Debug.Log("call:DebugAddCoin.Destroy");
        if (m_NWObj == null)
        {
            return;
        }
        NetWorkHelper.Instance.DelNWClass<NWDebugAddCoin>();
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
