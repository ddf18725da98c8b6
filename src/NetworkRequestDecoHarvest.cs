/*
 * Harvests one or more placed decorations in a single request and, on success, copies the user
 * status the server returns into the local profile. The id array and auto flag go into
 * NWDecoHarvest.SendData. Request connects the shared NWDecoHarvest object from NetWorkHelper with
 * the base class callbacks. Perther reads that object's response_code and user_info, and Destroy
 * releases the object only if Request obtained one.
 */
using UnityEngine;

public class NetworkRequestDecoHarvest : NetworkRequestBase
{
	private NWDecoHarvest.SendData m_Param;
	private NetworkRequestDecoHarvest.Response m_ResponseData;
	public NetworkRequestDecoHarvest(int[] uniqueIds, bool isAuto = false)
	{
		NetworkRequestBase.Debug.Log("call:DecoHarvest.Constructor");
		this.m_Param = new NWDecoHarvest.SendData(uniqueIds, isAuto);
		this.m_Suicide = true;
	}
	public override void Request()
	{
		NetworkRequestBase.Debug.Log("call:DecoHarvest.Request");
		NWDecoHarvest nWDecoHarvest = App.SingletonMonoBehaviour<NetWorkHelper>.Instance.GetNWClass<NWDecoHarvest>();
		if (nWDecoHarvest != null)
		{
			nWDecoHarvest.Connect(this.m_Param, this.m_OnNetworkSuccess, this.m_OnNetworkFail);
		}
		this.m_NWObj = nWDecoHarvest;
	}
	public override void Perther(NetWorkError.ErrorStatus status, NetWorkBase networkBase)
	{
		NetworkRequestBase.Debug.Log("call:DecoHarvest.Perther");
		NWDecoHarvest nWDecoHarvest = networkBase as NWDecoHarvest;
		this.m_ResponseData = new NetworkRequestDecoHarvest.Response();
		// networkBase has to be the NWDecoHarvest this request connected; the result code is read
		// from its response_code, not from the status argument.
		this.m_ResponseData.result_code = (NetWorkError.ErrorStatus)nWDecoHarvest.response_code;
		App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_UserLevel = nWDecoHarvest.user_info.user_level;
		App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_NowExp = nWDecoHarvest.user_info.exp_point;
		// Only slot 0 of m_HappyPoint is refreshed; the other slots keep their earlier values.
		App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_HappyPoint[0] = nWDecoHarvest.user_info.happy_point;
		App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_MaxMove = nWDecoHarvest.user_info.movable_count_max;
		// m_MaxMove is written before InitialMoveNum receives the remaining move count from the
		// same user_info.
		App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.InitialMoveNum(nWDecoHarvest.user_info.movable_count_remain);
		App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_Coin = nWDecoHarvest.user_info.kitty_coins_num;
		App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_Apple = nWDecoHarvest.user_info.apples_num;
		App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_Gem = nWDecoHarvest.user_info.kitty_gems_num;
	}
	public override void ErrorPerther(NetWorkError.ErrorStatus status, NetWorkBase networkBase)
	{
		NetworkRequestBase.Debug.Log("call:DecoHarvest.ErrorPerther");
		this.m_ResponseData = new NetworkRequestDecoHarvest.Response();
		// On error only the status is kept; the profile is left as it was before the request.
		this.m_ResponseData.result_code = status;
	}
	public override void Destroy()
	{
		NetworkRequestBase.Debug.Log("call:DecoHarvest.Destroy");
		if (this.m_NWObj == null)
		{
			return;
		}
		App.SingletonMonoBehaviour<NetWorkHelper>.Instance.DelNWClass<NWDecoHarvest>();
	}
	public NetworkRequestDecoHarvest.Response response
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
