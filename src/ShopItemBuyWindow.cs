/*
 * Confirmation dialog for buying or exchanging one shop item, with a counter for how many to take.
 * SetCustomParam fills the message, sets up the item display and caps the buyable count by any
 * per-city limit. Initialize gives that cap to the NumberCounter. The execute button first checks
 * for a shortage or an excess, and only then closes with Yes. The caller gets the choice, item,
 * price mode and quantity from the CloseParameter that Close returns.
 */
using UnityEngine;

public class ShopItemBuyWindow : MenuDialogBase
{
	public override void Open(object arg)
	{
		base.Open(arg);
		// Initialize reads m_NumOfMaxBuy, so the counter gets a real cap only if SetCustomParam
		// has already stored one.
		this.Initialize();
	}

	public override void OnOpenAnimEnd()
	{
		// m_IsOpened makes the limit notice appear at most once, even if the open animation ends
		// again.
		if (this.m_IsOpened)
		{
			return;
		}
		base.OnOpenAnimEnd();
		// The notice appears only when the caller left ExecuteLimitAmountNotine at its default of
		// true and the item has a positive LimitNum.
		if (this.m_OpenParam.ExecuteLimitAmountNotine && this.m_OpenParam.ItemData.LimitNum > 0)
		{
			MenuDialogDecide.OpenParameter openParameter = new MenuDialogDecide.OpenParameter();
			openParameter.ButtonName = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Global, 103, true);
			string caption = string.Empty;
			// The remaining count is LimitNum - BuyCount, inserted as {0} into a fixed message.
			string text = string.Format("購入上限のある街デコです。\nこの街デコは、この都市では\n残り{0}個まで購入できます。", this.m_OpenParam.ItemData.LimitNum - this.m_OpenParam.ItemData.BuyCount);
			DialogParameter.OpenParameter param = new DialogParameter.OpenParameter(caption, text, null, openParameter, TextAnchor.UpperCenter);
			App.SingletonMonoBehaviour<MenuDialogManager>.Instance.OpenDialog(MenuDialogId.SysDialogStart, null, param, true);
		}
		this.m_IsOpened = true;
	}

	public override object Close()
	{
		base.Close();
		// Returns the shared CloseParameter, so the caller reads Result, ItemData, UseExtraPrice
		// and BuyNum from this one object.
		return this.m_CloseParam;
	}

	protected override void SetCustomParam(object arg)
	{
		base.SetCustomParam(arg);
		this.m_OpenParam = (arg as ShopItemBuyWindow.OpenParameter);
		if (this.m_OpenParam == null)
		{
			return;
		}
		if (this.m_MessageText != null)
		{
			string format = string.Empty;
			// Exchanges use a fixed format string. Purchases use a master-data template. Both take
			// the item name as {0}.
			if (this.m_OpenParam.IsExchange)
			{
				format = "{0}\nへ交換します。よろしいですか？";
			}
			else
			{
				format = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Home, 501003, true);
			}
			this.m_MessageText.text = string.Format(format, this.m_OpenParam.ItemName);
			// m_itemName is stored only here, so with no message text it stays empty for the
			// excess dialog.
			this.m_itemName = this.m_OpenParam.ItemName;
		}
		this.m_ItemInfoDisplay.Setup(this.m_OpenParam.ItemData, 1);
		// Starts from the display's own maximum, which the per-city limit may lower. For example,
		// a maximum of 10 with LimitNum 5 and BuyCount 3 leaves 2. With BuyCount 7, the remainder
		// is -2, which is clamped to 0.
		this.m_NumOfMaxBuy = this.m_ItemInfoDisplay.GetNumOfMaxBuy();
		if (this.m_OpenParam.ItemData.LimitNum > 0)
		{
			int num = this.m_OpenParam.ItemData.LimitNum - this.m_OpenParam.ItemData.BuyCount;
			if (num < 0)
			{
				num = 0;
			}
			if (this.m_NumOfMaxBuy > num)
			{
				this.m_NumOfMaxBuy = num;
			}
		}
		this.m_CloseParam.ItemData = this.m_OpenParam.ItemData;
		// UseExtraPrice is copied once, at setup.
		this.m_CloseParam.UseExtraPrice = this.m_ItemInfoDisplay.UseExtraPrice;
	}

	protected override void Initialize()
	{
		// Result is reset to No, so the dialog reports No unless the execute path succeeds.
		this.m_CloseParam.Result = DialogParameter.ResultType.No;
		if (this.m_NumberCounter != null)
		{
			this.m_NumberCounter.Initialize(this.m_NumOfMaxBuy, 1);
		}
	}

	private void OpenShotageWindow()
	{
		MenuDialogDecide.OpenParameter openParameter = new MenuDialogDecide.OpenParameter();
		openParameter.ButtonName = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Global, 103, true);
		string caption = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Home, 501005, true);
		DialogParameter.OpenParameter param = new DialogParameter.OpenParameter(string.Empty, caption, null, openParameter, TextAnchor.UpperCenter);
		App.SingletonMonoBehaviour<MenuDialogManager>.Instance.OpenDialog(MenuDialogId.SysDialogStart, null, param, true);
	}

	private void OpenExcessWindow()
	{
		MenuDialogDecide.OpenParameter openParameter = new MenuDialogDecide.OpenParameter();
		openParameter.ButtonName = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Global, 103, true);
		string text = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Home, 501006, true);
		string caption = string.Format(text, this.m_itemName);
		DialogParameter.OpenParameter param = new DialogParameter.OpenParameter(string.Empty, caption, null, openParameter, TextAnchor.UpperCenter);
		App.SingletonMonoBehaviour<MenuDialogManager>.Instance.OpenDialog(MenuDialogId.SysDialogStart, null, param, true);
	}

	public void OnCancelButton()
	{
		this.m_CloseParam.Result = DialogParameter.ResultType.No;
		App.SingletonMonoBehaviour<MenuDialogManager>.Instance.CloseDialog(this);
	}

	public void OnExecuteButton()
	{
		// A shortage is checked before an excess. Either one opens an info dialog and leaves this
		// window open with Result unchanged.
		if (this.m_ItemInfoDisplay.IsShortage)
		{
			this.OpenShotageWindow();
			return;
		}
		if (this.m_ItemInfoDisplay.IsExcess)
		{
			this.OpenExcessWindow();
			return;
		}
		// Only this path ends the buy-verify tutorial tap and sets Result to Yes before closing.
		TutorialManager.CheckTapAndStopTutorial(TutorialDefs.TapTiming.TapVerifyBuy);
		this.m_CloseParam.Result = DialogParameter.ResultType.Yes;
		App.SingletonMonoBehaviour<MenuDialogManager>.Instance.CloseDialog(this);
	}

	public void OnNumUpdate(NumberCounter counter)
	{
		// The counter's number drives both the shown price and the returned BuyNum.
		this.m_ItemInfoDisplay.UpdatePrice(counter.Number);
		this.m_CloseParam.BuyNum = counter.Number;
		// Once the number reaches the cap, adding is disabled and auto-counting stops. With a cap
		// of 2, this happens when the count reaches 2.
		if (counter.Number >= this.m_NumOfMaxBuy)
		{
			counter.SetAddButtonActive(false);
			counter.StopAutoCount();
		}
	}

	[SerializeField]
	private UnityEngine.UI.Text m_MessageText;

	[SerializeField]
	private ShopItemInfoDisplay m_ItemInfoDisplay;

	[SerializeField]
	private NumberCounter m_NumberCounter;

	private ShopItemBuyWindow.OpenParameter m_OpenParam;

	private ShopItemBuyWindow.CloseParameter m_CloseParam = new ShopItemBuyWindow.CloseParameter();

	/// <summary>
	/// The buyable cap: the display's maximum, lowered by any remaining per-city limit.
	/// </summary>
	private int m_NumOfMaxBuy;

	private bool m_IsOpened;

	private string m_itemName = string.Empty;

	public class OpenParameter
	{
		public BoardShopItemData ItemData;

		public string ItemName;

		public bool IsExchange;

		public bool UsePriceRate = true;

		public bool ExecuteLimitAmountNotine = true;
	}

	public class CloseParameter : DialogParameter.CloseParameter
	{
		public BoardShopItemData ItemData;

		public bool UseExtraPrice;

		/// <summary>
		/// Starts at 1, so the result holds one unit even if OnNumUpdate never runs.
		/// </summary>
		public int BuyNum = 1;
	}
}
