/*
 * Turns one shop offer into what a list cell shows. GameMoneyShopItemData is filled from one of
 * three sources, picked by shop type: master data for Gem and Coin, the recommend lineup for
 * GlobalShop, and the benri lineup for Benriitem. A cell's UpdateContent reads only the fields
 * that matter for that shop type. It sets the name, price, icon, description, sale, limit and
 * detail-button state, and then stores the data. The button handlers pass that stored data back
 * through the delegates given to the constructor, so they do nothing until UpdateContent has run
 * with a non-null item.
 */
using UnityEngine;
using UnityEngine.UI;
using FenreTec;

/// <summary>
/// Cell for the current shop layout. Most UI groups are touched only when every serialized
/// reference they need is assigned, so a missing reference leaves that part as the prefab set it.
/// </summary>
public class GameMoneyShopItem : UITableViewCell<GameMoneyShopItemData>
{
	[SerializeField] Text m_NameText; //! 名前のテキスト
	[SerializeField] MultiImageSelector m_IconSelector; //! アイコン
	[SerializeField] Text m_PriceText; //! 値段
	[SerializeField] Image m_PriceTypeIcon; //! 金貨かコインかのタイプ
	[SerializeField] ImageSelector m_PriceTypeIconSelector; //! 金貨かコインかのタイプ
	[SerializeField] Text m_DescriptionText; //! 説明
	[SerializeField] Text m_DescriptionNoBGText; //! 説明
	[SerializeField] GameObject m_DescriptionObject; //! 説明文
	[SerializeField] GameObject m_DescriptionNoBGObject; //! 説明文
	[SerializeField] GameObject m_PriceObject; //! 値段
	[SerializeField] GameObject m_CashPriceObject; //! 値段
	[SerializeField] Text m_CashPriceText; //! 現金で支払う値段
	[SerializeField] GameObject m_SaleObject; //! SALEオブジェクト
	[SerializeField] GameObject m_SaleOffObject; //! SALEオブジェクト
	[SerializeField] Text m_SaleOffText; //! SALE率テキスト
	[SerializeField] GameObject m_SaleObjectOfGemCoin; //! SALEオブジェクト
	[SerializeField] GameObject m_SaleOffObjectOfGemCoin; //! SALEオブジェクト
	[SerializeField] Text m_SaleOffTextOfGemCoin; //! SALE率テキスト
	[SerializeField] GameObject m_LimitObject; //! 数量制限オブジェクト
	[SerializeField] GameObject m_LimitSpanObject; //! 期間制限オブジェクト
	[SerializeField] GameObject m_OtokuBonusDetailObject; //! 詳細ボタンオブジェクト

	/// <summary>
	/// Assigned last in UpdateContent, so the handlers act on the most recently shown item; a null
	/// update keeps the previous item.
	/// </summary>
	GameMoneyShopItemData m_ItemData;

