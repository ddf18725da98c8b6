using System;
using UnityEngine;

using MasterData;

public class CordeItemData
{
	public enum CordeType
	{
		Head = 0,
		Face,
		Tops,
		Bottoms,
		Goods,
	};

	/// <summary>
	/// コーデID
	/// </summary>
	public int Id;

	/// <summary>
	/// コーデデータ
	/// </summary>
	public MasterData.MasterCordeData CordeData;

	/// <summary>
	/// シリーズデータ
	/// </summary>
	public MasterData.MasterCordeSerieseData SeriseData;
	
	/// <summary>
	/// アイテムの種類
	/// </summary>
	public MasterData.MasterCordeShopItemsData.ItemType ItemType;

	/// <summary>
	/// パーツの種類
	/// </summary>
	public AvatarDefs.Parts Category;

	/// <summary>
	/// ショップID
	/// </summary>
	public int ShopId;

	/// <summary>
	/// 支払い方法
	/// </summary>
	public MenuDefs.PaymentType PriceType;

	/// <summary>
	/// 値段
	/// </summary>
	public int Price;

	/// <summary>
	/// NEWか
	/// </summary>
	public bool IsNew;

	/// <summary>
	/// 期間限定か
	/// </summary>
	public bool IsLimited;

	/// <summary>
	/// SALEか
	/// </summary>
	public bool IsSale;

	/// <summary>
	/// フィルタされているか
	/// </summary>
	public Func<int, bool> IsSelectCorde;

	/// <summary>
	/// 装着されているか
	/// </summary>
	public Func<int, bool> IsWearingCorde;

	/// <summary>
	/// 押したときのイベント
	/// </summary>
	public Action<CordeItemData> ClickAction;

	/// <summary>
	/// 長押ししたときのイベント
	/// </summary>
	public Action<CordeItemData> LongPressAction;

	//シリーズを返すやつ
	public Func<int, CordeItemData[]> GetSeriseDataList;

	//ショップの状態
	public int State;

	/// <summary>
	/// コンストラクタ
	/// </summary>
	/// <param name="id">コーデデータのインデックスorシリーズデータのインデックス</param>
	/// <param name="clickAction">選択時処理</param>
	/// <param name="longPressAction">拡大表示用処理</param>
	public CordeItemData(int id, Action<CordeItemData> clickAction, Action<CordeItemData> longPressAction, int shopId = 0, MasterData.MasterCordeShopItemsData.ItemType itemType = 0)
	{
		// Unlike the shop constructor, this one does not null-check the master rows and leaves
		// State and the sale, new and limited flags at their defaults.
		this.Id = id;
		this.ItemType = itemType;
		this.ShopId = shopId;

		//コーデ
		if (this.ItemType == MasterData.MasterCordeShopItemsData.ItemType.Corde)
		{
			this.CordeData = MasterDataManager.Instance.GetMasterCordeData(id);
			// A missing outfit row throws here.
			this.Category = this.CordeData.CategoryId;
		}
		//シリーズ
		else
		{
			this.SeriseData = MasterDataManager.Instance.GetMasterCordeSerieseData(id);
			//シリーズなのでカテゴリは存在しない
			this.Category = AvatarDefs.Parts.Num;
		}

		// CordeData is loaded again for both types, so even a series item gets the outfit row
		// whose Id matches the series Id.
		this.CordeData = MasterDataManager.Instance.GetMasterCordeData(id);

		this.ClickAction = clickAction;
		this.LongPressAction = longPressAction;
	}

	/// <summary>
	/// コンストラクタ
	/// </summary>
	/// <param name="shopData">ショップデータ</param>
	/// <param name="clickAction">選択時処理</param>
	/// <param name="longPressAction">拡大表示用処理</param>
	/// <param name="getSeriseDataList">シリーズデータを返すやつ</param>
	public CordeItemData(MasterData.MasterCordeShopItemsData shopData, Action<CordeItemData> clickAction, Action<CordeItemData> longPressAction, Func<int, CordeItemData[]> getSeriseDataList)
	{
		// A null shopData leaves every field at its default: Id 0, no delegates, and an ItemType
		// of 0.
		if (shopData == null)
			return;

		this.Id = shopData.Id;
		this.ItemType = shopData.Type;
		this.ShopId = shopData.ShopId;
		this.IsNew = shopData.IsNew;
		this.IsSale = shopData.IsSale;
		this.IsLimited = shopData.IsLimited;
		this.State = shopData.State;

		// コーデ
		if (shopData.Type == MasterData.MasterCordeShopItemsData.ItemType.Corde)
		{
			this.CordeData = MasterDataManager.Instance.GetMasterCordeData(shopData.Id);

			if (this.CordeData != null)
			{
				//アイテムの種類
				this.Category = this.CordeData.CategoryId;
			}
		} else
		// シリーズ
		{
			this.SeriseData = MasterDataManager.Instance.GetMasterCordeSerieseData(shopData.Id);
			
			//シリーズなのでカテゴリは存在しない
			this.Category = AvatarDefs.Parts.Num;
		}

		//価格
		this.PriceType = shopData.PriceType;
		this.Price = shopData.Price;

		this.ClickAction = clickAction;
		this.LongPressAction = longPressAction;

		// Only this constructor sets GetSeriseDataList; without it, a series cell's price is never
		// filled in.
		this.GetSeriseDataList = getSeriseDataList;
	}

	/// <summary>
	/// コピーのコンストラクタ
	/// </summary>
	/// <param name="data">コピー対象</param>
	/// <param name="clickAction">コピー先のクリックコールバック</param>
	/// <param name="longPressAction">コピー先の長押しコールバック</param>
	public CordeItemData(CordeItemData data, Action<CordeItemData> clickAction, Action<CordeItemData> longPressAction)
	{
		// The sale, new, limited and State flags, the delegates and the series lookup are not
		// copied and stay at their defaults.
		this.Id = data.Id;
		this.ItemType = data.ItemType;
		this.ShopId = data.ShopId;

		this.CordeData = data.CordeData;
		this.SeriseData = data.SeriseData;

		this.Category = data.Category;

		this.PriceType = data.PriceType;
		this.Price = data.Price;

		this.ClickAction = clickAction;
		this.LongPressAction = longPressAction;
	}
}
