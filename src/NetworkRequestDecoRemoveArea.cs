/*
 * Removes decorations for a whole region of one world, sending the world id and region number, and
 * on success updates the apple cap and one board item in the local user data. Request connects the
 * NWDecoRemoveArea object from NetWorkHelper, Perther or ErrorPerther fill the Response, and
 * Destroy releases the object.
 */
using UnityEngine;

public class NetworkRequestDecoRemoveArea : NetworkRequestBase
{
	private NWDecoRemoveArea.SendData m_Param;
	private NetworkRequestDecoRemoveArea.Response m_ResponseData;
	public NetworkRequestDecoRemoveArea(int worldId, int region)
	{
		NetworkRequestBase.Debug.Log("call:DecoRemoveArea.Constructor");
		this.m_Param = new NWDecoRemoveArea.SendData(worldId, region);
		this.m_Suicide = true;
	}
	public override void Request()
	{
		NetworkRequestBase.Debug.Log("call:DecoRemoveArea.Request");
		NWDecoRemoveArea nWDecoRemoveArea = App.SingletonMonoBehaviour<NetWorkHelper>.Instance.GetNWClass<NWDecoRemoveArea>();
		if (nWDecoRemoveArea != null)
		{
			nWDecoRemoveArea.Connect(this.m_Param, this.m_OnNetworkSuccess, this.m_OnNetworkFail);
		}
		// Assigned even when GetNWClass returned null, so Destroy skips DelNWClass in that case.
		this.m_NWObj = nWDecoRemoveArea;
	}
	public override void Perther(NetWorkError.ErrorStatus status, NetWorkBase networkBase)
	{
		NetworkRequestBase.Debug.Log("call:DecoRemoveArea.Perther");
		NWDecoRemoveArea nWDecoRemoveArea = networkBase as NWDecoRemoveArea;
		this.m_ResponseData = new NetworkRequestDecoRemoveArea.Response();
		this.m_ResponseData.result_code = (NetWorkError.ErrorStatus)nWDecoRemoveArea.response_code;
		App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_MaxApple = nWDecoRemoveArea.apples_num_max;
		// This call sits only in Perther, not in ErrorPerther, so the AddBoardItem call with id
		// 100204 and -1 is made only when the reply is processed, and an error path leaves board
		// items as they were.
		App.SingletonMonoBehaviour<UserDataManager>.Instance.Items.AddBoardItem(100204, -1);
	}
	public override void ErrorPerther(NetWorkError.ErrorStatus status, NetWorkBase networkBase)
	{
		NetworkRequestBase.Debug.Log("call:DecoRemoveArea.ErrorPerther");
		this.m_ResponseData = new NetworkRequestDecoRemoveArea.Response();
		this.m_ResponseData.result_code = status;
	}
	public override void Destroy()
	{
		NetworkRequestBase.Debug.Log("call:DecoRemoveArea.Destroy");
		if (this.m_NWObj == null)
		{
			return;
		}
		App.SingletonMonoBehaviour<NetWorkHelper>.Instance.DelNWClass<NWDecoRemoveArea>();
	}
	public NetworkRequestDecoRemoveArea.Response response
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
