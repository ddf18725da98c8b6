/*
 * A full-screen shop dialog with Recommend, Benriitem, Gem and Coin category tabs. It fetches each
 * category's lineup from the server, shows the buyable entries in a scroll list, and runs the
 * purchase for a tapped entry. Tab clicks go through TabClickAction, which takes a touch lock and
 * starts GetLineupListTabClick. Item clicks go through ItemClickAction, which starts one of three
 * purchase coroutines chosen by shop type. Each purchase flow waits on a confirmation dialog
 * through callback flags, checks the balance, sends a buy request, updates the local profile, then
 * shows a notice and re-fetches the list. The m_TouchActionDisable and m_IsPurchasing fields are
 * shared by all these coroutines: they are raised when a flow starts and cleared, with the tabs
 * re-enabled, when it ends.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using LitJson;
using UnityEngine;
using UnityEngine.UI;

public class GameMoneyShopAllWindow : MenuDialogBase
{
	/// <summary>
	/// Passed as the custom argument when the dialog opens, and kept by SetCustomParam. Category
	/// picks the tab that Open selects first, and it defaults to Gem. TabClickAction later
	/// overwrites Category with each clicked tab, so this object also tracks the current category.
	/// </summary>
	public class OpenParameter
	{
		public FullDialogHeaderController FullDialogHeader;

		public MenuDefs.ShopType Category = MenuDefs.ShopType.Gem;
	}

	/// <summary>
	/// Returned from Close. PurchasedGem is set only after the server confirms a gem order in
	/// GemPurchaseFlow.
	/// </summary>
	public class CloseParameter : DialogParameter.CloseParameter
	{
		public bool PurchasedGem;

		public bool PurchasedCoin;
	}

	/// <summary>
	/// List view that receives the filtered GameMoneyShopItemData array. Every load resets its
	/// scrollbar to 0 first.
	/// </summary>
	[SerializeField]
	private GameMoneyShopScroll m_Scroll;

	/// <summary>
	/// Enabled on the Gem tab only when at least one buyable gem entry has a positive BonusValue.
	/// The other three tabs disable it.
	/// </summary>
	[SerializeField]
	private Text m_AdditionalText;

	/// <summary>
	/// Active only while the Gem tab's list is shown.
	/// </summary>
	[SerializeField]
	private GameObject m_LegalObject;

	/// <summary>
	/// Sale badges, one per tab slot; index i is driven by tab_sale[i] from the last lineup
	/// response. Four slots are allocated, and the badge loops stop at the shorter of this array
	/// and the response array.
	/// </summary>
	[SerializeField]
	private GameObject[] m_TabSaleObjects = new GameObject[4];

	/// <summary>
	/// Limit badges, indexed like m_TabSaleObjects but driven by tab_limit. A sale flag on the same
	/// index hides the limit badge.
	/// </summary>
	[SerializeField]
	private GameObject[] m_TabLimitObjects = new GameObject[4];

	/// <summary>
	/// Parent searched in Open for the category tabs, the MenuTab components and the
	/// MenuTabController. When it is null, Open skips all tab setup.
	/// </summary>
	[SerializeField]
	private GameObject m_TabRoot;

	private GameMoneyCategoryTab m_ActiveTab;

	/// <summary>
	/// Every category tab found under m_TabRoot. The *TabDisplay methods search it by Category, and
	/// SetTabInteractive toggles each entry.
	/// </summary>
	private GameMoneyCategoryTab[] m_TabList;

	/// <summary>
	/// MenuTab components under m_TabRoot, which SetTabInteractive locks and unlocks together with
	/// the category tabs.
	/// </summary>
	private MenuTab[] m_MenuTabList;

	private MenuTabController m_MenuTabController;

	/// <summary>
	/// Open argument saved by SetCustomParam. TabClickAction writes the clicked category into it,
	/// and GetLineupListTabClick reads that category to choose the lineup request, so it must be
	/// non-null before any tab is clicked.
	/// </summary>
	private OpenParameter m_CustomParam;

	/// <summary>
	/// Created fresh on every Open and handed back by Close.
	/// </summary>
	private CloseParameter m_CloseParam;

	/// <summary>
	/// True from the start of a purchase coroutine until it finishes or bails out. While it is set,
	/// ItemClickAction refuses new purchases and the Android back button is ignored.
	/// </summary>
	private bool m_IsPurchasing;

	/// <summary>
	/// True until Open has finished its first tab selection. That selection therefore skips the
	/// GameSceneController touch guard in TabClickAction.
	/// </summary>
	private bool m_IsSetup = true;

	/// <summary>
	/// Lets OnOpenAnimEnd forward to the base class at most once per instance.
	/// </summary>
	private bool m_IsOpened;

	/// <summary>
	/// Gem and coin lineups both come from the single global lineup request, so fetching either tab
	/// refreshes both arrays.
	/// </summary>
	private MasterData.MasterGameMoneyShopItemsData[] m_GemDataList;

	private MasterData.MasterGameMoneyShopItemsData[] m_CoinDataList;

	/// <summary>
	/// Recommend lineup entries. The set contents below are linked to them by set_id, and
	/// RecommendPurchaseFlow filters m_SetContentsList by the tapped entry's Set_id.
	/// </summary>
	private NWRecommendShopLineup.LineupInfo[] m_RecommendLineupList;

	private NWRecommendShopLineup.SetInfo[] m_SetContentsList;

	private NWBenriitemShopLineup.LineupInfo[] m_BenriitemLineupList;

	/// <summary>
	/// Per-tab flags from the last lineup response. They are nulled before each fetch, so a failed
	/// request leaves the badges as they were. A nonzero entry turns on the matching badge.
	/// </summary>
	private int[] m_TabSale;

	private int[] m_TabLimit;

	/// <summary>
	/// Header taken from OpenParameter. Its contents are refreshed on foreground, and its mode is
	/// set for each tab.
	/// </summary>
	private FullDialogHeaderController m_FullDialogHeader;

	/// <summary>
	/// Touch lock held while a tab load or purchase coroutine runs. TabClickAction and
	/// ItemClickAction return early while it is set, and the coroutines clear it when they finish.
	/// </summary>
	private bool m_TouchActionDisable;

	/// <summary>
	/// Guard checked by OpenWebView and cleared by the web view dialog's close callback.
	/// </summary>
	private bool m_IsPlaying;

	/// <summary>
	/// Collects the tabs under m_TabRoot and wires each tab's click to TabClickAction. If
	/// m_CustomParam is already set, the tab whose Category matches it is clicked inside this loop.
	/// Because m_IsSetup is still true at that point, the scene touch guard is not consulted. With
	/// no match or no parameter, no lineup loads until the user clicks a tab.
	/// </summary>
	public override void Open(object arg)
	{
		base.Open(arg);
		// A new close parameter for each opening, so purchase flags from an earlier session are
		// not reported again.
		m_CloseParam = new CloseParameter();
		App.SingletonMonoBehaviour<MenuDialogManager>.Instance.CloseDialog(MenuDialogId.SystemDialogLast);
		if (!(m_TabRoot == null))
		{
			// The parameterless GetComponentsInChildren skips inactive objects, so only tabs on
			// active objects become part of m_TabList.
			m_TabList = m_TabRoot.GetComponentsInChildren<GameMoneyCategoryTab>();
			GameMoneyCategoryTab[] tabList = m_TabList;
			foreach (GameMoneyCategoryTab gameMoneyCategoryTab in tabList)
			{
				gameMoneyCategoryTab.Setup(TabClickAction);
				if (m_CustomParam != null && gameMoneyCategoryTab.Category == m_CustomParam.Category)
				{
					// TabClickAction takes the touch lock, so a later tab in this loop with the
					// same category would be ignored. ChangeTabColor marks the tab as selected at
					// once, before its lineup arrives.
					TabClickAction(gameMoneyCategoryTab);
					gameMoneyCategoryTab.ChangeTabColor();
				}
			}
			m_IsSetup = false;
			// Collected after the category tabs. The coroutine started by the click above yields
			// one frame before calling SetTabInteractive(false), so this list is already in place
			// when that call runs.
			m_MenuTabList = m_TabRoot.GetComponentsInChildren<MenuTab>();
			m_MenuTabController = m_TabRoot.GetComponent<MenuTabController>();
			// Releases the lock that the initial TabClickAction took, so the user can switch to
			// another tab while the first load is still running.
			m_TouchActionDisable = false;
		}
	}

	public override object Close()
	{
		base.Close();
		// Carries PurchasedGem back to whoever opened the dialog.
		return m_CloseParam;
	}

	public override void OnOpenAnimEnd()
	{
		// Only the first call reaches the base handler; later calls do nothing.
		if (!m_IsOpened)
		{
			base.OnOpenAnimEnd();
			m_IsOpened = true;
		}
	}

	protected override void SetCustomParam(object arg)
	{
		base.SetCustomParam(arg);
		// Only an OpenParameter argument is kept. Any other type leaves m_CustomParam and the
		// header unchanged.
		OpenParameter openParameter = arg as OpenParameter;
		if (openParameter != null)
		{
			m_CustomParam = openParameter;
			m_FullDialogHeader = openParameter.FullDialogHeader;
			UpdateDataDisplay();
		}
	}

	public override void OnForeground()
	{
		base.OnForeground();
		// Refreshes the header contents every time the dialog returns to the foreground.
		UpdateDataDisplay();
	}

	public override void OnAndroidBackButton()
	{
		// Back is ignored while a tab load or purchase holds the lock. Otherwise it acts like the
		// close button, which applies its own touch guard.
		if (!m_TouchActionDisable && !m_IsPurchasing)
		{
			base.OnAndroidBackButton();
			OnCloseButton();
		}
	}

	/// <summary>
	/// Loads and shows the lineup for the clicked tab. It waits one frame and locks the tabs. For
	/// Gem it runs the birth registration steps and then waits half a second. It requests the
	/// lineup chosen by m_CustomParam.Category, updates the badges and header, and loads the
	/// buyable entries into the scroll. Finally it recolors the tab and releases the touch lock and
	/// the tabs. It relies on TabClickAction having set m_CustomParam.Category to tab.Category.
	/// </summary>
	private IEnumerator GetLineupListTabClick(GameMoneyCategoryTab tab)
	{
		// Puts the work off by one frame, so a caller in the middle of a loop, such as Open,
		// finishes before the tabs are locked.
		yield return null;
		SetTabInteractive(false);
		int handle = 0;
		if (tab.Category == MenuDefs.ShopType.Gem)
		{
			// Locals captured by the dialog callback below; the coroutine polls them once per
			// frame.
			bool isRegisted = false;
			bool isConfirm = false;
			bool isRegistRequest = false;
			int birthYear = 0;
			int birthMonth = 0;
			if (App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.IsRegistedUserBirth())
			{
				isRegisted = true;
			}
			isRegisted = true;
			// If isRegisted is still false, a BirthInput dialog collects a year and month. Result
			// 0 means they were entered and a set request should follow. Any other result, or a
			// null close argument, only ends the wait.
			if (!isRegisted)
			{
				BirthInputWindow.OpenParameter customParam = new BirthInputWindow.OpenParameter();
				DialogParameter.OpenParameter birthOpenParam = new DialogParameter.OpenParameter(string.Empty, string.Empty, null, customParam);
				MenuDialogManager.OnDialogClose endCallback = delegate(object arg)
				{
					BirthInputWindow.CloseParameter closeParameter = arg as BirthInputWindow.CloseParameter;
					if (closeParameter == null || closeParameter.Result != 0)
					{
						isConfirm = true;
					}
					else
					{
						birthYear = closeParameter.BirthYear;
						birthMonth = closeParameter.BirthMonth;
						isConfirm = true;
						isRegistRequest = true;
					}
				};
				App.SingletonMonoBehaviour<MenuDialogManager>.Instance.OpenDialog(MenuDialogId.BirthInput, endCallback, birthOpenParam);
				while (!isConfirm)
				{
					yield return null;
				}
			}
			// Sends the entered year and month. On success they are stored in the profile and a
			// confirmation dialog is shown, and the coroutine waits for that dialog to close
			// before going on.
			if (isRegistRequest)
			{
				handle = App.SingletonMonoBehaviour<NetworkManager>.Instance.Request(new NetworkRequestBirthdaySet(birthYear, birthMonth));
				if (handle != 0)
				{
					while (!App.SingletonMonoBehaviour<NetworkManager>.Instance.RequestIsDone(handle))
					{
						yield return null;
					}
					NetworkRequestBirthdaySet birthdaySetRequest = App.SingletonMonoBehaviour<NetworkManager>.Instance.GetRequestObj(handle) as NetworkRequestBirthdaySet;
					if (birthdaySetRequest != null && birthdaySetRequest.response.result_code == NetWorkError.ErrorStatus.NONE)
					{
						App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_BirthYear = birthYear;
						App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_BirthMonth = birthMonth;
						isRegisted = true;
						bool isOpen = true;
						MenuDialogDecide.OpenParameter registedCustomParam = new MenuDialogDecide.OpenParameter();
						registedCustomParam.Parent = base.gameObject;
						registedCustomParam.ButtonName = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Global, 103);
						string strMessage = "已经登记了您的生日。";
						DialogParameter.OpenParameter registedOpenParam = new DialogParameter.OpenParameter(string.Empty, strMessage, null, registedCustomParam);
						MenuDialogManager.OnDialogClose callback = delegate
						{
							isOpen = false;
						};
						App.SingletonMonoBehaviour<MenuDialogManager>.Instance.OpenDialog(MenuDialogId.SysDialogStart, callback, registedOpenParam);
						while (isOpen)
						{
							yield return null;
						}
					}
				}
				// A birthday check request follows. The coroutine waits for it to finish, but its
				// response is not used further here.
				int birthHandle = App.SingletonMonoBehaviour<NetworkManager>.Instance.Request(new NetworkRequestBirthdayCheck());
				if (birthHandle != 0)
				{
					while (!App.SingletonMonoBehaviour<NetworkManager>.Instance.RequestIsDone(birthHandle))
					{
						yield return null;
					}
					NetworkRequestBirthdayCheck birthdayCheckResponse = App.SingletonMonoBehaviour<NetworkManager>.Instance.GetRequestObj(birthHandle) as NetworkRequestBirthdayCheck;
					if (birthdayCheckResponse != null && birthdayCheckResponse.response.result_code == NetWorkError.ErrorStatus.NONE)
					{
					}
				}
			}
			// With isRegisted set, the coroutine waits about 0.5 seconds of frame time before the
			// lineup request; at 60 fps that is roughly 30 frames. Otherwise the whole shop dialog
			// closes and the coroutine stops.
			if (isRegisted)
			{
				float timer = 0.5f;
				while (timer > 0f)
				{
					timer -= Time.deltaTime;
					yield return null;
				}
			}
			else
			{
				App.SingletonMonoBehaviour<MenuDialogManager>.Instance.CloseDialog(this);
				yield break;
			}
		}
		// Cleared first, so the badge update below runs only with flags from a successful
		// response.
		m_TabSale = null;
		m_TabLimit = null;
		// Gem and Coin send the same global lineup request and both store the gem and coin arrays.
		// A failed response keeps the earlier lineup arrays, and a zero handle skips the request
		// entirely. Each handle is destroyed after its result is read.
		switch (m_CustomParam.Category)
		{
		case MenuDefs.ShopType.Recommend:
		{
			handle = App.SingletonMonoBehaviour<NetworkManager>.Instance.Request(new NetworkRequestRecommendShopLineup());
			if (handle != 0)
			{
				while (!App.SingletonMonoBehaviour<NetworkManager>.Instance.RequestIsDone(handle))
				{
					yield return null;
				}
				NetworkRequestRecommendShopLineup recommendResponse = App.SingletonMonoBehaviour<NetworkManager>.Instance.GetRequestObj(handle) as NetworkRequestRecommendShopLineup;
				if (recommendResponse != null && recommendResponse.response.result_code == NetWorkError.ErrorStatus.NONE)
				{
					m_RecommendLineupList = recommendResponse.response.recommend_lineup_list;
					m_SetContentsList = recommendResponse.response.recommend_set_contents;
					m_TabSale = recommendResponse.response.tab_sale;
					m_TabLimit = recommendResponse.response.tab_limit;
				}
				App.SingletonMonoBehaviour<NetworkManager>.Instance.Destroy(handle);
			}
			break;
		}
		case MenuDefs.ShopType.Benriitem:
		{
			handle = App.SingletonMonoBehaviour<NetworkManager>.Instance.Request(new NetworkRequestBenriitemShopLineup());
			if (handle != 0)
			{
				while (!App.SingletonMonoBehaviour<NetworkManager>.Instance.RequestIsDone(handle))
				{
					yield return null;
				}
				NetworkRequestBenriitemShopLineup benriitemResponse = App.SingletonMonoBehaviour<NetworkManager>.Instance.GetRequestObj(handle) as NetworkRequestBenriitemShopLineup;
				if (benriitemResponse != null && benriitemResponse.response.result_code == NetWorkError.ErrorStatus.NONE)
				{
					m_BenriitemLineupList = benriitemResponse.response.benriitem_lineup_list;
					m_TabSale = benriitemResponse.response.tab_sale;
					m_TabLimit = benriitemResponse.response.tab_limit;
				}
				App.SingletonMonoBehaviour<NetworkManager>.Instance.Destroy(handle);
			}
			break;
		}
		case MenuDefs.ShopType.Gem:
		{
			handle = App.SingletonMonoBehaviour<NetworkManager>.Instance.Request(new NetworkRequestGlobalShopLineup());
			if (handle != 0)
			{
				while (!App.SingletonMonoBehaviour<NetworkManager>.Instance.RequestIsDone(handle))
				{
					yield return null;
				}
				NetworkRequestGlobalShopLineup lineupResponse2 = App.SingletonMonoBehaviour<NetworkManager>.Instance.GetRequestObj(handle) as NetworkRequestGlobalShopLineup;
				if (lineupResponse2 != null && lineupResponse2.response.result_code == NetWorkError.ErrorStatus.NONE)
				{
					m_CoinDataList = lineupResponse2.response.coin_lineup_list;
					m_GemDataList = lineupResponse2.response.gem_lineup_list;
					m_TabSale = lineupResponse2.response.tab_sale;
					m_TabLimit = lineupResponse2.response.tab_limit;
				}
				App.SingletonMonoBehaviour<NetworkManager>.Instance.Destroy(handle);
			}
			break;
		}
		case MenuDefs.ShopType.Coin:
		{
			handle = App.SingletonMonoBehaviour<NetworkManager>.Instance.Request(new NetworkRequestGlobalShopLineup());
			if (handle != 0)
			{
				while (!App.SingletonMonoBehaviour<NetworkManager>.Instance.RequestIsDone(handle))
				{
					yield return null;
				}
				NetworkRequestGlobalShopLineup lineupResponse = App.SingletonMonoBehaviour<NetworkManager>.Instance.GetRequestObj(handle) as NetworkRequestGlobalShopLineup;
				if (lineupResponse != null && lineupResponse.response.result_code == NetWorkError.ErrorStatus.NONE)
				{
					m_CoinDataList = lineupResponse.response.coin_lineup_list;
					m_GemDataList = lineupResponse.response.gem_lineup_list;
					m_TabSale = lineupResponse.response.tab_sale;
					m_TabLimit = lineupResponse.response.tab_limit;
				}
				App.SingletonMonoBehaviour<NetworkManager>.Instance.Destroy(handle);
			}
			break;
		}
		}
		// Badges change only when both flag arrays are non-empty. Limit badges are set first, then
		// sale badges, and a sale on an index hides that index's limit badge. Example: tab_limit
		// [1,0,1,0] with tab_sale [0,0,1,0] leaves a limit badge on tab 0, a sale badge on tab 2,
		// and nothing on tabs 1 and 3.
		if (m_TabSale != null && m_TabSale.Length > 0 && m_TabLimit != null && m_TabLimit.Length > 0)
		{
			for (int i = 0; i < m_TabLimitObjects.Length && i < m_TabLimit.Length; i++)
			{
				if (m_TabLimit[i] != 0)
				{
					m_TabLimitObjects[i].SetActive(true);
				}
				else
				{
					m_TabLimitObjects[i].SetActive(false);
				}
			}
			for (int i = 0; i < m_TabSaleObjects.Length && i < m_TabSale.Length; i++)
			{
				if (m_TabSale[i] != 0)
				{
					m_TabSaleObjects[i].SetActive(true);
					if (m_TabLimitObjects.Length > i && m_TabLimitObjects[i].activeSelf)
					{
						m_TabLimitObjects[i].SetActive(false);
					}
				}
				else
				{
					m_TabSaleObjects[i].SetActive(false);
				}
			}
		}
		// The header mode follows the clicked tab's category, which is known even when the lineup
		// request failed.
		if (m_FullDialogHeader != null)
		{
			switch (tab.Category)
			{
			case MenuDefs.ShopType.Recommend:
				m_FullDialogHeader.Setup(FullDialogHeaderController.SelectType.OSUSUME);
				break;
			case MenuDefs.ShopType.Benriitem:
				m_FullDialogHeader.Setup(FullDialogHeaderController.SelectType.BENRI);
				break;
			case MenuDefs.ShopType.Gem:
				m_FullDialogHeader.Setup(FullDialogHeaderController.SelectType.DIAMOND);
				break;
			case MenuDefs.ShopType.Coin:
				m_FullDialogHeader.Setup(FullDialogHeaderController.SelectType.COIN);
				break;
			}
		}
		switch (tab.Category)
		{
		case MenuDefs.ShopType.Recommend:
			// With no lineup data the coroutine ends here, after clearing the touch lock and
			// unlocking the tabs.
			if (m_RecommendLineupList == null)
			{
				m_TouchActionDisable = false;
				SetTabInteractive(true);
				yield break;
			}
			// Only entries with buy_enable true become list items, and each one is wired to
			// ItemClickAction.
			List<GameMoneyShopItemData> RecommenditemDataList = new List<GameMoneyShopItemData>();
			NWRecommendShopLineup.LineupInfo[] lineupInfoList = m_RecommendLineupList;
			foreach (NWRecommendShopLineup.LineupInfo item in lineupInfoList)
			{
				if (item.buy_enable)
				{
					RecommenditemDataList.Add(new GameMoneyShopItemData(MenuDefs.ShopType.Recommend, null, ItemClickAction, item));
				}
			}
			// The scrollbar reset, Initialize and LoadData each run on a later frame. Recommend
			// and Benriitem wait two frames before LoadData, while Gem and Coin wait one.
			if (m_Scroll != null)
			{
				m_Scroll.SetScrollbarValue(0f);
				yield return null;
				m_Scroll.Initialize();
				yield return null;
				yield return null;
				m_Scroll.LoadData(RecommenditemDataList.ToArray());
			}
			if (m_AdditionalText != null)
			{
				m_AdditionalText.enabled = false;
			}
			if (m_LegalObject != null)
			{
				m_LegalObject.SetActive(false);
			}
			break;
		case MenuDefs.ShopType.Benriitem:
		{
			// The same early exit as Recommend applies when no Benriitem lineup has ever been
			// loaded.
			if (m_BenriitemLineupList == null)
			{
				m_TouchActionDisable = false;
				SetTabInteractive(true);
				yield break;
			}
			List<GameMoneyShopItemData> BenriitemDataList = new List<GameMoneyShopItemData>();
			NWBenriitemShopLineup.LineupInfo[] lineupInfoList2 = m_BenriitemLineupList;
			foreach (NWBenriitemShopLineup.LineupInfo item2 in lineupInfoList2)
			{
				if (item2.buy_enable)
				{
					BenriitemDataList.Add(new GameMoneyShopItemData(MenuDefs.ShopType.Benriitem, null, ItemClickAction, null, item2));
				}
			}
			if (m_Scroll != null)
			{
				m_Scroll.SetScrollbarValue(0f);
				yield return null;
				m_Scroll.Initialize();
				yield return null;
				yield return null;
				m_Scroll.LoadData(BenriitemDataList.ToArray());
			}
			if (m_AdditionalText != null)
			{
				m_AdditionalText.enabled = false;
			}
			if (m_LegalObject != null)
			{
				m_LegalObject.SetActive(false);
			}
			break;
		}
		case MenuDefs.ShopType.Gem:
		{
			if (m_GemDataList == null)
			{
				m_TouchActionDisable = false;
				SetTabInteractive(true);
				yield break;
			}
			// Gem entries also get OnOtokuBonusDetailButton as a detail callback. isDiamondSale
			// turns true once any buyable entry has a BonusValue above 0, and that enables
			// m_AdditionalText.
			bool isDiamondSale = false;
			List<GameMoneyShopItemData> GemitemDataList = new List<GameMoneyShopItemData>();
			MasterData.MasterGameMoneyShopItemsData[] masterItemDataList = m_GemDataList;
			foreach (MasterData.MasterGameMoneyShopItemsData item3 in masterItemDataList)
			{
				if (item3.BuyEnable)
				{
					GemitemDataList.Add(new GameMoneyShopItemData(MenuDefs.ShopType.Gem, item3, ItemClickAction, null, null, OnOtokuBonusDetailButton));
					if (item3.BonusValue > 0)
					{
						isDiamondSale = true;
					}
				}
			}
			if (m_Scroll != null)
			{
				m_Scroll.SetScrollbarValue(0f);
				yield return null;
				m_Scroll.Initialize();
				yield return null;
				m_Scroll.LoadData(GemitemDataList.ToArray());
			}
			if (m_AdditionalText != null && isDiamondSale)
			{
				m_AdditionalText.enabled = true;
			}
			if (m_LegalObject != null)
			{
				m_LegalObject.SetActive(true);
			}
			break;
		}
		case MenuDefs.ShopType.Coin:
		{
			if (m_CoinDataList == null)
			{
				m_TouchActionDisable = false;
				SetTabInteractive(true);
				yield break;
			}
			// Coin entries get only the click callback, and the scroll also calls UpdateItems
			// right after LoadData.
			List<GameMoneyShopItemData> CoinitemDataList = new List<GameMoneyShopItemData>();
			MasterData.MasterGameMoneyShopItemsData[] masterItemDataList2 = m_CoinDataList;
			foreach (MasterData.MasterGameMoneyShopItemsData item4 in masterItemDataList2)
			{
				if (item4.BuyEnable)
				{
					CoinitemDataList.Add(new GameMoneyShopItemData(MenuDefs.ShopType.Coin, item4, ItemClickAction));
				}
			}
			if (m_Scroll != null)
			{
				m_Scroll.SetScrollbarValue(0f);
				yield return null;
				m_Scroll.Initialize();
				yield return null;
				m_Scroll.LoadData(CoinitemDataList.ToArray());
				m_Scroll.UpdateItems();
			}
			if (m_AdditionalText != null)
			{
				m_AdditionalText.enabled = false;
			}
			if (m_LegalObject != null)
			{
				m_LegalObject.SetActive(false);
			}
			break;
		}
		}
		// Recolors the clicked tab once its list has loaded, and only then releases the lock and
		// the tabs.
		GameMoneyCategoryTab[] tabList = m_TabList;
		foreach (GameMoneyCategoryTab gameMoneyCategoryTab in tabList)
		{
			if (gameMoneyCategoryTab.Category == tab.Category)
			{
				gameMoneyCategoryTab.ChangeTabColor();
			}
		}
		m_TouchActionDisable = false;
		SetTabInteractive(true);
	}

	private void UpdateDataDisplay()
	{
		// Does nothing until SetCustomParam has stored an OpenParameter. After that, it refreshes
		// the header if one was passed in.
		if (m_CustomParam == null)
		{
			return;
		}
		if (m_FullDialogHeader != null)
		{
			m_FullDialogHeader.UpdateContents();
		}
	}

	/// <summary>
	/// Entry point for tab clicks and for the *TabDisplay callbacks. It returns at once while the
	/// touch lock is held. After setup it also applies GameSceneController's isTouch/SetNowTouch
	/// guard, which drops a touch that is already being handled. A non-null tab then takes the lock
	/// and writes its category into m_CustomParam, which must exist, before starting
	/// GetLineupListTabClick.
	/// </summary>
	private void TabClickAction(GameMoneyCategoryTab tab)
	{
		if (m_TouchActionDisable)
		{
			return;
		}
		if (!m_IsSetup && App.SingletonMonoBehaviour<GameSceneController>.Instance != null)
		{
			if (App.SingletonMonoBehaviour<GameSceneController>.Instance.isTouch)
			{
				return;
			}
			App.SingletonMonoBehaviour<GameSceneController>.Instance.SetNowTouch();
		}
		if (!(tab == null))
		{
			m_TouchActionDisable = true;
			m_ActiveTab = tab;
			m_CustomParam.Category = tab.Category;
			StartCoroutine(GetLineupListTabClick(tab));
		}
	}

	private void GemTabDisplay(object arg)
	{
		// Callback for the gem shortage window: it switches to the Gem tab and marks that tab
		// selected, ignoring arg. First throws if m_TabList has no Gem tab, so the null check only
		// covers a null entry.
		GameMoneyCategoryTab gameMoneyCategoryTab = m_TabList.First((GameMoneyCategoryTab item) => item.Category == MenuDefs.ShopType.Gem);
		if (!(gameMoneyCategoryTab == null))
		{
			TabClickAction(gameMoneyCategoryTab);
			gameMoneyCategoryTab.ChangeTabColor();
		}
	}

	private void CoinTabDisplay(object arg)
	{
		// Callback for the coin shortage window; it works like GemTabDisplay but targets the Coin
		// tab.
		GameMoneyCategoryTab gameMoneyCategoryTab = m_TabList.First((GameMoneyCategoryTab item) => item.Category == MenuDefs.ShopType.Coin);
		if (!(gameMoneyCategoryTab == null))
		{
			TabClickAction(gameMoneyCategoryTab);
			gameMoneyCategoryTab.ChangeTabColor();
		}
	}

	private void RecommendTabDisplay(object arg)
	{
		// Switches to the Recommend tab in the same way as GemTabDisplay.
		GameMoneyCategoryTab gameMoneyCategoryTab = m_TabList.First((GameMoneyCategoryTab item) => item.Category == MenuDefs.ShopType.Recommend);
		if (!(gameMoneyCategoryTab == null))
		{
			TabClickAction(gameMoneyCategoryTab);
			gameMoneyCategoryTab.ChangeTabColor();
		}
	}

	private void BenriitemTabDisplay(object arg)
	{
		// Switches to the Benriitem tab in the same way as GemTabDisplay.
		GameMoneyCategoryTab gameMoneyCategoryTab = m_TabList.First((GameMoneyCategoryTab item) => item.Category == MenuDefs.ShopType.Benriitem);
		if (!(gameMoneyCategoryTab == null))
		{
			TabClickAction(gameMoneyCategoryTab);
			gameMoneyCategoryTab.ChangeTabColor();
		}
	}

	/// <summary>
	/// Entry point for taps on list items. After GameSceneController's touch guard, it needs a free
	/// touch lock, a non-null item and no purchase in progress. It then takes the lock, disables
	/// the tabs and starts the purchase coroutine for the item's ShopType. Gem and Coin share
	/// GemPurchaseFlow, which branches on data.Category.
	/// </summary>
	private void ItemClickAction(GameMoneyShopItemData data)
	{
		if (App.SingletonMonoBehaviour<GameSceneController>.Instance != null)
		{
			if (App.SingletonMonoBehaviour<GameSceneController>.Instance.isTouch)
			{
				return;
			}
			App.SingletonMonoBehaviour<GameSceneController>.Instance.SetNowTouch();
		}
		if (!m_TouchActionDisable && data != null && !m_IsPurchasing)
		{
			m_TouchActionDisable = true;
			SetTabInteractive(false);
			if (data.ShopType == MenuDefs.ShopType.Recommend)
			{
				StartCoroutine(RecommendPurchaseFlow(data));
			}
			else if (data.ShopType == MenuDefs.ShopType.Benriitem)
			{
				StartCoroutine(BenriitemPurchaseFlow(data));
			}
			else if (data.ShopType == MenuDefs.ShopType.Gem || data.ShopType == MenuDefs.ShopType.Coin)
			{
				// A Gem item is not started while MenuDialogManager's shared m_IsPurchasing flag
				// is set; GemPurchaseFlow raises that flag for gem orders.
				if (data.ShopType == MenuDefs.ShopType.Gem && App.SingletonMonoBehaviour<MenuDialogManager>.Instance.m_IsPurchasing)
				{
					return;
				}
				StartCoroutine(GemPurchaseFlow(data));
			}
		}
	}

	/// <summary>
	/// Runs a gem or coin purchase, branching on data.Category. The Gem path checks the spending
	/// limit and the holding cap, asks for confirmation, pays through the SDK, then polls the
	/// server to verify. The Coin path asks for confirmation, checks the gem balance, sends a
	/// server buy request and updates balances locally. Both paths then refresh the menu display
	/// and, on success, show the notice window, which also reloads the list.
	/// </summary>
	private IEnumerator GemPurchaseFlow(GameMoneyShopItemData data)
	{
		m_IsPurchasing = true;
		bool isSuccess = false;
		if (data.Category == GameMoneyDefs.Category.Gem)
		{
			// For gems the manager-wide m_IsPurchasing flag is held as well. Every exit from this
			// branch clears it along with the local flags.
			App.SingletonMonoBehaviour<MenuDialogManager>.Instance.m_IsPurchasing = true;
			// Monthly total check: the price is added to m_TotalMonthPay and compared with
			// age-based ceilings. Example: age 15, a month total of 4000 and a price of 1200 give
			// 5200, which is above 5000, so a message dialog is shown and the flow ends. At age 18
			// the same 5200 passes, because only the 20000 ceiling applies.
			int age = App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_UserAge;
			int monthPay = App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_TotalMonthPay;
			int afterBuy = monthPay + data.Price;
			if ((age < 16 && afterBuy > 5000) || (age < 20 && afterBuy > 20000))
			{
				MenuDialogDecide.OpenParameter decideCustomParam = new MenuDialogDecide.OpenParameter();
				decideCustomParam.ButtonName = "OK";
				decideCustomParam.Parent = base.gameObject;
				string message = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Home, 1406001);
				bool isPlaying = true;
				DialogParameter.OpenParameter decideOpenParam = new DialogParameter.OpenParameter(string.Empty, message, null, decideCustomParam);
				MenuDialogManager.OnDialogClose decideEndCallback = delegate
				{
					isPlaying = false;
				};
				App.SingletonMonoBehaviour<MenuDialogManager>.Instance.OpenDialog(MenuDialogId.SysDialogStart, decideEndCallback, decideOpenParam);
				while (isPlaying)
				{
					yield return null;
				}
				m_IsPurchasing = false;
				App.SingletonMonoBehaviour<MenuDialogManager>.Instance.m_IsPurchasing = false;
				m_TouchActionDisable = false;
				SetTabInteractive(true);
				yield break;
			}
			// Holding cap: current gems plus base plus bonus must not exceed 9999999. Example:
			// holding 9999000 and buying 800 + 300 gives 10000100, so the purchase is refused with
			// a message.
			int haveDiamond = App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_Gem;
			int BaseDiamond = data.BaseValue;
			int bonusDiamond = data.BonusValue;
			int endValue = haveDiamond + BaseDiamond + bonusDiamond;
			if (endValue > 9999999)
			{
				MenuDialogDecide.OpenParameter decideCustomParam = new MenuDialogDecide.OpenParameter();
				decideCustomParam.ButtonName = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Global, 103);
				string message = "上限を超えるため購入不可";
				DialogParameter.OpenParameter decideOpenParam = new DialogParameter.OpenParameter(string.Empty, message, null, decideCustomParam);
				bool isPlaying = true;
				MenuDialogManager.OnDialogClose callback = delegate
				{
					isPlaying = false;
				};
				App.SingletonMonoBehaviour<MenuDialogManager>.Instance.OpenDialog(MenuDialogId.SysDialogStart, callback, decideOpenParam);
				while (isPlaying)
				{
					yield return null;
				}
				m_IsPurchasing = false;
				App.SingletonMonoBehaviour<MenuDialogManager>.Instance.m_IsPurchasing = false;
				m_TouchActionDisable = false;
				SetTabInteractive(true);
				yield break;
			}
			// The confirmation dialog shows the gem count before and after, e.g. 500 → 1600 for a
			// 1000 + 100 pack. Without a name id, the label is a global text followed by a newline
			// and the total gem count.
			bool isConfirm = false;
			bool isBuyRequest = false;
			BuyGlobalShopItemNoticeWindow.OpenParameter customParam = new BuyGlobalShopItemNoticeWindow.OpenParameter();
			customParam.BuyItemsAndNums = null;
			int bonusDiamondNum = data.BonusValue;
			int addDiamondNum = data.BaseValue + bonusDiamondNum;
			int beforeDiamondNum = App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_Gem;
			int afterDiamondNum = App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_Gem + data.BaseValue + bonusDiamondNum;
			customParam.PaymentResult = beforeDiamondNum + " → " + afterDiamondNum;
			customParam.PriceType = 1;
			string name = string.Empty;
			if (data.UseNameId)
			{
				name = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.GameMoneyShopItemName, data.NameId);
				customParam.SetName = name;
			}
			else
			{
				name = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Global, 100003);
				customParam.SetName = name + "\n" + addDiamondNum;
			}
			DialogParameter.OpenParameter openParam = new DialogParameter.OpenParameter(string.Empty, string.Empty, null, customParam);
			MenuDialogManager.OnDialogClose endCallback = delegate(object arg)
			{
				// Result 0 from the notice window means confirm. Any other result, or a missing
				// close parameter, cancels.
				BuyGlobalShopItemNoticeWindow.CloseParameter closeParam = arg as BuyGlobalShopItemNoticeWindow.CloseParameter;
				if (closeParam == null || closeParam.Result != 0)
				{
					isConfirm = true;
					isBuyRequest = false;
				}
				else
				{
					isConfirm = true;
					isBuyRequest = true;
				}
			};
			App.SingletonMonoBehaviour<MenuDialogManager>.Instance.OpenDialog(MenuDialogId.BuyGlobalShopItemNoticeNonScale, endCallback, openParam);
			while (!isConfirm)
			{
				yield return null;
			}
			if (!isBuyRequest)
			{
				m_IsPurchasing = false;
				App.SingletonMonoBehaviour<MenuDialogManager>.Instance.m_IsPurchasing = false;
				m_TouchActionDisable = false;
				SetTabInteractive(true);
				yield break;
			}
			// The product name sent to the SDK is the gem count followed by the resolved name. The
			// pay description is a JSON object holding the store id and an Android OS tag.
			string productName = addDiamondNum + name;
			JsonData jsonData = new JsonData();
			jsonData["goodsID"] = data.StoreId;
			jsonData["device_os"] = "Android";
			string payDes = jsonData.ToJson();
			// The order id is generated before Buy because the server verification below sends it
			// again.
			App.SingletonMonoBehaviour<SdkManagers>.Instance.CpOrderId = getChargeSpecialString(data.StoreId);
			App.SingletonMonoBehaviour<SdkManagers>.Instance.Buy(data.StoreId, productName, data.Description, data.Price, 1, payDes);
			// Polls the SDK each frame while payResult stays -1. Values 1 and 2 end the flow and
			// reset payResult to -1, value 0 moves on to server verification, and any other value
			// ends the flow.
			while (App.SingletonMonoBehaviour<SdkManagers>.Instance.payResult == -1)
			{
				yield return null;
			}
			if (App.SingletonMonoBehaviour<SdkManagers>.Instance.payResult == 2 || App.SingletonMonoBehaviour<SdkManagers>.Instance.payResult == 1)
			{
				m_IsPurchasing = false;
				App.SingletonMonoBehaviour<MenuDialogManager>.Instance.m_IsPurchasing = false;
				m_TouchActionDisable = false;
				SetTabInteractive(true);
				App.SingletonMonoBehaviour<SdkManagers>.Instance.payResult = -1;
				yield break;
			}
			if (App.SingletonMonoBehaviour<SdkManagers>.Instance.payResult == 0)
			{
				// Reset to -1 before verification, so the next purchase waits for a fresh SDK
				// result. A one-second pause comes before the first verification request.
				App.SingletonMonoBehaviour<SdkManagers>.Instance.payResult = -1;
				yield return new WaitForSeconds(1f);
				// Sends the channel id, order id and display id, and repeats while the server
				// answers NO_PAY_RESULT. It waits 5 seconds between tries and allows at most 10
				// such answers, about 50 seconds in total. NONE marks success and sets
				// PurchasedGem, while TIMEOUT releases the locks and ends the loop.
				bool GetResult = true;
				int SendNum = 10;
				while (GetResult && SendNum > 0)
				{
					int handle = App.SingletonMonoBehaviour<NetworkManager>.Instance.Request(new NetworkRequestGemBuy(App.SingletonMonoBehaviour<SdkManagers>.Instance.Android_Current_CID, App.SingletonMonoBehaviour<SdkManagers>.Instance.CpOrderId, App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_UserDisplayID));
					if (handle != 0)
					{
						while (!App.SingletonMonoBehaviour<NetworkManager>.Instance.RequestIsDone(handle))
						{
							// Hides the Connect indicator on each waiting frame, so the polling
							// runs without it.
							MenuIndicator indicator = null;
							if (App.SingletonMonoBehaviour<MenuSysManager>.Instance != null)
							{
								indicator = App.SingletonMonoBehaviour<MenuSysManager>.Instance.GetIndicator();
								if (indicator != null)
								{
									indicator.Hide(MenuIndicator.Types.Connect);
								}
							}
							yield return null;
						}
						NetworkRequestGemBuy gemBuy = App.SingletonMonoBehaviour<NetworkManager>.Instance.GetRequestObj(handle) as NetworkRequestGemBuy;
						if (gemBuy != null && gemBuy.response.result_code == NetWorkError.ErrorStatus.NONE)
						{
							m_CloseParam.PurchasedGem = true;
							isSuccess = true;
							GetResult = false;
						}
						else if (gemBuy != null && gemBuy.response.result_code == NetWorkError.ErrorStatus.TIMEOUT)
						{
							m_IsPurchasing = false;
							App.SingletonMonoBehaviour<MenuDialogManager>.Instance.m_IsPurchasing = false;
							m_TouchActionDisable = false;
							SetTabInteractive(true);
							GetResult = false;
						}
						else if (gemBuy != null && gemBuy.response.result_code == NetWorkError.ErrorStatus.NO_PAY_RESULT)
						{
							SendNum--;
							yield return new WaitForSeconds(5f);
						}
					}
				}
			}
			else
			{
				m_IsPurchasing = false;
				App.SingletonMonoBehaviour<MenuDialogManager>.Instance.m_IsPurchasing = false;
				m_TouchActionDisable = false;
				SetTabInteractive(true);
				yield break;
			}
			// Once payment handling is done, a birthday check request is sent and awaited; its
			// result is not used here.
			int birthHandle = App.SingletonMonoBehaviour<NetworkManager>.Instance.Request(new NetworkRequestBirthdayCheck());
			if (birthHandle != 0)
			{
				while (!App.SingletonMonoBehaviour<NetworkManager>.Instance.RequestIsDone(birthHandle))
				{
					yield return null;
				}
				NetworkRequestBirthdayCheck birthdayCheckResponse = App.SingletonMonoBehaviour<NetworkManager>.Instance.GetRequestObj(birthHandle) as NetworkRequestBirthdayCheck;
				if (birthdayCheckResponse != null && birthdayCheckResponse.response.result_code == NetWorkError.ErrorStatus.NONE)
				{
				}
			}
			// One particular store id also clears both Otoku bonus flags in the profile.
			if (data.StoreId == "jp.ribbon.30days")
			{
				App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_IsAlreadyReadOtokuBonusFlag = false;
				App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_IsNoticeOtokuBonusFlag = false;
			}
			App.SingletonMonoBehaviour<MenuDialogManager>.Instance.m_IsPurchasing = false;
		}
		// Coin branch. The dialog previews the gem balance change, e.g. holding 50 with a price of
		// 80 gives "50 → -30", with the negative value wrapped in a red color tag. Without a name
		// id, the label is a global text.
		if (data.Category == GameMoneyDefs.Category.Coin)
		{
			bool isConfirm = false;
			bool isBuyRequest = false;
			BuyGlobalShopItemNoticeWindow.OpenParameter customParam = new BuyGlobalShopItemNoticeWindow.OpenParameter();
			string name = string.Empty;
			if (data.UseNameId)
			{
				name = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.GameMoneyShopItemName, data.NameId);
				customParam.SetName = name;
			}
			else
			{
				name = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Global, 100001);
				customParam.SetName = name;
			}
			customParam.BuyItemsAndNums = null;
			customParam.PriceType = (int)data.PaymentType;
			int payDiamondNum = App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_Gem;
			int availablePrice = data.Price;
			int subDiamondNum = payDiamondNum - availablePrice;
			if (subDiamondNum < 0)
			{
				customParam.PaymentResult = payDiamondNum + " → <color=red>" + subDiamondNum + "</color>";
			}
			else
			{
				customParam.PaymentResult = payDiamondNum + " → " + subDiamondNum;
			}
			DialogParameter.OpenParameter openParam = new DialogParameter.OpenParameter(string.Empty, string.Empty, null, customParam);
			MenuDialogManager.OnDialogClose endCallback = delegate(object arg)
			{
				BuyGlobalShopItemNoticeWindow.CloseParameter closeParam = arg as BuyGlobalShopItemNoticeWindow.CloseParameter;
				if (closeParam == null || closeParam.Result != 0)
				{
					isConfirm = true;
					isBuyRequest = false;
				}
				else
				{
					isConfirm = true;
					isBuyRequest = true;
				}
			};
			App.SingletonMonoBehaviour<MenuDialogManager>.Instance.OpenDialog(MenuDialogId.BuyGlobalShopItemNoticeNonScale, endCallback, openParam);
			while (!isConfirm)
			{
				yield return null;
			}
			if (!isBuyRequest)
			{
				m_IsPurchasing = false;
				m_TouchActionDisable = false;
				SetTabInteractive(true);
				yield break;
			}
			// Only Gem payment is accepted. A price above the gem balance opens the gem shortage
			// window, whose confirm switches to the Gem tab, and any other payment type ends the
			// flow.
			int price = data.Price;
			switch (data.PaymentType)
			{
			case GameMoneyDefs.PaymentType.Gem:
				if (price > App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_Gem)
				{
					App.SingletonMonoBehaviour<GameMenuController>.Instance.OpenGemShortageWindow(GemTabDisplay);
					m_IsPurchasing = false;
					m_TouchActionDisable = false;
					SetTabInteractive(true);
					yield break;
				}
				break;
			default:
				m_IsPurchasing = false;
				m_TouchActionDisable = false;
				SetTabInteractive(true);
				yield break;
			}
			// Coins granted are base plus bonus. On server success the profile gains them and
			// loses the price in gems locally, e.g. base 1000, bonus 200 and price 50 give +1200
			// coins and -50 gems.
			int addCoin = data.BaseValue + data.BonusValue;
			int handle = App.SingletonMonoBehaviour<NetworkManager>.Instance.Request(new NetworkRequestGlobalShopBuyCoin(data.MasterId));
			if (handle != 0)
			{
				while (!App.SingletonMonoBehaviour<NetworkManager>.Instance.RequestIsDone(handle))
				{
					yield return null;
				}
				NetworkRequestGlobalShopBuyCoin buyCoinRes = App.SingletonMonoBehaviour<NetworkManager>.Instance.GetRequestObj(handle) as NetworkRequestGlobalShopBuyCoin;
				if (buyCoinRes != null && buyCoinRes.response.result_code == NetWorkError.ErrorStatus.NONE)
				{
					App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.AddCoin(addCoin);
					App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.AddGem(-price);
					isSuccess = true;
				}
				else
				{
					isSuccess = false;
				}
			}
			yield return null;
		}
		// Refreshes the menu's currency display whatever the result. The success notice is shown
		// only when isSuccess is set.
		App.SingletonMonoBehaviour<GameMenuController>.Instance.UpdateDataDisplay();
		if (isSuccess)
		{
			yield return StartCoroutine(OpenPurchaseNoticeWindow(data));
		}
		m_TouchActionDisable = false;
		SetTabInteractive(true);
		m_IsPurchasing = false;
	}

	/// <summary>
	/// Whole seconds since the Unix epoch, computed from the tick difference between now in UTC and
	/// the epoch; the cast truncates the fraction.
	/// </summary>
	public long GetTime()
	{
		TimeSpan t = new TimeSpan(DateTime.UtcNow.Ticks - new DateTime(1970, 1, 1, 0, 0, 0).Ticks);
		return (long)t.TotalSeconds;
	}

	/// <summary>
	/// Builds the order id "time@id@hash", where hash is UtilString.CalculateMd5Str of
	/// "time*channel*uid*id" encoded with Encoding.Default. The channel is SdkManagers.Channel when
	/// bUseiOSCID is true, otherwise Android_Current_CID. Example: time T, id P, channel C and uid
	/// U give "T@P@" followed by the hash of "T*C*U*P".
	/// </summary>
	private string getChargeSpecialString(string paramID, bool bUseiOSCID = false)
	{
		string time = GetTime().ToString();
		string text = time + "@";
		text = text + paramID + "@";
		string strChannel = string.Empty;
		if (bUseiOSCID)
		{
			strChannel = App.SingletonMonoBehaviour<SdkManagers>.Instance.Channel;
		}
		else
		{
			strChannel = App.SingletonMonoBehaviour<SdkManagers>.Instance.Android_Current_CID.ToString();
		}
		string text2 = time + "*" + strChannel + "*" + App.SingletonMonoBehaviour<SdkManagers>.Instance.UID + "*" + paramID;
		Debug.Log("--------------------Special String : " + text2);
		text2 = UtilString.CalculateMd5Str(Encoding.Default.GetBytes(text2), true);
		text += text2;
		return text;
	}

	/// <summary>
	/// Buys one recommended set. It lists the set contents in the confirmation dialog and checks
	/// the balance for the price type (1 compares gems, 0 compares coins). It then sends the buy
	/// request with quantity 1. On success it records mission data for each set content, deducts
	/// the price locally and shows the notice; otherwise it shows the error window.
	/// </summary>
	private IEnumerator RecommendPurchaseFlow(GameMoneyShopItemData data)
	{
		bool havePurchased = false;
		m_IsPurchasing = true;
		bool isConfirm = false;
		bool isBuyRequest = false;
		BuyGlobalShopItemNoticeWindow.OpenParameter customParam = new BuyGlobalShopItemNoticeWindow.OpenParameter();
		customParam.SetName = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.GameMoneyShopRecommendName, data.Shop_contents_id);
		// Set contents that share the tapped entry's set_id, sorted by item_id so the dialog lists
		// them in a stable order. m_SetContentsList must be loaded, because Where on a null array
		// throws.
		NWRecommendShopLineup.SetInfo[] tmpArray = m_SetContentsList.Where((NWRecommendShopLineup.SetInfo item) => item.set_id == data.Set_id).ToArray();
		List<string> tmpList = new List<string>();
		if (tmpArray != null && tmpArray.Length > 0)
		{
			Array.Sort(tmpArray, (NWRecommendShopLineup.SetInfo x, NWRecommendShopLineup.SetInfo y) => x.item_id.CompareTo(y.item_id));
		}
		if (tmpArray != null && tmpArray.Length > 0)
		{
			for (int i = 0; i < tmpArray.Length; i++)
			{
				// Category chooses the name table: 5 uses CrystalName, 7 DecoName, 8 CordeName,
				// and anything else BoarditemName. Each line is the name, a space and the count;
				// category 7, item 12, count 3 gives the DecoName text for 12 followed by " 3".
				switch (tmpArray[i].category)
				{
				case 5:
					tmpList.Add(App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.CrystalName, tmpArray[i].item_id) + " " + tmpArray[i].count);
					break;
				case 7:
					tmpList.Add(App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.DecoName, tmpArray[i].item_id) + " " + tmpArray[i].count);
					break;
				case 8:
					tmpList.Add(App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.CordeName, tmpArray[i].item_id) + " " + tmpArray[i].count);
					break;
				default:
					tmpList.Add(App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.BoarditemName, tmpArray[i].item_id) + " " + tmpArray[i].count);
					break;
				}
			}
		}
		customParam.BuyItemsAndNums = tmpList.ToArray();
		customParam.PriceType = data.Price_type;
		// Previews the balance after paying in the price type's currency, with a negative result
		// shown in red. Price types other than 0 and 1 leave PaymentResult unset.
		if (data.Price_type == 1)
		{
			int haveDiamondNum = App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_Gem;
			int payDiamondNum = data.Price;
			int subDiamondNum = haveDiamondNum - payDiamondNum;
			if (subDiamondNum < 0)
			{
				customParam.PaymentResult = haveDiamondNum + " → " + "<color=red>" + subDiamondNum + "</color>";
			}
			else
			{
				customParam.PaymentResult = haveDiamondNum + " → " + subDiamondNum;
			}
		}
		else if (data.Price_type == 0)
		{
			int haveDiamondNum = App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_Coin;
			int payDiamondNum = data.Price;
			int subDiamondNum = haveDiamondNum - payDiamondNum;
			if (subDiamondNum < 0)
			{
				customParam.PaymentResult = haveDiamondNum + " → " + "<color=red>" + subDiamondNum + "</color>";
			}
			else
			{
				customParam.PaymentResult = haveDiamondNum + " → " + subDiamondNum;
			}
		}
		DialogParameter.OpenParameter openParam = new DialogParameter.OpenParameter(string.Empty, string.Empty, null, customParam);
		MenuDialogManager.OnDialogClose endCallback = delegate(object arg)
		{
			BuyGlobalShopItemNoticeWindow.CloseParameter closeParam = arg as BuyGlobalShopItemNoticeWindow.CloseParameter;
			if (closeParam == null || closeParam.Result != 0)
			{
				isConfirm = true;
				isBuyRequest = false;
			}
			else
			{
				isConfirm = true;
				isBuyRequest = true;
			}
		};
		App.SingletonMonoBehaviour<MenuDialogManager>.Instance.OpenDialog(MenuDialogId.BuyGlobalShopItemNotice, endCallback, openParam);
		while (!isConfirm)
		{
			yield return null;
		}
		if (!isBuyRequest)
		{
			m_IsPurchasing = false;
			m_TouchActionDisable = false;
			SetTabInteractive(true);
			yield break;
		}
		// The balance is checked again after confirmation. A shortage opens the matching shortage
		// window, whose confirm switches to the Gem or Coin tab.
		if (data.Price_type == 1)
		{
			if (App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_Gem < data.Price)
			{
				App.SingletonMonoBehaviour<GameMenuController>.Instance.OpenGemShortageWindow(GemTabDisplay);
				m_IsPurchasing = false;
				m_TouchActionDisable = false;
				SetTabInteractive(true);
				yield break;
			}
		}
		else if (data.Price_type == 0 && App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_Coin < data.Price)
		{
			App.SingletonMonoBehaviour<GameMenuController>.Instance.OpenCoinShortageWindow(CoinTabDisplay);
			m_IsPurchasing = false;
			m_TouchActionDisable = false;
			SetTabInteractive(true);
			yield break;
		}
		// A zero handle skips the request, leaves havePurchased false, and leads to the error
		// window.
		int handle = App.SingletonMonoBehaviour<NetworkManager>.Instance.Request(new NetworkRequestRecommendBuy(data.Shop_contents_id, 1));
		if (handle != 0)
		{
			while (!App.SingletonMonoBehaviour<NetworkManager>.Instance.RequestIsDone(handle))
			{
				yield return null;
			}
			NetworkRequestRecommendBuy buy = App.SingletonMonoBehaviour<NetworkManager>.Instance.GetRequestObj(handle) as NetworkRequestRecommendBuy;
			if (buy.response.result_code == NetWorkError.ErrorStatus.NONE)
			{
				App.SingletonMonoBehaviour<MissionManager>.Instance.AddCount_Buy(MissionDefs.ItemType.RecommendShop, data.Shop_contents_id, 1);
				havePurchased = true;
			}
		}
		if (havePurchased)
		{
			// The deduction and the notice happen only when set contents are loaded; a successful
			// buy with an empty set list shows the error window instead. Gems are deducted through
			// AddGem with a negative amount, and coins by direct subtraction.
			if (m_SetContentsList != null && m_SetContentsList.Length > 0)
			{
				NWRecommendShopLineup.SetInfo[] boughtSetContents = m_SetContentsList.Where((NWRecommendShopLineup.SetInfo item) => item.set_id == data.Set_id).ToArray();
				if (boughtSetContents != null && boughtSetContents.Length > 0)
				{
					for (int i = 0; i < boughtSetContents.Length; i++)
					{
						MissionItemUtility.SetBuyRecommendShopItemData(boughtSetContents[i]);
					}
				}
				if (data.Price_type == 1)
				{
					App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.AddGem(data.Price * -1);
				}
				else if (data.Price_type == 0)
				{
					App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_Coin -= data.Price;
				}
				App.SingletonMonoBehaviour<GameMenuController>.Instance.UpdateDataDisplay();
				yield return StartCoroutine(OpenPurchaseNoticeWindow(data));
			}
			else
			{
				yield return StartCoroutine(OpenPurchaseErrorWindow(data));
			}
		}
		else
		{
			yield return StartCoroutine(OpenPurchaseErrorWindow(data));
		}
		m_TouchActionDisable = false;
		SetTabInteractive(true);
		m_IsPurchasing = false;
	}

	/// <summary>
	/// Buys a chosen quantity of a Benriitem entry. The dialog shows the bought/limit count, the
	/// unit price and the icon, and returns the quantity as BuyNum on confirm. Balance checks and
	/// deductions use Price × BuyNum; e.g. a price of 30 and BuyNum 4 need 120 of the price type's
	/// currency.
	/// </summary>
	private IEnumerator BenriitemPurchaseFlow(GameMoneyShopItemData data)
	{
		bool havePurchased = false;
		m_IsPurchasing = true;
		bool isConfirm = false;
		bool isBuyRequest = false;
		BuyGlobalShopItemNoticeWindow.OpenParameter customParam = new BuyGlobalShopItemNoticeWindow.OpenParameter();
		customParam.SetName = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.GameMoneyShopBenriitemName, data.Shop_contents_id);
		customParam.BuyItemsAndNums = null;
		// Shown as "bought/limit", e.g. 2/5.
		customParam.BuyNumLimite = data.Buy_num + "/" + data.Limit_num;
		customParam.SinglePrice = data.Price;
		customParam.IconId = data.IconId;
		customParam.PriceType = data.Price_type;
		if (data.Price_type == 1)
		{
			int haveDiamondNum = App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_Gem;
			int payDiamondNum = data.Price;
			int subDiamondNum = haveDiamondNum - payDiamondNum;
			if (subDiamondNum < 0)
			{
				customParam.PaymentResult = haveDiamondNum + " → " + "<color=red>" + subDiamondNum + "</color>";
			}
			else
			{
				customParam.PaymentResult = haveDiamondNum + " → " + subDiamondNum;
			}
		}
		else if (data.Price_type == 0)
		{
			int haveDiamondNum = App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_Coin;
			int payDiamondNum = data.Price;
			int subDiamondNum = haveDiamondNum - payDiamondNum;
			if (subDiamondNum < 0)
			{
				customParam.PaymentResult = haveDiamondNum + " → " + "<color=red>" + subDiamondNum + "</color>";
			}
			else
			{
				customParam.PaymentResult = haveDiamondNum + " → " + subDiamondNum;
			}
		}
		// Set by the dialog callback only on confirm. It stays 0 on cancel, and that path exits
		// before BuyNum is used.
		int BuyNum = 0;
		DialogParameter.OpenParameter openParam = new DialogParameter.OpenParameter(string.Empty, string.Empty, null, customParam);
		MenuDialogManager.OnDialogClose endCallback = delegate(object arg)
		{
			BuyGlobalShopItemNoticeWindow.CloseParameter closeParam = arg as BuyGlobalShopItemNoticeWindow.CloseParameter;
			if (closeParam == null || closeParam.Result != 0)
			{
				isConfirm = true;
				isBuyRequest = false;
			}
			else
			{
				isConfirm = true;
				isBuyRequest = true;
				BuyNum = closeParam.BuyNum;
			}
		};
		// Opened under the MyItemsFull dialog id, whose close parameter carries BuyNum.
		App.SingletonMonoBehaviour<MenuDialogManager>.Instance.OpenDialog(MenuDialogId.MyItemsFull, endCallback, openParam);
		while (!isConfirm)
		{
			yield return null;
		}
		if (!isBuyRequest)
		{
			m_IsPurchasing = false;
			m_TouchActionDisable = false;
			SetTabInteractive(true);
			yield break;
		}
		if (data.Price_type == 1)
		{
			if (App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_Gem < data.Price * BuyNum)
			{
				App.SingletonMonoBehaviour<GameMenuController>.Instance.OpenGemShortageWindow(GemTabDisplay);
				m_IsPurchasing = false;
				m_TouchActionDisable = false;
				SetTabInteractive(true);
				yield break;
			}
		}
		else if (data.Price_type == 0 && App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_Coin < data.Price * BuyNum)
		{
			App.SingletonMonoBehaviour<GameMenuController>.Instance.OpenCoinShortageWindow(CoinTabDisplay);
			m_IsPurchasing = false;
			m_TouchActionDisable = false;
			SetTabInteractive(true);
			yield break;
		}
		// The server receives the chosen quantity. A zero handle skips the request and leads to
		// the error window.
		int handle = App.SingletonMonoBehaviour<NetworkManager>.Instance.Request(new NetworkRequestBenriitemBuy(data.Shop_contents_id, BuyNum));
		if (handle != 0)
		{
			while (!App.SingletonMonoBehaviour<NetworkManager>.Instance.RequestIsDone(handle))
			{
				yield return null;
			}
			NetworkRequestBenriitemBuy buy = App.SingletonMonoBehaviour<NetworkManager>.Instance.GetRequestObj(handle) as NetworkRequestBenriitemBuy;
			if (buy.response.result_code == NetWorkError.ErrorStatus.NONE)
			{
				App.SingletonMonoBehaviour<MissionManager>.Instance.AddCount_Buy(MissionDefs.ItemType.BenriitemShop, data.Shop_contents_id, BuyNum);
				havePurchased = true;
			}
		}
		if (havePurchased)
		{
			// Mission data is recorded once per purchase from the tapped entry, whatever BuyNum
			// is, while AddCount_Buy above received the quantity.
			MissionItemUtility.SetBuyBenriitemShopItemData(data);
			if (data.Price_type == 1)
			{
				App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.AddGem(data.Price * -1 * BuyNum);
			}
			else if (data.Price_type == 0)
			{
				App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_Coin -= data.Price * BuyNum;
			}
			App.SingletonMonoBehaviour<GameMenuController>.Instance.UpdateDataDisplay();
			yield return StartCoroutine(OpenPurchaseNoticeWindow(data));
		}
		else
		{
			yield return StartCoroutine(OpenPurchaseErrorWindow(data));
		}
		m_TouchActionDisable = false;
		SetTabInteractive(true);
		m_IsPurchasing = false;
	}

	/// <summary>
	/// Shows the success message, formatted with the item name from the table for its shop type,
	/// and plays the purchase sound. It waits for the dialog to close, then reloads the list for
	/// that shop type through UpdateListAfterPurchase. Gem and Coin items without a name id use
	/// fixed labels.
	/// </summary>
	private IEnumerator OpenPurchaseNoticeWindow(GameMoneyShopItemData data)
	{
		bool isPlaying = true;
		MenuDialogDecide.OpenParameter customParam = new MenuDialogDecide.OpenParameter();
		customParam.ButtonName = "OK";
		customParam.Parent = base.gameObject;
		string itemName = string.Empty;
		switch (data.ShopType)
		{
		case MenuDefs.ShopType.Recommend:
			itemName = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.GameMoneyShopRecommendName, data.Shop_contents_id);
			break;
		case MenuDefs.ShopType.Benriitem:
			itemName = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.GameMoneyShopBenriitemName, data.Shop_contents_id);
			break;
		case MenuDefs.ShopType.Gem:
			if (data.UseNameId)
			{
				itemName = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.GameMoneyShopItemName, data.NameId);
			}
			else
			{
				itemName = "凯蒂钻";
			}
			break;
		case MenuDefs.ShopType.Coin:
			if (data.UseNameId)
			{
				itemName = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.GameMoneyShopItemName, data.NameId);
			}
			else
			{
				itemName = "凯蒂币";
			}
			break;
		}
		App.SingletonMonoBehaviour<SoundControl.SoundManager>.Instance.SePlay("SE_purchase");
		string messageBase = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Home, 1400000);
		// The master text at Home 1400000 is used as a format string, with the item name as its
		// first argument.
		string message = string.Format(messageBase, itemName);
		DialogParameter.OpenParameter openParam = new DialogParameter.OpenParameter(string.Empty, message, null, customParam);
		MenuDialogManager.OnDialogClose endCallback = delegate
		{
			isPlaying = false;
		};
		App.SingletonMonoBehaviour<MenuDialogManager>.Instance.OpenDialog(MenuDialogId.SysDialogStart, endCallback, openParam);
		while (isPlaying)
		{
			yield return null;
		}
		switch (data.ShopType)
		{
		case MenuDefs.ShopType.Recommend:
			yield return StartCoroutine(UpdateListAfterPurchase(MenuDefs.ShopType.Recommend));
			break;
		case MenuDefs.ShopType.Benriitem:
			yield return StartCoroutine(UpdateListAfterPurchase(MenuDefs.ShopType.Benriitem));
			break;
		case MenuDefs.ShopType.Gem:
			yield return StartCoroutine(UpdateListAfterPurchase(MenuDefs.ShopType.Gem));
			break;
		case MenuDefs.ShopType.Coin:
			yield return StartCoroutine(UpdateListAfterPurchase(MenuDefs.ShopType.Coin));
			break;
		}
		yield return null;
	}

	/// <summary>
	/// Re-fetches the lineup for the given shop type and rebuilds the badges and the list with the
	/// same steps and frame waits as GetLineupListTabClick. It does not touch the header, the tab
	/// colors or the birth checks. If the lineup array is null, it returns without releasing the
	/// touch lock; the purchase flow that awaited it releases the lock afterwards.
	/// </summary>
	private IEnumerator UpdateListAfterPurchase(MenuDefs.ShopType shopType)
	{
		int handle = 0;
		m_TabSale = null;
		m_TabLimit = null;
		switch (shopType)
		{
		case MenuDefs.ShopType.Recommend:
		{
			handle = App.SingletonMonoBehaviour<NetworkManager>.Instance.Request(new NetworkRequestRecommendShopLineup());
			if (handle != 0)
			{
				while (!App.SingletonMonoBehaviour<NetworkManager>.Instance.RequestIsDone(handle))
				{
					yield return null;
				}
				NetworkRequestRecommendShopLineup recommendResponse = App.SingletonMonoBehaviour<NetworkManager>.Instance.GetRequestObj(handle) as NetworkRequestRecommendShopLineup;
				if (recommendResponse != null && recommendResponse.response.result_code == NetWorkError.ErrorStatus.NONE)
				{
					m_RecommendLineupList = recommendResponse.response.recommend_lineup_list;
					m_SetContentsList = recommendResponse.response.recommend_set_contents;
					m_TabSale = recommendResponse.response.tab_sale;
					m_TabLimit = recommendResponse.response.tab_limit;
				}
				App.SingletonMonoBehaviour<NetworkManager>.Instance.Destroy(handle);
			}
			break;
		}
		case MenuDefs.ShopType.Benriitem:
		{
			handle = App.SingletonMonoBehaviour<NetworkManager>.Instance.Request(new NetworkRequestBenriitemShopLineup());
			if (handle != 0)
			{
				while (!App.SingletonMonoBehaviour<NetworkManager>.Instance.RequestIsDone(handle))
				{
					yield return null;
				}
				NetworkRequestBenriitemShopLineup benriitemResponse = App.SingletonMonoBehaviour<NetworkManager>.Instance.GetRequestObj(handle) as NetworkRequestBenriitemShopLineup;
				if (benriitemResponse != null && benriitemResponse.response.result_code == NetWorkError.ErrorStatus.NONE)
				{
					m_BenriitemLineupList = benriitemResponse.response.benriitem_lineup_list;
					m_TabSale = benriitemResponse.response.tab_sale;
					m_TabLimit = benriitemResponse.response.tab_limit;
				}
				App.SingletonMonoBehaviour<NetworkManager>.Instance.Destroy(handle);
			}
			break;
		}
		case MenuDefs.ShopType.Gem:
		{
			handle = App.SingletonMonoBehaviour<NetworkManager>.Instance.Request(new NetworkRequestGlobalShopLineup());
			if (handle != 0)
			{
				while (!App.SingletonMonoBehaviour<NetworkManager>.Instance.RequestIsDone(handle))
				{
					yield return null;
				}
				NetworkRequestGlobalShopLineup lineupResponse3 = App.SingletonMonoBehaviour<NetworkManager>.Instance.GetRequestObj(handle) as NetworkRequestGlobalShopLineup;
				if (lineupResponse3 != null && lineupResponse3.response.result_code == NetWorkError.ErrorStatus.NONE)
				{
					m_CoinDataList = lineupResponse3.response.coin_lineup_list;
					m_GemDataList = lineupResponse3.response.gem_lineup_list;
					m_TabSale = lineupResponse3.response.tab_sale;
					m_TabLimit = lineupResponse3.response.tab_limit;
				}
				App.SingletonMonoBehaviour<NetworkManager>.Instance.Destroy(handle);
			}
			break;
		}
		case MenuDefs.ShopType.Coin:
		{
			handle = App.SingletonMonoBehaviour<NetworkManager>.Instance.Request(new NetworkRequestGlobalShopLineup());
			if (handle != 0)
			{
				while (!App.SingletonMonoBehaviour<NetworkManager>.Instance.RequestIsDone(handle))
				{
					yield return null;
				}
				NetworkRequestGlobalShopLineup lineupResponse2 = App.SingletonMonoBehaviour<NetworkManager>.Instance.GetRequestObj(handle) as NetworkRequestGlobalShopLineup;
				if (lineupResponse2 != null && lineupResponse2.response.result_code == NetWorkError.ErrorStatus.NONE)
				{
					m_CoinDataList = lineupResponse2.response.coin_lineup_list;
					m_GemDataList = lineupResponse2.response.gem_lineup_list;
					m_TabSale = lineupResponse2.response.tab_sale;
					m_TabLimit = lineupResponse2.response.tab_limit;
				}
				App.SingletonMonoBehaviour<NetworkManager>.Instance.Destroy(handle);
			}
			break;
		}
		}
		// Applies the same badge rules as GetLineupListTabClick, with sale flags overriding limit
		// flags on the same index.
		if (m_TabSale != null && m_TabSale.Length > 0 && m_TabLimit != null && m_TabLimit.Length > 0)
		{
			for (int i = 0; i < m_TabLimitObjects.Length && i < m_TabLimit.Length; i++)
			{
				if (m_TabLimit[i] != 0)
				{
					m_TabLimitObjects[i].SetActive(true);
				}
				else
				{
					m_TabLimitObjects[i].SetActive(false);
				}
			}
			for (int i = 0; i < m_TabSaleObjects.Length && i < m_TabSale.Length; i++)
			{
				if (m_TabSale[i] != 0)
				{
					m_TabSaleObjects[i].SetActive(true);
					if (m_TabLimitObjects.Length > i && m_TabLimitObjects[i].activeSelf)
					{
						m_TabLimitObjects[i].SetActive(false);
					}
				}
				else
				{
					m_TabSaleObjects[i].SetActive(false);
				}
			}
		}
		switch (shopType)
		{
		case MenuDefs.ShopType.Recommend:
			if (m_RecommendLineupList == null)
			{
				yield break;
			}
			List<GameMoneyShopItemData> RecommenditemDataList = new List<GameMoneyShopItemData>();
			NWRecommendShopLineup.LineupInfo[] lineupInfoList = m_RecommendLineupList;
			foreach (NWRecommendShopLineup.LineupInfo item in lineupInfoList)
			{
				if (item.buy_enable)
				{
					RecommenditemDataList.Add(new GameMoneyShopItemData(MenuDefs.ShopType.Recommend, null, ItemClickAction, item));
				}
			}
			if (m_Scroll != null)
			{
				m_Scroll.SetScrollbarValue(0f);
				yield return null;
				m_Scroll.Initialize();
				yield return null;
				yield return null;
				m_Scroll.LoadData(RecommenditemDataList.ToArray());
			}
			if (m_AdditionalText != null)
			{
				m_AdditionalText.enabled = false;
			}
			if (m_LegalObject != null)
			{
				m_LegalObject.SetActive(false);
			}
			break;
		case MenuDefs.ShopType.Benriitem:
		{
			if (m_BenriitemLineupList == null)
			{
				yield break;
			}
			List<GameMoneyShopItemData> BenriitemDataList = new List<GameMoneyShopItemData>();
			NWBenriitemShopLineup.LineupInfo[] lineupInfoList2 = m_BenriitemLineupList;
			foreach (NWBenriitemShopLineup.LineupInfo item2 in lineupInfoList2)
			{
				if (item2.buy_enable)
				{
					BenriitemDataList.Add(new GameMoneyShopItemData(MenuDefs.ShopType.Benriitem, null, ItemClickAction, null, item2));
				}
			}
			if (m_Scroll != null)
			{
				m_Scroll.SetScrollbarValue(0f);
				yield return null;
				m_Scroll.Initialize();
				yield return null;
				yield return null;
				m_Scroll.LoadData(BenriitemDataList.ToArray());
			}
			if (m_AdditionalText != null)
			{
				m_AdditionalText.enabled = false;
			}
			if (m_LegalObject != null)
			{
				m_LegalObject.SetActive(false);
			}
			break;
		}
		case MenuDefs.ShopType.Gem:
		{
			if (m_GemDataList == null)
			{
				yield break;
			}
			bool isDiamondSale = false;
			List<GameMoneyShopItemData> GemitemDataList = new List<GameMoneyShopItemData>();
			MasterData.MasterGameMoneyShopItemsData[] masterItemDataList = m_GemDataList;
			foreach (MasterData.MasterGameMoneyShopItemsData item3 in masterItemDataList)
			{
				if (item3.BuyEnable)
				{
					GemitemDataList.Add(new GameMoneyShopItemData(MenuDefs.ShopType.Gem, item3, ItemClickAction, null, null, OnOtokuBonusDetailButton));
					if (item3.BonusValue > 0)
					{
						isDiamondSale = true;
					}
				}
			}
			if (m_Scroll != null)
			{
				m_Scroll.SetScrollbarValue(0f);
				yield return null;
				m_Scroll.Initialize();
				yield return null;
				m_Scroll.LoadData(GemitemDataList.ToArray());
			}
			if (m_AdditionalText != null && isDiamondSale)
			{
				m_AdditionalText.enabled = true;
			}
			if (m_LegalObject != null)
			{
				m_LegalObject.SetActive(true);
			}
			break;
		}
		case MenuDefs.ShopType.Coin:
		{
			if (m_CoinDataList == null)
			{
				yield break;
			}
			List<GameMoneyShopItemData> CoinitemDataList = new List<GameMoneyShopItemData>();
			MasterData.MasterGameMoneyShopItemsData[] masterItemDataList2 = m_CoinDataList;
			foreach (MasterData.MasterGameMoneyShopItemsData item4 in masterItemDataList2)
			{
				if (item4.BuyEnable)
				{
					CoinitemDataList.Add(new GameMoneyShopItemData(MenuDefs.ShopType.Coin, item4, ItemClickAction));
				}
			}
			if (m_Scroll != null)
			{
				m_Scroll.SetScrollbarValue(0f);
				yield return null;
				m_Scroll.Initialize();
				yield return null;
				m_Scroll.LoadData(CoinitemDataList.ToArray());
				m_Scroll.UpdateItems();
			}
			if (m_AdditionalText != null)
			{
				m_AdditionalText.enabled = false;
			}
			if (m_LegalObject != null)
			{
				m_LegalObject.SetActive(false);
			}
			break;
		}
		}
		// Releases the lock here as well; the purchase flow that awaited this coroutine does the
		// same after it returns.
		m_TouchActionDisable = false;
		SetTabInteractive(true);
		yield return null;
	}

	/// <summary>
	/// Shows a failure message formatted with the item name and waits for it to close. Unlike the
	/// success notice, Gem and Coin always take their name from NameId, and the list is not
	/// reloaded.
	/// </summary>
	private IEnumerator OpenPurchaseErrorWindow(GameMoneyShopItemData data, string reasonMessage = "")
	{
		bool isPlaying = true;
		MenuDialogDecide.OpenParameter customParam = new MenuDialogDecide.OpenParameter();
		customParam.ButtonName = "OK";
		customParam.Parent = base.gameObject;
		string itemName = string.Empty;
		switch (data.ShopType)
		{
		case MenuDefs.ShopType.Recommend:
			itemName = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.GameMoneyShopRecommendName, data.Shop_contents_id);
			break;
		case MenuDefs.ShopType.Benriitem:
			itemName = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.GameMoneyShopBenriitemName, data.Shop_contents_id);
			break;
		case MenuDefs.ShopType.Gem:
		case MenuDefs.ShopType.Coin:
			itemName = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.GameMoneyShopItemName, data.NameId);
			break;
		}
		string messageBase = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Home, 501008);
		string message = string.Format(messageBase, itemName);
		DialogParameter.OpenParameter openParam = new DialogParameter.OpenParameter(string.Empty, message, null, customParam);
		MenuDialogManager.OnDialogClose endCallback = delegate
		{
			isPlaying = false;
		};
		App.SingletonMonoBehaviour<MenuDialogManager>.Instance.OpenDialog(MenuDialogId.SysDialogStart, endCallback, openParam);
		while (isPlaying)
		{
			yield return null;
		}
		yield return null;
	}

	/// <summary>
	/// Opens a Yes/No dialog with the gem shortage message. endCallback runs only when the dialog
	/// closes with ResultType.Ok, and it receives the close argument.
	/// </summary>
	public void OpenGemShortageWindow(Action<object> endCallback = null)
	{
		MenuDialogTwoButtons.OpenParameter customParam = new MenuDialogTwoButtons.OpenParameter();
		customParam.NoButtonName = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Global, 102);
		customParam.YesButtonName = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Global, 101);
		string title = string.Empty;
		string message = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Home, 1402001);
		DialogParameter.OpenParameter openParam = new DialogParameter.OpenParameter(title, message, null, customParam);
		MenuDialogManager.OnDialogClose callback = delegate(object arg)
		{
			DialogParameter.CloseParameter closeParam = arg as DialogParameter.CloseParameter;
			if (closeParam != null && closeParam.Result == DialogParameter.ResultType.Ok && endCallback != null)
			{
				endCallback(arg);
			}
		};
		App.SingletonMonoBehaviour<MenuDialogManager>.Instance.OpenDialog(MenuDialogId.YesNo, callback, openParam);
	}

	/// <summary>
	/// Opens a web view dialog with the given title and URL unless m_IsPlaying is set. The dialog's
	/// close callback clears m_IsPlaying.
	/// </summary>
	private void OpenWebView(string name, string url)
	{
		if (m_IsPlaying)
		{
			return;
		}
		WebViewDisplayWindow.OpenParameter customParam = new WebViewDisplayWindow.OpenParameter();
		customParam.TitleName = name;
		customParam.URL = url;
		DialogParameter.OpenParameter openParam = new DialogParameter.OpenParameter(string.Empty, string.Empty, null, customParam);
		MenuDialogManager.OnDialogClose endCallback = delegate
		{
			m_IsPlaying = false;
		};
		App.SingletonMonoBehaviour<MenuDialogManager>.Instance.OpenDialog(MenuDialogId.WebView, endCallback, openParam);
	}

	/// <summary>
	/// Toggles both the category tabs and the MenuTab components together. Null or empty lists are
	/// skipped, so it can run before Open has collected them.
	/// </summary>
	private void SetTabInteractive(bool state)
	{
		if (m_TabList != null && m_TabList.Length > 0)
		{
			GameMoneyCategoryTab[] tabList = m_TabList;
			foreach (GameMoneyCategoryTab gameMoneyCategoryTab in tabList)
			{
				gameMoneyCategoryTab.SetTabInteractive(state);
			}
		}
		if (m_MenuTabList != null && m_MenuTabList.Length > 0)
		{
			MenuTab[] menuTabList = m_MenuTabList;
			foreach (MenuTab menuTab in menuTabList)
			{
				menuTab.SetTabInteractive(state);
			}
		}
	}

	/// <summary>
	/// Closes the dialog unless GameSceneController reports a touch already in progress. Close then
	/// returns m_CloseParam to the caller.
	/// </summary>
	public void OnCloseButton()
	{
		if (App.SingletonMonoBehaviour<GameSceneController>.Instance != null)
		{
			if (App.SingletonMonoBehaviour<GameSceneController>.Instance.isTouch)
			{
				return;
			}
			App.SingletonMonoBehaviour<GameSceneController>.Instance.SetNowTouch();
		}
		App.SingletonMonoBehaviour<MenuDialogManager>.Instance.CloseDialog(this);
	}

	/// <summary>
	/// Behind the same touch guard, opens terms.html under the notice URL in a web view.
	/// </summary>
	public void OnTermsButton()
	{
		if (App.SingletonMonoBehaviour<GameSceneController>.Instance != null)
		{
			if (App.SingletonMonoBehaviour<GameSceneController>.Instance.isTouch)
			{
				return;
			}
			App.SingletonMonoBehaviour<GameSceneController>.Instance.SetNowTouch();
		}
		string name = "特定商取引に基づく表示";
		string url = NetWorkURL.GetURLNotice() + "terms.html";
		OpenWebView(name, url);
	}

	/// <summary>
	/// Works like OnTermsButton but opens funds.html.
	/// </summary>
	public void OnFundsButton()
	{
		if (App.SingletonMonoBehaviour<GameSceneController>.Instance != null)
		{
			if (App.SingletonMonoBehaviour<GameSceneController>.Instance.isTouch)
			{
				return;
			}
			App.SingletonMonoBehaviour<GameSceneController>.Instance.SetNowTouch();
		}
		string name = "資金決済法に基づく表示";
		string url = NetWorkURL.GetURLNotice() + "funds.html";
		OpenWebView(name, url);
	}

	/// <summary>
	/// Detail button of a Gem list entry. It looks up the master shop item by id and opens its
	/// DetailUrl under the notice URL; an unknown id opens nothing.
	/// </summary>
	private void OnOtokuBonusDetailButton(int masterId)
	{
		if (App.SingletonMonoBehaviour<GameSceneController>.Instance != null)
		{
			if (App.SingletonMonoBehaviour<GameSceneController>.Instance.isTouch)
			{
				return;
			}
			App.SingletonMonoBehaviour<GameSceneController>.Instance.SetNowTouch();
		}
		MasterData.MasterGameMoneyShopItemsData dataByMasterId = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterMoneyShopItemsData(masterId);
		if (dataByMasterId != null)
		{
			string name = "ヘルプ";
			string url = NetWorkURL.GetURLNotice() + dataByMasterId.DetailUrl;
			OpenWebView(name, url);
		}
	}
}
