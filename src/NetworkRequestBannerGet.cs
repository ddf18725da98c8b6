/*
 * Requests the banner list for one place id through NWBannerGet. Request connects the NWBannerGet
 * instance from NetWorkHelper using the base success and failure callbacks. Perther copies the
 * result code and the banner array into a fresh Response, while ErrorPerther fills only
 * result_code and leaves banner null. m_Suicide is set to false here, as in the access check; the
 * other requests in this set set it to true.
 */
using UnityEngine;

public class NetworkRequestBannerGet : NetworkRequestBase
{
    /// <summary>
    /// リクエストパラメータ
    /// </summary>
    NWBannerGet.SendData m_Param;

    /// <summary>
    /// レスポンスデータ
    /// </summary>
    Response m_ResponseData;

    /// <summary>
    /// コンストラクタ
    /// </summary>
    public NetworkRequestBannerGet(int placeId)
    {
        Debug.Log("call:BannerGet.Constructor");
        m_Param = new NWBannerGet.SendData(placeId);
        m_Suicide = false;
    }

    /// <summary>
    /// リクエスト送信
    /// </summary>
    public override void Request()
    {
        Debug.Log("call:BannerGet.Request");
        NWBannerGet networkObj = NetWorkHelper.Instance.GetNWClass<NWBannerGet>();
        if (networkObj != null)
        {
            networkObj.Connect(m_Param, m_OnNetworkSuccess, m_OnNetworkFail);
        }
        // Stored even when null, so Destroy can skip DelNWClass when nothing was obtained.
        m_NWObj = networkObj;
    }

    /// <summary>
    /// 通信成功時
    /// </summary>
    /// <param name="status"></param>
    /// <param name="networkBase"></param>
    public override void Perther(NetWorkError.ErrorStatus status, NetWorkBase networkBase)
    {
        Debug.Log("call:BannerGet.Perther");
        NWBannerGet networkClass = networkBase as NWBannerGet;
        m_ResponseData = new Response();
        m_ResponseData.result_code = (NetWorkError.ErrorStatus)networkClass.response_code;
        // Shares the network object's array instead of copying it.
        m_ResponseData.banner = networkClass.banner;
    }

    /// <summary>
    /// 通信失敗時
    /// </summary>
    /// <param name="status"></param>
    /// <param name="networkBase"></param>
    public override void ErrorPerther(NetWorkError.ErrorStatus status, NetWorkBase networkBase)
    {
        Debug.Log("call:BannerGet.ErrorPerther");
        m_ResponseData = new Response();
        m_ResponseData.result_code = status;
    }

    /// <summary>
    /// 後始末
    /// </summary>
    public override void Destroy()
    {
        Debug.Log("call:BannerGet.Destroy");
        if (m_NWObj == null)
        {
            return;
        }
        NetWorkHelper.Instance.DelNWClass<NWBannerGet>();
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
        public NWBannerGet.BannerInfo[] banner;
    }
}
