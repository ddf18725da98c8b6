/*
 * Shows the price of a costume shop item. The serialized display mode decides which price texts
 * and the arrow are visible, and then the icon and texts are filled. Single items use their own
 * price, while a series adds up the prices of its members. The selling price turns red during a
 * sale.
 */
using FenreTec;
using UnityEngine;
using UnityEngine.UI;

public class CordeShopItemPriceDisplay : MonoBehaviour 
{
	public enum DisplayMode {
		Difference = 0,//差分表示
		SellingPriceOnly,//売価のみ表示
	}

	[SerializeField]
	private DisplayMode m_DisplayMode = DisplayMode.Difference;

	[SerializeField]
	private ImageSelector m_PriceTypeIcon;

	[SerializeField]
	private Text m_DefaultPriceText;

	[SerializeField]
	private Text m_SellingPriceText;

	[SerializeField]
	private GameObject m_ArrowObject;

	/// <summary>
	/// Visibility is set first by mode, then texts are filled by item type; the two choices are
	/// independent.
	/// </summary>
	public void UpdateDisplay(CordeItemData itemData) {
		if (m_DisplayMode == DisplayMode.Difference) {
			SetDifferenceMode (itemData);
		}

		if (m_DisplayMode == DisplayMode.SellingPriceOnly) {
			SetSellingPriceOnlyMode (itemData);
		}

		if (itemData.ItemType == MasterData.MasterCordeShopItemsData.ItemType.Single) {
			SetSinglePrice (itemData);
		} else {
			SetSerisePrice (itemData);
		}
	}

	//セール時は差分表示
	private void SetDifferenceMode(CordeItemData itemData) {
		if(m_DefaultPriceText != null){
			m_DefaultPriceText.gameObject.SetActive (true);
		}

		if (m_ArrowObject != null) {
			m_ArrowObject.SetActive (itemData.IsSale);
		}

		if (m_SellingPriceText != null) {
			m_SellingPriceText.gameObject.SetActive (itemData.IsSale);
		}
	}

	// 売価のみ表示モード
	private void SetSellingPriceOnlyMode(CordeItemData itemData) {
		if(m_SellingPriceText != null){
			m_SellingPriceText.gameObject.SetActive (true);
		}

		if (m_DefaultPriceText != null) {
			m_DefaultPriceText.gameObject.SetActive (false);
		}
		
		if (m_ArrowObject != null) {
			m_ArrowObject.SetActive (false);
		}
	}

	/// <summary>アイテム価格を設定</summary>
	private void SetSinglePrice(CordeItemData data) {
		if (m_PriceTypeIcon != null) {
			m_PriceTypeIcon.Apply (MenuUtility.GetPaymentTypeIconName (data.PriceType));
		}

		if (m_DefaultPriceText != null) {
			m_DefaultPriceText.text = data.Price.ToString ();
		}
		
		SetSellingPrice (data.Price, data.IsSale);
	}

	private void SetSerisePrice(CordeItemData data) {
		string typeIconName = string.Empty;
		int totalPrice = 0;
		// Each valid category element adds its own member's price from GetSeriseDataList (0 when
		// already held), e.g. unheld members at 100 and 50 give 150.
		CordeItemData[] members = data.GetSeriseDataList (data.Id);
		for (int i = 0; i < data.SeriseData.CategoryElementId.Length; ++i) {
			//cordeIdは無視
			int categoryId = data.SeriseData.CategoryElementId [i];
			if (categoryId <= 0) {
				continue;
			}
			//コレクションデータが存在しない場合はおかしい
			MasterData.MasterCordeData masterCorde = 
				MasterDataManager.Instance.GetMasterCordeData (categoryId);
			if (masterCorde == null) {
				continue;
			}
			//最初に買えるコレクションに合わせる
			if (typeIconName == string.Empty) {
				typeIconName = MenuUtility.GetPaymentTypeIconName(data.PriceType);
			}
			//総額を計算
			totalPrice += System.Array.Find (members, member => member.Id == categoryId).Price;
		}

		if (m_PriceTypeIcon != null) {
			m_PriceTypeIcon.Apply (typeIconName);
		}
			
		if (m_DefaultPriceText != null) {
			m_DefaultPriceText.text = totalPrice.ToString ();
		}

		SetSellingPrice (totalPrice, data.IsSale);
	}

	/// <summary>
	/// The text is always replaced, but the color changes only for a sale, so a call without a sale
	/// keeps the color the text already had.
	/// </summary>
	private void SetSellingPrice(int price, bool isSale) {
		if (m_SellingPriceText != null) {
			m_SellingPriceText.text = price.ToString ();

			if (isSale == true) {
				m_SellingPriceText.color = Color.red;
			}
		}
	}
}
