/// <summary>
/// Trades one board item for another on the server, then sets local counts to the values the server
/// returns. The constructor captures both item ids, Request sends them, and Perther writes each
/// returned item's count into the user's item data. A failure records only the status.
/// </summary>
public class NetworkRequestBoardItemTrade : NetworkRequestBase
{
    private NWBoardItemTrade.SendData m_Param;
    private Response m_ResponseData;

    //---コンストラクタ---
    public NetworkRequestBoardItemTrade(int useItemId, int getItemId)
    {
        Debug.Log("call:BoardItemTrade.Constructor");
        m_Param = new NWBoardItemTrade.SendData(useItemId, getItemId);
        m_Suicide = false;
    }

    //---リクエスト---
    public override void Request()
    {
        Debug.Log("call:BoardItemTrade.Request");
        NWBoardItemTrade NW = NetWorkHelper.Instance.GetNWClass<NWBoardItemTrade>();

        if (NW != null)
        {
            NW.Connect(m_Param, m_OnNetworkSuccess, m_OnNetworkFail);
        }

        m_NWObj = NW;
    }

    //---成功処理---
    public override void Perther(NetWorkError.ErrorStatus status, NetWorkBase networkBase)
    {
        Debug.Log("call:BoardItemTrade.Perther");
        NWBoardItemTrade obj = networkBase as NWBoardItemTrade;
        m_ResponseData = new Response();
        m_ResponseData.result_code = (NetWorkError.ErrorStatus)obj.response_code;

        // The result code is already set before this check, so a missing or empty item list, or
        // absent user data, still leaves a usable Response.
        if( null == obj.items
            || 0 >= obj.items.Length
            || null == UserDataManager.Instance )
        {
            return;
        }

        //API結果
        for ( int i = 0; i < obj.items.Length; ++i )
        {
            // Null entries are skipped and the loop goes on to the next one.
            if (null == obj.items[i] )
            {
                continue;
            }
            // An item id not yet in the local list is added, so a newly gained item gets its count too.
            UserBoardItemData trade_item = UserDataManager.Instance.Items.InsertBoardItem(obj.items[i].item_id, 0);
            // The count is overwritten, not added to: if the server reports 3 for an item held
            // locally as 5, the local count becomes 3.
            trade_item.Num = obj.items[i].item_num;
        }
    }

    //---エラー処理---
    public override void ErrorPerther(NetWorkError.ErrorStatus status, NetWorkBase networkBase)
    {
        Debug.Log("call:BoardItemTrade.ErrorPerther");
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
        Debug.Log("call:BoardItemTrade.Destroy");
        if (m_NWObj == null)
        {
            return;
        }

        NetWorkHelper.Instance.DelNWClass<NWBoardItemTrade>();
    }

    //---リスポンスデータクラス---
    public new class Response : NetworkRequestBase.Response
    {
    }
}
