/*
 * Sends a dice-use request for the given world id and syncs the move state the server returns.
 * Perther writes the maximum move count, then the remaining count through InitialMoveNum, then the
 * last move-count update time through RecoveryRemainTimeDirectSet; gems and coins are not touched.
 * On error only the status is kept and the profile is unchanged.
 */
using UnityEngine;

public class NetworkRequestDiceUse : NetworkRequestBase
{
	private NWDiceUse.SendData m_Param;
	private NetworkRequestDiceUse.Response m_ResponseData;
	public NetworkRequestDiceUse(int worldId)
	{
		NetworkRequestBase.Debug.Log("call:DiceUse.Constructor");
		this.m_Param = new NWDiceUse.SendData(worldId);
		this.m_Suicide = true;
	}
	public override void Request()
	{
		NetworkRequestBase.Debug.Log("call:DiceUse.Request");
		NWDiceUse nWDiceUse = App.SingletonMonoBehaviour<NetWorkHelper>.Instance.GetNWClass<NWDiceUse>();
		if (nWDiceUse != null)
		{
			nWDiceUse.Connect(this.m_Param, this.m_OnNetworkSuccess, this.m_OnNetworkFail);
		}
		// Stored even when null, which makes Destroy skip DelNWClass.
		this.m_NWObj = nWDiceUse;
	}
	public override void Perther(NetWorkError.ErrorStatus status, NetWorkBase networkBase)
	{
		NetworkRequestBase.Debug.Log("call:DiceUse.Perther");
		NWDiceUse nWDiceUse = networkBase as NWDiceUse;
		this.m_ResponseData = new NetworkRequestDiceUse.Response();
		this.m_ResponseData.result_code = (NetWorkError.ErrorStatus)nWDiceUse.response_code;
		App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_MaxMove = nWDiceUse.user_info.movable_count_max;
		App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.InitialMoveNum(nWDiceUse.user_info.movable_count_remain);
		// The server's last update time is handed over as received, after both counts are set.
		App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.RecoveryRemainTimeDirectSet(nWDiceUse.user_info.last_movable_count_update);
	}
	public override void ErrorPerther(NetWorkError.ErrorStatus status, NetWorkBase networkBase)
	{
		NetworkRequestBase.Debug.Log("call:DiceUse.ErrorPerther");
		this.m_ResponseData = new NetworkRequestDiceUse.Response();
		this.m_ResponseData.result_code = status;
	}
	public override void Destroy()
	{
		NetworkRequestBase.Debug.Log("call:DiceUse.Destroy");
		if (this.m_NWObj == null)
		{
			return;
		}
		App.SingletonMonoBehaviour<NetWorkHelper>.Instance.DelNWClass<NWDiceUse>();
	}
	public NetworkRequestDiceUse.Response response
	{
		get
		{
			// Stays null until Perther or ErrorPerther creates the response.
			return this.m_ResponseData;
		}
	}
	public class Response : NetworkRequestBase.Response
	{
		public Response()
		{
		}
	}
}
