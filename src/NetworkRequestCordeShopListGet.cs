/*
 * Fetches the outfit shop catalogue and turns every item the player does not own into a
 * MasterCordeShopItemsData, exposed as response.items_list. The constructor builds an empty
 * request, Request connects a shared NWCordeShopListGet from NetWorkHelper, and Perther converts
 * the reply while ErrorPerther keeps only the status. Unlike the other requests in this document,
 * m_Suicide is left false. Destroy releases the network instance only when Request stored one.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 成型クラス
/// リクエスト
/// </summary>
public class NetworkRequestCordeShopListGet : NetworkRequestBase
{
	// '送信用
	private NWCordeShopListGet.SendData m_Param;

	// ゲット用
	private NetworkRequestCordeShopListGet.Response m_ResponseData;

	/// <summary>
	/// レスポンスクラス
	/// </summary>
	public class Response: NetworkRequestBase.Response
	{
		public string auth_code;
		public MasterData.MasterCordeShopItemsData[] items_list;
	}

	/// <summary>
	/// コンストラクタ
	/// </summary>
	public NetworkRequestCordeShopListGet()
	{
		Debug.Log("call:CordeShopListGet.Constructor");
		// 送信用の作成
		m_Param = new NWCordeShopListGet.SendData();
		// 自殺設定
		m_Suicide = false;
	}

	/// <summary>
	/// リクエスト
	/// </summary>
	public override void Request()
	{
		Debug.Log("call:CordeShopListGet.Request");
		// 生成
		NWCordeShopListGet nw = NetWorkHelper.Instance.GetNWClass<NWCordeShopListGet>();
		// A null instance means no request is sent and m_NWObj stays null, so Destroy skips the
		// release.
		if (nw != null)
		{
			nw.Connect(m_Param, m_OnNetworkSuccess, m_OnNetworkFail);
		}
		m_NWObj = nw;
	}

	/// <summary>
	/// 通信成功時の処理
	/// </summary>
	/// <param name="status">Status.</param>
	/// <param name="networkBase">Network base.</param>
	public override void Perther(NetWorkError.ErrorStatus status, NetWorkBase networkBase)
	{
		Debug.Log("call:CordeShopListGet.Perther");
		// 取得
		NWCordeShopListGet nw = networkBase as NWCordeShopListGet;
		// A networkBase of another type leaves nw null and the next field read throws.
		this.m_ResponseData = new NetworkRequestCordeShopListGet.Response();

		// ステータスを取得する
		this.m_ResponseData.result_code = (NetWorkError.ErrorStatus)nw.response_code;

		// 新着判定の基準日時
		DateTime now = InGameDateTime.Instance.now.AddDays(-7);
		// now is seven days before the in-game time: with the in-game time on day 10 the cut-off
		// is day 3, so an item starting on day 5 counts as new and one starting on day 2 does not.
		List<MasterData.MasterCordeShopItemsData> cordeList = new List<MasterData.MasterCordeShopItemsData>();
		// Owned items are skipped; if every item is owned or the list is empty, items_list becomes
		// an empty array, not null.
		for (int i = 0; i < nw.corde_list.Length; i++)
		{
			// 所持していないもの
			if (!nw.corde_list[i].is_having)
			{
				DateTime start = DateTime.MinValue;
				// A date that fails to parse leaves start at DateTime.MinValue, so that item is
				// never marked new.
				DateTime.TryParse(nw.corde_list[i].exist_start_date, out start);

				MasterData.MasterCordeShopItemsData data = new MasterData.MasterCordeShopItemsData();
				data.ShopId = nw.corde_list[i].corde_shop_id;
				data.Id = nw.corde_list[i].item_id;
				data.Type = (MasterData.MasterCordeShopItemsData.ItemType)nw.corde_list[i].item_type;
				data.PriceType = (MenuDefs.PaymentType)nw.corde_list[i].price_type;
				data.Price = nw.corde_list[i].price_value;
				data.IsNew = start > now;
				data.IsSale = false;
				// Any non-empty end date marks the item limited; sale state is always false here
				// and both end times stay empty.
				data.IsLimited = !string.IsNullOrEmpty(nw.corde_list[i].exist_end_date);
				data.LimitedEndTime = string.Empty;
				data.SaleEndTime = string.Empty;
				// State is computed last, once the other fields are set, because the whole item is
				// passed in.
				data.State = MenuUtility.GetCordeShopItemState(data);

				// 追加
				cordeList.Add(data);
			}
		}
		// リストをコンバートして渡す
		this.m_ResponseData.items_list = cordeList.ToArray();
	}

	/// <summary>
	/// 通信失敗時の処理
	/// </summary>
	/// <param name="status">Status.</param>
	/// <param name="networkBase">Network base.</param>
	public override void ErrorPerther(NetWorkError.ErrorStatus status, NetWorkBase networkBase)
	{
		Debug.Log("call:CordeShopListGet.ErrorPerther");
		this.m_ResponseData = new NetworkRequestCordeShopListGet.Response();
		// After a failure items_list stays null.
		this.m_ResponseData.result_code = status;
	}

	/// <summary>
	/// 破棄
	/// </summary>
	public override void Destroy()
	{
		Debug.Log("call:CordeShopListGet.Destroy");
		// No release when Request never ran or got no instance.
		if(m_NWObj == null)
		{
			return;
		}
		// 通信クラスを破棄
		NetWorkHelper.Instance.DelNWClass<NWCordeShopListGet>();
	}

	/// <summary>
	/// レスポンスを取得
	/// </summary>
	/// <value>The response.</value>
	public Response response { get { return m_ResponseData; } }
}
