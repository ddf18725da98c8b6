/*
 * Confirmation dialog for buying costumes that shows the item count and the coin and gem balances
 * before and after payment. The result starts as No on every open and becomes Yes only through
 * OnYesButton. Close hands that result back to whoever opened the dialog.
 */
using FenreTec;
using UnityEngine;
using UnityEngine.UI;

public class CordeShopPurchaseCheckWindow : MenuDialogBase 
{
	public class OpenParameter
	{
		public int ItemNum;

		public int ExpendCoin;

		public int ExpendGem;
	}

	[SerializeField]
	private Text m_MessageText;

	[SerializeField]
	private GameMoneyBeforeAfter m_CoinBeforeAfter;

	[SerializeField]
	private GameMoneyBeforeAfter m_GemBeforeAfter;

	private OpenParameter m_CustomParam;

	private DialogParameter.CloseParameter m_CloseParam;

	protected override void SetCustomParam(object arg)
	{
		base.SetCustomParam(arg);

		// The result is created before the argument check, so Close returns No even when the
		// argument is missing or of the wrong type.
		m_CloseParam = new DialogParameter.CloseParameter ();
		m_CloseParam.Result = DialogParameter.ResultType.No;
		m_CustomParam = arg as OpenParameter;
		if(null == m_CustomParam){
			return;
		}

		string format = "购买{0}件时装。\n是否确认？";

		if (m_MessageText != null) {
			m_MessageText.text = string.Format (format, m_CustomParam.ItemNum);
		}

			
		if (m_CoinBeforeAfter != null) {
			m_CoinBeforeAfter.Setup (MenuDefs.PaymentType.Gold, m_CustomParam.ExpendCoin);
		}

		if (m_GemBeforeAfter != null) {
			m_GemBeforeAfter.Setup (MenuDefs.PaymentType.Diamond, m_CustomParam.ExpendGem);
		}
	}

	public override object Close()
	{
		// Base close runs first, and then the stored result is returned as the dialog's close
		// value.
		base.Close ();
		return m_CloseParam;
	}


	public void OnCloseButton()
	{
		MenuDialogManager.Instance.CloseDialog(this);
	}

	public void OnYesButton()
	{
		m_CloseParam.Result = DialogParameter.ResultType.Yes;
		MenuDialogManager.Instance.CloseDialog(this);
	}

	public void OnNoButton()
	{
		MenuDialogManager.Instance.CloseDialog(this);
	}

	//================================================================================
	[System.Serializable]
	private class GameMoneyBeforeAfter
	{
		public GameObject Root;

		public ImageSelector MoneyIcon;

		public Text BeforeMoneyText;

		public Text AfterMoneyText;

		/// <summary>
		/// A spend of 0 or below hides the whole row. The after value is the current balance minus
		/// the spend and can go negative, for example 80 coins minus 100 shows -20. Payment types
		/// other than gold and diamond leave both texts unchanged but still turn the after text
		/// red.
		/// </summary>
		public void Setup(MenuDefs.PaymentType paymentType, int useMoney) {
			if(useMoney <= 0) {
				Root.SetActive(false);
				return;
			}

			if(MoneyIcon != null) {
				MoneyIcon.Apply(MenuUtility.GetPaymentTypeIconName(paymentType));
			}

			if(BeforeMoneyText == null || AfterMoneyText == null) {
				return;
			}

			switch(paymentType) {
			case MenuDefs.PaymentType.Gold:
				BeforeMoneyText.text = UserDataManager.Instance.Profile.m_Coin.ToString();
				AfterMoneyText.text = (UserDataManager.Instance.Profile.m_Coin - useMoney).ToString();
				break;

			case MenuDefs.PaymentType.Diamond:
				BeforeMoneyText.text = UserDataManager.Instance.Profile.m_Gem.ToString();
				AfterMoneyText.text = (UserDataManager.Instance.Profile.m_Gem - useMoney).ToString();
				break;
			}
			
			AfterMoneyText.color = Color.red;
		}
	}
}
