/*
 * Sends a recommend-shop purchase of one shop item and count, and keeps only the server's result
 * code. The constructor fills SendData, and Request connects an NWRecommendBuy from NetWorkHelper.
 * Perther or ErrorPerther sets the code, and Destroy releases the NW class.
 */
using UnityEngine;

public class NetworkRequestRecommendBuy : NetworkRequestBase
{
	public class Response : NetworkRequestBase.Response {
	};
	
	private NWRecommendBuy.SendData m_Param;
	private Response m_ResponseData;

	/// <summary>
	/// shopContentsId and countBuy go into SendData as given; no range check happens here.
	/// </summary>
	public NetworkRequestRecommendBuy(int shopContentsId, int countBuy)
	{
		
		NetworkRequestBase.Debug.Log("call:RecommendBuy.Constructor");
		
		m_Param = new NWRecommendBuy.SendData(shopContentsId, countBuy);
		
		m_Suicide = true;
	}
	
	public override void Request()
	{
		NetworkRequestBase.Debug.Log("call:RecommendBuy.Request");
		
		NWRecommendBuy nw = NetWorkHelper.Instance.GetNWClass<NWRecommendBuy>();
		if (nw != null){
			nw.Connect (m_Param, m_OnNetworkSuccess, m_OnNetworkFail);
		}

		// Stored even when null, so Destroy can skip DelNWClass.
		m_NWObj = nw;	
	}
	
	public override void Perther(NetWorkError.ErrorStatus status, NetWorkBase networkBase)
	{
		NetworkRequestBase.Debug.Log("call:RecommendBuy.Perther");
		NWRecommendBuy tmpObj = (NWRecommendBuy)networkBase;
		m_ResponseData = new Response ();
		// Success carries no other data in this response; the code comes from response_code.
		m_ResponseData.result_code = (NetWorkError.ErrorStatus)(tmpObj.response_code);
	}
	
	public override void ErrorPerther(NetWorkError.ErrorStatus status, NetWorkBase networkBase){

		NetworkRequestBase.Debug.Log("call:RecommendBuy.ErrorPerther");
		
		m_ResponseData = new Response ();
		// On error the status argument becomes the result code.
		m_ResponseData.result_code = status;
	}
	
	public override void Destroy()
	{
		NetworkRequestBase.Debug.Log("call:RecommendBuy.Destroy");
		
		if (m_NWObj == null) {
			return;
		}
		
		NetWorkHelper.Instance.DelNWClass<NWRecommendBuy>();
	}
	
	public Response response {
		get { return m_ResponseData;}
	}
}
