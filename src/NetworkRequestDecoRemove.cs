/*
 * Removes one placed decoration, identified by its unique id, and on success stores the server's
 * new apple cap in the profile. Request connects the shared NWDecoRemove object from NetWorkHelper
 * with the base class callbacks. Perther reads that object's response_code and apples_num_max,
 * ErrorPerther records only the status, and Destroy releases the NW object if Request got one.
 */
using UnityEngine;

public class NetworkRequestDecoRemove : NetworkRequestBase
{
	private NWDecoRemove.SendData m_Param;
	private NetworkRequestDecoRemove.Response m_ResponseData;
	public NetworkRequestDecoRemove(int uniqueId)
	{
		NetworkRequestBase.Debug.Log("call:DecoRemove.Constructor");
		this.m_Param = new NWDecoRemove.SendData(uniqueId);
		this.m_Suicide = true;
	}
	public override void Request()
	{
		NetworkRequestBase.Debug.Log("call:DecoRemove.Request");
		NWDecoRemove nWDecoRemove = App.SingletonMonoBehaviour<NetWorkHelper>.Instance.GetNWClass<NWDecoRemove>();
		if (nWDecoRemove != null)
		{
			nWDecoRemove.Connect(this.m_Param, this.m_OnNetworkSuccess, this.m_OnNetworkFail);
		}
		this.m_NWObj = nWDecoRemove;
	}
	public override void Perther(NetWorkError.ErrorStatus status, NetWorkBase networkBase)
	{
		NetworkRequestBase.Debug.Log("call:DecoRemove.Perther");
		NWDecoRemove nWDecoRemove = networkBase as NWDecoRemove;
		this.m_ResponseData = new NetworkRequestDecoRemove.Response();
		this.m_ResponseData.result_code = (NetWorkError.ErrorStatus)nWDecoRemove.response_code;
		// Only the apple cap is refreshed here; this class removes no local decoparts record.
		App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_MaxApple = nWDecoRemove.apples_num_max;
	}
	public override void ErrorPerther(NetWorkError.ErrorStatus status, NetWorkBase networkBase)
	{
		NetworkRequestBase.Debug.Log("call:DecoRemove.ErrorPerther");
		this.m_ResponseData = new NetworkRequestDecoRemove.Response();
		// An error changes no profile data, so m_MaxApple keeps its value from before the request.
		this.m_ResponseData.result_code = status;
	}
	public override void Destroy()
	{
		NetworkRequestBase.Debug.Log("call:DecoRemove.Destroy");
		if (this.m_NWObj == null)
		{
			return;
		}
		App.SingletonMonoBehaviour<NetWorkHelper>.Instance.DelNWClass<NWDecoRemove>();
	}
	public NetworkRequestDecoRemove.Response response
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
