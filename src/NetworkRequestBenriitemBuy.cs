/*
 * Sends a purchase of one shop contents id with a count through NWBenriitemBuy and exposes only
 * the result code. The constructor packs both values into the send data, and Request connects the
 * NWBenriitemBuy instance from NetWorkHelper. Perther or ErrorPerther then creates a Response
 * holding either the server's response_code or the failure status. No user data is updated by
 * either handler.
 */
using UnityEngine;

public class NetworkRequestBenriitemBuy : NetworkRequestBase
{
    /// <summary>
    /// リクエストパラメータ
    /// </summary>
    NWBenriitemBuy.SendData m_Param;

    /// <summary>
    /// レスポンスデータ
    /// </summary>
    Response m_ResponseData;

    /// <summary>
    /// コンストラクタ
    /// </summary>
    public NetworkRequestBenriitemBuy(int shopContentsId, int countBuy)
    {
        Debug.Log("call:BenriitemBuy.Constructor");
        // Neither value is checked here, so zero or negative counts are sent as given.
        m_Param = new NWBenriitemBuy.SendData(shopContentsId, countBuy);
        m_Suicide = true;
    }

    /// <summary>
    /// リクエスト送信
    /// </summary>
    public override void Request()
    {
        Debug.Log("call:BenriitemBuy.Request");
        NWBenriitemBuy networkObj = NetWorkHelper.Instance.GetNWClass<NWBenriitemBuy>();
        if (networkObj != null)
        {
            networkObj.Connect(m_Param, m_OnNetworkSuccess, m_OnNetworkFail);
        }
        // Stored even if null; Destroy uses it to decide whether DelNWClass runs.
        m_NWObj = networkObj;

    }

    /// <summary>
    /// 通信成功時
    /// </summary>
    /// <param name="status"></param>
    /// <param name="networkBase"></param>
    public override void Perther(NetWorkError.ErrorStatus status, NetWorkBase networkBase)
    {
        Debug.Log("call:BenriitemBuy.Perther");
        NWBenriitemBuy networkClass = networkBase as NWBenriitemBuy;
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
        Debug.Log("call:BenriitemBuy.ErrorPerther");
        m_ResponseData = new Response();
        m_ResponseData.result_code = status;
    }

    /// <summary>
    /// 後始末
    /// </summary>
    public override void Destroy()
    {
        Debug.Log("call:BenriitemBuy.Destroy");
        if (m_NWObj == null)
        {
            return;
        }
        NetWorkHelper.Instance.DelNWClass<NWBenriitemBuy>();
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
