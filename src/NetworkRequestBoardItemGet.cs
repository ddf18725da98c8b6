/// <summary>
/// Downloads the player's board items and loads them into the local item data. On success
/// Initialize_BoardItem is called once, and then AddBoardItem is called once for each returned
/// entry. The Response carries only the result code.
/// </summary>
public class NetworkRequestBoardItemGet : NetworkRequestBase
{
    private NWBoardItemGet.SendData m_Param;
    private Response m_ResponseData;

    //---コンストラクタ---
    public NetworkRequestBoardItemGet()
    {
        Debug.Log("call:BoardItemGet.Constructor");
        m_Param = new NWBoardItemGet.SendData();
        m_Suicide = true;
    }

    //---リクエスト---
    public override void Request()
    {
        Debug.Log("call:BoardItemGet.Request");
        NWBoardItemGet NW = NetWorkHelper.Instance.GetNWClass<NWBoardItemGet>();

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
        Debug.Log("call:BoardItemGet.Perther");
        NWBoardItemGet obj = networkBase as NWBoardItemGet;
        m_ResponseData = new Response();
        m_ResponseData.result_code = (NetWorkError.ErrorStatus)obj.response_code;

        //API結果
        UserDataManager.Instance.Items.Initialize_BoardItem();
        // Initialization runs even when board_item is empty, so an empty reply still goes through
        // Initialize_BoardItem with nothing added afterwards.
        for ( int i = 0; i < obj.board_item.Length; ++i )
        {
            UserDataManager.Instance.Items.AddBoardItem( obj.board_item[i].item_id, obj.board_item[i].item_num );
        }
    }

    //---エラー処理---
    public override void ErrorPerther(NetWorkError.ErrorStatus status, NetWorkBase networkBase)
    {
        Debug.Log("call:BoardItemGet.ErrorPerther");
        // Failure keeps only the status and leaves the local item data untouched.
        m_ResponseData = new Response();
        m_ResponseData.result_code = status;
    }

    //---リスポンス---
    public Response response
    {
        get { return m_ResponseData; }
    }

    //---デストラクタ---
    public override void Destroy()
    {
        Debug.Log("call:BoardItemGet.Destroy");
        if (m_NWObj == null)
        {
            return;
        }

        NetWorkHelper.Instance.DelNWClass<NWBoardItemGet>();
    }

    //---リスポンスデータクラス---
    public new class Response : NetworkRequestBase.Response
    {
        public NWBoardItemGet.ItemList board_item;
    }
}
