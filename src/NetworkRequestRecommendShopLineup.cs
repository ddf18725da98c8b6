/*
 * Loads the recommend-shop lineup, the contents of each set, and the sale and limit tab values.
 * Request connects an NWRecommendShopLineup from NetWorkHelper with an empty SendData. Perther
 * rebuilds every lineup entry and set row into new objects, while the two tab arrays are passed
 * through. ErrorPerther records only the status, and Destroy releases the NW class.
 */
using UnityEngine;
using System.Collections.Generic;

public class NetworkRequestRecommendShopLineup : NetworkRequestBase
{
	public class Response : NetworkRequestBase.Response {
		public NWRecommendShopLineup.LineupInfo[] recommend_lineup_list;
        public NWRecommendShopLineup.SetInfo[] recommend_set_contents;
        public int[] tab_sale;
        public int[] tab_limit;
	};
	
	private NWRecommendShopLineup.SendData m_Param;
	private Response m_ResponseData;
	
	/// <summary>
	/// Takes no arguments; m_Suicide is false for this request.
	/// </summary>
	public NetworkRequestRecommendShopLineup()
	{

		NetworkRequestBase.Debug.Log("call:RecommendShopLineup.Constructor");
		
		m_Param = new NWRecommendShopLineup.SendData();
		
		m_Suicide = false;
	}
	
	public override void Request()
	{
		NetworkRequestBase.Debug.Log("call:RecommendShopLineup.Request");
		
		NWRecommendShopLineup nw = NetWorkHelper.Instance.GetNWClass<NWRecommendShopLineup>();
		if (nw != null){
			nw.Connect (m_Param, m_OnNetworkSuccess, m_OnNetworkFail);
		}
		
		m_NWObj = nw;
		return;
	}
	
	public override void Perther(NetWorkError.ErrorStatus status, NetWorkBase networkBase)
	{
		NetworkRequestBase.Debug.Log("call:RecommendShopLineup.Perther");
		NWRecommendShopLineup tmpObj = (NWRecommendShopLineup)networkBase;
		m_ResponseData = new Response ();
		m_ResponseData.result_code = (NetWorkError.ErrorStatus)(tmpObj.response_code);

		// Each lineup entry is rebuilt field by field into a new LineupInfo, so the response holds
		// its own objects rather than the NW object's. A null lineup array throws on Length, and
		// an empty one yields an empty array.
		List<NWRecommendShopLineup.LineupInfo> lineups = new List<NWRecommendShopLineup.LineupInfo>();
		for (int i=0; i < tmpObj.lineup.Length; i++) 
		{
			NWRecommendShopLineup.LineupInfo copyLineup = new NWRecommendShopLineup.LineupInfo();
			copyLineup.shop_contents_id = tmpObj.lineup[i].shop_contents_id;
			copyLineup.icon_id = tmpObj.lineup[i].icon_id;
			copyLineup.set_id = tmpObj.lineup[i].set_id;
			copyLineup.priority = tmpObj.lineup[i].priority;
			copyLineup.sort = tmpObj.lineup[i].sort;
			copyLineup.description = tmpObj.lineup[i].description;
			copyLineup.price_type = tmpObj.lineup[i].price_type;
			copyLineup.price_value = tmpObj.lineup[i].price_value;
			copyLineup.limit_num = tmpObj.lineup[i].limit_num;
			copyLineup.sale_type = tmpObj.lineup[i].sale_type;
			copyLineup.sale_value = tmpObj.lineup[i].sale_value;
			copyLineup.exist_start_date = tmpObj.lineup[i].exist_start_date;
			copyLineup.exist_end_date = tmpObj.lineup[i].exist_end_date;
			copyLineup.week_day = tmpObj.lineup[i].week_day;
			copyLineup.month_day = tmpObj.lineup[i].month_day;
			copyLineup.open_time = tmpObj.lineup[i].open_time;
			copyLineup.close_time = tmpObj.lineup[i].close_time;
			copyLineup.biginner_hour = tmpObj.lineup[i].biginner_hour;
			copyLineup.buy_enable = tmpObj.lineup[i].buy_enable;
			copyLineup.buy_num = tmpObj.lineup[i].buy_num;
			copyLineup.rest_buy = tmpObj.lineup[i].rest_buy;
			
			lineups.Add(copyLineup);
		}
		// Entries keep the server's order.
		m_ResponseData.recommend_lineup_list = lineups.ToArray();

        List<NWRecommendShopLineup.SetInfo> sets = new List<NWRecommendShopLineup.SetInfo>();
        // Set rows are copied the same way, four fields each; two lineup entries and three set
        // rows give arrays of length 2 and 3.
        for (int i = 0; i < tmpObj.set_contents.Length; i++) 
		{
            NWRecommendShopLineup.SetInfo copyContents = new NWRecommendShopLineup.SetInfo();
            copyContents.set_id = tmpObj.set_contents[i].set_id;
            copyContents.category = tmpObj.set_contents[i].category;
            copyContents.item_id = tmpObj.set_contents[i].item_id;
            copyContents.count = tmpObj.set_contents[i].count;

            sets.Add(copyContents);
        }

        m_ResponseData.recommend_set_contents = sets.ToArray();
        // tab_sale and tab_limit are not copied, so the response shares these arrays with the NW
        // object.
        m_ResponseData.tab_sale = tmpObj.tab_sale;
        m_ResponseData.tab_limit = tmpObj.tab_limit;
		return;
	}
	
	public override void ErrorPerther(NetWorkError.ErrorStatus status, NetWorkBase networkBase){
		NetworkRequestBase.Debug.Log("call:RecommendShopLineup.ErrorPerther");
		m_ResponseData = new Response ();
		// After an error both lists and both tab arrays stay null.
		m_ResponseData.result_code = status;
		return;
	}
	
	public override void Destroy()
	{
		NetworkRequestBase.Debug.Log("call:RecommendShopLineup.Destroy");
		
		if (m_NWObj == null) {
			return;
		}
		
		// Only reached when Request got an NW object.
		NetWorkHelper.Instance.DelNWClass<NWRecommendShopLineup>();
		return;
	}
	
	/// <summary>
	/// Null until a handler has run.
	/// </summary>
	public Response response {
		get { return m_ResponseData;}
	}
}
