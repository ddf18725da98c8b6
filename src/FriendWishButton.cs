/*
 * Draws one friend's wish button, whose image, label and enabled state follow the friend's wish
 * status, and a click calls the FriendAPI coroutine that matches that status. On success, the
 * returned status is written back into the item data, the button is redrawn, and the item's
 * WishAction receives the remaining send count so the dialog can update its counters and badges.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using FenreTec;

public class FriendWishButton : MonoBehaviour
{
	[SerializeField] private Button m_Button = null;
	[SerializeField] private Text m_ButtonText = null;
	[SerializeField] private ImageSelector m_ImageSelector = null;

	private FriendItemData m_ItemData = null;

	#region ボタン画像表記.

	/// <summary>
	/// IMAGE_SEND and IMAGE_END use the same image, so only the label tells those two states apart.
	/// </summary>
	private const string IMAGE_ENABLE  = "Button_yellowL";		// 送れる.
	private const string IMAGE_SEND    = "Button_grayL";		// 送信済.
	private const string IMAGE_DICE    = "Button_greenL";		// サイコロ受け取り.
	private const string IMAGE_REQUEST = "Button_blueL";		// 承認.
	private const string IMAGE_END     = "Button_grayL";		// 終了.

	#endregion 画像表記.

	public void Setup(FriendItemData data)
	{
		if (data == null)
		{
			return;
		}
		m_ItemData = data;

		SetButtonStatus(m_ItemData.FriendInfo.wish);
	}

	private void SetButtonStatus(int status)
	{
		if (m_Button == null || m_ButtonText == null || m_ImageSelector == null)
		{
			return;
		}
		// Enabled again on every call because the SEND and unknown statuses disable it, so a
		// redraw after a status change cannot leave it stuck disabled.
		m_Button.enabled = true;
		switch (status)
		{
		case (int)FriendData.Wish.WISH_STATUS_READY:
			m_ImageSelector.Apply(IMAGE_ENABLE);
			m_ButtonText.text = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Home, 1202001);
			break;
		case (int)FriendData.Wish.WISH_STATUS_SEND:
			m_Button.enabled = false;
			m_ImageSelector.Apply(IMAGE_SEND);
			m_ButtonText.text = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Home, 1202002);
			break;
		case (int)FriendData.Wish.WISH_STATUS_GIFT:
			m_ImageSelector.Apply(IMAGE_DICE);
			m_ButtonText.text = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Home, 1202004);
			break;
		case (int)FriendData.Wish.WISH_STATUS_RED:
			m_ImageSelector.Apply(IMAGE_REQUEST);
			m_ButtonText.text = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Home, 1202003);
			break;
		default:
			m_Button.enabled = false;
			m_ImageSelector.Apply(IMAGE_END);
			m_ButtonText.text = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Home, 1202005);
			break;
		}
	}

	/// <summary>
	/// ボタン押下.
	/// </summary>
	public void OnClickButton()
	{
		if (m_ItemData == null)
		{
			return;
		}
		// On failure the status and the button stay as they were and WishAction is not called.
		var successFunc = new Action<bool, int, int>((isSuccess, status, restSend) =>
		{
			if (!isSuccess)
			{
				return;
			}
			
			m_ItemData.FriendInfo.wish = status;
			SetButtonStatus(status);
			if (m_ItemData.WishAction != null)
			{
				m_ItemData.WishAction(m_ItemData, restSend);
			}
		});

		// SEND and unknown statuses start no request, and the button is already disabled for them.
		switch (m_ItemData.FriendInfo.wish)
		{
		case (int)FriendData.Wish.WISH_STATUS_READY:
			// リクエスト送信.
			StartCoroutine(FriendAPI.CallWishRequest(m_ItemData.FriendInfo.user_id, m_ItemData.FriendInfo.user_name, successFunc));
			break;
		case (int)FriendData.Wish.WISH_STATUS_GIFT:
			// サイコロ貰う.
			StartCoroutine(FriendAPI.CallWishDiceGet(m_ItemData.FriendInfo.user_id, successFunc));
			break;
		case (int)FriendData.Wish.WISH_STATUS_RED:
			// リクエスト受け取る.
			StartCoroutine(FriendAPI.CallWishAccept(m_ItemData.FriendInfo.user_id, m_ItemData.FriendInfo.user_name, successFunc));
			break;

		default:
			break;
		}
	}
}
