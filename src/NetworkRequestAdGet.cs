/*
 * Sends a single cm_id through NWAdGet and exposes the server's ad bonus contents. Request
 * connects the NWAdGet instance held by NetWorkHelper with the base success and failure callbacks.
 * Perther copies the result code and contents into a new Response. ErrorPerther leaves a Response
 * carrying only the failure status, so ad_bonus_contents stays null in that case. Unlike the ad
 * check, no board data is touched.
 */
using UnityEngine;

public class NetworkRequestAdGet : NetworkRequestBase
{
    /// <summary>
    /// リクエストパラメータ
    /// </summary>
    NWAdGet.SendData m_Param;

    /// <summary>
    /// レスポンスデータ
    /// </summary>
    Response m_ResponseData;

    /// <summary>
    /// コンストラクタ
    /// </summary>
    public NetworkRequestAdGet(int cm_id)
    {
        Debug.Log("call:AdGet.Constructor");
        m_Param = new NWAdGet.SendData(cm_id);
        m_Suicide = true;
    }

    /// <summary>
    /// リクエスト送信
    /// </summary>
    public override void Request()
    {
        Debug.Log("call:AdGet.Request");
        NWAdGet networkObj = NetWorkHelper.Instance.GetNWClass<NWAdGet>();
        if (networkObj != null)
        {
            networkObj.Connect(m_Param, m_OnNetworkSuccess, m_OnNetworkFail);
        }
        // Assigned even when null; Destroy relies on a null m_NWObj to skip DelNWClass.
        m_NWObj = networkObj;

    }

    /// <summary>
    /// 通信成功時
    /// </summary>
    /// <param name="status"></param>
    /// <param name="networkBase"></param>
    public override void Perther(NetWorkError.ErrorStatus status, NetWorkBase networkBase)
    {
        Debug.Log("call:AdGet.Perther");
        NWAdGet networkClass = networkBase as NWAdGet;
        m_ResponseData = new Response();
        m_ResponseData.result_code = (NetWorkError.ErrorStatus)networkClass.response_code;
        // Holds the same array reference as networkClass.contents; no copy is made.
        m_ResponseData.ad_bonus_contents = networkClass.contents;
    }

    /// <summary>
    /// 通信失敗時
    /// </summary>
    /// <param name="status"></param>
    /// <param name="networkBase"></param>
    public override void ErrorPerther(NetWorkError.ErrorStatus status, NetWorkBase networkBase)
    {
        Debug.Log("call:AdGet.ErrorPerther");
        m_ResponseData = new Response();
        m_ResponseData.result_code = status;
    }

    /// <summary>
    /// 後始末
    /// </summary>
    public override void Destroy()
    {
        Debug.Log("call:AdGet.Destroy");
        if (m_NWObj == null)
        {
            return;
        }
        NetWorkHelper.Instance.DelNWClass<NWAdGet>();
    }

    /// <summary>
    /// レスポンスデータの取得
    /// </summary>
    public Response response
    {
        // Null until one of the two result handlers has run.
        get { return m_ResponseData; }
    }

    /// <summary>
    /// レスポンスデータ
    /// </summary>
    public class Response : NetworkRequestBase.Response
    {
        public NWAdGet.AdBonusContents[] ad_bonus_contents;
    }
}
