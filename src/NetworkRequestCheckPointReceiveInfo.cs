/// <summary>
/// Collects the reward for one checkpoint and credits it locally. On success, the reply's contents
/// id is looked up in master data to find the delivered crystal, and receive_num plus reward_up is
/// added both to that crystal and to the mission get count. The raw reply values are also kept in
/// the Response.
/// </summary>
public class NetworkRequestCheckPointReceiveInfo : NetworkRequestBase
{
    private NWCheckPointReceiveInfo.SendData m_Param;
    private Response m_ResponseData;

    //---コンストラクタ---
    public NetworkRequestCheckPointReceiveInfo(int checkpointId)
    {
        Debug.Log("call:CheckPointReceiveInfo.Constructor");
        m_Param = new NWCheckPointReceiveInfo.SendData( checkpointId );
        m_Suicide = true;
    }

    //---リクエスト---
    public override void Request()
    {
        Debug.Log("call:CheckPointReceiveInfo.Request");
        NWCheckPointReceiveInfo NW = NetWorkHelper.Instance.GetNWClass<NWCheckPointReceiveInfo>();

        if (NW != null)
        {
            NW.Connect(m_Param, m_OnNetworkSuccess, m_OnNetworkFail);
        }

        m_NWObj = NW;
    }

    //---成功処理---
    public override void Perther(NetWorkError.ErrorStatus status, NetWorkBase networkBase)
    {
        Debug.Log("call:CheckPointReceiveInfo.Perther");
        NWCheckPointReceiveInfo obj = networkBase as NWCheckPointReceiveInfo;
        m_ResponseData = new Response();
        m_ResponseData.result_code = (NetWorkError.ErrorStatus)obj.response_code;

        m_ResponseData.contents_id = obj.contents_id;
        m_ResponseData.receive_num = obj.receive_num;
        m_ResponseData.laps = obj.laps;
        m_ResponseData.reward_up = obj.reward_up;

        // Without a master entry the method stops here: the Response is already filled, but no
        // crystals are credited.
        MasterData.MasterCheckPointContentsData contentsData = MasterDataManager.Instance.GetMasterCheckPointContentsData(obj.contents_id);
        if (contentsData == null)
        {
            return;
        }

        UserCrystalData cryData = UserDataManager.Instance.Items.GetCrystalData(contentsData.DeliveryItemId);
        // The crystal must already have a local record; otherwise the reward is neither added nor
        // counted.
        if (cryData != null)
        {
            // Base and bonus are added together: receive_num 4 with reward_up 2 adds 6 to both the
            // item data and the mission count.
            UserDataManager.Instance.Items.AddCrystalData(cryData.MasterId, obj.receive_num + obj.reward_up);

            MissionManager.Instance.AddCount_Get(MissionDefs.ItemType.Crystal, cryData.MasterId, obj.receive_num + obj.reward_up);
        }
    }

    //---エラー処理---
    public override void ErrorPerther(NetWorkError.ErrorStatus status, NetWorkBase networkBase)
    {
        Debug.Log("call:CheckPointReceiveInfo.ErrorPerther");
        m_ResponseData = new Response();
        // Failure records only the status and credits nothing.
        m_ResponseData.result_code = status;
    }

    //---デストラクタ---
    public override void Destroy()
    {
        Debug.Log("call:CheckPointReceiveInfo.Destroy");
        if (m_NWObj == null)
        {
            return;
        }

        NetWorkHelper.Instance.DelNWClass<NWCheckPointReceiveInfo>();
    }

    //---リスポンス---
    public Response response
    {
        get { return m_ResponseData; }
    }

    //---レスポンスデータ---
    public new class Response : NetworkRequestBase.Response
    {
        public int contents_id;
        public int receive_num;
        public int laps;
        public int reward_up;
    }
}
