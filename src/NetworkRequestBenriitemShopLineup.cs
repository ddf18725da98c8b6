/*
 * Fetches the shop lineup from the server and turns the reply into a Response that holds one
 * LineupInfo per returned entry, plus the sale and limit tab arrays. A caller builds the request,
 * calls Request to start the connection, reads response after Perther or ErrorPerther has run, and
 * calls Destroy to release the connection object. No shared game state is written: the lineup
 * lives only in the Response.
 */
using System.Collections.Generic;

public class NetworkRequestBenriitemShopLineup : NetworkRequestBase
{
    private NWBenriitemShopLineup.SendData m_Param;
    /// <summary>
    /// Stays null until one of the two callbacks runs, so reading response before then yields null.
    /// </summary>
    private Response m_ResponseData;

    //---コンストラクタ---
    public NetworkRequestBenriitemShopLineup()
    {
        Debug.Log("call:BenriitemShopLineup.Constructor");
        m_Param = new NWBenriitemShopLineup.SendData();
        m_Suicide = false;
    }
    //---リクエスト---
    public override void Request()
    {
        Debug.Log("call:BenriitemShopLineup.Request");
        // GetNWClass can return null, and in that case Connect is skipped.
        NWBenriitemShopLineup NW = NetWorkHelper.Instance.GetNWClass<NWBenriitemShopLineup>();

        if (NW != null)
        {
            NW.Connect(m_Param, m_OnNetworkSuccess, m_OnNetworkFail);
        }

        // Stored even when null, so Destroy can tell whether there is a connection object to
        // release.
        m_NWObj = NW;
    }

    //---成功処理---
    public override void Perther(NetWorkError.ErrorStatus status, NetWorkBase networkBase)
    {
        Debug.Log("call:BenriitemShopLineup.Perther");
        NWBenriitemShopLineup obj = networkBase as NWBenriitemShopLineup;
        m_ResponseData = new Response();
        m_ResponseData.result_code = (NetWorkError.ErrorStatus)obj.response_code;

        // Each entry is copied field by field into a new LineupInfo, so the result array holds its
        // own objects rather than the reply's. An empty lineup gives an empty array.
        List<NWBenriitemShopLineup.LineupInfo> lineup_list = new List<NWBenriitemShopLineup.LineupInfo>();
        for (int i = 0; i < obj.lineup.Length; ++i)
        {
            NWBenriitemShopLineup.LineupInfo lineup = new NWBenriitemShopLineup.LineupInfo();
            lineup.shop_contents_id = obj.lineup[i].shop_contents_id;
            lineup.icon_id = obj.lineup[i].icon_id;
            lineup.priority = obj.lineup[i].priority;
            lineup.sort = obj.lineup[i].sort;
            lineup.category = obj.lineup[i].category;
            lineup.item_id = obj.lineup[i].item_id;
            lineup.count = obj.lineup[i].count;
            lineup.description = obj.lineup[i].description;
            lineup.price_type = obj.lineup[i].price_type;
            lineup.price_value = obj.lineup[i].price_value;
            lineup.limit_num = obj.lineup[i].limit_num;
            lineup.limit_interval_date = obj.lineup[i].limit_interval_date;
            lineup.sale_type = obj.lineup[i].sale_type;
            lineup.sale_value = obj.lineup[i].sale_value;
            lineup.exist_start_date = obj.lineup[i].exist_start_date;
            lineup.exist_end_date = obj.lineup[i].exist_end_date;
            lineup.week_day = obj.lineup[i].week_day;
            lineup.month_day = obj.lineup[i].month_day;
            lineup.open_time = obj.lineup[i].open_time;
            lineup.close_time = obj.lineup[i].close_time;
            lineup.biginner_hour = obj.lineup[i].biginner_hour;
            lineup.buy_enable = obj.lineup[i].buy_enable;
            lineup.buy_num = obj.lineup[i].buy_num;
            lineup.rest_buy = obj.lineup[i].rest_buy;

            lineup_list.Add(lineup);
        }
        m_ResponseData.benriitem_lineup_list = lineup_list.ToArray();
        // Arrays are reference types, so these two fields share the reply object's int arrays
        // instead of holding copies.
        m_ResponseData.tab_sale = obj.tab_sale;
        m_ResponseData.tab_limit = obj.tab_limit;
    }

    //---エラー処理---
    public override void ErrorPerther(NetWorkError.ErrorStatus status, NetWorkBase networkBase)
    {
        Debug.Log("call:BenriitemShopLineup.ErrorPerther");
        m_ResponseData = new Response();
        // On failure only the status is kept, and the lineup and tab fields stay null.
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
        Debug.Log("call:BenriitemShopLineup.Destroy");
        // Skipped when Request got no connection object, so DelNWClass is only called for one that
        // was obtained.
        if (m_NWObj == null)
        {
            return;
        }

        NetWorkHelper.Instance.DelNWClass<NWBenriitemShopLineup>();
    }

    //---リスポンスデータクラス---
    public new class Response : NetworkRequestBase.Response
    {
        public NWBenriitemShopLineup.LineupInfo[] benriitem_lineup_list;
        public int[] tab_sale;
        public int[] tab_limit;
    }
}
