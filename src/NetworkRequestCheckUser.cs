/// <summary>
/// Checks the user with the server using a token, uid, channel code and sdk type, and sends
/// failures through its own handler. The handler is registered in Request before the connection
/// starts. An update-required status is closed out through DoneSet, and any other status goes to
/// the network manager's common error handling. Success and error both store only the result code.
/// </summary>
public class NetworkRequestCheckUser : NetworkRequestBase
{
    private NWCheckUser.SendData m_Param;
    private Response m_ResponseData;

    //---コンストラクタ---
    public NetworkRequestCheckUser( string token, string uid, string channel_code, string sdk_type )
    {
        Debug.Log("call:InitReg.Constructor");
        m_Param = new NWCheckUser.SendData( token, uid, channel_code, sdk_type );

        m_Suicide = false;
    }

    //---リクエスト---
    public override void Request()
    {
        Debug.Log("call:NWCheckUser.Request");
        // Registered before GetNWClass and Connect, so it is in place before the request goes out.
        SetFailCallback(CheckUserFailCallback); // 握り潰し対応

		NWCheckUser NW = NetWorkHelper.Instance.GetNWClass<NWCheckUser>();

        if (NW != null)
        {
            NW.Connect(m_Param, m_OnNetworkSuccess, m_OnNetworkFail);
        }

        m_NWObj = NW;
    }

    // CheckUser 失敗コールバック
    void CheckUserFailCallback(NetWorkError.ErrorStatus status, string message, NetWorkBase networkBase)
    {
        switch (status)
        {
            // Handled apart from the common path: the network object is passed to DoneSet, and
            // CommonErrorCall is not invoked.
            case NetWorkError.ErrorStatus.UPDATE_REQUEST:// 9999
                // アプリ更新必須
                var mgr = NetworkManager.Instance;
                mgr.DoneSet(networkBase);
                break;

            // Every other status, including ones not listed here, goes to CommonErrorCall with
            // null and true as the last two arguments.
            default:
                // 共通処理へ任せる
                NetworkManager.Instance.CommonErrorCall(status, message, networkBase, null, true);
                break;
        }
    }

    //---成功処理---
    public override void Perther(NetWorkError.ErrorStatus status, NetWorkBase networkBase)
    {
        Debug.Log("call:InitReg.Perther");
        NWCheckUser obj = networkBase as NWCheckUser;
        m_ResponseData = new Response();
        m_ResponseData.result_code = (NetWorkError.ErrorStatus)obj.response_code;
    }

    //---エラー処理---
    public override void ErrorPerther(NetWorkError.ErrorStatus status, NetWorkBase networkBase)
    {
        Debug.Log("call:InitReg.ErrorPerther");
        m_ResponseData = new Response();
        m_ResponseData.result_code = status;
    }

    //---デストラクタ---
    public override void Destroy()
    {
        Debug.Log("call:InitReg.Destroy");
        if (m_NWObj == null)
        {
            return;
        }

        NetWorkHelper.Instance.DelNWClass<NWCheckUser>();
    }
    //---リスポンス---
    public Response response
    {
        get { return m_ResponseData; }
    }

    //---レスポンスデータクラス---
    public new class Response : NetworkRequestBase.Response
    {
    }
}
