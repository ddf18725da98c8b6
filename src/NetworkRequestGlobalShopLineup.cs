/*
 * Fetches the shop lineup and turns each server entry into a MasterGameMoneyShopItemsData, split
 * into a gem array and an array for all other categories. Request connects the NWGlobalShopLineup
 * object. Perther builds the items, using MasterDataManager only for the name id, then passes on
 * the tab sale and limit flags. The instance sets m_Suicide to false, so it is not the kind that
 * the Destroy summary says is released automatically after the callback.
 */
using UnityEngine;
using App;
using System.Collections.Generic;

//------------------------------------------------------------------------------------/
//
// グローバルショップ-ラインナップ-リクエスト
//
//------------------------------------------------------------------------------------/
public class NetworkRequestGlobalShopLineup:NetworkRequestBase
{
	//--------------------------------------------------/
	// メンバ変数
	//--------------------------------------------------/　
	private NWGlobalShopLineup.SendData m_Param = null;
	
	/** 成功時のレスポンスデータ. */
	private Response m_ResponseData = null;
	
	/// <summary>
	/// コンストラクタ.
	/// </summary>
	public NetworkRequestGlobalShopLineup()
	{
		Debug.Log("call:GlobalShopLineup.Constructor");

		//パラメーターはAPIのIDのみなので空
		this.m_Param = new NWGlobalShopLineup.SendData();
		
		// シーン越しで使うためfalse
		this.m_Suicide = false;
	}
	
	/// <summary>
	/// リクエスト送信.
	/// </summary>
	public override void Request()
	{
		Debug.Log("call:GlobalShopLineup.Request");
		NWGlobalShopLineup request = null;
		request = App.SingletonMonoBehaviour<NetWorkHelper>.Instance.GetNWClass<NWGlobalShopLineup>();
		if(request != null)
		{
			// If NetWorkHelper returns null, nothing is sent and Destroy will skip the release.
			request.Connect(this.m_Param, this.m_OnNetworkSuccess, this.m_OnNetworkFail);
		}
		this.m_NWObj = request;
	}
	
