/*
 * Shows a friend icon and one button for another user's profile, with the button's label and
 * action following the friend status. Setup stores the profile response and hides the control for
 * the player's own data or a missing response. A click starts ButtonClickAction, which picks a
 * request, removal or approval flow; each flow calls FriendAPI and, on success, sets the new
 * status locally, reruns Setup to redraw and invokes the optional change callback.
 */
using System;
using System.Collections;
using App;
using FenreTec;
using UnityEngine;
using UnityEngine.UI;

public class ProfileStatusDisplay : MonoBehaviour
{
	private const string FriendIconName = "Icon_friendOn";

	private const string NonFriendIconName = "Icon_frendOff";

	[SerializeField]
	private ImageSelector m_IconSelector;

	[SerializeField]
	private Button m_Button;

	[SerializeField]
	private Text m_ButtonText;

	/// <summary>
	/// Set while a click flow runs, so further clicks are ignored until it ends.
	/// </summary>
	private bool m_IsPlaying;

	private NetworkRequestUserProfileGet.Response m_UserData;

	private Action m_StatusChangeAction;

	public void Setup(bool isMyData, NetworkRequestUserProfileGet.Response userData, Action statusChangeAction = null)
	{
		this.m_UserData = userData;
		this.m_StatusChangeAction = statusChangeAction;
		if (isMyData || this.m_UserData == null)
		{
			base.gameObject.SetActive(false);
			return;
		}
		base.gameObject.SetActive(true);
		if (this.m_IconSelector != null)
		{
			// Only status 1 shows the friend icon; every other status shows the other icon.
			if (this.m_UserData.FriendStatus == 1)
			{
				this.m_IconSelector.Apply("Icon_friendOn");
			}
			else
			{
				this.m_IconSelector.Apply("Icon_frendOff");
			}
		}
		this.SetDisplayText();
	}

	private void SetDisplayText()
	{
		if (this.m_UserData == null)
		{
			return;
		}
		string text = string.Empty;
		bool flag = true;
		// Status 0 offers a request, 1 a removal, 2 an approval and 3 a pending label with the
		// button disabled; any other value leaves the label empty and the button enabled.
		switch (this.m_UserData.FriendStatus)
		{
		case 0:
			text = "好友申请";
			break;
		case 1:
			text = "好友解除";
			break;
		case 2:
			text = "申请通过";
			break;
		case 3:
			text = "好友申请中";
			flag = false;
			break;
		}
		if (this.m_ButtonText != null)
		{
			this.m_ButtonText.text = text;
		}
		if (this.m_Button != null)
		{
			this.m_Button.enabled = flag;
		}
	}

	private IEnumerator ButtonClickAction()
	{
		if (this.m_UserData == null)
		{
			yield break;
		}
		this.m_IsPlaying = true;
		// Status 3 or any other value runs no flow and only waits one frame before clearing
		// m_IsPlaying.
		switch (this.m_UserData.FriendStatus)
		{
		case 0:
			yield return base.StartCoroutine(this.RequestFlow(this.m_UserData.user_info.user_id));
			break;
		case 1:
			yield return base.StartCoroutine(this.RemovalFlow(this.m_UserData.user_info.user_id));
			break;
		case 2:
			yield return base.StartCoroutine(this.ApproveFlow(this.m_UserData.user_info.user_id));
			break;
		}
		yield return null;
		this.m_IsPlaying = false;
	}

	private IEnumerator RequestFlow(string strUserId)
	{
		Action successAction = delegate
		{
			// A sent request becomes status 3, so the button turns into the disabled pending
			// label.
			this.m_UserData.FriendStatus = 3;
			this.Setup(false, this.m_UserData, this.m_StatusChangeAction);
			if (this.m_StatusChangeAction != null)
			{
				this.m_StatusChangeAction();
			}
		};
		yield return base.StartCoroutine(FriendAPI.CallFriendRequest(strUserId, successAction, null));
	}

	private IEnumerator RemovalFlow(string strUserId)
	{
		bool isWaiting = true;
		bool exccuteRemoval = false;
		Action<object> callback = delegate(object arg)
		{
			isWaiting = false;
			DialogParameter.CloseParameter closeParameter = arg as DialogParameter.CloseParameter;
			// The removal goes ahead only when the confirmation dialog closes with Ok; any other
			// close parameter ends the flow with no change.
			if (closeParameter == null || closeParameter.Result != DialogParameter.ResultType.Ok)
			{
				return;
			}
			exccuteRemoval = true;
		};
		FriendInstantDialog.OpenRemovalCheck(callback);
		while (isWaiting)
		{
			yield return null;
		}
		if (!exccuteRemoval)
		{
			yield break;
		}
		Action successCallback = delegate
		{
			// After a removal the status returns to 0, offering a new request.
			this.m_UserData.FriendStatus = 0;
			this.Setup(false, this.m_UserData, this.m_StatusChangeAction);
			if (this.m_StatusChangeAction != null)
			{
				this.m_StatusChangeAction();
			}
		};
		yield return base.StartCoroutine(FriendAPI.CallFriendRemoval(strUserId, successCallback));
	}

	private IEnumerator ApproveFlow(string strUserId)
	{
		Action successAction = delegate
		{
			// An accepted request sets status 1, which then offers removal.
			this.m_UserData.FriendStatus = 1;
			this.Setup(false, this.m_UserData, this.m_StatusChangeAction);
			if (this.m_StatusChangeAction != null)
			{
				this.m_StatusChangeAction();
			}
		};
		yield return base.StartCoroutine(FriendAPI.CallFriendRequestAccept(this.m_UserData.user_info.user_id, successAction, null));
	}

	public void OnClickButton()
	{
		if (this.m_IsPlaying)
		{
			return;
		}
		base.StartCoroutine(this.ButtonClickAction());
	}
}
