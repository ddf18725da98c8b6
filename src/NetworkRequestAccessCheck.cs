/*
 * Runs the access-check call. The constructor packs the network type into NWAccessCheck.SendData.
 * Request installs a maintenance-aware fail handler and connects the NWAccessCheck instance held
 * by NetWorkHelper. The result handlers leave a Response whose result_code holds either the server
 * code or the failure status. Perther also switches the URL domain to the location the server
 * returned. Destroy releases the NWAccessCheck only if Request obtained one.
 */
using UnityEngine;

public class NetworkRequestAccessCheck : NetworkRequestBase
{
    /// <summary>
    /// リクエストパラメータ
    /// </summary>
    NWAccessCheck.SendData m_Param;

    /// <summary>
    /// レスポンスデータ
    /// </summary>
    Response m_ResponseData;

    /// <summary>
    /// コンストラクタ
    /// </summary>
    public NetworkRequestAccessCheck(string networkType)
    {
        Debug.Log("call:AccessCheck.Constructor");
        m_Param = new NWAccessCheck.SendData(networkType);
        // Set to false, as in BannerGet; the other requests in this set set m_Suicide to true.
        m_Suicide = false;
    }

    /// <summary>
    /// リクエスト送信
    /// </summary>
    public override void Request()
    {
        Debug.Log("call:AccessCheck.Request");
        // エラー処理
        SetFailCallback(MaintenanceView);
        NWAccessCheck networkObj = NetWorkHelper.Instance.GetNWClass<NWAccessCheck>();
        if (networkObj != null)
        {
            networkObj.Connect(m_Param, m_OnNetworkSuccess, m_OnNetworkFail);
        }
        // Stored even when null; Destroy checks this field and skips DelNWClass when no network
        // object was obtained.
        m_NWObj = networkObj;
    }

    /// <summary>
    /// ゲームサーバーメンテナンス時の処理
    /// </summary>
    /// <param name="status"></param>
    /// <param name="message"></param>
    /// <param name="networkBase"></param>
    private void MaintenanceView(NetWorkError.ErrorStatus status, string message, NetWorkBase networkBase)
    {
        // Only SERVER_MAINTENANCE gets its own handling; every other status goes to the shared
        // CommonErrorCall.
        switch (status)
        {
            case NetWorkError.ErrorStatus.SERVER_MAINTENANCE:
                Debug.Log("Maintenance of game server");
                // The dialog is skipped when no MenuDialogManager exists, but DoneSet below runs
                // either way.
                if (MenuDialogManager.Instance != null)
                {
                    MenuDialogManager.Instance.OpenDialog(MenuDialogId.Maintenance, null, null, true);
                }
                NetworkManager.Instance.DoneSet(networkBase);   // リクエストキューを進める
                break;
            default:
                NetworkManager.Instance.CommonErrorCall(status, message, networkBase, null, true);
                break;
        }
    }

    /// <summary>
    /// 通信成功時
    /// </summary>
    /// <param name="status"></param>
    /// <param name="networkBase"></param>
    public override void Perther(NetWorkError.ErrorStatus status, NetWorkBase networkBase)
    {
		Debug.Log("call:AccessCheck.Perther");
        // networkBase must be an NWAccessCheck; otherwise the as-cast yields null and the field
        // reads below throw.
        NWAccessCheck networkClass = networkBase as NWAccessCheck;
        m_ResponseData = new Response();
        m_ResponseData.result_code = (NetWorkError.ErrorStatus)networkClass.response_code;
        Debug.Log("Location:" + networkClass.location);

        NetWorkURL.ChangeURLDomain(networkClass.location);
    }

    /// <summary>
    /// 通信失敗時
    /// </summary>
    /// <param name="status"></param>
    /// <param name="networkBase"></param>
    public override void ErrorPerther(NetWorkError.ErrorStatus status, NetWorkBase networkBase)
    {
        Debug.Log("call:AccessCheck.ErrorPerther");
        m_ResponseData = new Response();
        // The failure status itself becomes result_code, so callers read the same field in both
        // outcomes.
        m_ResponseData.result_code = status;
    }

    /// <summary>
    /// 後始末
    /// </summary>
    public override void Destroy()
    {
        Debug.Log("call:AccessCheck.Destroy");
        if (m_NWObj == null)
        {
            return;
        }
        NetWorkHelper.Instance.DelNWClass<NWAccessCheck>();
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
