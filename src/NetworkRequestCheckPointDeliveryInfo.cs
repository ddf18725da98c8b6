/// <summary>
/// Fetches checkpoint delivery counts from the server and exposes them through the Response without
/// touching any shared game state. Request starts the connection, Perther copies the contents id
/// and the all and solo delivery counts, and ErrorPerther keeps only the status. Destroy releases
/// the connection object when Request obtained one.
/// </summary>
public class NetworkRequestCheckPointDeliveryInfo : NetworkRequestBase
{
    private NWCheckPointDeliveryInfo.SendData m_Param;
    private Response m_ResponseData;

    //---コンストラクタ---
    public NetworkRequestCheckPointDeliveryInfo()
    {
        Debug.Log("call:CheckPointDeliveryInfo.Constructor");
        // Sent empty, because this request takes no caller values.
        m_Param = new NWCheckPointDeliveryInfo.SendData();
        m_Suicide = true;
    }

    //---リクエスト---
    public override void Request()
    {
        Debug.Log("call:CheckPointDeliveryInfo.Request");
        NWCheckPointDeliveryInfo NW = NetWorkHelper.Instance.GetNWClass<NWCheckPointDeliveryInfo>();

        if (NW != null)
        {
            NW.Connect(m_Param, m_OnNetworkSuccess, m_OnNetworkFail);
        }

        // Kept even when null, so Destroy can skip DelNWClass.
        m_NWObj = NW;

    }

    //---成功処理---
    public override void Perther(NetWorkError.ErrorStatus status, NetWorkBase networkBase)
    {
        Debug.Log("call:CheckPointDeliveryInfo.Perther");
        NWCheckPointDeliveryInfo obj = networkBase as NWCheckPointDeliveryInfo;
        m_ResponseData = new Response();
        m_ResponseData.result_code = (NetWorkError.ErrorStatus)obj.response_code;

        // Plain int copies; after ErrorPerther these fields stay 0, so check result_code before
        // using them.
        m_ResponseData.contents_id = obj.contents_id;
        m_ResponseData.all_delivery_count = obj.all_delivery_count;
        m_ResponseData.solo_delivery_count = obj.solo_delivery_count;
    }


    //---エラー処理---
    public override void ErrorPerther(NetWorkError.ErrorStatus status, NetWorkBase networkBase)
    {
        Debug.Log("call:CheckPointDeliveryInfo.ErrorPerther");
        m_ResponseData = new Response();
        m_ResponseData.result_code = status;
    }

    //---デストラクタ---
    public override void Destroy()
    {
        Debug.Log("call:CheckPointDeliveryInfo.Destroy");
        if (m_NWObj == null)
        {
            return;
        }

        NetWorkHelper.Instance.DelNWClass<NWCheckPointDeliveryInfo>();
    }

    //---リスポンス---
    public Response response
    {
        // Null until one of the callbacks has run.
        get { return m_ResponseData; }
    }

    //---レスポンスデータ---
    public new class Response : NetworkRequestBase.Response
    {
        public int contents_id;
        public int all_delivery_count;
        public int solo_delivery_count;
    }
}
