/// <summary>
/// Delivers crystals to a checkpoint on the server and syncs the local crystal count with the
/// reply. On success, the drop from the old local count to the new one is reported to the mission
/// manager as crystals used. The Response carries only the result code.
/// </summary>
public class NetworkRequestCheckPointDelivery : NetworkRequestBase
{
    private NWCheckPointDelivery.SendData m_Param;
    private Response m_ResponseData;

    //---コンストラクタ---
    public NetworkRequestCheckPointDelivery(int worldId, int mapId, int contentsId, int deliveryCount)
    {
        Debug.Log("call:CheckPointDelivery.Constructor");
        // All four values are fixed here, and Request sends them unchanged.
        m_Param = new NWCheckPointDelivery.SendData(worldId, mapId, contentsId, deliveryCount);
        m_Suicide = true;
    }

    //---リクエスト---
    public override void Request()
    {
        Debug.Log("call:CheckPointDelivery.Request");
        NWCheckPointDelivery NW = NetWorkHelper.Instance.GetNWClass<NWCheckPointDelivery>();

        if (NW != null)
        {
            NW.Connect(m_Param, m_OnNetworkSuccess, m_OnNetworkFail);
        }

        m_NWObj = NW;
    }

    //---成功処理---
    public override void Perther(NetWorkError.ErrorStatus status, NetWorkBase networkBase)
    {
        Debug.Log("call:CheckPointDelivery.Perther");
        NWCheckPointDelivery obj = networkBase as NWCheckPointDelivery;
        m_ResponseData = new Response();
        m_ResponseData.result_code = (NetWorkError.ErrorStatus)obj.response_code;

        // The result code is set before this return, so absent user data still yields a Response.
        if (UserDataManager.Instance == null)
        {
            return;
        }

        UserCrystalData cryData = UserDataManager.Instance.Items.GetCrystalData(obj.crystal_id);
        // A crystal with no local record is neither updated nor counted toward missions.
        if (cryData != null)
        {
            // Read before the overwrite below: holding 10 with the server reporting 7 gives a diff
            // of 3, which is passed as the used amount.
            int diff = cryData.Num - obj.crystal_num;
            cryData.Num = obj.crystal_num;
            MissionManager.Instance.AddCount_Use(MissionDefs.ItemType.Crystal, obj.crystal_id, diff);
        }
    }

    //---エラー処理---
    public override void ErrorPerther(NetWorkError.ErrorStatus status, NetWorkBase networkBase)
    {
        Debug.Log("call:CheckPointDelivery.ErrorPerther");
        m_ResponseData = new Response();
        m_ResponseData.result_code = status;
    }

    //---デストラクタ---
    public override void Destroy()
    {
        Debug.Log("call:CheckPointDelivery.Destroy");
        if (m_NWObj == null)
        {
            return;
        }

        NetWorkHelper.Instance.DelNWClass<NWCheckPointDelivery>();
    }

    //---リスポンス---
    public Response response
    {
        get { return m_ResponseData; }
    }

    //---レスポンスデータ---
    public new class Response : NetworkRequestBase.Response
    {
    }
}