	// 内容を更新.
	public override void UpdateContent(GameMoneyShopItemData itemData)
	{
		// A null item returns before base.UpdateContent, so the cell keeps showing whatever it
		// showed last.
		if (itemData == null)
		{
			return;
		}

		base.UpdateContent(itemData);

		if (m_NameText != null)
		{
			// Lineup shops look up the name text by Shop_contents_id, Gem and Coin clear it, and
			// any other shop type leaves the old text.
			if (itemData.ShopType == MenuDefs.ShopType.GlobalShop)
			{
				m_NameText.text = MasterDataManager.Instance.GetText(MasterDataManager.TextCategory.GameMoneyShopRecommendName, itemData.Shop_contents_id, true);
			}
			else if(itemData.ShopType == MenuDefs.ShopType.Benriitem)
			{
				m_NameText.text = MasterDataManager.Instance.GetText(MasterDataManager.TextCategory.GameMoneyShopBenriitemName, itemData.Shop_contents_id, true);
			}
			else if(itemData.ShopType == MenuDefs.ShopType.Gem || itemData.ShopType == MenuDefs.ShopType.Coin)
			{
				m_NameText.text = null;
			}
		}

		// All four price references must exist, or neither price object is toggled for any shop
		// type.
		if (m_PriceText != null && m_PriceObject != null && m_CashPriceObject != null && m_CashPriceText != null)
		{
			if (itemData.ShopType == MenuDefs.ShopType.GlobalShop || itemData.ShopType == MenuDefs.ShopType.Benriitem)
			{
				m_PriceObject.SetActive(true);
				m_CashPriceObject.SetActive(false);

				// Price_type 1 shows the coin icon and 0 the gold icon; any other value leaves
				// icon and price text unchanged. The price is written only when both icon
				// references exist.
				if(itemData.Price_type == 1) // コイン
				{
					if (m_PriceTypeIcon != null && m_PriceTypeIconSelector != null)
					{
						m_PriceTypeIconSelector.Apply("Icon_coin");
						m_PriceTypeIcon.gameObject.SetActive(true);
						m_PriceText.text = itemData.Price.ToString();
					}
				}
				else if(itemData.Price_type == 0) // ゴールド
				{
					if (m_PriceTypeIcon != null && m_PriceTypeIconSelector != null)
					{
						m_PriceTypeIconSelector.Apply("Icon_gold");
						m_PriceTypeIcon.gameObject.SetActive(true);
						m_PriceText.text = itemData.Price.ToString();
					}
				}
			}
			else if(itemData.ShopType == MenuDefs.ShopType.Gem)
			{
				m_PriceObject.SetActive(false);
				m_CashPriceObject.SetActive(true);
				// Only the Gem category writes the cash price; other categories keep the old cash
				// text while the cash object is shown.
				if(itemData.Category == GameMoneyDefs.Category.Gem)
				{
					if (m_PriceTypeIcon != null)
					{
						m_PriceTypeIcon.gameObject.SetActive(false);
					}
					if(m_CashPriceText != null)
					{
						m_CashPriceText.text = "￥" + itemData.Price.ToString();
					}
				}
			}
			else if(itemData.ShopType == MenuDefs.ShopType.Coin)
			{
				m_PriceObject.SetActive(true);
				m_CashPriceObject.SetActive(false);
				if (m_PriceTypeIcon != null && m_PriceTypeIconSelector != null)
				{
					m_PriceTypeIconSelector.Apply("Icon_coin");
					m_PriceTypeIcon.gameObject.SetActive(true);
				}
				// Unlike the lineup branch, the Coin shop writes the price even when the icon
				// references are missing.
				m_PriceText.text = itemData.Price.ToString();
			}
		}

		if (m_IconSelector != null)
		{
			string iconTag = string.Empty;
			// The threshold picks the sprite set, not the tag format: IconId 100002 gives
			// "Item_100002" from DecoAndItem, and 5 gives "Item_5" from GlobalShop.
			if ( itemData.IconId >= 100001 )
			{
				iconTag = "Item_" + itemData.IconId.ToString();
				m_IconSelector.Apply(MultiImageSelector.DataType.DecoAndItem, iconTag);
			}
			else
			{
				iconTag = "Item_" + itemData.IconId.ToString();
				m_IconSelector.Apply(MultiImageSelector.DataType.GlobalShop, iconTag);
			}
			
		}

		if (m_DescriptionText != null && m_DescriptionNoBGText != null && m_DescriptionObject != null && m_DescriptionNoBGObject != null)
		{
			int size = 1;
			int bonusSize = 1;

			if(itemData.ShopType == MenuDefs.ShopType.GlobalShop)
			{
				m_DescriptionObject.SetActive(true);
				m_DescriptionNoBGObject.SetActive(false);

				m_DescriptionText.alignment = TextAnchor.UpperLeft;
				m_DescriptionText.lineSpacing = 1.0f;
				m_DescriptionText.text = MasterDataManager.Instance.GetText(MasterDataManager.TextCategory.GameMoneyShopRecommendDescription, itemData.Shop_contents_id, true);
			}
			else if (itemData.ShopType == MenuDefs.ShopType.Benriitem)
			{
				m_DescriptionObject.SetActive(true);
				m_DescriptionNoBGObject.SetActive(false);

				m_DescriptionText.alignment = TextAnchor.UpperLeft;
				m_DescriptionText.lineSpacing = 1.0f;
				m_DescriptionText.text = MasterDataManager.Instance.GetText(MasterDataManager.TextCategory.GameMoneyShopBenriitemDescription, itemData.Shop_contents_id, true);
			}
			else if(itemData.ShopType == MenuDefs.ShopType.Gem || itemData.ShopType == MenuDefs.ShopType.Coin)
			{
				m_DescriptionObject.SetActive(false);
				m_DescriptionNoBGObject.SetActive(true);

				// Gem and Coin descriptions are keyed by NameId, not Shop_contents_id. A non-empty
				// master text wins over the generated amount text.
				string desc = MasterDataManager.Instance.GetText(MasterDataManager.TextCategory.GameMoneyShopItemDescription, itemData.NameId, true);
				if(!string.IsNullOrEmpty(desc))
				{
					size = (int)(m_DescriptionNoBGText.fontSize * 1.3f);
					m_DescriptionNoBGText.alignment = TextAnchor.MiddleCenter;
					m_DescriptionNoBGText.lineSpacing = 1.0f;
					m_DescriptionNoBGText.text = desc;
                }
                else if (itemData.BonusValue > 0)
				{
					// Sizes derive from the text's current font size. For example, fontSize 30
					// gives bonusSize 36 and size 57 (36 × 1.6 = 57.6, truncated), so the base
					// amount is drawn larger than the bonus line.
					bonusSize = (int)(m_DescriptionNoBGText.fontSize * 1.2f);
					size = (int)(bonusSize * 1.6f);
					m_DescriptionNoBGText.alignment = TextAnchor.MiddleCenter;
					m_DescriptionNoBGText.lineSpacing = 1.2f;
					// The size numbers are concatenated into the format string before
					// string.Format fills {0} with BaseValue and {1} with BonusValue. The bonus
					// goes on a second, colored line.
					m_DescriptionNoBGText.text = string.Format("<size=" + size.ToString() + ">{0}</size><size=" + bonusSize.ToString() + ">\n<color=#FF3670>额外赠送{1}！</color></size>", itemData.BaseValue, itemData.BonusValue);
				}
				else
				{
					bonusSize = (int)(m_DescriptionNoBGText.fontSize * 1.2f);
					size = (int)(bonusSize * 1.6f);
					m_DescriptionNoBGText.alignment = TextAnchor.MiddleCenter;
					m_DescriptionNoBGText.lineSpacing = 1.2f;
					// Same layout as the bonus case, but the second line at bonusSize is empty.
					m_DescriptionNoBGText.text = string.Format("<size=" + size.ToString() + ">{0}</size><size=" + bonusSize.ToString() + ">\n</size>", itemData.BaseValue);
				}
			}
		}
		// All four sale objects are hidden first, so a reused cell never keeps a badge from its
		// previous item; at most one is then shown.
		if (m_SaleObject != null && m_SaleObjectOfGemCoin != null && m_SaleOffObject != null && m_SaleOffObjectOfGemCoin != null)
		{
			m_SaleObject.SetActive(false);
			m_SaleObjectOfGemCoin.SetActive(false);
			m_SaleOffObject.SetActive(false);
			m_SaleOffObjectOfGemCoin.SetActive(false);

			if (itemData.ShopType == MenuDefs.ShopType.GlobalShop || itemData.ShopType == MenuDefs.ShopType.Benriitem)
			{
				// A non-zero Sale_type marks a sale. A non-zero Sale_value shows the sale-off
				// badge with that number, and zero shows the plain SALE badge.
				if(itemData.Sale_type != 0)
				{
					if (itemData.Sale_value != 0)
					{
						m_SaleOffObject.SetActive (true);
						if(m_SaleOffText != null)
						{
							m_SaleOffText.text = itemData.Sale_value.ToString();
						}
					}
					else
					{
						m_SaleObject.SetActive (true);
					}
				}
				else
				{
					m_SaleObject.SetActive (false);
				}
			}
			else if(itemData.ShopType == MenuDefs.ShopType.Gem || itemData.ShopType == MenuDefs.ShopType.Coin)
			{
				if (itemData.Sale_type != 0)
				{
					if (itemData.Sale_value != 0)
					{
						m_SaleOffObjectOfGemCoin.SetActive(true);
						if (m_SaleOffTextOfGemCoin != null)
						{
							m_SaleOffTextOfGemCoin.text = itemData.Sale_value.ToString();
						}
					}
					else
					{
						m_SaleObjectOfGemCoin.SetActive(true);
					}
				}
				else
				{
					m_SaleObjectOfGemCoin.SetActive(false);
				}
			}
		}
		if (m_LimitObject != null)
		{
			if (itemData.ShopType == MenuDefs.ShopType.GlobalShop || itemData.ShopType == MenuDefs.ShopType.Benriitem)
			{
				// Both shop groups apply the same rule: any non-zero Limit_num shows the badge.
				// Other shop types leave it as it was.
				if(itemData.Limit_num != 0)
				{
					m_LimitObject.SetActive(true);
				}
				else
				{
					m_LimitObject.SetActive(false);
				}
			}
			else if(itemData.ShopType == MenuDefs.ShopType.Gem || itemData.ShopType == MenuDefs.ShopType.Coin)
			{
				if (itemData.Limit_num != 0)
				{
					m_LimitObject.SetActive(true);
				}
				else
				{
					m_LimitObject.SetActive(false);
				}
			}
		}
		if(m_LimitSpanObject != null)
		{
			// The period badge needs both date strings to be non-empty; their content is not
			// parsed here.
			if (!string.IsNullOrEmpty(itemData.Exist_start_date) && !string.IsNullOrEmpty(itemData.Exist_end_date))
			{
				m_LimitSpanObject.SetActive(true);
			}
			else
			{
				m_LimitSpanObject.SetActive(false);
			}
		}

		// The detail button shows only when the master entry for MasterId has a DetailUrl. The
		// constructor fills MasterId only for Gem and Coin, so other types look up the default
		// value.
		var itemMasterData = MasterDataManager.Instance.GetMasterMoneyShopItemsData(itemData.MasterId);
		if(itemMasterData != null && ! string.IsNullOrEmpty(itemMasterData.DetailUrl))
		{
			if(m_OtokuBonusDetailObject != null)
			{
				m_OtokuBonusDetailObject.SetActive(true);
			}
		}
		else
		{
			if(m_OtokuBonusDetailObject != null)
			{
				m_OtokuBonusDetailObject.SetActive(false);
			}
		}

		m_ItemData = itemData;
	}

