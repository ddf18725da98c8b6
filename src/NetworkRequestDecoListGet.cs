/*
 * Downloads the player's full list of placed decorations and rebuilds the local decoparts data
 * from it. On success Perther first clears every local decoparts record, then restores one record
 * per server entry, shifting each last-harvest time by the entry's harvest count offset and the
 * master data's harvest speed. An error leaves the local records untouched.
 */
using MasterData;
using System;
using UnityEngine;

public class NetworkRequestDecoListGet : NetworkRequestBase
{
	private NWDecoListGet.SendData m_Param;
	private NetworkRequestDecoListGet.Response m_ResponseData;
	public NetworkRequestDecoListGet()
	{
		NetworkRequestBase.Debug.Log("call:DecoListGet.Constructor");
		this.m_Param = new NWDecoListGet.SendData();
		this.m_Suicide = true;
	}
	public override void Request()
	{
		NetworkRequestBase.Debug.Log("call:DecoListGet.Request");
		NWDecoListGet nWDecoListGet = App.SingletonMonoBehaviour<NetWorkHelper>.Instance.GetNWClass<NWDecoListGet>();
		if (nWDecoListGet != null)
		{
			nWDecoListGet.Connect(this.m_Param, this.m_OnNetworkSuccess, this.m_OnNetworkFail);
		}
		this.m_NWObj = nWDecoListGet;
	}
	public override void Perther(NetWorkError.ErrorStatus status, NetWorkBase networkBase)
	{
		NetworkRequestBase.Debug.Log("call:DecoListGet.Perther");
		NWDecoListGet nWDecoListGet = networkBase as NWDecoListGet;
		this.m_ResponseData = new NetworkRequestDecoListGet.Response();
		this.m_ResponseData.result_code = (NetWorkError.ErrorStatus)nWDecoListGet.response_code;
		// Clearing first means parts missing from the server list do not survive; an empty
		// deco_list leaves no local decoparts at all.
		App.SingletonMonoBehaviour<UserDataManager>.Instance.Items.ClearUserDecopartsData();
		for (int i = 0; i < nWDecoListGet.deco_list.Length; i++)
		{
			NWDecoListGet.DecoInfo decoInfo = nWDecoListGet.deco_list[i];
			// DateTime.Parse throws FormatException if last_harvest_date cannot be parsed.
			DateTime t = DateTime.Parse(decoInfo.last_harvest_date);
			if (decoInfo.harvest_count_offset != 0)
			{
				MasterDecopartsData masterDecopartsData = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterDecopartsData(decoInfo.decoparts_id);
				// Moves the harvest time back by speed times offset seconds: with
				// HarvestAddingSpeed_s 60 and offset 3, 12:00:00 becomes 11:57:00, and a negative
				// offset moves it later. Master data is only looked up when the offset is
				// non-zero.
				t = t.AddSeconds(-masterDecopartsData.HarvestAddingSpeed_s * decoInfo.harvest_count_offset);
			}
			// Any non-zero reversal becomes true, and the adjusted time is passed back as a string
			// in yyyy-MM-dd HH:mm:ss form.
			App.SingletonMonoBehaviour<UserDataManager>.Instance.Items.RestoreUserDecopartsData(decoInfo.decoparts_id, decoInfo.id, decoInfo.world_id, (AreaDefs.Region)decoInfo.region, !(decoInfo.reversal == 0), decoInfo.position_x, decoInfo.position_y, decoInfo.level, 0, t.ToString("yyyy-MM-dd HH:mm:ss"));
		}
	}
	public override void ErrorPerther(NetWorkError.ErrorStatus status, NetWorkBase networkBase)
	{
		NetworkRequestBase.Debug.Log("call:DecoListGet.ErrorPerther");
		this.m_ResponseData = new NetworkRequestDecoListGet.Response();
		this.m_ResponseData.result_code = status;
	}
	public override void Destroy()
	{
		NetworkRequestBase.Debug.Log("call:DecoListGet.Destroy");
		if (this.m_NWObj == null)
		{
			return;
		}
		App.SingletonMonoBehaviour<NetWorkHelper>.Instance.DelNWClass<NWDecoListGet>();
	}
	public NetworkRequestDecoListGet.Response response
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
