/*
 * Dialog that reports a finished exchange: it fills the master-text message with the item's name
 * and redraws the item panel, which also recomputes the entry's shortage and excess.
 */
using UnityEngine;
using UnityEngine.UI;

public class RecyclingShopBuyResultWindow : MenuDialogBase
{
	public class OpenParameter
	{
		public RecycleShopItemData ItemData;
	}

	[SerializeField]
	private Text m_MessageText;
	[SerializeField]
	private RecyclingItemInfoDisplay m_ItemInfoDisplay;

	public override void Open(object arg)
	{
		base.Open(arg);
	}

	public override void OnShow()
	{
		base.OnShow();
	}

	public override void OnHide(System.Action callback)
	{
		base.OnHide(callback);
	}

	protected override void SetCustomParam(object arg)
	{
		base.SetCustomParam(arg);
			
		// The argument must be an OpenParameter with non-null ItemData, since both are
		// dereferenced without checks.
		var parameter = arg as RecyclingShopBuyResultWindow.OpenParameter;
		if (m_MessageText != null)
		{
			var cellFormat = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Home, 501004, true); //{0}を手に入れた！
			var itemName = MenuUtility.GetRewardItemName(parameter.ItemData.Id);
			m_MessageText.text = string.Format(cellFormat, itemName);
		}


		m_ItemInfoDisplay.Setup(parameter.ItemData);
	}

	public void OnOkButton()
	{
		App.SingletonMonoBehaviour<MenuDialogManager>.Instance.CloseDialog(this);
	}
}
