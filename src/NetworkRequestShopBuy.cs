/*
 * Buys a shop item for a world and map. On success it copies the server's user id, name, coins,
 * apples and gems into the profile and sends one Analytics custom event chosen by the item's type.
 * The constructor keeps an extra object argument that only the building and crystal events read.
 * Request, ErrorPerther and Destroy follow the same NWShopBuy handler pattern as the other
 * requests.
 */
using UnityEngine;
using UnityEngine.Analytics;
using System.Collections.Generic;


/// <summary>
/// ネットワーク実装
/// </summary>
public class NetworkRequestShopBuy : NetworkRequestBase
{


	/// <summary>
	/// 送信情報を保持する
	/// </summary>
	private NWShopBuy.SendData m_Param;

	/// <summary>
	/// レスポンスデータを保持する
	/// </summary>
	private NetworkRequestShopBuy.Response m_ResponseData;

	/// <summary>
	/// Extra caller value; when not null it is unboxed as an int and logged as CityMasterID, so it
	/// must be a boxed int or null.
	/// </summary>
	private object m_Arg;


	/// <summary>
	/// コンストラクタ
	/// </summary>
	public NetworkRequestShopBuy( int worldId, int mapId, int itemId, int qua, object arg )
	{
		Debug.Log( "call:ShopBuy.Constructor" );
		Debug.Log( "mapID:" + mapId +" itemID:"+ itemId + " quantity:" + qua );

		// 送信データを作成する
		this.m_Param = new NWShopBuy.SendData(
			worldId, mapId, itemId, qua
		);

		// 自動消滅を設定する
		m_Suicide = false;

		m_Arg = arg;
	}

	/// <summary>
	/// ネットワークリクエスト
	/// </summary>
	public override void Request()
	{

		Debug.Log( "call:ShopBuy.Request" );

		NWShopBuy Request = NetWorkHelper.Instance.GetNWClass<NWShopBuy>();
		if( Request != null )
		{
			Request.Connect( 
				this.m_Param,
				this.m_OnNetworkSuccess,
				this.m_OnNetworkFail );
		}

		this.m_NWObj = Request;

	}

