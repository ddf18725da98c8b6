using System;
using static GameDefs;
using App;

/// <summary>
/// Shop payment and category codes are stored as ints, so the numeric values must stay stable.
/// </summary>
public class GameMoneyDefs
{
	public enum PaymentType
	{
		/// <summary>
		/// Cash uses the platform store, through StoreId or ProductStoreId. Gem uses the in-game
		/// currency.
		/// </summary>
		Cash = 0,
		Gem = 1,
    }
	public enum Category : int
	{
		/// <summary>
		/// Category None is 0, the default for an unset row.
		/// </summary>
		None = 0,
		Coin = 1,		
		Apple = 2,		
		Gem = 3,		
	}
}

namespace MasterData
{
	/// <summary>
	/// ゲーム内通貨ショップ商品データ
	/// </summary>
	[Serializable]
	public class MasterGameMoneyShopItemsData
	{
		/// <summary>
		/// ID.
		/// </summary>
		public int Id;
		/// <summary>
		/// アイコン
		/// </summary>
		public int IconId;
		/// <summary>
		/// 商品名
		/// </summary>
		public int NameId;
		/// <summary>
		/// カテゴリ
		/// </summary>
		public GameMoneyDefs.Category Category;
        /// <summary>
        /// 支払金額タイプ
        /// </summary>
        public GameMoneyDefs.PaymentType PaymentType;
        /// <summary>
        /// 価格
        /// </summary>
        public int Price;
		/// <summary>
		/// 基準所持数
		/// </summary>
		public int BaseValue;
		/// <summary>
		/// 追加所持数
		/// </summary>
		public int BonusValue;
		/// <summary>
		/// セール対象
		/// </summary>
		public bool IsSale;
		/// <summary>
		/// ストア商品ID
		/// </summary>
		public string StoreId;
		/// <summary>
		/// ストア商品ID(Android端末検閲対象リスト用)
		/// </summary>
		public string ProductStoreId;
		/// <summary>
		/// 商品の利用状況表示
		/// </summary>
		public int UseNameId;
		/// <summary>
		/// プラットフォーム
		/// </summary>
		public App.Env.PlatformType Platform;
		/// <summary>
		/// 表示状態
		/// </summary>
		public bool BuyEnable;
		/// <summary>
		/// 購入数(非表示)
		/// </summary>
		public int BuyNum;
		/// <summary>
		/// のこりの購入数
		/// </summary>
		public int RestBuy;
		/// <summary>
		/// 制限数
		/// </summary>
		public int LimitNum;
		/// <summary>
		/// 詳細URL
		/// </summary>
		public string DetailUrl;
		/// <summary>
		/// セールのタイプ
		/// </summary>
		public int SaleType;
		/// <summary>
		/// セール設定時の値
		/// </summary>
		public int SaleValue;
		/// <summary>
		/// 商品開始
		/// </summary>
		public string ExistStartDate;
		/// <summary>
		/// 商品終了
		/// </summary>
		public string ExistEndDate;
	}

}
