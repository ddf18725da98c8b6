/*
 * Sells one or more decorations, or only checks their price when priceCheckOnly is set, and
 * reports how many coins the request earned. Perther derives the gain from the server's coin total
 * and the local total before overwriting the local value, so the order of its last three lines
 * matters.
 */
using UnityEngine;

public class NetworkRequestDecoSale : NetworkRequestBase
{
	private NWDecoSale.SendData m_Param;
	private NetworkRequestDecoSale.Response m_ResponseData;
	public NetworkRequestDecoSale(int[] uniqueIds, bool priceCheckOnly = false)
	{
		NetworkRequestBase.Debug.Log("call:DecoSale.Constructor");
		this.m_Param = new NWDecoSale.SendData(uniqueIds, priceCheckOnly);
		this.m_Suicide = true;
	}
	public override void Request()
	{
		NetworkRequestBase.Debug.Log("call:DecoSale.Request");
		NWDecoSale nWDecoSale = App.SingletonMonoBehaviour<NetWorkHelper>.Instance.GetNWClass<NWDecoSale>();
		if (nWDecoSale != null)
		{
			nWDecoSale.Connect(this.m_Param, this.m_OnNetworkSuccess, this.m_OnNetworkFail);
		}
		this.m_NWObj = nWDecoSale;
	}
	public override void Perther(NetWorkError.ErrorStatus status, NetWorkBase networkBase)
	{
		NetworkRequestBase.Debug.Log("call:DecoSale.Perther");
		NWDecoSale nWDecoSale = networkBase as NWDecoSale;
		this.m_ResponseData = new NetworkRequestDecoSale.Response();
		this.m_ResponseData.result_code = (NetWorkError.ErrorStatus)nWDecoSale.response_code;
		// Computed before m_Coin is updated: with 500 coins locally and 650 returned, get_coin is
		// 150 and m_Coin then becomes 650.
		this.m_ResponseData.get_coin = nWDecoSale.kitty_coins_num - App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_Coin;
		// The response holds the same array reference as the NW object, not a copy.
		this.m_ResponseData.sale_deco_list = nWDecoSale.sale_deco_list;
		App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_Coin = nWDecoSale.kitty_coins_num;
	}
	public override void ErrorPerther(NetWorkError.ErrorStatus status, NetWorkBase networkBase)
	{
		NetworkRequestBase.Debug.Log("call:DecoSale.ErrorPerther");
		this.m_ResponseData = new NetworkRequestDecoSale.Response();
		// On error get_coin stays 0, sale_deco_list stays null and m_Coin is unchanged.
		this.m_ResponseData.result_code = status;
	}
	public override void Destroy()
	{
		NetworkRequestBase.Debug.Log("call:DecoSale.Destroy");
		if (this.m_NWObj == null)
		{
			return;
		}
		App.SingletonMonoBehaviour<NetWorkHelper>.Instance.DelNWClass<NWDecoSale>();
	}
	public NetworkRequestDecoSale.Response response
	{
		get
		{
			return this.m_ResponseData;
		}
	}
	public class Response : NetworkRequestBase.Response
	{
		public string auth_code;
		public int get_coin;
		public NWDecoSale.SaleDecoInfo[] sale_deco_list;
		public Response()
		{
		}
	}
}
