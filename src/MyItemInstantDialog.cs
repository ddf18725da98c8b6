/// <summary>
/// マイアイテム即時使用ダイアログ
/// </summary>
public class MyItemInstantDialog
{
	/// <summary>
	/// 選択交換アイテム確認ダイアログ
	/// </summary>
	public static void OpenSelectExchangeItemResult(int useItemId, int getItemId)
    {
		// Opens a one-button notice after an exchange with no close callback. The title fills in
		// the used item's name, and the message fills in both the used and received item names.
		var parameter = new MenuDialogDecide.OpenParameter();

		// OKボタンのテキスト
		parameter.ButtonName = MasterDataManager.Instance.GetText(MasterDataManager.TextCategory.Global, 103);

		// メッセージの作成
		var useItemName = MenuUtility.GetRewardItemName(useItemId);
		var getItemName = MenuUtility.GetRewardItemName(getItemId);
		var titleFormat = MasterDataManager.Instance.GetText(MasterDataManager.TextCategory.Home, 3204001);
		var title = string.Format(titleFormat, useItemName);

		var msgFormat = MasterDataManager.Instance.GetText(MasterDataManager.TextCategory.Home, 3204002);
		var msg = string.Format(msgFormat, useItemName, getItemName);

		var readyDialogParam = new DialogParameter.OpenParameter(
			title,
			msg,
			null,
			parameter, UnityEngine.TextAnchor.MiddleCenter);
		// ダイアログを開く
		MenuDialogManager.Instance.OpenDialog(MenuDialogId.SysDialogStart, null, readyDialogParam);
	}

	/// <summary>
	/// 対象エリアに装飾アイテムが無いアイテム使用ダイアログ
	/// </summary>
	public static void OpenRemoveDecoAreaFalse(int useItemId)
	{
		// Uses the same one-button dialog as above, with the button label from the same global
		// text entry.
		var parameter = new MenuDialogDecide.OpenParameter();

		// OKボタンのテキスト
		parameter.ButtonName = MasterDataManager.Instance.GetText(MasterDataManager.TextCategory.Global, 103);

		// メッセージの作成
		var useItemName = MenuUtility.GetRewardItemName(useItemId);
		var titleFormat = MasterDataManager.Instance.GetText(MasterDataManager.TextCategory.Home, 3208001);
		var title = string.Format(titleFormat, useItemName);

		// Unlike the exchange notice, this message takes no item name; only the title is
		// formatted.
		var msg = MasterDataManager.Instance.GetText(MasterDataManager.TextCategory.Home, 3208002);

		var readyDialogParam = new DialogParameter.OpenParameter(
			title,
			msg,
			null,
			parameter, UnityEngine.TextAnchor.MiddleCenter);
		// ダイアログを開く
		MenuDialogManager.Instance.OpenDialog(MenuDialogId.SysDialogStart, null, readyDialogParam);
	}

	/// <summary>
	/// デコレーション撤去確認ダイアログ
	/// </summary>
	public static void OpenRemoveDecoResult(int areaId)
    {
        // Without user data the play world cannot be read, so no dialog opens.
        if (UserDataManager.Instance == null)
        {
            return;
        }

        // The play world is read once here and only steers the choice of message format below.
        int fieldID = UserDataManager.Instance.Profile.m_PlayWorld;
        
        var parameter = new MenuDialogDecide.OpenParameter();

		// OKボタンのテキスト
		parameter.ButtonName = MasterDataManager.Instance.GetText(MasterDataManager.TextCategory.Global, 103);

		// メッセージの作成
		var tilteText = MasterDataManager.Instance.GetText(MasterDataManager.TextCategory.AreaName, areaId);
        string titleFormat = string.Empty;
        var messageText = MasterDataManager.Instance.GetText(MasterDataManager.TextCategory.AreaName, areaId);
        string msgFormat = string.Empty;
        // Play world 2 uses one message format and every other value uses the other. The area name
        // then fills the first placeholder of whichever format was chosen.
        switch (fieldID)
        {
            case 2:
                msgFormat = MasterDataManager.Instance.GetText(MasterDataManager.TextCategory.Home, 3209002);
                break;
            default:
                msgFormat = MasterDataManager.Instance.GetText(MasterDataManager.TextCategory.Home, 3209001);
                break;
        }
        
        var msg = string.Format(msgFormat, messageText);

		var readyDialogParam = new DialogParameter.OpenParameter(
			titleFormat,
			msg,
			null,
			parameter, UnityEngine.TextAnchor.MiddleCenter);
		// ダイアログを開く
		MenuDialogManager.Instance.OpenDialog(MenuDialogId.SysDialogStart, null, readyDialogParam);
	}
}
