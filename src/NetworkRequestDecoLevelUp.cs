/*
 * Combines a base decoration with a material decoration and mirrors the outcome locally; unlike
 * the other requests in this set it sets m_Suicide to false. On success Perther copies the
 * resulting part's id and level into the Response, refreshes the apple count and writes the new
 * level into the matching UserDecopartsData record.
 */
using UnityEngine;

public class NetworkRequestDecoLevelUp : NetworkRequestBase
{
	private NWDecoLevelUp.SendData m_Param;
	private NetworkRequestDecoLevelUp.Response m_ResponseData;
	public NetworkRequestDecoLevelUp(int baseId, int materialId)
	{
		NetworkRequestBase.Debug.Log("call:DecoLevelUp.Constructor");
		this.m_Param = new NWDecoLevelUp.SendData(baseId, materialId);
		this.m_Suicide = false;
	}
	public override void Request()
	{
		NetworkRequestBase.Debug.Log("call:DecoLevelUp.Request");
		NWDecoLevelUp nWDecoLevelUp = App.SingletonMonoBehaviour<NetWorkHelper>.Instance.GetNWClass<NWDecoLevelUp>();
		if (nWDecoLevelUp != null)
		{
			nWDecoLevelUp.Connect(this.m_Param, this.m_OnNetworkSuccess, this.m_OnNetworkFail);
		}
		this.m_NWObj = nWDecoLevelUp;
	}
	public override void Perther(NetWorkError.ErrorStatus status, NetWorkBase networkBase)
	{
		NetworkRequestBase.Debug.Log("call:DecoLevelUp.Perther");
		NWDecoLevelUp nWDecoLevelUp = networkBase as NWDecoLevelUp;
		this.m_ResponseData = new NetworkRequestDecoLevelUp.Response();
		this.m_ResponseData.result_code = (NetWorkError.ErrorStatus)nWDecoLevelUp.response_code;
		// id and level stay at 0 when ErrorPerther builds the response instead.
		this.m_ResponseData.id = nWDecoLevelUp.deco_info.id;
		this.m_ResponseData.level = nWDecoLevelUp.deco_info.level;
		App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_Apple = nWDecoLevelUp.user_info.apples_num;
		// Precondition: Items must already hold a record for deco_info.id, because Level is
		// assigned to the result without a null check.
		UserDecopartsData decopartsData = App.SingletonMonoBehaviour<UserDataManager>.Instance.Items.GetDecopartsData(nWDecoLevelUp.deco_info.id);
		decopartsData.Level = nWDecoLevelUp.deco_info.level;
	}
	public override void ErrorPerther(NetWorkError.ErrorStatus status, NetWorkBase networkBase)
	{
		NetworkRequestBase.Debug.Log("call:DecoLevelUp.ErrorPerther");
		this.m_ResponseData = new NetworkRequestDecoLevelUp.Response();
		this.m_ResponseData.result_code = status;
	}
	public override void Destroy()
	{
		NetworkRequestBase.Debug.Log("call:DecoLevelUp.Destroy");
		if (this.m_NWObj == null)
		{
			return;
		}
		// Releases the NWDecoLevelUp slot only when Request stored a non-null object in m_NWObj.
		App.SingletonMonoBehaviour<NetWorkHelper>.Instance.DelNWClass<NWDecoLevelUp>();
	}
	public NetworkRequestDecoLevelUp.Response response
	{
		get
		{
			return this.m_ResponseData;
		}
	}
	public class Response : NetworkRequestBase.Response
	{
		public string auth_code;
		public int id;
		public int level;
		public Response()
		{
		}
	}
}
