/*
 * Factories that turn server friend info and outfit lists into FriendItemData for each of the
 * three tabs. Each one finds the CordeInfo whose UserId matches the friend's user_id, takes the
 * first outfit's CordeSet, and sets only the delegates that its tab's row uses.
 */
using UnityEngine;
using System;
using System.Linq;

public class FriendUtility
{
	public static FriendItemData CreateFriendData(NWFriendTabListGet.FriendInfo friend, NWFriendTabListGet.CordeInfo[] cordes, Action<FriendItemData>  clickAction, Action<FriendItemData, int> wishAction)
	{
		// First throws InvalidOperationException when no entry matches, and CordeList[0] needs at
		// least one outfit. So cordes must hold a non-empty entry for every user passed in.
		NWFriendTabListGet.CordeInfo corde = cordes.First(item => item.UserId == friend.user_id);

		FriendItemData data = new FriendItemData();
		data.DisplayType		= FriendWindowFullDialog.TabType.Friend;
		data.CordeSet			= corde.CordeList[0].CordeSet;
		data.FriendInfo			= friend;
		data.ClickAction		= clickAction;
		data.WishAction			= wishAction;

		return data;
	}

	/// <summary>
	/// Request rows get RequestCancelAction, which the row's cancel button calls.
	/// </summary>
	public static FriendItemData CreateRequestData(NWFriendTabListGet.FriendInfo request, NWFriendTabListGet.CordeInfo[] cordes, Action<FriendItemData> click, Action<FriendItemData> buttonAction)
	{
		NWFriendTabListGet.CordeInfo corde = cordes.First(item => item.UserId == request.user_id);
		
		return new FriendItemData()
		{
			DisplayType				= FriendWindowFullDialog.TabType.Request,
			CordeSet				= corde.CordeList[0].CordeSet,
			FriendInfo				= request,
			ClickAction				= click,
			RequestCancelAction		= buttonAction
		};
	}

	/// <summary>
	/// Approve rows get ApproveAction, which the approve and deny buttons call with true and false.
	/// </summary>
	public static FriendItemData CreateApproveData(NWFriendTabListGet.FriendInfo approve, NWFriendTabListGet.CordeInfo[] cordes, Action<FriendItemData> click, Action<FriendItemData, bool> buttonAction)
	{
		NWFriendTabListGet.CordeInfo corde = cordes.First(item => item.UserId == approve.user_id);

		return new FriendItemData()
		{
			DisplayType				= FriendWindowFullDialog.TabType.Approve,
			CordeSet				= corde.CordeList[0].CordeSet,
			FriendInfo				= approve,
			ClickAction				= click,
			ApproveAction			= buttonAction
		};
	}
}
