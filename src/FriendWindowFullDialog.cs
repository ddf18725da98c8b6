/*
 * Shows a full-screen friend dialog with tabs for friends, received requests, sent requests and a
 * search panel, all drawn from one friend-tab-list response kept in m_CustomParam. SetCustomParam
 * stores that response and hides the content, and Open builds the header, refreshes the tab badges
 * and the global menu notification count, and darkens the background. Once the response is
 * present, OnOpenAnimEnd shows the Friend tab. Every tab switch goes through SetTabDisplay, which
 * first clears the is_new flags of the tab being left. Profile, approve, refuse and cancel actions
 * call FriendAPI coroutines and then re-fetch the list, replace the response and redraw the active
 * tab, badges and count, while wish actions only adjust the counters locally.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using System.Collections.Generic;
using MasterData;

public class FriendWindowFullDialog : MenuDialogBase
{
	[SerializeField] private GameObject m_FullDialogHeaderRoot = null;
	[SerializeField] private GameObject m_FullDialogHeaderPrefab = null;
	[SerializeField] private FriendScroll m_Scroll = null;
	[SerializeField] private Text m_NotHaveText = null;
	[SerializeField] private FriendTabParts m_FriendTabParts = null;
	[SerializeField] private FriendSearchTabParts m_SearchTabParts = null;

	[SerializeField] private GameObject m_TabRoot = null;
	/// <summary>
	/// Filled lazily from m_TabRoot's children, and a tab's index in the array equals its TabType
	/// value.
	/// </summary>
	private MenuTab[] m_TabList;
	private OpenParameter m_CustomParam = null;
	private TabType m_ActiveTabType = TabType.Friend;
	/// <summary>
	/// Ensures OnOpenAnimEnd shows the first tab only once.
	/// </summary>
	private bool m_IsOpen = false;

	FullDialogHeaderController m_FullDialogHeaderController;

	public override void Open(object arg)
	{
		base.Open(arg);
		CreateHeader();
		// 背景色を暗く.
		App.SingletonMonoBehaviour<GameMenuController>.Instance.FullScreenImageSetFade(true, 0.5f);
	}

	public override void OnOpenAnimEnd()
	{
		if (m_IsOpen)
		{
			return;
		}
		// If the response is missing, neither the base handler nor the first tab runs, and
		// m_IsOpen stays false so a later call can still finish opening.
		if (m_CustomParam == null || m_CustomParam.ResponseData == null)
		{
			return;
		}

		base.OnOpenAnimEnd();
		SetTabDisplay(TabType.Friend);
		m_IsOpen = true;
	}

	private void TabBatchDisplay(TabType type)
	{
		if (m_TabList == null)
		{
			if (m_TabRoot != null)
			{
				// GetComponentsInChildren returns an empty array, not null, so the next check only
				// returns when m_TabRoot is unset.
				m_TabList = m_TabRoot.transform.GetComponentsInChildren<MenuTab>();
			}
			if (m_TabList == null)
			{
				return;
			}
		}
		int tab_num = (int)type;
		// An index past the found tabs gives null and nothing is marked. For example,
		// TabType.Approve (1) needs at least two MenuTab children.
		MenuTab tab = (tab_num < m_TabList.Length) ? m_TabList[tab_num] : null;
		if (tab == null)
		{
			return;
		}
		switch (type)
		{
		case TabType.Friend:
			// The Friend badge is lit when any friend has the RED wish status, and the Approve
			// badge when any received request exists. Request and Search have no badge.
			tab.HaveNotice = m_CustomParam.ResponseData.friends.Any(friend => friend.wish == (int)FriendData.Wish.WISH_STATUS_RED);
			break;
		case TabType.Approve:
			tab.HaveNotice = m_CustomParam.ResponseData.requests.Length > 0;
			break;
		default:
			break;
		}
	}

	protected override void SetCustomParam(object arg)
	{
		base.SetCustomParam(arg);
		// An argument that is not an OpenParameter leaves the earlier state and response
		// untouched.
		OpenParameter customParam = (arg as OpenParameter);
		if (customParam == null)
		{
			return;
		}
		if (m_NotHaveText != null)
		{
			m_NotHaveText.gameObject.SetActive(false);
		}
		m_FriendTabParts.SetActive(false);
		if (m_SearchTabParts != null)
		{
			m_SearchTabParts.gameObject.SetActive(false);
		}
		// Every content group is hidden before the response is stored, so nothing shows until a
		// tab is drawn.
		m_CustomParam = customParam;
	}

	public override void OnAndroidBackButton()
	{
		base.OnAndroidBackButton();
		OnCloseButton();
	}

	private void CreateHeader()
	{
		if (m_FullDialogHeaderRoot == null || m_FullDialogHeaderPrefab == null)
		{
			return;
		}
		// The position and scale are read before reparenting and written back afterwards, so the
		// header keeps its prefab-local values under the root. Here scale holds the local position
		// and locPos holds the local scale.
		var obj = UnityEngine.Object.Instantiate(m_FullDialogHeaderPrefab);
		var scale = obj.transform.localPosition;
		var locPos = obj.transform.localScale;
		obj.transform.parent = m_FullDialogHeaderRoot.transform;
		obj.transform.localPosition = scale;
		obj.transform.localScale = locPos;

		m_FullDialogHeaderController = obj.GetComponent<FullDialogHeaderController>();
		if(m_FullDialogHeaderController != null)
		{
			m_FullDialogHeaderController.Setup(FullDialogHeaderController.SelectType.FRIEND, OnCloseButton);
			m_FullDialogHeaderController.SetVisibleParts(true, true, true);
		}

		// The badges and the global count are worked out as soon as the header exists, before any
		// tab is drawn.
		TabBatchDisplay(TabType.Friend);
		TabBatchDisplay(TabType.Approve);
		MainBatchUpdate();
	}

	private void SetTabDisplay(TabType type)
	{
		// 全コンテンツ非表示.
		m_FriendTabParts.SetActive(false);
		if (m_SearchTabParts != null)
		{
			m_SearchTabParts.gameObject.SetActive(false);
		}
		if (m_NotHaveText != null)
		{
			m_NotHaveText.gameObject.SetActive(false);
		}

		// The flags are cleared only when the tab really changes. Re-selecting a tab, or the
		// redraw after a fetch that passes m_ActiveTabType, keeps them.
		if (m_ActiveTabType != type)
		{
			// 前のタブの項目を既読にする.
			switch (m_ActiveTabType)
			{
			case TabType.Friend:
				if (m_CustomParam.ResponseData.friends != null &&
					m_CustomParam.ResponseData.friends.Length > 0)
				{
					for (int i = 0; i < m_CustomParam.ResponseData.friends.Length; ++i)
					{
						m_CustomParam.ResponseData.friends[i].is_new = false;
					}
				}
				break;

			case TabType.Approve:
				if (m_CustomParam.ResponseData.requests != null &&
					m_CustomParam.ResponseData.requests.Length > 0)
				{
					for (int i = 0; i < m_CustomParam.ResponseData.requests.Length; ++i)
					{
						m_CustomParam.ResponseData.requests[i].is_new = false;
					}
				}
				break;

			case TabType.Request:
				if (m_CustomParam.ResponseData.sends != null &&
					m_CustomParam.ResponseData.sends.Length > 0)
				{
					for (int i = 0; i < m_CustomParam.ResponseData.sends.Length; ++i)
					{
						m_CustomParam.ResponseData.sends[i].is_new = false;
					}
				}
				break;

			case TabType.Search:
				break;

			default:
				break;
			}
		}
		// The new type is stored before drawing so a later refresh redraws this same tab.
		m_ActiveTabType = type;

		// 表示するコンテンツの選択.
		switch (type)
		{
		case TabType.Friend:
			FriendTabDisplay();
			break;

		case TabType.Request:
			RequestTabDisplay();
			break;

		case TabType.Approve:
			ApproveTabDisplay();
			break;

		case TabType.Search:
			SearchTabDisplay();
			break;

		default:
			break;
		}
	}

	private void UpdateFriendListData()
	{
		StartCoroutine(UpdateFriendListDataCoroutine());
	}

	private IEnumerator UpdateFriendListDataCoroutine()
	{
		// Stays null unless the request finishes with result_code 0. In every branch the handle is
		// destroyed once the request object is read.
		NetworkRequestFriendTabListGet.Response resData = null;
		int handle = App.SingletonMonoBehaviour<NetworkManager>.Instance.Request(new NetworkRequestFriendTabListGet((int)NetworkDefine.FRIEND_TAB_LIST_REQ_TYPE.GET_LIST));
		// With a zero handle the wait is skipped, the old data stays and nothing is redrawn.
		if (handle != 0)
		{
			while (!App.SingletonMonoBehaviour<NetworkManager>.Instance.RequestIsDone(handle))
			{
				yield return null;
			}

			var res = App.SingletonMonoBehaviour<NetworkManager>.Instance.GetRequestObj(handle) as NetworkRequestFriendTabListGet;
			if (res != null && res.response.result_code == 0)
			{
				resData = res.response;
				App.SingletonMonoBehaviour<NetworkManager>.Instance.Destroy(handle);
			}
			else
			{
				App.SingletonMonoBehaviour<NetworkManager>.Instance.Destroy(handle);
				yield break;
			}
		}
		else
		{
			yield break;
		}
		// Replacing the whole response discards the is_new flags cleared locally, so the new
		// values come from the fetched data.
		m_CustomParam.ResponseData = resData;

		// タブ状況や送信回数など再更新.
		SetTabDisplay(m_ActiveTabType);
		TabBatchDisplay(TabType.Friend);
		TabBatchDisplay(TabType.Approve);
		MainBatchUpdate();
		yield break;
	}

	private void ItemClickAction(FriendItemData data)
	{
		if (data == null)
		{
			return;
		}
		// The list is disabled while the profile is shown and enabled again when its callback
		// runs. The list is re-fetched only if the callback reports a change.
		var action = new Action<bool>((haveChange) =>
		{
			m_Scroll.SetItemsActive(true);
			if (haveChange)
			{
				UpdateFriendListData();
			}
		});
		m_Scroll.SetItemsActive(false);
		StartCoroutine(FriendAPI.CallProfile(data.FriendInfo.user_id, action));
	}

	private void WishAction(FriendItemData data, int restSend)
	{
		if (data == null)
		{
			return;
		}
		// A negative restSend leaves the counters alone. With today_send_max 30 and restSend 27,
		// today_send becomes 3 and the shown remainder is 30 - 3 = 27.
		if (restSend >= 0)
		{
			m_CustomParam.ResponseData.today_send = m_CustomParam.ResponseData.today_send_max - restSend;
			int rest = m_CustomParam.ResponseData.today_send_max - m_CustomParam.ResponseData.today_send;
			m_FriendTabParts.UpdateWishNum(rest);
		}

		// ミッションカウント更新.
		if (App.SingletonMonoBehaviour<MissionManager>.Instance != null)
		{
			App.SingletonMonoBehaviour<MissionManager>.Instance.SetCount_Custom(7000506, 1);
		}

		// The badges and the count are recomputed from the current response, with no re-fetch.
		TabBatchDisplay(TabType.Friend);
		TabBatchDisplay(TabType.Approve);
		MainBatchUpdate();
	}

	private void MainBatchUpdate()
	{
		if (m_CustomParam.ResponseData == null)
		{
			return;
		}
		// Both arrays are needed for the sum, so the stored count keeps its old value if either is
		// null.
		if (m_CustomParam.ResponseData.friends == null ||
			m_CustomParam.ResponseData.requests == null)
		{
			return;
		}

		// 通知数計算.
		int giveChance = 0;
		for (int i = 0; i < m_CustomParam.ResponseData.friends.Length; ++i)
		{
			if (m_CustomParam.ResponseData.friends[i].wish == (int)FriendData.Wish.WISH_STATUS_RED)
			{
				++giveChance;
			}
		}
		// For example, 2 friends with RED wishes and 3 received requests store 5 in the Friend
		// slot of the profile's notification flags.
		int approveChance = m_CustomParam.ResponseData.requests.Length;
		App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_NotificationFlag[(int)MenuDefs.GlobalMenuType.Friend] = giveChance + approveChance;
		// グローバルメニュー用通知更新.
		if (App.SingletonMonoBehaviour<GameMenuController>.Instance != null)
		{
			App.SingletonMonoBehaviour<GameMenuController>.Instance.SetGlobalMenuNoticeMarkUpdate();
		}
	}

	private void FriendApprove(FriendItemData data, bool isApprove)
	{
		if (isApprove)
		{
			var callbackFunc = new Action(() =>
			{
				// 更新.
				UpdateFriendListData();
				// This badge refresh runs right after the fetch starts, so it may still read the
				// old response. The fetch coroutine refreshes the badges again when it completes.
				TabBatchDisplay(TabType.Approve);

			});
			StartCoroutine(FriendAPI.CallFriendRequestAccept(data.FriendInfo.user_id, callbackFunc));
		}
		else
		{
			var callbackFunc = new Action<object>((arg) =>
			{
				DialogParameter.CloseParameter param = (arg as DialogParameter.CloseParameter);
				// Refusal needs the confirmation dialog to close with Yes, and any other result or
				// parameter drops it.
				if (param == null || param.Result != DialogParameter.ResultType.Yes)
				{
					return;
				}
				StartCoroutine(FriendAPI.CallFriendRequestRefusal(data.FriendInfo.user_id, UpdateFriendListData));
			});
			FriendInstantDialog.OpenFriendRequestRefusalCheck(data, callbackFunc);
		}
	}

	private void RequestCancel(FriendItemData data)
	{
		var callbackFunc = new Action<object>((arg) =>
		{
			DialogParameter.CloseParameter param = (arg as DialogParameter.CloseParameter);
			// As with refusal, the cancel request is sent only after a Yes from the confirmation
			// dialog.
			if (param == null || param.Result != DialogParameter.ResultType.Yes)
			{
				return;
			}
			StartCoroutine(FriendAPI.CallFriendRequestCancel(data.FriendInfo.user_id, UpdateFriendListData));
		});
		FriendInstantDialog.OpenRequestCancel(data, callbackFunc);
	}

	#region 表示

	private void FriendTabDisplay()
	{
		List<FriendItemData> itemData = new List<FriendItemData>();
		// One item is built per friend, wired to the profile click and the wish handler. The
		// cordes data is passed along to each.
		for (int i = 0; i < m_CustomParam.ResponseData.friends.Length; ++i)
		{
			var dat = FriendUtility.CreateFriendData(
				m_CustomParam.ResponseData.friends[i],
				m_CustomParam.ResponseData.cordes,
				ItemClickAction,
				WishAction);
			itemData.Add(dat);
		}
		if (m_Scroll != null)
		{
			m_Scroll.gameObject.SetActive(true);
			StartCoroutine(UpdateDispData(itemData.ToArray()));
		}
		// Only the Friend tab shows the wish remainder and the friend count header.
		m_FriendTabParts.Setup(m_CustomParam.ResponseData);
		// An empty list shows the no-friends text over the scroll.
		if (m_NotHaveText != null && itemData.Count <= 0)
		{
			m_NotHaveText.gameObject.SetActive(true);
			m_NotHaveText.text = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Home, 1201009);
		}
	}

	private void RequestTabDisplay()
	{
		// 申請中.
		List<FriendItemData> itemData = new List<FriendItemData>();
		// A null sends array draws nothing and shows no empty-list text.
		if (m_CustomParam.ResponseData.sends == null)
		{
			return;
		}
		for (int i = 0; i < m_CustomParam.ResponseData.sends.Length; ++i)
		{
			// Sent-request items get RequestCancel as their action, so a cancel goes through the
			// confirmation dialog.
			var dat = FriendUtility.CreateRequestData(
				m_CustomParam.ResponseData.sends[i],
				m_CustomParam.ResponseData.cordes,
				ItemClickAction,
				RequestCancel);
			itemData.Add(dat);
		}
		if (m_Scroll != null)
		{
			m_Scroll.gameObject.SetActive(true);
			StartCoroutine(UpdateDispData(itemData.ToArray()));
		}
		if (m_NotHaveText != null && itemData.Count <= 0)
		{
			m_NotHaveText.gameObject.SetActive(true);
			m_NotHaveText.text = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Home, 1201010);
		}
	}

	private void ApproveTabDisplay()
	{
		// 承認待ち.
		List<FriendItemData> itemData = new List<FriendItemData>();
		if (m_CustomParam.ResponseData.requests == null)
		{
			return;
		}
		for (int i = 0; i < m_CustomParam.ResponseData.requests.Length; ++i)
		{
			// Received-request items get FriendApprove, which accepts directly or asks before
			// refusing.
			var dat = FriendUtility.CreateApproveData(
				m_CustomParam.ResponseData.requests[i],
				m_CustomParam.ResponseData.cordes,
				ItemClickAction,
				FriendApprove);
			itemData.Add(dat);
		}
		if (m_Scroll != null)
		{
			m_Scroll.gameObject.SetActive(true);
			StartCoroutine(UpdateDispData(itemData.ToArray()));
		}
		if (m_NotHaveText != null && itemData.Count <= 0)
		{
			m_NotHaveText.gameObject.SetActive(true);
			m_NotHaveText.text = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Home, 1201011);
		}
	}

	private void SearchTabDisplay()
	{
		// Search has no list, so the scroll and the empty text are hidden.
		if (m_Scroll != null)
		{
			m_Scroll.gameObject.SetActive(false);
		}
		if (m_NotHaveText != null)
		{
			m_NotHaveText.gameObject.SetActive(false);
		}
		if (m_SearchTabParts != null)
		{
			m_SearchTabParts.gameObject.SetActive(true);
			// The search panel gets UpdateFriendListData, so a change made from search re-fetches
			// the lists.
			m_SearchTabParts.Setup(UpdateFriendListData);
		}
	}

	private IEnumerator UpdateDispData(FriendItemData[] dataList)
	{
		// 貯まり残りの高さ表示のバグ対策.
		m_Scroll.SetScrollbarValue(0.0f);
		// The scroll is reset and redrawn, and one frame passes before the new items are loaded
		// and redrawn again.
		m_Scroll.UpdateScrollItems();
		yield return null;

		m_Scroll.LoadData(dataList);
		m_Scroll.UpdateScrollItems();
		yield return null;
	}

	#endregion 表示

	#region ボタンコールバック

	/// <summary>
	/// 閉じるボタン押下.
	/// </summary>
	public void OnCloseButton()
	{
		App.SingletonMonoBehaviour<MenuDialogManager>.Instance.CloseDialog(this);
		// Reverses the background fade applied in Open.
		App.SingletonMonoBehaviour<GameMenuController>.Instance.FullScreenImageSetFade(false, 0.5f);
		if (App.SingletonMonoBehaviour<GameSceneController>.Instance != null)
		{
			App.SingletonMonoBehaviour<GameSceneController>.Instance.SetNowTouch();
		}
	}

	/// <summary>
	/// タブボタン押下.
	/// </summary>
	public void OnTabButton(int tabId)
	{
		// Unknown ids are ignored. For example, 2 opens Request and 4 does nothing.
		if (!Enum.IsDefined(typeof(TabType), tabId))
		{
			return;
		}
		TabType type = (TabType)tabId;
		SetTabDisplay(type);
	}

	#endregion ボタンコールバック


	[Serializable]
	private class FriendTabParts
	{
		public GameObject Root;
		public Text CanGreedNumText;
		public Text FriendNumText;

		int canWishNum = 0;

		public void SetActive(bool isActive)
		{
			if (Root != null)
			{
				Root.SetActive(isActive);
			}
		}

		public void Setup(NetworkRequestFriendTabListGet.Response resData)
		{
			if (Root != null)
			{
				Root.SetActive(true);
			}
			// For example, with today_send_max 30 and today_send 3, the header shows 27 wishes
			// left.
			int rest = resData.today_send_max - resData.today_send;
			UpdateWishNum(rest);
			if (FriendNumText != null)
			{
				string format = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Home, 1201019);
				FriendNumText.text = string.Format(format, resData.friend_count, resData.friend_count_max);
			}
		}

		public void UpdateWishNum(int num)
		{
			if (CanGreedNumText == null)
			{
				return;
			}
			string format = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Home, 1201002);
			CanGreedNumText.text = string.Format(format, num);
		}
	}

	public class OpenParameter
	{
		/// <summary>
		/// Filled before opening, then replaced after each successful list fetch.
		/// </summary>
		public NetworkRequestFriendTabListGet.Response ResponseData;
	}

	/// <summary>
	/// Each value is also the tab's index in m_TabList and the id OnTabButton accepts.
	/// </summary>
	public enum TabType
	{
		Friend,
		Approve,
		Request,
		Search,
	}

}
