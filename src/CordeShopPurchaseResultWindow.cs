/*
 * Dialog shown after a costume purchase; it takes no parameters and only closes when its button is
 * pressed.
 */
using UnityEngine;
using UnityEngine.UI;

//アイテム購入
public class CordeShopPurchaseResultWindow : MenuDialogBase 
{
	public class OpenParameter
	{
	}

	protected override void SetCustomParam(object arg)
	{
		base.SetCustomParam(arg);
	}

	public void OnCloseButton()
	{
		MenuDialogManager.Instance.CloseDialog(this);
	}
}