	//ボタンを押した時の反応.
	public void OnClickButton()
	{
		// Ignored before the first non-null UpdateContent or when no click delegate was supplied.
		if ((m_ItemData != null) && (m_ItemData.ClickAction != null))
		{
			m_ItemData.ClickAction( m_ItemData );
		}
	}
	//詳細ボタン
	public void OnDetailButton()
	{
		if ((m_ItemData != null) && (m_ItemData.DetailAction != null))
		{
			// Passes MasterId rather than the data object, to match the Action<int> signature.
			m_ItemData.DetailAction(m_ItemData.MasterId);
		}
	}
}

/// <summary>
/// ボーナス付きゲーム内通貨ショップ 旧仕様 itemCell
/// </summary>
public class GameMoneyShopOldItem : UITableViewCell<GameMoneyShopItemData>
{
	[SerializeField] Text m_NameText; //! 名前のテキスト
	[SerializeField] ImageSelector m_IconSelector; //! アイコン
	[SerializeField] Text m_PriceText; //! 値段
	[SerializeField] Image m_PriceTypeIcon; //! 金貨かジェムインかのタイプ
	[SerializeField] Text m_DescriptionText; //! 説明
	[SerializeField] GameObject m_SaleObject; //! SALEオブジェクト

	/// <summary>
	/// Set at the end of UpdateContent and read by OnClickButton.
	/// </summary>
	GameMoneyShopItemData m_ItemData;

