/*
 * Sends a flip request for one placed decoration, identified by its unique id and a flip value,
 * through the shared NWDecoFlip object obtained from NetWorkHelper, and keeps only the result
 * code. Request must run first: it stores the NW object in m_NWObj, which Destroy checks before
 * releasing the NWDecoFlip slot, while Perther or ErrorPerther create the Response read through
 * the response property.
 */
using UnityEngine;

public class NetworkRequestDecoFlip : NetworkRequestBase
{
	private NWDecoFlip.SendData m_Param;
	private NetworkRequestDecoFlip.Response m_ResponseData;
	public NetworkRequestDecoFlip(int uniqueId, int flip)
	{
		NetworkRequestBase.Debug.Log("call:DecoFlip.Constructor");
		this.m_Param = new NWDecoFlip.SendData(uniqueId, flip);
		this.m_Suicide = true;
	}
	public override void Request()
	{
		NetworkRequestBase.Debug.Log("call:DecoFlip.Request");
		NWDecoFlip nWDecoFlip = App.SingletonMonoBehaviour<NetWorkHelper>.Instance.GetNWClass<NWDecoFlip>();
		if (nWDecoFlip != null)
		{
			nWDecoFlip.Connect(this.m_Param, this.m_OnNetworkSuccess, this.m_OnNetworkFail);
		}
		// Stored even when GetNWClass returned null, so Destroy can tell no NW object was obtained
		// and skip DelNWClass.
		this.m_NWObj = nWDecoFlip;
	}
	public override void Perther(NetWorkError.ErrorStatus status, NetWorkBase networkBase)
	{
		NetworkRequestBase.Debug.Log("call:DecoFlip.Perther");
		NWDecoFlip nWDecoFlip = networkBase as NWDecoFlip;
		this.m_ResponseData = new NetworkRequestDecoFlip.Response();
		this.m_ResponseData.result_code = (NetWorkError.ErrorStatus)nWDecoFlip.response_code;
	}
	public override void ErrorPerther(NetWorkError.ErrorStatus status, NetWorkBase networkBase)
	{
		NetworkRequestBase.Debug.Log("call:DecoFlip.ErrorPerther");
		this.m_ResponseData = new NetworkRequestDecoFlip.Response();
		this.m_ResponseData.result_code = status;
	}
	public override void Destroy()
	{
		NetworkRequestBase.Debug.Log("call:DecoFlip.Destroy");
		if (this.m_NWObj == null)
		{
			return;
		}
		App.SingletonMonoBehaviour<NetWorkHelper>.Instance.DelNWClass<NWDecoFlip>();
	}
	public NetworkRequestDecoFlip.Response response
	{
		get
		{
			return this.m_ResponseData;
		}
	}
	public class Response : NetworkRequestBase.Response
	{
		public string auth_code;
		public Response()
		{
		}
	}
}
