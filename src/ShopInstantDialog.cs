/*
 * Static helpers that build shop-related notice dialogs and open them through MenuDialogManager,
 * each taking its message from master text. The one-button notices for closed, over-limit and
 * sold-out take their button label from the global text category and open as SysDialogStart; the
 * over-limit notice inserts the item name into its message. The gem and coin shortage helpers open
 * a yes/no dialog, and on OK they close all dialogs and then open the global shop on the matching
 * tab. Where a callback is accepted it is optional and runs when the dialog closes.
 */
using UnityEngine;

public class ShopInstantDialog
{
	//職人バード用
	//クリスタルショップは営業時間外です。
	public static void OpenRecycleShopClosed(System.Action callback = null)
	{
		MenuDialogDecide.OpenParameter param = new MenuDialogDecide.OpenParameter();
		param.ButtonName = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Global, 103);
		string text = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Home, 3104001);
		DialogParameter.OpenParameter sp = new DialogParameter.OpenParameter(string.Empty, text,null,param);
		
		MenuDialogManager.OnDialogClose func = delegate(System.Object arg) 
		{
			if(callback != null)
			{
				callback();
			}
		};
		App.SingletonMonoBehaviour<MenuDialogManager>.Instance.OpenDialog(MenuDialogId.SysDialogStart,func,sp,true);
	}

	//クリスタル超過相当ダイアログ
	public static void OpenExcessDialog(int itemId,System.Action callback = null)
	{
		MenuDialogDecide.OpenParameter param = new MenuDialogDecide.OpenParameter();
		param.ButtonName = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Global, 103);
		string text = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Home, 501006);
		string itemName = MenuUtility.GetRewardItemName(itemId);
		// The master text is a format string, and the item name from MenuUtility fills {0}.
		text = string.Format(text,itemName);
		DialogParameter.OpenParameter sp = new DialogParameter.OpenParameter(string.Empty, text,null,param);
		
		MenuDialogManager.OnDialogClose func = delegate(System.Object arg) 
		{
			if(callback != null)
			{
				callback();
			}
		};
		App.SingletonMonoBehaviour<MenuDialogManager>.Instance.OpenDialog(MenuDialogId.SysDialogStart,func,sp,true);
	}

	//クリスタル売り切れ
	public static void OpenShotageDialog()
	{
		MenuDialogDecide.OpenParameter param = new MenuDialogDecide.OpenParameter();
		param.ButtonName = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Global, 103);
		string text = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Home, 501005);
		DialogParameter.OpenParameter sp = new DialogParameter.OpenParameter(string.Empty, text,null,param);
		// No close callback is passed, so callers get no notice when this dialog closes.
		App.SingletonMonoBehaviour<MenuDialogManager>.Instance.OpenDialog(MenuDialogId.SysDialogStart,null,sp,true);
	}

	//クリスタルダイヤ不足
	/// <summary>
	/// @ ショップ上に所持数不足のダイアログを表示 OK はい、キャンセルいいえ
	/// </summary>
	public static void OpenShortageGemDialog(System.Action callback = null)
	{
		MenuDialogTwoButtons.OpenParameter prm = new MenuDialogTwoButtons.OpenParameter();
		string title = string.Empty;
		
		string commuStr = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Home,1402001);
		
		DialogParameter.OpenParameter sp = new DialogParameter.OpenParameter(title,commuStr,null,prm);
		
		MenuDialogManager.OnDialogClose func = delegate(System.Object arg) 
		{
			// The caller's callback runs on every close, Yes or No, before the result is checked.
			// RecyclingShopWindow uses this to clear its m_IsPlaying.
			if(callback != null)
			{
				callback();
			}
			//OKでなければ、何もしない
			DialogParameter.CloseParameter close_param = arg as DialogParameter.CloseParameter;
			if ((close_param == null) ||
			    (close_param.Result != DialogParameter.ResultType.Ok))
			{
				return;
			}
			
			//グローバルショップオープン
			System.Action shopFunc = () =>
			{
				// Runs as the completion action given to CloseAllDialog, so the shop opens only
				// after that call has finished closing dialogs.
				OpenGlobalShopDialog(ShopTopWindow.ShopSelect.Diamond);
			};
			//全部のダイアログを閉じて、その後オープン
			App.SingletonMonoBehaviour<MenuDialogManager>.Instance.CloseAllDialog(shopFunc);
		};
		App.SingletonMonoBehaviour<MenuDialogManager>.Instance.OpenDialog(MenuDialogId.YesNo,func,sp,true);
	}
	
	/// <summary>
	/// Same flow as the gem version, but with the coin text and the Coin tab.
	/// </summary>
	public static void OpenShortageCoinDialog(System.Action callback = null)
	{
		MenuDialogTwoButtons.OpenParameter prm = new MenuDialogTwoButtons.OpenParameter();
		string title = string.Empty;
		
		string commuStr = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Home,1403001);
		
		DialogParameter.OpenParameter sp = new DialogParameter.OpenParameter(title,commuStr,null,prm);
		
		MenuDialogManager.OnDialogClose func = delegate(System.Object arg) 
		{
			if(callback != null)
			{
				callback();
			}
			//OKでなければ、何もしない
			DialogParameter.CloseParameter close_param = arg as DialogParameter.CloseParameter;
			if ((close_param == null) ||
			    (close_param.Result != DialogParameter.ResultType.Ok))
			{
				return;
			}
			
			//グローバルショップオープン
			System.Action shopFunc = () =>
			{
				OpenGlobalShopDialog(ShopTopWindow.ShopSelect.Coin);
			};
			//全部のダイアログを閉じて、その後オープン
			App.SingletonMonoBehaviour<MenuDialogManager>.Instance.CloseAllDialog(shopFunc);
		};
		App.SingletonMonoBehaviour<MenuDialogManager>.Instance.OpenDialog(MenuDialogId.YesNo,func,sp,true);
	}
	
	/// <summary>
	/// Starts a full-screen fade with 0.5 and opens the shop top dialog on the given tab. It does
	/// nothing if either the GameMenuController or the MenuDialogManager instance is null.
	/// </summary>
	public static void OpenGlobalShopDialog(ShopTopWindow.ShopSelect openTab)
	{
		//ガード
		if( (App.SingletonMonoBehaviour<GameMenuController>.Instance == null) ||
		   (App.SingletonMonoBehaviour<MenuDialogManager>.Instance == null) )
		{
			return;
		}
		
		App.SingletonMonoBehaviour<GameMenuController>.Instance.FullScreenImageSetFade(true,0.5f);
		
		ShopTopWindow.OpenParameter prm = new ShopTopWindow.OpenParameter();
		// The dialog opens with no close callback and false as its last argument, where the other
		// helpers here pass true.
		prm.ForceMove = true;
		prm.SelectShop = openTab;
		
		DialogParameter.OpenParameter sp = new DialogParameter.OpenParameter(string.Empty, string.Empty,null,prm);
		
		App.SingletonMonoBehaviour<MenuDialogManager>.Instance.OpenDialog(MenuDialogId.ShopTop,null,sp,false);
	}
}