	// 内容を更新.
	public override void UpdateContent(GameMoneyShopItemData itemData)
	{
		if (itemData == null)
		{
			return;
		}

		base.UpdateContent(itemData);

		if (m_NameText != null)
		{
			// The name always comes from the GameMoneyShopItemName text by NameId, whatever the
			// ShopType or UseNameId.
			m_NameText.text = MasterDataManager.Instance.GetText(MasterDataManager.TextCategory.GameMoneyShopItemName, itemData.NameId, true);
		}

		if (m_PriceText != null)
		{
			// The Gem category shows a yen-prefixed price and hides the currency icon; other
			// categories show the icon and a bare number.
			if (itemData.Category == GameMoneyDefs.Category.Gem)
			{
				if (m_PriceTypeIcon != null)
				{
					m_PriceTypeIcon.gameObject.SetActive(false);
				}
				m_PriceText.text = "¥" + itemData.Price.ToString();
			}
			else
			{
				if (m_PriceTypeIcon != null)
				{
					m_PriceTypeIcon.gameObject.SetActive(true);
				}
				m_PriceText.text = itemData.Price.ToString();
			}
		}

		if (m_IconSelector != null)
		{
			// The icon suffix is the last digit of MasterId, padded to two digits. For example,
			// MasterId 23 gives 23 % 10 = 3, then 103, and Substring keeps "03", so the tag is
			// "Item_diamond03".
			string iconNoStr = ((itemData.MasterId % 10) + 100).ToString();
			int iconLength = iconNoStr.Length;
			if (iconLength >= 2)
			{
				iconNoStr = iconNoStr.Substring(iconLength - 2);
			}

			string iconTag = string.Empty;
			if (itemData.Category == GameMoneyDefs.Category.Gem)
			{
				iconTag = "Item_diamond" + iconNoStr;
			}
			else
			{
				iconTag = "Item_coin" + iconNoStr;
			}

			m_IconSelector.Apply(iconTag);
		}

		if (m_DescriptionText != null)
		{
			if (itemData.BonusValue > 0)
			{
				// The first line shows the total and the second the bonus; BaseValue 100 with
				// BonusValue 20 gives 120 and then 20.
				m_DescriptionText.text = string.Format("{0}個\n({1}個増量中)", itemData.BaseValue + itemData.BonusValue, itemData.BonusValue);
			}
			else
			{
				m_DescriptionText.text = string.Format("{0}個", itemData.BaseValue);
			}
		}

		if (m_SaleObject != null)
		{
			// This cell's badge follows IsSale, not the Sale_type and Sale_value used by
			// GameMoneyShopItem.
			m_SaleObject.SetActive(itemData.IsSale);
		}

		m_ItemData = itemData;
	}

