/*
 * Shows the outcome of a shop purchase. SetCustomParam expects a
 * ShopBuyResultWindow.OpenParameter, puts the item name into a master-data text template and sets
 * up the item display with a count of one. OnOkButton closes the dialog through the manager.
 */
using System;
using UnityEngine;

public class ShopBuyResultWindow : MenuDialogBaseEx
{
	public override void Open(object arg)
	{
		base.Open(arg);
	}

	public override void OnShow()
	{
		base.OnShow();
	}

	public override void OnHide(Action callback)
	{
		base.OnHide(callback);
	}

	protected override void SetCustomParam(object arg)
	{
		base.SetCustomParam(arg);
		// The argument is cast with as and not checked, so any other type gives null here.
		OpenParameter openParameter = arg as OpenParameter;
		if (m_MessageText != null)
		{
			string text = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Home, 501004, true);
			// The template gets ItemName as its {0} argument.
			m_MessageText.text = string.Format(text, openParameter.ItemName);
		}
		m_ItemInfoDisplay.Setup(openParameter.ItemData, 1);
	}

	public void OnOkButton()
	{
		App.SingletonMonoBehaviour<MenuDialogManager>.Instance.CloseDialog(this);
	}

	public class OpenParameter
	{
		public BoardShopItemData ItemData;

		public string ItemName;
	}

	[SerializeField]
	private UnityEngine.UI.Text m_MessageText;

	[SerializeField]
	private ShopItemInfoDisplay m_ItemInfoDisplay;
}