	/// <summary>
	/// 受信後のデータ展開処理
	/// </summary>
	/// <param name='status'>リクエスト結果</param> 
	public override void Perther( NetWorkError.ErrorStatus status, NetWorkBase networkBase )
	{
		Debug.Log( "call:ShopBuy.Perther" );

		NWShopBuy Request = networkBase as NWShopBuy;

		// レスポンスを作成する
		this.m_ResponseData = new NetworkRequestShopBuy.Response();

		// レスポンスコードをセット
		this.m_ResponseData.result_code = (NetWorkError.ErrorStatus) Request.response_code;
			// user_info and deco_list are handed to the caller as received.
			this.m_ResponseData.user_info = Request.user_info;
			this.m_ResponseData.deco_list = Request.deco_list;

		// Profile情報を更新
		UserDataManager.Instance.Profile.m_UserID = Request.user_info.user_id;
		UserDataManager.Instance.Profile.m_UserName = Request.user_info.user_name;
		UserDataManager.Instance.Profile.m_Coin = Request.user_info.kitty_coins_num;
		UserDataManager.Instance.Profile.m_Apple = Request.user_info.apples_num;
		UserDataManager.Instance.Profile.m_Gem = Request.user_info.kitty_gems_num;

		// By this point the profile holds the server's totals, so every event below logs CoinNo as
		// the coin count after the purchase.
		int cityId = 0;

		// ログ
		MenuDefs.ItemType itemType = MenuUtility.GetItemType( m_Param.shop_item_id );

		// The item type is looked up from the shop item id that was sent; types other than
		// Building, Crystal and BoardItem log nothing.
		switch( itemType )
		{
		case MenuDefs.ItemType.Building:

			// 建設NPCのID
			cityId = (m_Arg!=null) ? (int)m_Arg : 0;

			// 装飾IDから持ってる所有数を把握する
			int HaveNum = UserDataManager.Instance.Items.GetDecoPartsNum( m_Param.shop_item_id );

			// HaveNum is read from Items as it stands when Perther runs; this method does not
			// change Items itself.
			Analytics.CustomEvent( "BuyDeco",
				new Dictionary<string, object>
				{
					{"CityMasterID", cityId},				// 建設NPCのID
					{"BuyNum", m_Param.quantity},					// 購入数
					{"HaveNum", HaveNum},							// 以前の所有数
					{"DecoMasterId", m_Param.shop_item_id},			// 装飾品ID
					{"CoinNo", UserDataManager.Instance.Profile.m_Coin},	// 所有コイン数
				});
			break;

		case MenuDefs.ItemType.Crystal:
			
			// 建設NPCのID
			cityId = (m_Arg!=null) ? (int)m_Arg : 0;

			// 現在の所有数
			int HaveNumC = UserDataManager.Instance.Items.GetCrystalNum( m_Param.shop_item_id );

			Analytics.CustomEvent( "BuyCrystal",
				new Dictionary<string, object>
				{
					{"CityMasterID", cityId},				// 建設NPCのID
					{"BuyNum", m_Param.quantity},					// 購入数
					{"HaveNum", HaveNumC},							// 以前の所有数
					{"CrystalMasterId", m_Param.shop_item_id},		// クリスタル
					{"CoinNo", UserDataManager.Instance.Profile.m_Coin},	// 所有コイン数
				});
			break;

		// Board item purchases log the map id as MapPos instead of a city id, and ignore m_Arg.
		case MenuDefs.ItemType.BoardItem:

			// 現在の所有数
			int HaveNumII = UserDataManager.Instance.Items.GetBoardItemNum( m_Param.shop_item_id );

			Analytics.CustomEvent( "BuyItem",
				new Dictionary<string, object>
				{
					{"MapPos", m_Param.map_id},						// マップ位置
					{"BuyNum", m_Param.quantity},					// 購入数
					{"HaveNum", HaveNumII},							// 以前の所有数
					{"ItemMasterId", m_Param.shop_item_id},			// ボードアイテム
					{"CoinNo", UserDataManager.Instance.Profile.m_Coin},	// 所有コイン数
				});

			break;

		default:
			break;
		}
	}

	/// <summary>
	/// 受信後エラー時処理
	/// </summary>
	/// <param name='status'>リクエスト結果</param>
	/// <param name='networkBase'>データ送受信用クラス</param> 
	public override void ErrorPerther( NetWorkError.ErrorStatus status, NetWorkBase networkBase )
	{
		// A failed purchase leaves the profile as it was and sends no analytics event.
		Debug.Log( "call:ShopBuy.ErrorPerther" );

		// レスポンスを作成する
		this.m_ResponseData = new NetworkRequestShopBuy.Response();

		// レスポンスコードをセット
		this.m_ResponseData.result_code = status;
 	}

	/// <summary>
	/// 破棄処理
	/// </summary>
	public override void Destroy()
	{
		Debug.Log( "call:ShopBuy.Destroy" );

		if( this.m_NWObj == null )
		{
			return;
		}
		NetWorkHelper.Instance.DelNWClass<NWShopBuy>();
	}

	/// <summary>
	/// レスポンスデータ受け渡し
	/// </summary>
	public Response response
	{
		get
		{
			// Null until Perther or ErrorPerther has run; after an error user_info and deco_list
			// are null.
			return m_ResponseData;
		}
	}

	/// <summary>
	/// レスポンスデータ
	/// </summary>
	public new class Response : NetworkRequestBase.Response
	{
		public NWShopBuy.UserInfo user_info;
		public NWShopBuy.DecoInfo[] deco_list;
	//レスポンスフィールド
	};
};