	//ボタンを押した時の反応.
	public void OnClickButton()
	{
		if ((m_ItemData != null) && (m_ItemData.ClickAction != null))
		{
			m_ItemData.ClickAction(m_ItemData);
		}
	}
}

/// <summary>
/// One flat holder for every shop type. Which fields are meaningful depends on ShopType, and fields
/// a branch does not fill keep their defaults.
/// </summary>
public class GameMoneyShopItemData
{
	public MenuDefs.ShopType ShopType = MenuDefs.ShopType.Gem;

	public System.Action<GameMoneyShopItemData> ClickAction;

	/// <summary>
	/// Receives MasterId from OnDetailButton.
	/// </summary>
	public System.Action<int> DetailAction;

	// 値段.
	public int Price;

	// アイコン.
	public int IconId;

	// マスタID.
	public int MasterId;

	// 名前ID.
	public int NameId;

	// カテゴリ.
	public GameMoneyDefs.Category Category;

	// 課金タイプ.
	public GameMoneyDefs.PaymentType PaymentType;

	// 基礎値.
	public int BaseValue;

	// 追加値.
	public int BonusValue;

	// セール中かどうか.
	public bool IsSale;

	// ストアID.
	public string StoreId;

	// プラットフォーム識別.
	public App.Env.PlatformType Platform;

	public int Shop_contents_id;

	public int Set_id;

	public string Description;

	public int Price_type;

	public int Limit_num;

	public int Sale_type;

	public int Sale_value;

	public string Exist_start_date;

	public string Exist_end_date;

	public string Week_day;

	public string Month_day;

	public string Open_time;

	public string Close_time;

	public string Biginner_hour;

	public int Buy_num;

	public int Benri_category;

	public int Benri_item_id;

	public int Benri_item_count;

	public string Benri_item_limit_interval_date;

	public bool Buy_enable;

	public int Rest_buy;

	//GameMoneyShopOldItemで利用
	public bool UseNameId;

