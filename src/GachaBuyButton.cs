/*
 * Sets up one gacha purchase button. Setup copies the master button data, swaps a gem button for
 * its ticket variant when the player has enough tickets, then sets the play count, price, currency
 * icon, free state and enable state. A click passes the final button data, with its ButtonId as
 * the button type, to the gacha's BuyAction.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using FenreTec;
using MasterData;

public class GachaBuyButton : MonoBehaviour
{
	[SerializeField] private ImageSelector m_ImageSelector = null;
	[SerializeField] private Text m_PriceText = null;
	[SerializeField] private Text m_MessageText = null;
	[SerializeField] private Text m_FreeText = null;
	[SerializeField] private Text m_PlayNumText = null;
	public Action<MasterGachaData.GachaButtonData, GachaItem.BuyButtonType> m_ButtonCallback;

	/// <summary>
	/// Only set when m_PlayNumText exists, so otherwise it keeps 1, or whatever an earlier Setup
	/// left.
	/// </summary>
	private int m_PlayNum = 1;
	public int PlayNum { get { return m_PlayNum; } }
	private int m_PlayBonusNum = 0;
	public int PlayBonusNum { get { return m_PlayBonusNum; } }

	private MasterGachaData.GachaButtonData m_ButtonData = null;

	/// <summary>
	/// データ初期化.
	/// </summary>
	public void Setup(GachaItemData gachaData, MasterGachaData.GachaButtonData buttonData)
	{
		// Hidden first, so null input leaves the button hidden.
		this.gameObject.SetActive(false);
		if (gachaData == null || buttonData == null)
		{
			return;
		}

		// Taken from the data before any ticket swap and used only for the tutorial check, while a
		// click uses the ButtonId of the swapped data.
		GachaItem.BuyButtonType buttonType = (GachaItem.BuyButtonType)buttonData.ButtonId;

		m_ButtonData = buttonData.Copy();
		ButtonDataConvert(m_ButtonData, gachaData);

		m_ButtonCallback = gachaData.BuyAction;

		this.gameObject.SetActive(true);
		SetButtonDisplay(m_ButtonData);

		CreateTutorialObject(gachaData, buttonType);
	}

	#region チュートリアル.

	private void CreateTutorialObject(GachaItemData data, GachaItem.BuyButtonType buttonType)
	{
		// 対象ガチャのガチャIDと、シングルガチャのボタンの指定.
		if (data.GachaData.Id != 1 ||
			buttonType != GachaItem.BuyButtonType.Button1)
		{
			return;
		}

		// ボタンデータがある場合のみチュートリアルを出す.
		var buttonData = data.GachaData.ButtonDataList[(int)buttonType];
		if (buttonData == null)
		{
			return;
		}

		string objName = "TutorialObject_GachaSingleTicket";
		// The name lookup keeps a repeated Setup from adding a second tutorial object.
		if (this.transform.FindChild(objName) == null)
		{
			TutorialUtility.CreateTutorialObject(objName, this.transform);
		}
	}

	#endregion チュートリアル.

	/// <summary>
	/// ボタンデータの変換.
	/// </summary>
	/// <param name="buttonData">変換するボタンデータ</param>
	private void ButtonDataConvert(MasterGachaData.GachaButtonData buttonData, GachaItemData gachaData)
	{
		if (buttonData == null || gachaData == null)
		{
			return;
		}

		// ユーザーデータ取得.
		UserProfileData profile = App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile;
		if (profile == null)
		{
			return;
		}

		// チケットを持っている場合はチケットのボタンに切り替える.
		if (m_ButtonData.CurrencyType == GachaDefs.CurrencyType.Gem)
		{
			// シングルガチャボタン.
			if (
				m_ButtonData.PlayType == GachaDefs.PlayType.Single &&
				profile.m_Ticket >= 1
			)
			{
				var list = gachaData.GachaData.ButtonDataList.FirstOrDefault(item =>
						item.PlayType == GachaDefs.PlayType.Single &&
						item.CurrencyType == GachaDefs.CurrencyType.Ticket);
				if (list == null)
				{
					// If the list has no ticket variant, the button stays as gem data and the
					// multi check is skipped as well.
					return;
				}
				m_ButtonData = list.Copy();
			}
			// マルチガチャボタン.
			if (
				 m_ButtonData.PlayType == GachaDefs.PlayType.Multi &&
				 profile.m_Ticket >= 10
			)
			{
				var list = gachaData.GachaData.ButtonDataList.FirstOrDefault(item =>
						item.PlayType == GachaDefs.PlayType.Multi &&
						item.CurrencyType == GachaDefs.CurrencyType.Ticket);
				if (list == null)
				{
					return;
				}
				m_ButtonData = list.Copy();
			}
		}
	}

	/// <summary>
	/// ボタン表示有効化.
	/// </summary>
	/// <param name="buttonData"></param>
	private void SetButtonDisplay(MasterGachaData.GachaButtonData buttonData)
	{
		// Only an IsFree of 1 counts as free.
		bool isFree = (buttonData.IsFree == 1);

		if (buttonData.PlayType == GachaDefs.PlayType.Invalid)
		{
			this.gameObject.SetActive(false);
			return;
		}
		this.gameObject.SetActive(true);

		// チケット回数表示.
		bool isSingle = (buttonData.PlayType == GachaDefs.PlayType.Single);
		if (m_PlayNumText != null)
		{
			string str = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Home, 1101003);
			// For example, a single shows 1 play, a friend point multi shows 10, and any other
			// multi shows 11 with a bonus of 1.
			if (isSingle)
			{
				m_PlayNum = 1;
				m_PlayBonusNum = 0;
			}
			else if (buttonData.CurrencyType == GachaDefs.CurrencyType.FriendPoint)
			{
				m_PlayNum = 10;
				m_PlayBonusNum = 0;
			}
			else
			{
				m_PlayNum = 11;
				m_PlayBonusNum = 1;
			}
			m_PlayNumText.text = string.Format(str, m_PlayNum);
		}

		// Display on/off.
		if (m_PlayNumText != null)
		{
			m_PlayNumText.gameObject.SetActive(!isFree);
		}
		if (m_PriceText != null)
		{
			m_PriceText.gameObject.SetActive(!isFree);
		}
		if (m_MessageText != null)
		{
			m_MessageText.gameObject.SetActive(!isFree);
		}
		if (m_ImageSelector != null)
		{
			m_ImageSelector.gameObject.SetActive(!isFree);
		}
		if (m_FreeText != null)
		{
			m_FreeText.gameObject.SetActive(isFree);
		}

		// 金額表示なしの場合終了.
		if (isFree)
		{
			// A free button shows only its free text, and the MultiButton enable state is left
			// untouched.
			if (m_FreeText != null)
			{
				m_FreeText.text = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Home, 1101002);
			}
			return;
		}

		if (m_PriceText != null)
		{
			m_PriceText.text = buttonData.Price.ToString();
		}

		// フレンドポイント以外のマルチの場合メッセージ表示.
		bool isGift = (buttonData.PlayType == GachaDefs.PlayType.Multi && buttonData.CurrencyType != GachaDefs.CurrencyType.FriendPoint);
		if (m_MessageText != null)
		{
			m_MessageText.gameObject.SetActive(isGift);
		}

		// 通貨アイコン設定.
		if (m_ImageSelector != null)
		{
			// An unlisted currency keeps whatever icon was applied before.
			switch (buttonData.CurrencyType)
			{
			case GachaDefs.CurrencyType.Gem:
				m_ImageSelector.Apply("Icon_coin");
				break;
			case GachaDefs.CurrencyType.Ticket:
				m_ImageSelector.Apply("Icon_ticket");
				break;
			case GachaDefs.CurrencyType.FriendPoint:
				m_ImageSelector.Apply("Icon_friendP");
				break;
			}
		}

		// 料金が足りない場合ボタン無効.
		bool result = false;
		switch (buttonData.CurrencyType)
		{
		case GachaDefs.CurrencyType.Gem:
			result = false;
			break;
		case GachaDefs.CurrencyType.Ticket:
			result = (App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_Ticket < buttonData.Price);		// チケット不足.
			break;
		case GachaDefs.CurrencyType.FriendPoint:
			result = (App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_FriendPoint < buttonData.Price);		// フレンドポイント不足.
			break;
		}

		ButtonStateDisplay bs = this.transform.GetComponent<ButtonStateDisplay>();
		if (bs != null)
		{
			ButtonStateDisplay.SetupParameter parameter = new ButtonStateDisplay.SetupParameter();
			parameter.DisableButtonName = "Button_grayL";
			parameter.DisableButtonColor16 = "#606060FF";
			bs.Setup(parameter);
		}
		MultiButton multiButton = this.transform.GetComponent<MultiButton>();
		if (multiButton != null)
		{
			multiButton.enabled = result ? false : true;
		}
	}

	#region ボタンコールバック

	/// <summary>
	/// ボタン押下.
	/// </summary>
	public void OnButtonClick()
	{
		// A click before a successful Setup does nothing.
		if (m_ButtonData == null)
		{
			return;
		}
		// コールバック実行.
		if (m_ButtonCallback != null)
		{
			m_ButtonCallback(m_ButtonData, (GachaItem.BuyButtonType)m_ButtonData.ButtonId);
		}
	}

	#endregion ボタンコールバック
}
