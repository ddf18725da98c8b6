/*
 * Asks the server how the player's gems split into free and paid amounts and passes both numbers
 * back through the Response without touching the profile. SendData carries no arguments. Request
 * connects the shared NWDiamondBreakdown object from NetWorkHelper, Perther copies free_gem and
 * payment_gem from it, and Destroy releases the object if Request obtained one.
 */
using UnityEngine;

public class NetworkRequestDiamondBreakdown : NetworkRequestBase
{
	private NWDiamondBreakdown.SendData m_Param;
	private NetworkRequestDiamondBreakdown.Response m_ResponseData;
	public NetworkRequestDiamondBreakdown()
	{
		NetworkRequestBase.Debug.Log("call:DiamondBreakdown.Constructor");
		this.m_Param = new NWDiamondBreakdown.SendData();
		this.m_Suicide = true;
	}
	public override void Request()
	{
		NetworkRequestBase.Debug.Log("call:DiamondBreakdown.Request");
		NWDiamondBreakdown nWDiamondBreakdown = App.SingletonMonoBehaviour<NetWorkHelper>.Instance.GetNWClass<NWDiamondBreakdown>();
		if (nWDiamondBreakdown != null)
		{
			nWDiamondBreakdown.Connect(this.m_Param, this.m_OnNetworkSuccess, this.m_OnNetworkFail);
		}
		this.m_NWObj = nWDiamondBreakdown;
	}
	public override void Perther(NetWorkError.ErrorStatus status, NetWorkBase networkBase)
	{
		NetworkRequestBase.Debug.Log("call:DiamondBreakdown.Perther");
		NWDiamondBreakdown nWDiamondBreakdown = networkBase as NWDiamondBreakdown;
		this.m_ResponseData = new NetworkRequestDiamondBreakdown.Response();
		this.m_ResponseData.result_code = (NetWorkError.ErrorStatus)nWDiamondBreakdown.response_code;
		this.m_ResponseData.free_gem = nWDiamondBreakdown.free_gem;
		// These two values live only in this Response; the profile's m_Gem is not changed here.
		this.m_ResponseData.payment_gem = nWDiamondBreakdown.payment_gem;
	}
	public override void ErrorPerther(NetWorkError.ErrorStatus status, NetWorkBase networkBase)
	{
		NetworkRequestBase.Debug.Log("call:DiamondBreakdown.ErrorPerther");
		this.m_ResponseData = new NetworkRequestDiamondBreakdown.Response();
		// Both gem counts stay 0 on this path, so callers should check result_code before showing
		// them.
		this.m_ResponseData.result_code = status;
	}
	public override void Destroy()
	{
		NetworkRequestBase.Debug.Log("call:DiamondBreakdown.Destroy");
		if (this.m_NWObj == null)
		{
			return;
		}
		App.SingletonMonoBehaviour<NetWorkHelper>.Instance.DelNWClass<NWDiamondBreakdown>();
	}
	public NetworkRequestDiamondBreakdown.Response response
	{
		get
		{
			// Returns null until Perther or ErrorPerther has run.
			return this.m_ResponseData;
		}
	}
	public class Response : NetworkRequestBase.Response
	{
		public int free_gem;
		public int payment_gem;
		public Response()
		{
		}
	}
}
