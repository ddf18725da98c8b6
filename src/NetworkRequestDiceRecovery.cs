/*
 * Requests recovery of the player's dice moves, with a flag derived from useTicket, and copies the
 * server's updated counts into the profile. On success Perther refreshes the remaining move count,
 * gems and recovery tickets, but leaves m_MaxMove unchanged. ErrorPerther keeps only the status.
 */
using UnityEngine;

public class NetworkRequestDiceRecovery : NetworkRequestBase
{
	private NWDiceRecovery.SendData m_Param;
	private NetworkRequestDiceRecovery.Response m_ResponseData;
	public NetworkRequestDiceRecovery(bool useTicket)
	{
		NetworkRequestBase.Debug.Log("call:DiceRecovery.Constructor");
		// The flag is inverted: useTicket true sends false to SendData, and useTicket false sends
		// true.
		this.m_Param = new NWDiceRecovery.SendData(!useTicket);
		this.m_Suicide = true;
	}
	public override void Request()
	{
		NetworkRequestBase.Debug.Log("call:DiceRecovery.Request");
		NWDiceRecovery nWDiceRecovery = App.SingletonMonoBehaviour<NetWorkHelper>.Instance.GetNWClass<NWDiceRecovery>();
		if (nWDiceRecovery != null)
		{
			nWDiceRecovery.Connect(this.m_Param, this.m_OnNetworkSuccess, this.m_OnNetworkFail);
		}
		this.m_NWObj = nWDiceRecovery;
	}
	public override void Perther(NetWorkError.ErrorStatus status, NetWorkBase networkBase)
	{
		NetworkRequestBase.Debug.Log("call:DiceRecovery.Perther");
		NWDiceRecovery nWDiceRecovery = networkBase as NWDiceRecovery;
		this.m_ResponseData = new NetworkRequestDiceRecovery.Response();
		this.m_ResponseData.result_code = (NetWorkError.ErrorStatus)nWDiceRecovery.response_code;
		// All three values are overwritten with the server's totals rather than adjusted locally.
		App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.InitialMoveNum(nWDiceRecovery.user_info.movable_count_remain);
		App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_Gem = nWDiceRecovery.user_info.kitty_gems_num;
		App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_RecoveryTicket = nWDiceRecovery.user_info.dice_ticket_num;
	}
	public override void ErrorPerther(NetWorkError.ErrorStatus status, NetWorkBase networkBase)
	{
		NetworkRequestBase.Debug.Log("call:DiceRecovery.ErrorPerther");
		this.m_ResponseData = new NetworkRequestDiceRecovery.Response();
		this.m_ResponseData.result_code = status;
	}
	public override void Destroy()
	{
		NetworkRequestBase.Debug.Log("call:DiceRecovery.Destroy");
		if (this.m_NWObj == null)
		{
			return;
		}
		// Skipped when Request stored null in m_NWObj.
		App.SingletonMonoBehaviour<NetWorkHelper>.Instance.DelNWClass<NWDiceRecovery>();
	}
	public NetworkRequestDiceRecovery.Response response
	{
		get
		{
			// Stays null until Perther or ErrorPerther has run.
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