	/*
	 ショップアイテム情報を作る
	 shopType			ゲーム内通貨ショップタイプ
	 data				ゲーム内通貨ショップデータ
	 clickAction		アイテム押下時アクション
	 recommendInfo		オススメジェムデータ
	 benriitemInfo		便利アイテムデータ
	 detailAction		詳細ボタン押下時アクション
	 */
	public GameMoneyShopItemData(
		MenuDefs.ShopType shopType,
		MasterData.MasterGameMoneyShopItemsData data,
		System.Action<GameMoneyShopItemData> clickAction,
		NWRecommendShopLineup.LineupInfo recommendInfo = null,
		NWBenriitemShopLineup.LineupInfo benriitemInfo = null,
		System.Action<int> detailAction = null)
	{
		// Each branch copies only when its source is non-null. A null source leaves every data
		// field at its default, while the delegates below are still stored.
		ShopType = shopType;
		if(ShopType == MenuDefs.ShopType.Gem || ShopType == MenuDefs.ShopType.Coin)
		{
			if (data != null)
			{
				Price = data.Price;
				IconId = data.IconId;
				MasterId = data.Id;
				NameId = data.NameId;
				Category = data.Category;
				PaymentType = data.PaymentType;
				BaseValue = data.BaseValue;
				BonusValue = data.BonusValue;
				IsSale = data.IsSale;
				StoreId = data.StoreId;
				Exist_start_date = data.ExistStartDate;
				Exist_end_date = data.ExistEndDate;
				Platform = data.Platform;
				// Any non-zero master value becomes true.
				UseNameId = (data.UseNameId != 0);
				Buy_enable = data.BuyEnable;
				Buy_num = data.BuyNum;
				Rest_buy = data.RestBuy;
				Limit_num = data.LimitNum;
				Sale_type = data.SaleType;
				Sale_value = data.SaleValue;
			}
		}
		else if(ShopType == MenuDefs.ShopType.GlobalShop)
		{
			if (recommendInfo != null)
			{
				Price = recommendInfo.price_value;
				IconId = recommendInfo.icon_id;
				Shop_contents_id = recommendInfo.shop_contents_id;
				Set_id = recommendInfo.set_id;
				Description = recommendInfo.description;
				Price_type = recommendInfo.price_type;
				Limit_num = recommendInfo.limit_num;
				Sale_type = recommendInfo.sale_type;
				Sale_value = recommendInfo.sale_value;
				Exist_start_date = recommendInfo.exist_start_date;
				Exist_end_date = recommendInfo.exist_end_date;
				Week_day = recommendInfo.week_day;
				Month_day = recommendInfo.month_day;
				Open_time = recommendInfo.open_time;
				Close_time = recommendInfo.close_time;
				Biginner_hour = recommendInfo.biginner_hour;
				Buy_enable = recommendInfo.buy_enable;
				Buy_num = recommendInfo.buy_num;
				Rest_buy = recommendInfo.rest_buy;
			}
		}
		else if(ShopType == MenuDefs.ShopType.Benriitem)
		{
			if(benriitemInfo != null)
			{
				Price = benriitemInfo.price_value;
				IconId = benriitemInfo.icon_id;
				Shop_contents_id = benriitemInfo.shop_contents_id;
				Benri_category = benriitemInfo.category;
				Benri_item_id = benriitemInfo.item_id;
				Benri_item_count = benriitemInfo.count;
				Description = benriitemInfo.description;
				Price_type = benriitemInfo.price_type;
				Limit_num = benriitemInfo.limit_num;
				Benri_item_limit_interval_date = benriitemInfo.limit_interval_date;
				Sale_type = benriitemInfo.sale_type;
				Sale_value = benriitemInfo.sale_value;
				Exist_start_date = benriitemInfo.exist_start_date;
				Exist_end_date = benriitemInfo.exist_end_date;
				Week_day = benriitemInfo.week_day;
				Month_day = benriitemInfo.month_day;
				Open_time = benriitemInfo.open_time;
				Close_time = benriitemInfo.close_time;
				Biginner_hour = benriitemInfo.biginner_hour;
				Buy_enable = benriitemInfo.buy_enable;
				Buy_num = benriitemInfo.buy_num;
				Rest_buy = benriitemInfo.rest_buy;
			}
		}


		// Assigned whatever the branch, so clicks are wired up even when no source data was
		// copied.
		ClickAction = clickAction;
		DetailAction = detailAction;
	}
}
