/*
 * Sends a ripen request with the two ids given to the constructor and keeps only the result code;
 * neither path changes user or profile data. Request connects the shared NWDecoRipen object from
 * NetWorkHelper, Perther reads its response_code, ErrorPerther keeps the status, and Destroy
 * releases the object if Request obtained one. Its log lines use the DecoHarvest label.
 */
using UnityEngine;

public class NetworkRequestDecoRipen : NetworkRequestBase
{
	private NWDecoRipen.SendData m_Param;
	private NetworkRequestDecoRipen.Response m_ResponseData;
	public NetworkRequestDecoRipen(int minoru_id, int world_id)
	{
		NetworkRequestBase.Debug.Log("call:DecoHarvest.Constructor");
		this.m_Param = new NWDecoRipen.SendData(minoru_id, world_id);
		this.m_Suicide = true;
	}
	public override void Request()
	{
		NetworkRequestBase.Debug.Log("call:DecoHarvest.Request");
		NWDecoRipen nWDecoRipen = App.SingletonMonoBehaviour<NetWorkHelper>.Instance.GetNWClass<NWDecoRipen>();
		if (nWDecoRipen != null)
		{
			nWDecoRipen.Connect(this.m_Param, this.m_OnNetworkSuccess, this.m_OnNetworkFail);
		}
		this.m_NWObj = nWDecoRipen;
	}
	public override void Perther(NetWorkError.ErrorStatus status, NetWorkBase networkBase)
	{
		NetworkRequestBase.Debug.Log("call:DecoHarvest.Perther");
		NWDecoRipen nWDecoRipen = networkBase as NWDecoRipen;
		this.m_ResponseData = new NetworkRequestDecoRipen.Response();
		this.m_ResponseData.result_code = (NetWorkError.ErrorStatus)nWDecoRipen.response_code;
	}
	public override void ErrorPerther(NetWorkError.ErrorStatus status, NetWorkBase networkBase)
	{
		NetworkRequestBase.Debug.Log("call:DecoHarvest.ErrorPerther");
		this.m_ResponseData = new NetworkRequestDecoRipen.Response();
		this.m_ResponseData.result_code = status;
	}
	public override void Destroy()
	{
		NetworkRequestBase.Debug.Log("call:DecoHarvest.Destroy");
		if (this.m_NWObj == null)
		{
			return;
		}
		App.SingletonMonoBehaviour<NetWorkHelper>.Instance.DelNWClass<NWDecoRipen>();
	}
	public NetworkRequestDecoRipen.Response response
	{
		get
		{
			return this.m_ResponseData;
		}
	}
	/// <summary>
	/// Unlike most responses in this set it has no auth_code field; result_code comes from the base
	/// Response.
	/// </summary>
	public class Response : NetworkRequestBase.Response
	{
		public Response()
		{
		}
	}
}
