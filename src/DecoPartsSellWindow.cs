/*
 * Runs the sell dialog for apples, crystals and deco parts. SetCustomParam reads an OpenParameter,
 * sets the counter's limit to the owned amount for the item type, and shows the unit price times
 * the counter value. OnYesButton starts the coroutine for that item type. Each coroutine sends one
 * network request, waits for it, records the outcome in m_CloseParameter and closes the dialog.
 * Close then returns that parameter to the caller. m_IsPlaying is the shared flag that stops the
 * Yes and No handlers from acting while a sale or close is under way.
 */
using UnityEngine;
using System.Collections;

public class DecoPartsSellWindow : MenuDialogBase
{
	[SerializeField] private UnityEngine.UI.Text m_ItemNameText;
	[SerializeField] private NumberCounter m_Counter;
	[SerializeField] private UnityEngine.UI.Text m_SellPriceText;
	[SerializeField] private UnityEngine.UI.Button m_YesButton;

	/// <summary>
	/// Unit price copied from OpenParameter.SalePrice; the price text always shows this times the
	/// counter value.
	/// </summary>
	private int m_SellPrice;
	private OpenParameter m_CustomParam;
	/// <summary>
	/// Result handed back by Close. It is created in SetCustomParam and later filled in by the
	/// button handlers and the sale coroutines.
	/// </summary>
	private DecoPartsListController.SaleParameter m_CloseParameter;

	/// <summary>
	/// Set while a sale or close is in progress so that repeated clicks are ignored.
	/// </summary>
	private bool m_IsPlaying = false;

	// カウンター周期処理
	private void Update()
	{
		if(m_Counter == null || m_YesButton == null) return;

		// The Yes button is only interactable while at least one unit is selected, so a count of
		// zero cannot be confirmed.
		bool flg = m_Counter.Number > 0;
		m_YesButton.interactable = flg;
	}

	// 開く
	public override void Open(object arg)
	{
		base.Open(arg);
	}

	// 閉じる
	public override object Close()
	{
		base.Close();

		return m_CloseParameter;
	}

	// オープンパラメータ
	protected override void SetCustomParam(object arg)
	{
		base.SetCustomParam(arg);

		OpenParameter data = arg as OpenParameter;
		if(data == null) return;

		m_CustomParam = data;

		// The Coin case does no setup, so the counter keeps whatever state it already had.
		switch(data.ItemType) {
		case GameDefs.RewardItemType.Coin:
			break;

		case GameDefs.RewardItemType.Apple:
			AppleSetup();
			break;

		case GameDefs.RewardItemType.Crystal:
			CrystalSetup();
			break;

		case GameDefs.RewardItemType.DecoParts:
			DecopartsSetup();
			break;
		}

		m_SellPrice = data.SalePrice;
		// Initial total, for example a price of 50 with the counter at 3 shows "150";
		// OnCounterUpdate keeps it current afterwards.
		if(m_SellPriceText != null && m_Counter != null) m_SellPriceText.text = (m_SellPrice * m_Counter.Number).ToString();

		// Created only after a valid OpenParameter has been read; the handlers below write into
		// this instance.
		m_CloseParameter = new DecoPartsListController.SaleParameter();
	}

	// Android

	// Androidのバックボタン入力.
	public override void OnAndroidBackButton()
	{
		base.OnAndroidBackButton();
		OnNoButton();
	}

