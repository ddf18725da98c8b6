/*
 * Table cell for one shop-top entry. It maps the item's ShopType to a fixed title and sprite name,
 * always hides the sale marker, and forwards button clicks to the item's ClickAction.
 */
using UnityEngine;

public class ShopTopItem : UITableViewCell<ShopItemData>
{
	[SerializeField]
	private UnityEngine.UI.Text m_ItemTitleText;

	[SerializeField]
	private FenreTec.ImageSelector m_ImageSelecter;

	[SerializeField]
	private GameObject m_SaleObject;

	private ShopItemData m_ItemData;

	public override void UpdateContent(ShopItemData itemData)
	{
		base.UpdateContent(itemData);
		Setup(itemData);
	}

	private void Setup(ShopItemData data)
	{
		// Null data leaves the previously stored item in place, so clicks still go to that item.
		if(data == null)
		{
			return;
		}

		m_ItemData = data;

		string titleText = string.Empty;
		string imageName = string.Empty;
		// A type outside these four leaves both the title and the image name empty.
		switch(data.ShopType)
		{
		case MenuDefs.ShopType.Recommend:
			titleText = "おすすめアイテム";
			imageName = "Gshop_set";
			break;
		case MenuDefs.ShopType.Gem:
			titleText = "キティダイヤ";
			imageName = "Gshop_diamond";
			break;
		case MenuDefs.ShopType.Coin:
			titleText = "キティコイン";
			imageName = "Gshop_coin";
			break;
		case MenuDefs.ShopType.Stamina:
			titleText = "回復チケット";
			imageName = "Gshop_dice";
			break;
		}

		//テキスト
		if(m_ItemTitleText != null)
		{
			m_ItemTitleText.text = titleText;
		}

		//画像
		if(m_ImageSelecter != null)
		{
			m_ImageSelecter.Apply(imageName);
		}

		//セール
		if(m_SaleObject != null)
		{
			m_SaleObject.SetActive(false);
		}
	}

	public void OnClickButton()
	{
		if(m_ItemData == null || m_ItemData.ClickAction == null)
		{
			return;
		}
		m_ItemData.ClickAction(m_ItemData);
	}
}
