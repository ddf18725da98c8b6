/*
 * Holds the data for one row of the friend table: its tab, the avatar outfit array, the server's
 * friend info, and the delegates that the row's buttons call. FriendUtility fills in these fields.
 */
using UnityEngine;
using System;

public class FriendItemData
{
	public FriendWindowFullDialog.TabType DisplayType;

	public int[] CordeSet;
	public NWFriendTabListGet.FriendInfo FriendInfo;

	public Action<FriendItemData> ClickAction;
	/// <summary>
	/// Set only by CreateFriendData, so only Friend rows carry it.
	/// </summary>
	public Action<FriendItemData, int> WishAction;
	public Action<FriendItemData, bool> ApproveAction;
	public Action<FriendItemData> RequestCancelAction;

	public FriendItemData(){}

	public FriendItemData(NWFriendTabListGet.FriendInfo friend, NWFriendTabListGet.CordeInfo corde, Action<FriendItemData>  clickAction)
	{

	}
}