	// アップルの売却仕様
	private void AppleSetup()
	{
		if(m_CustomParam == null) return;

		if(m_Counter != null) {
			int count = 0;
			// Falls back to a limit of 0 when no user data manager exists, which keeps the Yes
			// button disabled.
			if(App.SingletonMonoBehaviour<UserDataManager>.Instance != null) count = App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_Apple;
			m_Counter.Initialize(count);
		}
		if(m_ItemNameText != null) {
			string format = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Home, 3002001);
			string name = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Global, 100002);
			m_ItemNameText.text = string.Format(format, name);
		}
	}

	// クリスタルの売却仕様
	private void CrystalSetup()
	{
		if(m_CustomParam == null) return;

		MasterData.MasterCrystalData crystalData = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterCrystalData(m_CustomParam.ItemId);

		if(crystalData == null) return;

		if(m_Counter != null) {
			int count = App.SingletonMonoBehaviour<UserDataManager>.Instance.Items.GetCrystalNum(m_CustomParam.ItemId);
			m_Counter.Initialize(count);
		}

		if(m_ItemNameText != null) {
			string format = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Home, 3002001);
			string name = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.CrystalName, crystalData.NameId);
			m_ItemNameText.text = string.Format(format, name);
		}
	}

	// デコパーツの売却仕様
	private void DecopartsSetup()
	{
		if(m_CustomParam == null) return;

		UserDecopartsData decoData = App.SingletonMonoBehaviour<UserDataManager>.Instance.Items.GetDecopartsData(m_CustomParam.UniqueId);

		if(decoData == null) return;

		// The limit counts only unused parts with the same master id and level as the selected
		// part, matching the filter DecopartsSeller uses.
		int unUsedNum = App.SingletonMonoBehaviour<UserDataManager>.Instance.Items.GetUnusedDecoPartsNum(decoData.MasterId, decoData.Level);
		if(m_Counter != null) {
			m_Counter.Initialize(unUsedNum);
		}

		if(m_ItemNameText != null) {
			string format = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Home, 3002001);
			string name = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.DecoName, decoData.MasterData.NameId);
			m_ItemNameText.text = string.Format(format, name);
		}
	}

	// アップルの処理
	private IEnumerator AppleSeller()
	{
		if(m_IsPlaying == true) yield break;
		m_IsPlaying = true;

		// The count is read when the sale starts, so later counter changes do not affect this
		// request.
		int count = m_Counter.Number;
		int handle = App.SingletonMonoBehaviour<NetworkManager>.Instance.Request(new NetworkRequestSaleApple(count));
		// A handle of 0 skips the wait; the lookup below then decides success or failure.
		if(handle != 0) {
			while(!App.SingletonMonoBehaviour<NetworkManager>.Instance.RequestIsDone(handle)) {
				yield return null;
			}
		}

		NetworkRequestSaleApple request = App.SingletonMonoBehaviour<NetworkManager>.Instance.GetRequestObj(handle) as NetworkRequestSaleApple;
		// A missing request or a nonzero result_code is treated as a failed sale, and No
		// overwrites the Yes set by OnYesButton.
		if(request == null || request.response.result_code != 0) {
			m_CloseParameter.Result = DialogParameter.ResultType.No;
			m_IsPlaying = false;
		}
		else {
			// On success Result stays Yes, and the price reported by the server is passed back to
			// the caller.
			m_CloseParameter.Price = request.response.Price;
			App.SingletonMonoBehaviour<GameMenuController>.Instance.UpdateDataDisplay();
			SoundUtil.PlaySE("SE_purchase");
		}

		// The handle is released and the dialog closed whether or not the sale succeeded.
		App.SingletonMonoBehaviour<NetworkManager>.Instance.Destroy(handle);
		App.SingletonMonoBehaviour<MenuDialogManager>.Instance.CloseDialog(this);
		m_IsPlaying = false;

		yield return null;
	}

	// クリスタルの処理
	private IEnumerator CrystalSeller()
	{
		if(m_IsPlaying == true) yield break;
		m_IsPlaying = true;

		int id = m_CustomParam.ItemId;
		int count = m_Counter.Number;
		int handle = App.SingletonMonoBehaviour<NetworkManager>.Instance.Request(new NetworkRequestSaleCrystal(id, count));
		if(handle != 0) {
			while(!App.SingletonMonoBehaviour<NetworkManager>.Instance.RequestIsDone(handle)) {
				yield return null;
			}
		}

		NetworkRequestSaleCrystal request = App.SingletonMonoBehaviour<NetworkManager>.Instance.GetRequestObj(handle) as NetworkRequestSaleCrystal;
		if(request == null || request.response.result_code != 0) {
			m_CloseParameter.Result = DialogParameter.ResultType.No;
			m_IsPlaying = false;
		}
		else {
			// The crystal id is returned as well, so the caller knows which crystal was sold.
			m_CloseParameter.ID = id;
			m_CloseParameter.Price = request.response.Price;
			App.SingletonMonoBehaviour<GameMenuController>.Instance.UpdateDataDisplay();
			SoundUtil.PlaySE("SE_purchase");
		}
		
		App.SingletonMonoBehaviour<NetworkManager>.Instance.Destroy(handle);
		App.SingletonMonoBehaviour<MenuDialogManager>.Instance.CloseDialog(this);
		
		yield return null;
	}

	// デコパーツの処理
	private IEnumerator DecopartsSeller()
	{
		if(m_IsPlaying == true) yield break;
		m_IsPlaying = true;

		UserDecopartsData decoData = App.SingletonMonoBehaviour<UserDataManager>.Instance.Items.GetDecopartsData(m_CustomParam.UniqueId);

		if(decoData == null) yield break;

		// Unique ids are collected from every unused part of this master id. For example, with the
		// counter at 2, the selected part at level 1, and unused levels [1, 3, 1, 1], the first
		// and third entries are sold.
		UserDecopartsData[] unuseList = App.SingletonMonoBehaviour<UserDataManager>.Instance.Items.GetUnuseDecopartsList(decoData.MasterId);

		System.Collections.Generic.List<int> sellList = new System.Collections.Generic.List<int>();
		// The first Number entries of the unused list at the chosen level are sold, so the counter
		// must not go above that count.
		for(int i = 0; i < unuseList.Length && sellList.Count < m_Counter.Number; i++) {
			if(unuseList[i].Level == decoData.Level) sellList.Add(unuseList[i].UniqueId);
		}

		int[] lists = sellList.ToArray();

		int handle = App.SingletonMonoBehaviour<NetworkManager>.Instance.Request(new NetworkRequestDecoSale(lists, false));
		if(handle != 0) {
			while(!App.SingletonMonoBehaviour<NetworkManager>.Instance.RequestIsDone(handle)) {
				yield return null;
			}
		}

		NetworkRequestDecoSale request = App.SingletonMonoBehaviour<NetworkManager>.Instance.GetRequestObj(handle) as NetworkRequestDecoSale;
		if(request == null || request.response.result_code != 0) {
			m_CloseParameter.Result = DialogParameter.ResultType.No;
			m_IsPlaying = false;
		}
		else {
			// After a sale the price text shows the coins the server actually granted, not the
			// local estimate.
			if(m_SellPriceText != null) m_SellPriceText.text = request.response.get_coin.ToString();

			// クライアントデータの削除
			for(int i = 0; i < lists.Length; i++) {
				App.SingletonMonoBehaviour<UserDataManager>.Instance.Items.DeleteUserDecopartsData(lists[i]);
			}

			m_CloseParameter.Price = request.response.get_coin;
			App.SingletonMonoBehaviour<GameMenuController>.Instance.UpdateDataDisplay();
			SoundUtil.PlaySE("SE_purchase");
		}

		App.SingletonMonoBehaviour<NetworkManager>.Instance.Destroy(handle);
		App.SingletonMonoBehaviour<MenuDialogManager>.Instance.CloseDialog(this);

		yield return null;
	}

	// コールバック
	public void OnYesButton()
	{
		if(m_IsPlaying == true) return;

		if(m_Counter == null || m_Counter.Number <= 0) return;

		// Yes is recorded before the sale; a failed request later replaces it with No.
		m_CloseParameter.Result = DialogParameter.ResultType.Yes;

		// With no open parameter, the dialog just closes and reports Yes with nothing sold.
		if(m_CustomParam == null) {
			App.SingletonMonoBehaviour<MenuDialogManager>.Instance.CloseDialog(this);
			return;
		}

		switch(m_CustomParam.ItemType) {
		case GameDefs.RewardItemType.Apple:
			StartCoroutine(AppleSeller());
			break;

		case GameDefs.RewardItemType.Crystal:
			StartCoroutine(CrystalSeller());
			break;

		case GameDefs.RewardItemType.DecoParts:
			StartCoroutine(DecopartsSeller());
			break;
		}
	}

	public void OnNoButton()
	{
		if(m_IsPlaying == true) return;

		// Setting the flag blocks a Yes click that arrives after No has been chosen.
		m_IsPlaying = true;

		m_CloseParameter.Result = DialogParameter.ResultType.No;
		App.SingletonMonoBehaviour<MenuDialogManager>.Instance.CloseDialog(this);
	}

	/// <summary>
	/// Called when the counter changes, to recompute the total from the stored unit price.
	/// </summary>
	public void OnCounterUpdate(NumberCounter counter)
	{
		if(null != m_SellPriceText) {
			m_SellPriceText.text = (m_SellPrice * counter.Number).ToString();
		}
	}

	// オープンパラメータ
	public class OpenParameter
	{
		/// <summary>
		/// Chooses which setup method and which sale coroutine run.
		/// </summary>
		public GameDefs.RewardItemType ItemType;
		public int ItemId;
		/// <summary>
		/// Used only for deco parts, to find the selected user part.
		/// </summary>
		public int UniqueId;
		public int SalePrice;
	}
}
