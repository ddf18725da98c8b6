/*
 * Fills one shop cell's UI from a CordeItemData. Setup sets the costume image, the name text and
 * the badge objects, then hands the same data to the nested CordePrice. CordePrice branches on
 * ItemType. A single costume shows its own price and payment icon. Any other type asks the data's
 * GetSeriseDataList callback for the series members and sums their prices. Every UI reference is
 * null-checked, so any of them can be left unassigned in the Inspector.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

using MasterData;
using FenreTec;

public class CordeDataDisplay : MonoBehaviour
{
	[SerializeField]
	private MultiImageSelector m_ImageSelecter;

	[SerializeField]
	private Text m_NameText;

	/// <summary>
	/// NewObject
	/// </summary>
	[SerializeField]
	private GameObject m_NewObject;

	/// <summary>
	/// Limit
	/// </summary>
	[SerializeField]
	private GameObject m_LimitedObject;

	/// <summary>
	/// 割引
	/// </summary>
	[SerializeField]
	private GameObject m_SaleObject;

	/// <summary>
	/// 使用中(装着中)
	/// </summary>
	[SerializeField]
	private GameObject m_WearingIcon;
	
	/// <summary>
	/// Price
	/// </summary>
	[SerializeField]
	private CordePrice m_Price;

	/// <summary>
	/// Priceの表形式クラス
	/// </summary>
	[Serializable]
	private class CordePrice
	{
		/// <summary>
		/// PriceType
		/// </summary>
		public ImageSelector Icon;

		/// <summary>
		/// 通常価格
		/// </summary>
		public Text DefaultPriceText;

		/// <summary>
		/// 販売価格
		/// </summary>
		public Text SellingPriceText;

		#region Public Methods

		/// <summary>
		/// Any ItemType other than Corde is treated as a series.
		/// </summary>
		public void Setup(CordeItemData data)
		{
			//衣装が１つの場合
			if (data.ItemType == MasterData.MasterCordeShopItemsData.ItemType.Corde)
			{
				SetSinglePrice(data);
			}
			//シリーズの場合
			else
			{
				SetSerisePrice(data);
			}
		}
		#endregion Public Methods

		#region Private Methods

		/// <summary>
		/// 衣装が１つの場合の値段表示
		/// </summary>
		private void SetSinglePrice(CordeItemData data)
		{
			if (Icon != null)
			{
				Icon.gameObject.SetActive(true);
				Icon.Apply(MenuUtility.GetPaymentTypeIconName(data.PriceType));
			}

			if (DefaultPriceText != null)
				DefaultPriceText.text = data.Price.ToString();

			SetSellingPrice(data.Price, data.IsSale);
		}

		/// <summary>
		/// シリーズの場合の値段表示
		/// </summary>
		private void SetSerisePrice(CordeItemData data)
		{
			// iconName stays empty until a member with a positive price is found; if none is
			// found, the icon is hidden below.
			string iconName	= string.Empty;
			int totalPrice	= 0;
			
			// Without a series callback the method returns before writing anything, so the texts
			// keep whatever was shown before.
			if (data.GetSeriseDataList == null)
				return;

			CordeItemData[] seriseList = data.GetSeriseDataList(data.Id);
			for (int i = 0; i < seriseList.Length; ++i)
			{
				//Id = 0 はダミー
				if (seriseList[i].Id <= 0)
					continue;

				// Only the first priced member's payment type sets the icon. For example, members
				// priced 0 coin, 300 coin and 50 gem give the coin icon and a total of 350,
				// because the sum adds every price regardless of payment type.
				if (iconName == string.Empty && seriseList[i].Price > 0)
					iconName = MenuUtility.GetPaymentTypeIconName(seriseList[i].PriceType);
				
				totalPrice += seriseList[i].Price;
			}

			if (Icon != null)
			{
				Icon.gameObject.SetActive(iconName != string.Empty);
				Icon.Apply(iconName);
			}

			if (DefaultPriceText != null)
				DefaultPriceText.text = totalPrice.ToString();

			SetSellingPrice(totalPrice, data.IsSale);
		}

		private void SetSellingPrice(int price, bool isSale)
		{
			//赤文字系
			if (SellingPriceText != null)
			{
				SellingPriceText.text = price.ToString();
				// The color is only changed when the item is on sale; the non-sale case leaves the
				// current color as it is.
				if (isSale)
					SellingPriceText.color = Color.red;
			}
		}

		#endregion Private Methods
	}
	
	/// <summary>
	/// セットアップ
	/// </summary>
	/// <param name="data">データ</param>
	public void Setup( CordeItemData data )
	{
		// The image key is "AVT" followed by the id, so id 1203 gives "AVT1203".
		string corde_id	= "AVT" + data.Id;
		// The name id comes from the costume master for a single costume and from the series
		// master otherwise, so the matching master object must be non-null here.
		int name_id		= data.ItemType == MasterData.MasterCordeShopItemsData.ItemType.Corde ? data.CordeData.NameId : data.SeriseData.NameId;
		bool isWearing	= false;

		if (data.IsWearingCorde != null)
		{
			isWearing = data.IsWearingCorde(data.Id);
		}

		// コスチューム
		if (m_ImageSelecter != null)
			m_ImageSelecter.Apply(corde_id);

		//名前
		if (m_NameText != null)
			m_NameText.text = MasterDataManager.Instance.GetText(MasterDataManager.TextCategory.CordeName, name_id);

		// Each badge needs both its flag and a specific State: New with 1, Sale with 2, Limited
		// with 3. Because State holds one value, at most one of these three badges is shown at a
		// time.
		if (m_NewObject != null)
			m_NewObject.SetActive(data.IsNew && data.State == 1);

		if (m_LimitedObject != null)
			m_LimitedObject.SetActive(data.IsLimited && data.State == 3);

		if (m_SaleObject != null)
			m_SaleObject.SetActive(data.IsSale && data.State == 2);

		if (m_WearingIcon != null)
			m_WearingIcon.SetActive(isWearing);

		if (m_Price != null)
			m_Price.Setup(data);
	}
}
