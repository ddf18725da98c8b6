/*
 * Builds and opens the one-off message dialogs used by the friend feature, through the
 * MenuDialogManager singleton. Each method fills a button parameter and wraps it, with a title and
 * a message, in a DialogParameter.OpenParameter that uses upper-center alignment. It then opens
 * either a single-button SysDialogStart dialog or a two-button YesNo dialog. Methods that take a
 * callback wrap it in an OnDialogClose delegate, which passes on the close argument only when the
 * callback is non-null; the other methods open the dialog with no close handler.
 * OpenWishAcceptEndNotice is the one method whose close handler does its own work: it grants the
 * reward and refreshes the header and menu displays.
 */
using UnityEngine;
using System;

public class FriendInstantDialog
{
	/// <summary>
	/// Single-button notice shown when the searched ID equals the player's own display ID. It has
	/// no title and no close handler, so a caller cannot wait for it to close.
	/// </summary>
	public static void OpenMyIDNotice()
	{
		MenuDialogDecide.OpenParameter tButtonParam = new MenuDialogDecide.OpenParameter();
		// The button label is read from the master text table, Global category entry 103. Every
		// single-button dialog here uses the same lookup, so changing that entry changes all of
		// their labels.
		tButtonParam.ButtonName = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Global, 103);

		string message = "自己的ID。";
		// An empty title is passed, so only the message is shown.
		DialogParameter.OpenParameter tParam = new DialogParameter.OpenParameter(string.Empty, message, null, tButtonParam, TextAnchor.UpperCenter);
		App.SingletonMonoBehaviour<MenuDialogManager>.Instance.OpenDialog(MenuDialogId.SysDialogStart, null, tParam);
	}

	/// <summary>
	/// Prompt asking the player to enter an ID. FriendSearchTabParts waits on a flag that this
	/// callback clears, so the close handler must keep calling it.
	/// </summary>
	public static void OpenNoneInputID(Action<object> callback = null)
	{
		MenuDialogDecide.OpenParameter tButtonParam = new MenuDialogDecide.OpenParameter();
		tButtonParam.ButtonName = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Global, 103);

		string message = "请输入ID";
		DialogParameter.OpenParameter tParam = new DialogParameter.OpenParameter(string.Empty, message, null, tButtonParam, TextAnchor.UpperCenter);
		// The null check lets callers leave out the optional callback.
		MenuDialogManager.OnDialogClose closeCallback = (object arg) =>
		{
			if(callback != null) callback(arg);
		};

		App.SingletonMonoBehaviour<MenuDialogManager>.Instance.OpenDialog(MenuDialogId.SysDialogStart, closeCallback, tParam);
	}

	/// <summary>
	/// Single-button confirmation that a friend request was sent.
	/// </summary>
	public static void OpenRequestEndNotice()
	{
		MenuDialogDecide.OpenParameter tButtonParam = new MenuDialogDecide.OpenParameter();
		tButtonParam.ButtonName = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Global, 103);

		string message = "已申请好友。";
		DialogParameter.OpenParameter tParam = new DialogParameter.OpenParameter(string.Empty, message, null, tButtonParam, TextAnchor.UpperCenter);
		App.SingletonMonoBehaviour<MenuDialogManager>.Instance.OpenDialog(MenuDialogId.SysDialogStart, null, tParam);
	}

	/// <summary>
	/// Error for a request that is blocked because the player's own friend list is full; the
	/// message suggests removing a friend or withdrawing a request.
	/// </summary>
	public static void OpenRequestErrorByMyFrinedMax()
	{
		MenuDialogDecide.OpenParameter tButtonParam = new MenuDialogDecide.OpenParameter();
		tButtonParam.ButtonName = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Global, 103);

		string message = "好友数量已满，无法申请。\n" +
						"无论如何想要添加这个好友的话，\n" +
						"就狠下心来解除一个好友吧，\n" +
						"或者撤销申请。";
		DialogParameter.OpenParameter tParam = new DialogParameter.OpenParameter(string.Empty, message, null, tButtonParam, TextAnchor.UpperCenter);
		App.SingletonMonoBehaviour<MenuDialogManager>.Instance.OpenDialog(MenuDialogId.SysDialogStart, null, tParam);
	}

	/// <summary>
	/// Error for a request that is blocked because the other user's friend list is full.
	/// </summary>
	public static void OpenRequestErrorByOtherFriendMax()
	{
		MenuDialogDecide.OpenParameter tButtonParam = new MenuDialogDecide.OpenParameter();
		tButtonParam.ButtonName = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Global, 103);

		string message = "对方好友数量已满\n无法申请。";
		DialogParameter.OpenParameter tParam = new DialogParameter.OpenParameter(string.Empty, message, null, tButtonParam, TextAnchor.UpperCenter);
		App.SingletonMonoBehaviour<MenuDialogManager>.Instance.OpenDialog(MenuDialogId.SysDialogStart, null, tParam);
	}

	/// <summary>
	/// Two-button confirmation before withdrawing a request. The other user's name is formatted
	/// into the message, so data and data.FriendInfo must be non-null. The close argument is passed
	/// through unchanged; its meaning for each button is set by MenuDialogManager.
	/// </summary>
	public static void OpenRequestCancel(FriendItemData data, Action<object> callback = null)
	{
		// No labels are set here, so the button text comes from the MenuDialogTwoButtons defaults.
		MenuDialogTwoButtons.OpenParameter tButtonParam = new MenuDialogTwoButtons.OpenParameter();

		string title = "取消好友申请";
		string message = string.Format("撤回对{0}的好友申请。\n是否确认？", data.FriendInfo.user_name);
		DialogParameter.OpenParameter tParam = new DialogParameter.OpenParameter(title, message, null, tButtonParam, TextAnchor.UpperCenter);
		MenuDialogManager.OnDialogClose closeCallback = (object arg) =>
		{
			if(callback != null) callback(arg);
		};

		App.SingletonMonoBehaviour<MenuDialogManager>.Instance.OpenDialog(MenuDialogId.YesNo, closeCallback, tParam);
	}

	public static void OpenFriendSearchError()
	{
		MenuDialogDecide.OpenParameter tButtonParam = new MenuDialogDecide.OpenParameter();
		tButtonParam.ButtonName = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Global, 103);

		string title = "ID输入错误";
		string message = "输入的ID不正确。\n" +
						"请确认ID后再次输入。";
		DialogParameter.OpenParameter tParam = new DialogParameter.OpenParameter(title, message, null, tButtonParam, TextAnchor.UpperCenter);
		App.SingletonMonoBehaviour<MenuDialogManager>.Instance.OpenDialog(MenuDialogId.SysDialogStart, null, tParam);
	}

	/// <summary>
	/// Single-button notice for an approval that is blocked by the player's own friend limit; the
	/// callback runs when the dialog closes.
	/// </summary>
	public static void OpenMyUpperLimit(FriendItemData data, Action<object> callback = null)
	{
		MenuDialogDecide.OpenParameter tButtonParam = new MenuDialogDecide.OpenParameter();
		tButtonParam.ButtonName = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Global, 103);

		string title = "好友数量上限";
		string message = "好友数量已满，无法同意。\n" +
						"无论如何也想要同意的话\n" +
						"就狠下心来解除一个好友吧，\n" +
						"或者撤销申请。";
		DialogParameter.OpenParameter tParam = new DialogParameter.OpenParameter(title, message, null, tButtonParam, TextAnchor.UpperCenter);
		MenuDialogManager.OnDialogClose closeCallback = (object arg) =>
		{
			if(callback != null) callback(arg);
		};

		App.SingletonMonoBehaviour<MenuDialogManager>.Instance.OpenDialog(MenuDialogId.SysDialogStart, closeCallback, tParam);
	}

	/// <summary>
	/// Notice for an approval that is blocked by the other user's friend limit; the message names
	/// that user through data.FriendInfo.user_name.
	/// </summary>
	public static void OpenOthersUpperLimit(FriendItemData data, Action<object> callback = null)
	{
		MenuDialogDecide.OpenParameter tButtonParam = new MenuDialogDecide.OpenParameter();
		tButtonParam.ButtonName = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Global, 103);

		string title = "好友数量上限";
		string message = string.Format("由于{0}的好友数量达到上限，\n无法同意好友。", data.FriendInfo.user_name);
		DialogParameter.OpenParameter tParam = new DialogParameter.OpenParameter(title, message, null, tButtonParam, TextAnchor.UpperCenter);
		MenuDialogManager.OnDialogClose closeCallback = (object arg) =>
		{
			if(callback != null) callback(arg);
		};

		App.SingletonMonoBehaviour<MenuDialogManager>.Instance.OpenDialog(MenuDialogId.SysDialogStart, closeCallback, tParam);
	}

	/// <summary>
	/// Two-button confirmation before refusing the named user's friend request; the close argument
	/// is passed on to the callback.
	/// </summary>
	public static void OpenFriendRequestRefusalCheck(FriendItemData data, Action<object> callback = null)
	{
		MenuDialogTwoButtons.OpenParameter tButtonParam = new MenuDialogTwoButtons.OpenParameter();

		string title = "拒绝好友申请";
		string message = string.Format("拒绝{0}的好友申请。\n是否确认？", data.FriendInfo.user_name);
		DialogParameter.OpenParameter tParam = new DialogParameter.OpenParameter(title, message, null, tButtonParam, TextAnchor.UpperCenter);
		MenuDialogManager.OnDialogClose closeCallback = (object arg) =>
		{
			if(callback != null) callback(arg);
		};

		App.SingletonMonoBehaviour<MenuDialogManager>.Instance.OpenDialog(MenuDialogId.YesNo, closeCallback, tParam);
	}

	/// <summary>
	/// Error shown when the request being approved has already been withdrawn and no longer exists;
	/// the callback is passed the close argument.
	/// </summary>
	public static void OpenFirendApproveError(Action<object> callback = null)
	{
		MenuDialogDecide.OpenParameter tButtonParam = new MenuDialogDecide.OpenParameter();
		tButtonParam.ButtonName = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Global, 103);

		string title = "好友同意出错";
		string message = "对方的好友申请\n已取消\n由于不存在此申请\n无法同意。";
		DialogParameter.OpenParameter tParam = new DialogParameter.OpenParameter(title, message, null, tButtonParam, TextAnchor.UpperCenter);
		MenuDialogManager.OnDialogClose closeCallback = (object arg) =>
		{
			if(callback != null) callback(arg);
		};

		App.SingletonMonoBehaviour<MenuDialogManager>.Instance.OpenDialog(MenuDialogId.SysDialogStart, closeCallback, tParam);
	}

	/// <summary>
	/// Two-button confirmation before removing a friend, with no title. The callback has no default
	/// here, but it is still null-checked.
	/// </summary>
	public static void OpenRemovalCheck(Action<object> callback)
	{
		MenuDialogTwoButtons.OpenParameter tButtonParam = new MenuDialogTwoButtons.OpenParameter();

		string message = "解除好友。\n是否确认？";
		DialogParameter.OpenParameter tParam = new DialogParameter.OpenParameter(string.Empty, message, null, tButtonParam, TextAnchor.UpperCenter);
		MenuDialogManager.OnDialogClose closeCallback = (object arg) =>
		{
			if(callback != null) callback(arg);
		};

		App.SingletonMonoBehaviour<MenuDialogManager>.Instance.OpenDialog(MenuDialogId.YesNo, closeCallback, tParam);
	}

	/// <summary>
	/// Single-button notice after a friend has been removed.
	/// </summary>
	public static void OpenRemovalEndNotice()
	{
		MenuDialogDecide.OpenParameter tButtonParam = new MenuDialogDecide.OpenParameter();
		tButtonParam.ButtonName = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Global, 103);

		string message = "好友已解除。";
		DialogParameter.OpenParameter tParam = new DialogParameter.OpenParameter(string.Empty, message, null, tButtonParam, TextAnchor.UpperCenter);
		App.SingletonMonoBehaviour<MenuDialogManager>.Instance.OpenDialog(MenuDialogId.SysDialogStart, null, tParam);
	}

	/// <summary>
	/// Reports that another user's wish was accepted, along with the reward gained. itemType and
	/// itemId go through MenuUtility.GetRewardItemName for the displayed name, and are cast to
	/// GameDefs.RewardItemType when the item is granted.
	/// </summary>
	public static void OpenWishAcceptEndNotice(string userName, int itemType, int itemId, int count, bool isReward = true)
	{
		MenuDialogDecide.OpenParameter tButtonParam = new MenuDialogDecide.OpenParameter();
		tButtonParam.ButtonName = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Global, 103);

		string rewardName = MenuUtility.GetRewardItemName(itemType, itemId);

		string title = "同意祈愿";
		// Example: userName "A", a reward named "Coin" and count 3 give a line naming A, then
		// "Coin x 3", then blank lines.
		string message = string.Format("同意了{0}的\n祈愿。\n\n" +
										"获得了{1} x {2}\n\n\n"
										, userName, rewardName, count);
		// When isReward is true the message ends with two blank lines. When it is false, red
		// rich-text replaces them, saying that the amount over the holding limit was sent to the
		// mailbox.
		string cautionText = "\n\n";
		if(isReward == false)		cautionText =	"<color=red>※超过所持上限的部分\n" +
													"已下发至邮箱</color>";
	
		message += cautionText;
		DialogParameter.OpenParameter tParam = new DialogParameter.OpenParameter(title, message, null, tButtonParam, TextAnchor.UpperCenter);

		// The item is added locally only after the dialog closes, and only when isReward is true;
		// this matches the caution text for the false case.
		MenuDialogManager.OnDialogClose callback = (object arg) =>
		{
			if(isReward == true)
			{
				UserDataManager userData = App.SingletonMonoBehaviour<UserDataManager>.Instance;
				userData.AddRewardItem((GameDefs.RewardItemType)itemType, itemId, count);
			}

			// The header and its full-dialog header may be absent, so each is null-checked before
			// UpdateContents. The GameMenuController instance is then refreshed without a check.
			HeaderController header = App.SingletonMonoBehaviour<MenuManager>.Instance.GetHeader<HeaderController>();
			if (header != null)
			{
				FullDialogHeaderController full_header = header.GetFullDialogHeaderReference();
				if (full_header != null)
				{
					full_header.UpdateContents();
				}
			}
			GameMenuController menuCon = App.SingletonMonoBehaviour<GameMenuController>.Instance;
			menuCon.UpdateDataDisplay();
		};
		App.SingletonMonoBehaviour<MenuDialogManager>.Instance.OpenDialog(MenuDialogId.SysDialogStart, callback, tParam);
	}
}
