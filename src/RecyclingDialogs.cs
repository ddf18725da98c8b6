/*
 * Static coroutine that opens the shop buy dialog for a board shop item, passing its data and name
 * with UsePriceRate set. A null item opens nothing, and no close callback is registered.
 */
using System.Collections;

public class RecyclingDialogs : UnityEngine.MonoBehaviour
{
	/// <summary>
	/// ショップアイテム購入数設定ダイアログ
	/// </summary>
	public static System.Collections.IEnumerator OpenBuyCountSettingDialog( BoardShopItemData itemData )
	{

		if( itemData == null ) yield break;

		var customParam				= new ShopItemBuyWindow.OpenParameter();
		customParam.ItemData		= itemData;
		customParam.ItemName		= MenuUtility.GetItemName( itemData.MasterData.Id );
		customParam.UsePriceRate	= true;

		var openParam = new DialogParameter.OpenParameter( string.Empty, string.Empty, null, customParam, UnityEngine.TextAnchor.MiddleCenter );

		App.SingletonMonoBehaviour<MenuDialogManager>.Instance.OpenDialog( MenuDialogId.ShopItemBuy, null, openParam, true );
	}
}
