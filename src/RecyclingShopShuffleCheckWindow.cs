/*
 * Confirmation dialog for a shuffle paid in gold or diamonds: it shows the currency icon, the
 * balance before and after paying, and a message naming the currency. Every button closes it, only
 * Yes sets the Yes result, and Close hands back the CloseParameter built in SetCustomParam.
 */
using UnityEngine;
using UnityEngine.UI;

public class RecyclingShopShuffleCheckWindow : MenuDialogBase 
{
	public class OpenParameter 
	{
		public MenuDefs.PaymentType PaymentType;
		public int Price;
	}

	public class CloseParameter : DialogParameter.CloseParameter
	{ }

	[SerializeField]
	private Text m_MessageText;

	[SerializeField]
	private Text m_ResourceBeforeAfterText;	//消費前→消費後
	[SerializeField]
	private MultiImageSelector m_ResourceIcon;

	private CloseParameter m_CloseParam;

	public override object Close( )
	{
		base.Close();
		return m_CloseParam;
	}
		
	protected override void SetCustomParam( object arg )
	{
		base.SetCustomParam(arg);

		// A fresh result defaulting to No is made on each open, so a missing or wrong argument
		// still yields No.
		m_CloseParam = new CloseParameter();
		m_CloseParam.Result = DialogParameter.ResultType.No;

		var param = arg as RecyclingShopShuffleCheckWindow.OpenParameter;
		if( param == null)
		{
			return;
		}
			

		// 支払いタイプによりアイコン選択
		if ( m_ResourceIcon != null )
		{
			// Only Gold and Diamond are handled here and below; any other payment type leaves the
			// icon and balance text as they were and the item name empty.
			switch ( param.PaymentType )
			{
			case MenuDefs.PaymentType.Gold:
				m_ResourceIcon.Apply("Icon_gold");
				break;
			case MenuDefs.PaymentType.Diamond:
				m_ResourceIcon.Apply("Icon_coin");
				break;
			}
		}

		// 消費したあと何になるか確認
		if ( m_ResourceBeforeAfterText != null )
		{
			switch ( param.PaymentType )
			{
			case MenuDefs.PaymentType.Gold:
				var goldBeforeValue = App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_Coin;
				// The after value is a plain subtraction with no floor: 1000 coins and a price of
				// 300 show "1000 → 700", while a price of 1200 shows "1000 → -200".
				var goldAfterValue = App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_Coin - param.Price;
				m_ResourceBeforeAfterText.text = goldBeforeValue + " → " + goldAfterValue;
				break;
			case MenuDefs.PaymentType.Diamond:
				var diamondBeforeValue = App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_Gem;
				var diamondAfterValue = App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_Gem - param.Price;
				m_ResourceBeforeAfterText.text = diamondBeforeValue + " → " + diamondAfterValue;
				break;
			}
		}

		// メッセージ
		if ( m_MessageText != null )
		{
			var format = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Home, 3106001, true); // 所持数がリセットされます．続けますか？
			var itemName = string.Empty;
			switch ( param.PaymentType )
			{
			case MenuDefs.PaymentType.Gold:
				itemName = MenuUtility.GetRewardItemName(MenuDefs.IdCoin); // ゴールド 
				break;
			case MenuDefs.PaymentType.Diamond:
				itemName = MenuUtility.GetRewardItemName(MenuDefs.IdGem); // ダイアモンド
				break;
			}

			// The format receives the currency's reward-item name as its argument.
			m_MessageText.text = string.Format(format, itemName);
		}
		
	}

	public void OnNoButton()
	{
		m_CloseParam.Result = DialogParameter.ResultType.No;
		App.SingletonMonoBehaviour<MenuDialogManager>.Instance.CloseDialog(this);
	}

	public void OnYesButton()
	{
		// はい
		m_CloseParam.Result = DialogParameter.ResultType.Yes;
		App.SingletonMonoBehaviour<MenuDialogManager>.Instance.CloseDialog(this);
	}

	public void OnCloseButton()
	{
		m_CloseParam.Result = DialogParameter.ResultType.No;
		App.SingletonMonoBehaviour<MenuDialogManager>.Instance.CloseDialog(this);
	}
}