	/// <summary>
	/// リクエストの結果取得.
	/// </summary>
	public override void Perther(NetWorkError.ErrorStatus status, NetWorkBase networkBase)
	{
		Debug.Log("call:GlobalShopLineup.Perther");
		NWGlobalShopLineup tmp = networkBase as NWGlobalShopLineup;
		this.m_ResponseData = new Response();
		// The result code is cast from the server value before the lists are built.
		this.m_ResponseData.result_code = (NetWorkError.ErrorStatus)(tmp.response_code);
		
		//m_ResponseData にデータ詰め込む
		List<MasterData.MasterGameMoneyShopItemsData> list_gem = new List<MasterData.MasterGameMoneyShopItemsData>();
		// Two lists collect the built items, so gem entries can be returned separately from all
		// others.
		List<MasterData.MasterGameMoneyShopItemsData> list_coin = new List<MasterData.MasterGameMoneyShopItemsData>();

		for(int i = 0 ; i < tmp.lineup.Length; i++)
		{
			// A fresh item is built for each entry, with every value taken from the server except
			// NameId, which comes from the master record.
			MasterData.MasterGameMoneyShopItemsData msdGlobalShop = new MasterData.MasterGameMoneyShopItemsData();
			MasterData.MasterGameMoneyShopItemsData result = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterMoneyShopItemsData(tmp.lineup[i].shop_contents_id);
			msdGlobalShop.Id				= tmp.lineup[i].shop_contents_id;
			msdGlobalShop.IconId			= tmp.lineup[i].icon_id;
			// When the master data has no record for this id, NameId keeps its default.
			if(result != null)
			{
				msdGlobalShop.NameId		= result.NameId;
			}
			msdGlobalShop.Category			= (GameMoneyDefs.Category)tmp.lineup[i].category;
			msdGlobalShop.PaymentType		= (GameMoneyDefs.PaymentType)tmp.lineup[i].payment_type;
			msdGlobalShop.Price				= tmp.lineup[i].price;
			msdGlobalShop.BaseValue			= tmp.lineup[i].base_value;
			msdGlobalShop.BonusValue		= tmp.lineup[i].bonus_value;
			// IsSale is true only for sale_type 1; the raw sale_type is also kept in SaleType
			// below.
			msdGlobalShop.IsSale			= tmp.lineup[i].sale_type == 1;
			msdGlobalShop.StoreId			= tmp.lineup[i].store_id;
			msdGlobalShop.ExistStartDate	= tmp.lineup[i].exist_start_date;
			msdGlobalShop.ExistEndDate		= tmp.lineup[i].exist_end_date;
			// Category, payment type and platform are plain casts of server ints, so an unknown
			// number becomes an unnamed enum value rather than an error.
			msdGlobalShop.Platform			= (Env.PlatformType)tmp.lineup[i].platform;
			msdGlobalShop.UseNameId			= tmp.lineup[i].use_name_id;
			msdGlobalShop.BuyEnable			= tmp.lineup[i].buy_enable;
			msdGlobalShop.BuyNum			= tmp.lineup[i].buy_num;
			msdGlobalShop.RestBuy			= tmp.lineup[i].rest_buy;
			//ここから新規
			msdGlobalShop.LimitNum			= tmp.lineup[i].limit_num;
			msdGlobalShop.SaleType			= tmp.lineup[i].sale_type;
			msdGlobalShop.SaleValue			= tmp.lineup[i].sale_value;

			// ジェム はジェムリストに それ以外ならば コインリストに詰め込む
			// appStore には ジェムリストのみが登録される前提
			if(msdGlobalShop.Category == GameMoneyDefs.Category.Gem)
				list_gem.Add(msdGlobalShop);
			else
				list_coin.Add(msdGlobalShop);
		}
		
		// MasterData.MasterGameMoneyShopItemsData[] として
		this.m_ResponseData.gem_lineup_list = list_gem.ToArray();
		// An empty lineup yields two empty arrays, not null.
		this.m_ResponseData.coin_lineup_list = list_coin.ToArray();

		// サーバレスポンスを設定
		this.m_ResponseData.tab_sale = tmp.tab_sale;
		// The tab flag arrays are passed through as received.
		this.m_ResponseData.tab_limit = tmp.tab_limit;
	}
	
	/// <summary>
	/// リクエストの結果取得+エラー発生の場合用.
	/// </summary>
	public override void ErrorPerther(NetWorkError.ErrorStatus status, NetWorkBase networkBase)
	{
		Debug.Log("call:GlobalShopLineup.ErrorPerther");
		this.m_ResponseData = new Response();
		// On error the lineup arrays and tab flags stay null.
		this.m_ResponseData.result_code = status;
	}

	/// <summary>
	/// パケット削除(SuicideがTrue、かつコールバック呼出し後に自動で呼び出される).
	/// </summary>
	public override void Destroy()
	{
		Debug.Log("call:GlobalShopLineup.Destroy");
		if(null == this.m_NWObj)
		{
			return;
		}
		// Releases only when Request stored a network object.
		App.SingletonMonoBehaviour<NetWorkHelper>.Instance.DelNWClass<NWGlobalShopLineup>();
	}
	
	/// <summary>
	/// アクセッサ
	/// </summary>
	public Response response
	{
		get
		{
			return this.m_ResponseData;
		}
	}

	/// <summary>グローバルショップ-ラインナップ-レスポンスデータ.</summary>
	public class Response : NetworkRequestBase.Response
	{
		/// <summary>ジェムリスト.</summary>
		public MasterData.MasterGameMoneyShopItemsData[] gem_lineup_list;

		/// <summary>コインリスト.</summary>
		public MasterData.MasterGameMoneyShopItemsData[] coin_lineup_list;

		/// <summary>タブについているサーバレスポンスのサーバ側で設定するセール中のアイテムGameMoneyDefs.Categoryのタブのフラグ.</summary>
		public int[] tab_sale;

		/// <summary>タブについているサーバレスポンスのサーバ側で設定する制限数に達しているアイテムのGameMoneyDefs.Categoryのタブのフラグ.</summary>
		public int[] tab_limit;

		public Response(){}
	}
}
