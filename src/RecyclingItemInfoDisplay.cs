/*
 * Fills one shop entry's item panel and works out whether the player can afford it and whether it
 * would overflow their holdings. Setup clears the shortage flag, then the material slots and the
 * price line may each set it, so IsShortage reflects only the latest Setup. The needed-materials
 * array is sorted in place on the shared data, and the excess result is written back to
 * data.IsExcess for the buy window to read.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class RecyclingItemInfoDisplay : MonoBehaviour
{
	[SerializeField]
	private Text                 m_ItemName;
	[SerializeField]
	private MultiImageSelector   m_ItemImageSelector;
	[SerializeField]
	private Text                 m_ItemAmountText;
	[SerializeField]
	private ShopItemNeedElemDisplay[] m_NeedElemInfoList;
	[SerializeField]
	private MultiImageSelector   m_PriceIcon;
	[SerializeField]
	private Text                 m_PriceText;
	[SerializeField]
	private Text                 m_PriceNameText;

	/// <summary>
	/// Cleared at the start of each Setup, then set to true when a needed material or the price is
	/// short.
	/// </summary>
	private bool m_IsShortage = false;

	public bool IsShortage { 
		get{ return m_IsShortage;}
	}

	public void Setup(RecycleShopItemData data)
	{
		if ( data == null )
		{
			return;
		}

		// Must come before NeedElementsSetting and PriceSetting, since both only ever set the flag
		// to true.
		m_IsShortage = false;

		// アイテム名
		if (m_ItemName != null && data.Id > 0)
		{
			m_ItemName.text = MenuUtility.GetRewardItemName(data.Id);
		}

		// アイコン
		if ( m_ItemImageSelector != null )
		{
			int type = MenuUtility.GetRewardItemType(data.Id);
			var srcName = MenuUtility.GetRewardItemImageName(type, data.Id);
			m_ItemImageSelector.Apply(srcName);
		}

		// アイテム数
		if ( m_ItemAmountText != null )
		{
			var cellValueFormat = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Home, 3100001, true);
			// The second format argument is 75% of the amount text's font size, truncated: a
			// 33-point font gives 24.75, stored as 24.
			var subTextSize = (int)((m_ItemAmountText.fontSize) * 0.75f);
			m_ItemAmountText.text = string.Format(cellValueFormat, data.Amount, subTextSize);	// ●●×●●
		}

		// 必要素材
		NeedElementsSetting(data, 1);

		// 価格
		PriceSetting(data);

		var countOfCanBuy = GetCountOfCanBuy(data);
		// Example: a crystal with 990 owned has room for 9, so an entry with Amount 10 is marked
		// excess.
		data.IsExcess = countOfCanBuy < data.Amount;
	}

	/// <summary>
	/// 必要素材のセットアップ
	/// </summary>		
	private void NeedElementsSetting(RecycleShopItemData data, int buyNum)
	{
		if ( data == null )
		{
			return;
		}


		//ソート
		if (data.NeedElements != null)
		{
			// Positive ids sort ascending and any id of zero or less sorts after them, e.g. ids 3,
			// 0, 1 become 1, 3, 0, so the slot loop hides every slot from the first non-positive
			// id on.
			System.Array.Sort<RecycleShopItemData.NeedElem> (data.NeedElements, (x, y) => {
				if (x.Id <= 0 || y.Id <= 0) {
					return y.Id.CompareTo(x.Id);
				} else {
					return x.Id.CompareTo(y.Id);
				}
			});
		}

		var list = data.NeedElements;
		var listIdx = 0;

		// 素材
		for ( int i = 0 ; i < m_NeedElemInfoList.Length ; i++)
		{
			// listIdx advances with i, so slot i shows list entry i; slots past the list's end or
			// holding a non-positive id are hidden and reset to zeros.
			if ( list == null || listIdx >= list.Length || list[listIdx].Id <= 0 )
			{
				m_NeedElemInfoList[i].SetActive(false);
				m_NeedElemInfoList[i].Setup(0,0,0,0);
			}
			else
			{
				m_NeedElemInfoList[i].SetActive(true);
				m_NeedElemInfoList[i].Setup(0, list[listIdx].Id, list[listIdx].Value, buyNum);

				// 素材が足りているかどうか
				if (m_NeedElemInfoList[i].IsShortage) {
					m_IsShortage = true;
				}
			}

			listIdx++;
		}
	}

	private void PriceSetting( RecycleShopItemData data )
	{
		string paymentName = string.Empty;
		string paymentIconName = string.Empty;
		int ownNum = 0;

		// An unlisted payment type keeps ownNum at 0 and empty icon and name strings, so any
		// positive price counts as short.
		switch ( data.PaymentType )
		{
		case MenuDefs.PaymentType.Gold:
			ownNum = App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_Coin;
			paymentIconName = "Icon_gold";
			paymentName = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText (MasterDataManager.TextCategory.Global, 100001, true);
			break;
		case MenuDefs.PaymentType.Diamond:
			ownNum = App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_Gem;
			paymentIconName = "Icon_coin";
			paymentName = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText (MasterDataManager.TextCategory.Global, 100003, true);
			break;
		case MenuDefs.PaymentType.Apple:
			ownNum = App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_Apple;
			paymentIconName = "Icon_apple";
			paymentName = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText (MasterDataManager.TextCategory.Global, 100002, true);
			break;

		default:
			break;
		}

		if ( m_PriceIcon != null)
		{
			m_PriceIcon.Apply(paymentIconName);
		}

		if ( m_PriceNameText != null )
		{
			m_PriceNameText.text = paymentName;
		}

		if ( m_PriceText != null )
		{
			// Example: a price of 500 with 300 owned shows the price in the invalid colour and
			// flags a shortage; an equal amount counts as affordable.
			if (data.Price > ownNum) {
				m_IsShortage = true;
				m_PriceText.text = MenuUtility.GetInvalidColorText(data.Price);
			} else {
				m_PriceText.text = MenuUtility.GetValidColorText(data.Price);
			}
		}
	}

	/// <summary>
	/// 所持＋交換可能出来る数を考慮
	/// </summary>
	private int GetCountOfCanBuy(RecycleShopItemData data)
	{
		if ( data == null )
		{
			return 0;
		}

		var owningCount = 0;
		var countOfCanBuy = 0;
		var type = MenuUtility.GetRewardItemType(data.Id);
		switch (type)
		{
		case 7:	// デコパーツ
			var canObtainingCount = (UserItemData.NumMaxSameIDDecoparts - App.SingletonMonoBehaviour<UserDataManager>.Instance.Items.GetDecoPartsNum(data.Id, 0));
			var canObtainingTotalCount = UserItemData.NumMaxDecopartsData - App.SingletonMonoBehaviour<UserDataManager>.Instance.Items.GetDecopartsTotalNum();
			// Decoration parts are capped both per id and in total, so the smaller remaining room
			// wins.
			var canObtainingAmount = (canObtainingCount < canObtainingTotalCount) ? canObtainingCount : canObtainingTotalCount;
			countOfCanBuy = canObtainingAmount;
			break;
		case 5:	// クリスタル
			owningCount = App.SingletonMonoBehaviour<UserDataManager>.Instance.Items.GetCrystalNum(data.Id);
			countOfCanBuy = 999 - owningCount;
			break;
		case 6:	// ボード
			owningCount = App.SingletonMonoBehaviour<UserDataManager>.Instance.Items.GetBoardItemNum(data.Id);
			countOfCanBuy = 99 - owningCount;
			break;

		default:
			break;
		}

		// A negative room (holdings already above the cap) is clamped to 0, so any positive Amount
		// then reads as excess; unlisted types also end here with 0.
		if (countOfCanBuy <= 0) {
			return 0;
		} else {
			return countOfCanBuy;
		}
	}
}
