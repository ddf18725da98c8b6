/*
 * Implements a tabbed dialog that lists the player's items, lets the player pick one, and carries
 * out its use through follow-up dialogs and coroutines. The lifecycle runs Initialize, then Open,
 * then OnOpenAnimEnd, which starts SetupFlow to reset the scroll and load the list for the current
 * tab; switching tabs reruns SetupFlow. A tapped item is routed by tab, and then by board-item ID
 * range or ripen type, to a confirmation, city, exchange, harvest or deco-removal dialog.
 * Confirming starts a coroutine that waits on a network request or field action, and several of
 * these coroutines then close this window. m_IsInteractive is shared across all these paths to
 * block taps, tab changes and closing while a use is pending, and m_SelectItemData records a
 * finished use so that OnForeground can close the window.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System;
using System.Collections.Generic;

public class ItemUseWindow : MenuDialogBase
{
	/// <summary>
	/// Item list view. SetupFlow resets it and loads it with ItemClickAction as the tap handler and
	/// IsSelectData as the highlight test, so both must stay in step with m_DispType and
	/// m_SelectedData.
	/// </summary>
	[SerializeField]
	private UseItemScroll m_Scroll;

	/// <summary>
	/// Passed as Parent to the two-button and city-selection dialogs this window opens.
	/// </summary>
	[SerializeField]
	private GameObject m_WindowObject;

	/// <summary>
	/// Searched once in Initialize for the tab controller and every MenuTab beneath it; if it is
	/// unassigned, m_TabList stays null, and the tab-disabling loop checks for that.
	/// </summary>
	[SerializeField]
	private GameObject m_TabRoot;

	/// <summary>
	/// Caution line under the list; only CautationTextSetting writes it, and it returns early when
	/// this reference is null.
	/// </summary>
	[SerializeField]
	private Text m_CautationText;

	/// <summary>
	/// Shown only while a crystal is selected: SetSelectData toggles it, and Initialize and
	/// SetupFlow hide it again.
	/// </summary>
	[SerializeField]
	private Button m_SellButton;

	/// <summary>
	/// Every MenuTab found under m_TabRoot. The Yes path of the generic use confirmation makes each
	/// tab non-interactive.
	/// </summary>
	private MenuTab[] m_TabList;

	/// <summary>
	/// Current selection on the Crystal tab. SetSelectData toggles it, SetupFlow clears it on every
	/// reload, IsSelectData compares IDs against it, and OpenSellCrystal sells it.
	/// </summary>
	private ItemData m_SelectedData;

	/// <summary>
	/// Board item whose use has finished. ItemSelectCallback or RandomCheckCallback sets it; when
	/// OnForeground finds it non-null, the window closes and the field is cleared. The exchange and
	/// deco-removal paths null it before opening their dialogs.
	/// </summary>
	private MasterData.MasterBoardItemData m_SelectItemData;

	/// <summary>
	/// Tab currently shown. It starts as Dice and decides both how a tap is handled in
	/// ItemClickAction and which caution text is chosen.
	/// </summary>
	private MenuDefs.ItemTabType m_DispType;

	/// <summary>
	/// Gate for taps, tab buttons and the close button. Open sets it to true. Each use path sets it
	/// to false while work is pending, and cancel branches or finishing coroutines set it back to
	/// true.
	/// </summary>
	private bool m_IsInteractive;

	/// <summary>
	/// The object Close hands back to the dialog manager. Its Result is set to No in Initialize and
	/// again in OnCloseButton.
	/// </summary>
	private DialogParameter.CloseParameter m_CloseParam = new DialogParameter.CloseParameter ();

	private MenuTabController m_MenuTabController;

	public class SelectInfo
	{
		public int ItemId;
	}

	/// <summary>
	/// Runs before the dialog is shown. It resets the tab to Dice, caches the tab components, hides
	/// the sell button and fills the caution text before any list data is loaded.
	/// </summary>
	protected override void Initialize ()
	{
		// 基本処理
		base.Initialize ();

		// 内部管理のイニシャライズ
		m_DispType = MenuDefs.ItemTabType.Dice;
		// Closing without an explicit choice reports No to whoever opened this dialog.
		m_CloseParam.Result = DialogParameter.ResultType.No;
		// Tab caching is skipped when no root is assigned, so later code must tolerate a null
		// m_TabList.
		if (m_TabRoot != null) {
			m_MenuTabController = m_TabRoot.GetComponent<MenuTabController> ();
			m_TabList = m_TabRoot.GetComponentsInChildren<MenuTab> ();
		}


		// No item is selected yet, so the sell action must not be reachable.
		if (m_SellButton != null) {
			m_SellButton.gameObject.SetActive (false);
		}

		// Text
		CautationTextSetting (m_DispType);
	}


	/**
	 * ダイアログ開く
	 */
	public override void Open (object arg)
	{
		// 基本処理
		base.Open (arg);

		// 背景表示
		App.SingletonMonoBehaviour<GameMenuController>.Instance.OpenBackground (true);

		// チュートリアルトリガー
		TutorialManager.CheckTapAndStopTutorial (TutorialDefs.TapTiming.OpenItemList);
		
		// インタラクティブON
		m_IsInteractive = true;
	}

	/**
	 * ダイアログ閉じる
	 */
	public override object Close ()
	{
		// 基本処理
		base.Close ();

		// 背景非表示
		App.SingletonMonoBehaviour<GameMenuController>.Instance.CloseBackground ();

		// The shared m_CloseParam instance is returned, so the caller sees whatever Result was
		// last written to it.
		return m_CloseParam;
	}

	/**
	 * ダイアログオープンアニメーション終了
	 */
	public override void OnOpenAnimEnd ()
	{
		// 基本処理
		base.OnOpenAnimEnd ();

		// データの設定
		StartCoroutine (SetupFlow ());
	}
	
	/// <summary>
	/// Only defers to the base implementation; the callback is passed through unchanged.
	/// </summary>
	public override void OnHide (Action callback)
	{
		base.OnHide (callback);
	}
	
	/// <summary>
	/// When this dialog becomes frontmost again and an item use has been recorded, the window
	/// closes itself. The field is cleared after CloseDialog so that a later foreground event does
	/// not close it a second time.
	/// </summary>
	public override void OnForeground ()
	{
		base.OnForeground ();

		if (m_SelectItemData != null) {
			App.SingletonMonoBehaviour<MenuDialogManager>.Instance.CloseDialog (this);
			m_SelectItemData = null;
		}
	}
	
	/**
	 * ダイアログの設定フロー
	 */
	private IEnumerator SetupFlow ()
	{
		// The scroll position is reset to the top before anything else, and each step yields one
		// frame so the scroll view can settle before the next call touches it.
		m_Scroll.SetScrollbarValue (0);
		yield return null;

		// Initialize runs on every tab switch, because SetTabDisplay starts this same coroutine.
		m_Scroll.Initialize ();
		yield return null;

		// Any crystal selection is dropped on reload, and the sell button is hidden to match.
		m_SelectedData = null;
		if (m_SellButton != null) {
			m_SellButton.gameObject.SetActive (false);
		}
		
		// Text
		CautationTextSetting (m_DispType);
		
		// Scroll データ読み込み
		m_Scroll.LoadData (m_DispType, ItemClickAction, IsSelectData);
		// Inertia is turned off while the new data is placed; OnScroll turns it back on at the
		// first user scroll.
		m_Scroll.CachedScrollrect.inertia = false;
	}
	
	/**
	 * タブの表示設定
	 */
	private void SetTabDisplay (MenuDefs.ItemTabType type)
	{
		// Records the new tab first, because SetupFlow reads m_DispType for both the caution text
		// and the data load.
		m_DispType = type;
		
		// 要求
		StartCoroutine (SetupFlow ());
	}

	/**
	 * アイテムをタップした時の処理
	 */
	private void ItemClickAction (UseItemTableView data)
	{
		// Dice, BoardItem and Harvest taps open the use flow, while a Crystal tap only toggles
		// selection for selling. Any tab value not listed here skips the switch but still
		// refreshes the highlight below.
		switch (m_DispType) {
		case MenuDefs.ItemTabType.Dice:
			OpenUseCheckWindow (data.ItemInfo);
			break;
		case MenuDefs.ItemTabType.BoardItem:
			OpenUseCheckWindow (data.ItemInfo);
			break;
		case MenuDefs.ItemTabType.Crystal:
			SetSelectData (data.ItemInfo);
			break;
		case MenuDefs.ItemTabType.Harvest:
			OpenUseCheckWindow (data.ItemInfo);
			break;	
		}
		
		// Refreshes the tapped cell and then the whole list, so IsSelectData is asked again for
		// every visible row.
		data.SetSelectDisplay ();
		m_Scroll.UpdateScrollItems ();
	}
	
	/// <summary>
	/// Closes this window only when the argument is a CloseParameter whose Result is Yes; any other
	/// argument, including null, is ignored.
	/// </summary>
	private void UseItem (object arg, ItemDataDisplay data)
	{
		DialogParameter.CloseParameter closeParam = arg as DialogParameter.CloseParameter;
		if (closeParam == null || closeParam.Result != DialogParameter.ResultType.Yes) {
			return;
		}
		
		App.SingletonMonoBehaviour<MenuDialogManager>.Instance.CloseDialog (this);
	}
	
	/**
	 * 自分が選ばれているかチェック
	 */
	private bool IsSelectData (ItemData data)
	{
		// With nothing selected, no row is highlighted.
		if (m_SelectedData == null) {
			return false;
		}
		
		// Selection is matched by item Id, so two rows with the same Id would both highlight.
		return (m_SelectedData.Id == data.Id);
	}

	/**
	 * 選択タブをセット
	 */
	private void SetSelectData (ItemData data)
	{
		//タブ再クリックを対処
		if (m_SelectedData == null) {
			// The first tap on any crystal selects it.
			m_SelectedData = data;
		} else {
			// Tapping the selected item again clears the selection, and tapping a different one
			// moves it. For example, with Id 7 selected, tapping 7 gives null, while tapping 9
			// selects 9.
			m_SelectedData = data.Id == m_SelectedData.Id ? null : data;
		}

		// The sell button is visible exactly when a selection remains after the toggle.
		if (m_SellButton != null) {
			m_SellButton.gameObject.SetActive (m_SelectedData != null);
		}
	}
	
	/**
	 * コールバック
	 */
	private void ItemSelectCallback (object arg){
		// A null argument leaves any earlier recorded use in place; a non-null argument of another
		// type sets the field to null through the as cast.
		if (arg == null) return;
		// Recording a use here is what lets OnForeground close the window later, and Request reads
		// Id from this field right after this call.
		m_SelectItemData = arg as MasterData.MasterBoardItemData;
	}

	/**
	 * 使用チェック用のウィンドウを開く
	 */
	private void OpenUseCheckWindow (object data)
	{
		// Taps are ignored while another use is pending.
		if (!m_IsInteractive) {
			return;
		}

		// The argument is typed as object, so it is checked for null, cast to ItemData, and then
		// resolved to master data; any failure ends the tap silently.
		if (data == null)
			return;
		
		ItemData parseData = data as ItemData;
		if (parseData == null)
			return;

		// The master board-item record drives everything that follows: the active flag, the ID
		// ranges, RipenType and NameId.
		MasterData.MasterBoardItemData boardItemData = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterBoarditemData (parseData.Id);
		if (boardItemData == null)
			return;

		// An inactive item cannot be used. A single-button notice names the item, and closing it
		// sends the game back to the title screen through TitleJump.
		if (!boardItemData.IsActive) {
			//タイトルからやり直す
			//使用できないので一旦タイトル画面に戻ります
			MenuDialogDecide.OpenParameter custom = new MenuDialogDecide.OpenParameter ();
			// Button label and texts come from fixed text IDs in the master data; the message is a
			// format string that takes the item name.
			custom.ButtonName = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText (MasterDataManager.TextCategory.Global, 103);
			string title = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText (MasterDataManager.TextCategory.Home, 601005);
			string itemName = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText (MasterDataManager.TextCategory.BoarditemName, boardItemData.NameId);
			string message = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText (MasterDataManager.TextCategory.Home, 601018);

			// The title, message, button parameter and centred alignment are packed into one open
			// parameter for the dialog manager.
			DialogParameter.OpenParameter param = new DialogParameter.OpenParameter (title, string.Format (message, itemName), null, custom, TextAnchor.MiddleCenter);
			// The closing result is ignored: any way of closing this notice starts the title jump.
			MenuDialogManager.OnDialogClose closeCallback = delegate(object arg) {
				StartCoroutine (TitleJump ());
			};

			// Returns straight away, so no other branch runs for an inactive item.
			App.SingletonMonoBehaviour<MenuDialogManager>.Instance.OpenDialog (MenuDialogId.SysDialogStart, closeCallback, param, true);
			return;
		} else {

			// Branch order matters: ID ranges are tested before RipenType, so an item in one of
			// the ranges never reaches the ripen check.
			int itemId = boardItemData.Id;
			// Both ranges are inclusive. For example, 100037 and 101008 open city selection, while
			// 100042 falls through to the later tests.
			if ((itemId >= 100034 && itemId <= 100041) || 						//ヤドリギ〜デュラハン
				(itemId >= 101006 && itemId <= 101010)) {						//MWエピソードアイテム用都市選択系
				OpenSelectCityWindow (data);
			} else if ((itemId >= 100026 && itemId <= 100033) ||				//飛行機雲〜ジャイアントフラワー
			           (itemId >= 101001 && itemId <= 101005)) {				//MWエピソードアイテム用飛行機雲〜
				OpenRandomCheckWindow (data);
			} else if (itemId == 100052) {										// 遠取りアイスクリームETC.
				OpenKaritoriWindow (data);
			} else if (boardItemData.RipenType == 1 || boardItemData.RipenType == 2) {	// 実りの季節鍋E、育成鍋
				OpenMinoruWindow (data);
			} else if (itemId >= 100201 && itemId <= 100203) {					// 個別アイテム交換券
				OpenSelectExchangeItemWindow (data);	// 選択型個別アイテム交換券
			} else if (itemId == 100204) {										// デコパーツ撤去券
				OpenRemoveCheckWindow (data);									// 個別エリアデコ撤去券
			} else {
				// Every other item gets a generic Yes/No confirmation, with button labels taken
				// from the Global text category.
				MenuDialogTwoButtons.OpenParameter custom = new MenuDialogTwoButtons.OpenParameter ();
				custom.Parent    = m_WindowObject;
				custom.YesButtonName = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText (MasterDataManager.TextCategory.Global, 101);
				custom.NoButtonName  = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText (MasterDataManager.TextCategory.Global, 102);
					
				// The title and message are fixed string literals here, not master-data text; the
				// message has the item name spliced in.
				string title = "确认";
				string itemName = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText (MasterDataManager.TextCategory.BoarditemName, boardItemData.NameId);
				string message = "正在使用“"+itemName+"”，确认使用吗？";
	
				DialogParameter.OpenParameter param = new DialogParameter.OpenParameter (title, message, null, custom, TextAnchor.MiddleCenter);

				// Cancelling returns with the window still interactive. Confirming stops the
				// tutorial tap trigger, locks the window and its tabs, and starts the use request.
				MenuDialogManager.OnDialogClose closeCallback = delegate(object arg) {
					DialogParameter.CloseParameter closeParam = arg as DialogParameter.CloseParameter;

					if (closeParam.Result != DialogParameter.ResultType.Yes) {
						return;
					}

					// The tutorial is checked only after the player has confirmed, not when the
					// dialog opens.
					TutorialManager.CheckTapAndStopTutorial (TutorialDefs.TapTiming.TapBoardItemUseYes);
					
					// インタラクティブを切る
					m_IsInteractive = false;
					// Each tab is disabled as well, so no tab switch can restart SetupFlow while
					// the request is in flight.
					if (m_TabList != null && m_TabList.Length > 0) {
						foreach (var tab in m_TabList) {
							tab.SetTabInteractive (false);
						}
					}

					// The captured boardItemData is passed on, so the request uses the item shown
					// in this dialog even if fields change meanwhile.
					StartCoroutine (Request (boardItemData));
				};

				// A different dialog ID is used while a tutorial is active; the parameters and
				// callback are the same either way.
				if (App.SingletonMonoBehaviour<TutorialManager>.Instance.IsNowEnableTutorial ()) {
					App.SingletonMonoBehaviour<MenuDialogManager>.Instance.OpenDialog (MenuDialogId.MenuDialogYesNo, closeCallback, param, true);
				} else {
					App.SingletonMonoBehaviour<MenuDialogManager>.Instance.OpenDialog (MenuDialogId.YesNo, closeCallback, param, true);
				}
			}
		}
	}

	/// <summary>
	/// Sets the fade colour to black before requesting the move to the title.
	/// </summary>
	private IEnumerator TitleJump () {
		App.SingletonMonoBehaviour<MenuSysManager>.Instance.GetFade ().SetFadeColor (UIFade.ColorTypes.Black);
		App.SingletonMonoBehaviour<GameSceneController>.Instance.GotoTitle ();
		// Yields every frame without end, so this coroutine finishes only when its host is stopped
		// or destroyed.
		while (true) {
			yield return null;
		}
	}

	/**
	 * 都市選択ウィンドウを開く
	 */
	private void OpenSelectCityWindow (object data)
	{
		// The cast and master lookup are repeated here, because this method receives the raw
		// object and not the resolved record.
		ItemData parseData = data as ItemData;
		if (parseData == null)
			return;
		
		MasterData.MasterBoardItemData boardItemData = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterBoarditemData (parseData.Id);
		if (boardItemData == null)
			return;
		
		// The city dialog gets the parent window, an item name, the master record and a region
		// derived from the item ID.
		SelectCityWindow.OpenParameter customParam = new SelectCityWindow.OpenParameter ();
		customParam.Parent       = m_WindowObject;
		// This lookup uses the item Id as the text key, whereas other paths use NameId.
		customParam.UseItemName  = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText (MasterDataManager.TextCategory.BoarditemName, parseData.Id);
		customParam.BoardItemData = boardItemData;
		// For IDs outside SelectRegionFromBoardItem's table this is Region.Non, and unlike the
		// random-warp path this method does not check for Non.
		customParam.SelectRegion = SelectRegionFromBoardItem (boardItemData);
		// Title and message are empty strings, so the city dialog presumably builds its own
		// content from customParam.
		DialogParameter.OpenParameter openParam = new DialogParameter.OpenParameter (string.Empty, string.Empty, null, customParam, TextAnchor.MiddleCenter);
		
		// Confirming locks the window and records the item as used, so that OnForeground closes
		// this window when it returns to the front. No network request is started from here.
		MenuDialogManager.OnDialogClose closeCallback = delegate(object arg) {
			DialogParameter.CloseParameter closeParam = arg as DialogParameter.CloseParameter;
			if (closeParam.Result != DialogParameter.ResultType.Yes) {
				return;
			}
			
			m_IsInteractive = false;
			
			// Called with the captured record, so m_SelectItemData ends up non-null.
			ItemSelectCallback (boardItemData);
		};
		
		App.SingletonMonoBehaviour<MenuDialogManager>.Instance.OpenDialog (MenuDialogId.SelectCity, closeCallback, openParam, false);
	}
	
	/**
	 * コールバック
	 */
	private void RandomCheckCallback (object arg){
		// Behaves like ItemSelectCallback: null is ignored and any other argument is cast into
		// m_SelectItemData.
		if (arg == null) return;
		m_SelectItemData = arg as MasterData.MasterBoardItemData;
	}
	
	/**
	 * 指定地方から都市をランダムに返す
	 */
	private SelectCityData RandomSelectCityFromRegion (AreaDefs.Region region)
	{
		// Fetches the cities of the given region in the player's current world, then keeps only
		// the ones that may be chosen.
		var masterList = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterCityDataListFromRegion (App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_PlayWorld, region);
		var cityIdList = new List<int>();
		
		for (int i = 0; i < masterList.Length; i++) {
			
			// A city is excluded when it is the destination, one of several destinations, or equal
			// to the board's OnStation value.
			if (App.SingletonMonoBehaviour<UserDataManager>.Instance.Board.IsDistinationCity (masterList[i].Id) || 		//現在の目的地はNG
				App.SingletonMonoBehaviour<UserDataManager>.Instance.Board.IsMultiDistinationCity (masterList[i].Id) || 	//現在の目的地はNG
			    App.SingletonMonoBehaviour<UserDataManager>.Instance.Board.OnStation == masterList[i].Id) { 			//駅にいる場合はNG
				continue;
			}
			
			//都市の登録を行う
			cityIdList.Add (masterList[i].Id);
		}
		
		//地方の都市からランダムに返す
		if (cityIdList.Count > 0) {
			// Random.Range with ints excludes the upper bound. For example, with three candidates
			// cityNo is 0, 1 or 2, and each is a valid index.
			int cityNo = 0;
			
			cityNo = UnityEngine.Random.Range(0, cityIdList.Count);
			
			if (cityNo < cityIdList.Count) {
				var city = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterCityData (cityIdList[cityNo]);
				string cityName = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText (MasterDataManager.TextCategory.CityName, city.NameId);
				Debug.Log("RandomSelectCityFromRegion ... chooseCity: " + city.Id + " " + cityName);
				
				// Only the name and ID are filled in; the third argument is passed as null.
				return new SelectCityData (cityName, city.Id, null);
			}
		}
		
		// Reached when every city was excluded or the region had none; the caller then passes null
		// on to SetUseItemWarp.
		Debug.Log("RandomSelectCityFromRegion ... something wrong!");
		return null;
	}
	
	/**
	 * いけないけど使用チェック用のウィンドウを開く
	 */
	private void OpenRandomCheckWindow (object data)
	{
		// Same validation as OpenUseCheckWindow, plus a region check: an item with no mapped
		// region ends silently.
		if (data == null)
			return;
		
		ItemData parseData = data as ItemData;
		if (parseData == null)
			return;
		
		MasterData.MasterBoardItemData boardItemData = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterBoarditemData (parseData.Id);
		if (boardItemData == null)
			return;
		
		// The region shown in the message is the same one later used to pick the random city after
		// the server confirms.
		AreaDefs.Region selectRegion = SelectRegionFromBoardItem (boardItemData);
		if (selectRegion == AreaDefs.Region.Non)
			return;
		
		MenuDialogTwoButtons.OpenParameter custom = new MenuDialogTwoButtons.OpenParameter ();
		custom.Parent    = m_WindowObject;
		custom.YesButtonName = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText (MasterDataManager.TextCategory.Global, 101);
		custom.NoButtonName  = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText (MasterDataManager.TextCategory.Global, 102);
		
		// This title is a literal string, not master-data text.
		string title = "確認";
		string itemName = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterTextData (MasterDataManager.TextCategory.BoarditemName, boardItemData.NameId).Text;
		// The area text ID is built by joining digits. For example, with m_PlayWorld 2 and a
		// region value of 5 the string is "25", which int.Parse turns into 25.
		string areaId = App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_PlayWorld.ToString () + ((int)selectRegion).ToString ();
		string areaName = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterTextData (MasterDataManager.TextCategory.AreaName, int.Parse (areaId)).Text;
		// The master text is a format string with the item name in slot 0 and the area name in
		// slot 1.
		string message = string.Format (App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterTextData (MasterDataManager.TextCategory.Home, 601011).Text, itemName, areaName);
		
		string effectItemNames = string.Empty;
		// Items already active on the player are listed in the message, so the player sees what is
		// in effect before confirming.
		int[] playerEffectItems = App.SingletonMonoBehaviour<BoardItemManager>.Instance.GetEffectItemsFromType (BoardItemManager.ItemUserType.player);
		
		if (playerEffectItems.Length > 0) {
			for (int i = 0; i < playerEffectItems.Length; i++) {
				// Dumps the whole effect list once per loop pass, for logging only.
				App.SingletonMonoBehaviour<BoardItemManager>.Instance.EffectListDump ();
				Debug.Log ("NOW EFFECT: " + playerEffectItems [i]);
				MasterData.MasterBoardItemData effectedItem = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterBoarditemData (playerEffectItems [i]);
				if (effectedItem == null)
					continue;
				
				// Each name is followed by a space, so the string ends with a trailing space; an
				// ID with no master record is skipped.
				effectItemNames += App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText (MasterDataManager.TextCategory.BoarditemName, effectedItem.NameId) + " ";
			}
		}
		
		// The extra paragraph appears only if at least one active effect resolved to a name.
		if (!string.IsNullOrEmpty (effectItemNames)) {
			message += "\r\n\r\n" + string.Format (App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterTextData (MasterDataManager.TextCategory.Home, 601012).Text, effectItemNames);
		}
		
		DialogParameter.OpenParameter param = new DialogParameter.OpenParameter (title, message, null, custom, TextAnchor.MiddleCenter);
		
		// Cancelling leaves the window interactive. Confirming locks it before the move check
		// below.
		MenuDialogManager.OnDialogClose closeCallback = delegate(object arg) {
			DialogParameter.CloseParameter closeParam = arg as DialogParameter.CloseParameter;
			if (closeParam.Result != DialogParameter.ResultType.Yes) {
				return;
			}
			
			m_IsInteractive = false;
			
			// A warp is requested only while moves remain. With zero moves, the recovery or shop
			// prompt opens instead, and m_IsInteractive is restored.
			if (App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.NumMove > 0) {
				// The warp coroutine itself closes the window when it finishes.
				StartCoroutine (RequestRandomWarpItem (boardItemData));
			} else {
				// The window is unlocked before the shortage prompt opens, because the item was
				// not used.
				m_IsInteractive = true;
				OpenShortageWindow ();
			}
		};
		
		// ダイアログを開く
		App.SingletonMonoBehaviour<MenuDialogManager>.Instance.OpenDialog (MenuDialogId.YesNo, closeCallback, param, true);
	}
	
	/// <summary>
	/// Offers to restore moves. When the player has no ticket and too few gems, it offers the
	/// diamond shop instead; otherwise it shows a recovery confirmation.
	/// </summary>
	private void OpenShortageWindow ()
	{
		string title = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText (MasterDataManager.TextCategory.Home, 1001001);
		
		// Both conditions must hold for the shop path. One ticket alone, or enough gems alone,
		// leads to the recovery path.
		if (App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_RecoveryTicket == 0 &&
		    App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_Gem < UserProfileData.NUMMOVE_RECOVERY_GEMS) {
			string message = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText (MasterDataManager.TextCategory.Home, 1001003);
			DialogParameter.OpenParameter openParam = new DialogParameter.OpenParameter (title, message, null, null, TextAnchor.MiddleCenter);
			
			MenuDialogManager.OnDialogClose closeCallback = delegate(object arg) {
				DialogParameter.CloseParameter closeParam = arg as DialogParameter.CloseParameter;
				
				if (closeParam == null || closeParam.Result != DialogParameter.ResultType.Yes) {
					return;
				}

				App.SingletonMonoBehaviour<GameMenuController>.Instance.OpenGameMoneyShopWindow (ShopTopWindow.ShopSelect.Diamond, null);
			};

			// ダイアログを開く
			App.SingletonMonoBehaviour<MenuDialogManager>.Instance.OpenDialog (MenuDialogId.YesNo, closeCallback, openParam, true);			
			
		} else {
			// The defaults describe paying with gems: itemNum is the current gem count and
			// spentNum is what remains after paying NUMMOVE_RECOVERY_GEMS.
			string message = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText (MasterDataManager.TextCategory.Home, 1001002);
			string itemName = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText (MasterDataManager.TextCategory.Global, 100003);
			int maxValue = App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_MaxMove;
			int currentValue = App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.NumMove;
			// The preview adds a full m_MaxMove to the current moves. For example, 0 of 5 moves
			// shows 0/5 now and 5/5 after.
			int futureValue = currentValue + maxValue;
			bool useTicket = false;
			int itemNum = App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_Gem;
			int spentNum = itemNum - UserProfileData.NUMMOVE_RECOVERY_GEMS;
			
			// A ticket takes priority over gems. The label switches to the ticket text and the
			// remaining count becomes tickets minus one; for example, 3 tickets show 3 and then 2.
			if (App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_RecoveryTicket > 0) {
				useTicket = true;
				itemName = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Global, 100004);
				itemNum  = App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_RecoveryTicket;
				spentNum = itemNum - 1;
			}
			
			// Splits the remaining recovery time in seconds. For example, 125 seconds shows 2
			// minutes and 5 seconds.
			int recoveryRemainMinute = App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.RecoveryRemainTime () / 60;
			int recoveryRemainSecond = App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.RecoveryRemainTime () % 60;
			
			// The format slots, in order, are the item name, minutes, seconds, owned count,
			// remaining count, current moves over max, and moves after recovery over max.
			DialogParameter.OpenParameter openParam = new DialogParameter.OpenParameter (title, string.Format(message, itemName, recoveryRemainMinute.ToString(), recoveryRemainSecond.ToString(), itemNum.ToString(), spentNum.ToString(), currentValue.ToString() + "/" + maxValue.ToString(), futureValue.ToString() + "/" + maxValue.ToString()), null, null, TextAnchor.MiddleCenter);
			MenuDialogManager.OnDialogClose closeCallback = delegate(object arg) {
				DialogParameter.CloseParameter closeParam = arg as DialogParameter.CloseParameter;
				
				if (closeParam == null || closeParam.Result != DialogParameter.ResultType.Yes) {
					return;
				}

				// The captured useTicket tells the server which currency to spend.
				StartCoroutine (Recovery (useTicket));
			};
			
			// ダイアログを開く
			App.SingletonMonoBehaviour<MenuDialogManager>.Instance.OpenDialog (MenuDialogId.YesNo, closeCallback, openParam, true);
		}
	}
	
	/// <summary>
	/// Sends the move-recovery request and, once it completes, refreshes the menu display and plays
	/// a sound.
	/// </summary>
	IEnumerator Recovery (bool useTicket)
	{
		int handle = App.SingletonMonoBehaviour<NetworkManager>.Instance.Request (new NetworkRequestDiceRecovery (useTicket));
		// A handle of 0 is treated as no request sent, so the wait, refresh and sound are all
		// skipped.
		if (handle != 0) {
			// ネットワークリクエストの完了を待つ
			while (!App.SingletonMonoBehaviour<NetworkManager>.Instance.RequestIsDone (handle)) {
				yield return null;
			}

			// Runs whenever the request is done; the response result code is not checked here.
			App.SingletonMonoBehaviour<GameMenuController>.Instance.UpdateDataDisplay ();
			App.SingletonMonoBehaviour<SoundControl.SoundManager>.Instance.SePlay ("SE_happy");
		}

		yield return null;
	}

	/**
	 * BoardItemからランダム地方セレクト
	 */
	private AreaDefs.Region SelectRegionFromBoardItem (MasterData.MasterBoardItemData boardItemData)
	{
		// Maps each warp-type item ID to a fixed region. The first five regions have four IDs
		// each, while Chugoku, Shikoku and Kyusyu have two each, because the 101xxx ranges end at
		// 101005 and 101010.
		switch (boardItemData.Id) {
		case 100026:	// 飛行機雲
		case 100034:
		case 101001:
		case 101006:	// MWエピソードアイテム用飛行機雲
			return AreaDefs.Region.Hokkaido;
		case 100027:	// ぷかぷかイカダ
		case 100035:
		case 101002:
		case 101007:	// MWエピソードアイテム用ぷかぷかイカダ
			return AreaDefs.Region.Tohoku;
		case 100028:	// 湯気付きカップ
		case 100036:
		case 101003:
		case 101008:	// MWエピソードアイテム用湯気付きカップ
			return AreaDefs.Region.Kanto;
		case 100029:	// キーウィの火
		case 100037:
		case 101004:
		case 101009:	// MWエピソードアイテム用キーウィの火
			return AreaDefs.Region.Chubu;
		case 100030:	// ジャイアントフラワー
		case 100038:
		case 101005:
		case 101010:	// MWエピソードアイテム用ジャイアントフラワー
			return AreaDefs.Region.Kinki;
		case 100031:	// マンドラゴラ
		case 100039:
			return AreaDefs.Region.Chugoku;
		case 100032:	// 不思議なホットケーキ
		case 100040:
			return AreaDefs.Region.Shikoku;
		case 100033:	// エンドドロップ
		case 100041:
			return AreaDefs.Region.Kyusyu;
		}
		
		// Non marks an unmapped ID; OpenRandomCheckWindow stops on it.
		return AreaDefs.Region.Non;
	}

	/// <summary>
	/// Fetches the sale price of the selected crystal from the server, then opens the sell dialog
	/// with that price.
	/// </summary>
	IEnumerator OpenSellCrystal ()
	{
		// The sell button can be pressed with nothing selected only if it is visible, but the
		// coroutine still ends here when the selection is null.
		if (m_SelectedData == null)
			yield break;
		
		int price = 0;
		// The first argument is a fixed type code passed with the selected item Id.
		int handle = App.SingletonMonoBehaviour<NetworkManager>.Instance.Request (new NetworkRequestSalePrice (5, m_SelectedData.Id));
		if (handle != 0) {
			while (!App.SingletonMonoBehaviour<NetworkManager>.Instance.RequestIsDone (handle)) {
				yield return null;
			}
		}
		
		// On a missing object or a non-success code, price stays 0 and the sell dialog still
		// opens.
		NetworkRequestSalePrice reqObj = App.SingletonMonoBehaviour<NetworkManager>.Instance.GetRequestObj (handle) as NetworkRequestSalePrice;
		if (reqObj == null || reqObj.response.result_code != (uint)NetworkDefine.RESULT_CODE.SUCCESS) {
		} else {
			price = reqObj.response.Price;
		}
		
		// The sell dialog is given the price, the item Id and the Crystal reward type, reusing the
		// deco-parts sell window.
		DecoPartsSellWindow.OpenParameter customParam = new DecoPartsSellWindow.OpenParameter ();
		customParam.SalePrice = price;
		customParam.ItemId    = m_SelectedData.Id;
		customParam.ItemType  = GameDefs.RewardItemType.Crystal;
		
		DialogParameter.OpenParameter openParam = new DialogParameter.OpenParameter (string.Empty, string.Empty, null, customParam, TextAnchor.MiddleCenter);
		
		// The close argument is expected as a SaleParameter, and its Price, not the earlier quote,
		// is passed to the result dialog.
		MenuDialogManager.OnDialogClose closeCallback = delegate(object arg) {
			DecoPartsListController.SaleParameter closeParam = arg as DecoPartsListController.SaleParameter;
			
			if (closeParam == null || closeParam.Result != DialogParameter.ResultType.Yes) {
				return;
			}
			
			OpenSellCrystalResult (closeParam.Price);
		};
		
		App.SingletonMonoBehaviour<MenuDialogManager>.Instance.OpenDialog (MenuDialogId.DecoPartsSell, closeCallback, openParam, true);
	}
	
	/// <summary>
	/// Shows the sale result with the given price; it passes no close callback.
	/// </summary>
	private void OpenSellCrystalResult (int price)
	{
		DecoPartsSellResultWindow.OpenParameter customParam = new DecoPartsSellResultWindow.OpenParameter ();
		customParam.Price = price;
		
		DialogParameter.OpenParameter openParam = new DialogParameter.OpenParameter (string.Empty, string.Empty, null, customParam, TextAnchor.MiddleCenter);
		
		App.SingletonMonoBehaviour<MenuDialogManager>.Instance.OpenDialog (MenuDialogId.DecoPartsSellResult, null, openParam, true);
	}

	/**
	 * 選択型アイテム交換券
	 */
	private void OpenSelectExchangeItemWindow(object data)
	{
		// A non-ItemData argument ends here before any state changes.
		ItemData parseData = data as ItemData;
		if (parseData == null)
			return;
		
		// 選択型アイテム交換券表示ON
		m_IsInteractive = false;

		// Cleared so that an earlier recorded use cannot make OnForeground close this window
		// during the exchange.
		m_SelectItemData = null;

		SelectExchangeItemWindow.OpenParameter customParam = new SelectExchangeItemWindow.OpenParameter ();
		customParam.UseItemId = parseData.Id;		
		
		DialogParameter.OpenParameter openParam = new DialogParameter.OpenParameter (string.Empty, string.Empty, null, customParam, TextAnchor.MiddleCenter);
		
		// Cancelling, or any other close type, unlocks the window. Confirming hands the ticket ID
		// and the chosen item ID to the trade request.
		MenuDialogManager.OnDialogClose closeCallback = delegate(object arg) {
			SelectExchangeItemWindow.CloseParameter closeParam = arg as SelectExchangeItemWindow.CloseParameter;
			
			if (closeParam == null || closeParam.Result != DialogParameter.ResultType.Yes) {
				m_IsInteractive = true;
				return;
			}
			
			StartCoroutine (CallItemTrade(closeParam.UseItemId, closeParam.GetItemId));
		};
		
		App.SingletonMonoBehaviour<MenuDialogManager>.Instance.OpenDialog (MenuDialogId.SelectExchangeItem, closeCallback, openParam, true);
	}

	/**
	 * 選択型アイテム交換券使用時通信処理
	 */
	IEnumerator CallItemTrade (int useItemId, int getItemId)
	{
		// Sends the ticket-for-item trade and waits for it to complete.
		int handle = App.SingletonMonoBehaviour<NetworkManager>.Instance.Request (new NetworkRequestBoardItemTrade (useItemId, getItemId));
		if (handle != 0) {
			while (!App.SingletonMonoBehaviour<NetworkManager>.Instance.RequestIsDone (handle)) {
				yield return null;
			}
			
			NetworkRequestBoardItemTrade resObj = App.SingletonMonoBehaviour<NetworkManager>.Instance.GetRequestObj (handle) as NetworkRequestBoardItemTrade;
			
			// The result dialog opens only on success; failures end silently.
			if (resObj != null && resObj.response.result_code == (uint)NetworkDefine.RESULT_CODE.SUCCESS) {
               	// 交換結果表示
                MyItemInstantDialog.OpenSelectExchangeItemResult(useItemId, getItemId);
			}

			// The request object is released after its response has been read.
			App.SingletonMonoBehaviour<NetworkManager>.Instance.Destroy (handle);
		}

		// The window is unlocked whether or not the request was sent or succeeded, and unlike the
		// board-item use paths this coroutine leaves it open.
		m_IsInteractive = true;
		yield return null;
	}

	/**
	 * デコパーツ撤去券
	 * ワールド毎にウィンドウ変更
	 */
	private void OpenRemoveCheckWindow (object data)
	{
		// ワールド毎にウィンドウを開く
		var curWorld = App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_PlayWorld;		
		// World 1 uses the area-selection removal flow; any other world value uses the single-step
		// removal flow.
		if (curWorld == 1) {
			// デフォルト
			DefaultWorldDecoRemove (data);
		} else {
			// 個別エピソード
			OtherWorldDecoRemove (data);
		}
	}

	/**
	 * デフォルトワールドでのデコ撤去処理
	 */
	private void DefaultWorldDecoRemove (object data)
	{
		// Locks the window and clears any recorded use before asking whether to proceed to area
		// selection.
		ItemData parseData = data as ItemData;
		if (parseData == null)
			return;
		
		// デコ撤去対象指定ウィンドウON
		m_IsInteractive = false;
		
		m_SelectItemData = null;
		
		// The two-button parameter is left at its defaults, with no parent or custom labels.
		MenuDialogTwoButtons.OpenParameter customParam = new MenuDialogTwoButtons.OpenParameter();
		
		// The item name is substituted into the title's format string; the description is shown as
		// given.
		string itemName = MenuUtility.GetRewardItemName(parseData.Id);
		string body = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText (MasterDataManager.TextCategory.Home, 3205001);
		string title = string.Format(body, itemName);
		string description = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText (MasterDataManager.TextCategory.Home, 3205002);
		
		DialogParameter.OpenParameter openParam = new DialogParameter.OpenParameter (title, description, null, customParam, TextAnchor.MiddleCenter);
		
		// Cancelling unlocks the window. Yes moves on to area selection with the same raw data,
		// and the window stays locked.
		MenuDialogManager.OnDialogClose closeCallback = delegate(object arg) {
			DialogParameter.CloseParameter closeParam = arg as DialogParameter.CloseParameter;
			
			if (closeParam == null || closeParam.Result != DialogParameter.ResultType.Yes) {
				m_IsInteractive = true;
				return;
			}
			
			// エリア選択ウィンドウを開く
			OpenRemoveAreaSelect(data);
		};
		
		// This method only asks the question; OpenRemoveAreaSelect and CallRemoveArea carry out
		// the removal.
		App.SingletonMonoBehaviour<MenuDialogManager>.Instance.OpenDialog (MenuDialogId.YesNo, closeCallback, openParam, true);
	}

	/**
	 * 個別エピソードワールドでのデコ撤去処理
	 */
	private void OtherWorldDecoRemove (object data)
	{
		// Before locking anything, the progress value at index 0 is checked, and when it is 0 or
		// less a notice opens instead and the flow stops.
		ItemData parseData = data as ItemData;
		if (parseData == null)
			return;

		// 進捗情報チェック
		if (App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_HappyPoint[0] <= 0) {
			// The window is still interactive at this point, because the lock comes later.
			MyItemInstantDialog.OpenRemoveDecoAreaFalse(parseData.Id);
			return;
		}

		// デコ撤去対象指定ウィンドウON
		m_IsInteractive = false;

		// Cleared for the same reason as in the exchange flow: a stale value would close the
		// window on foreground.
		m_SelectItemData = null;

		MenuDialogTwoButtons.OpenParameter customParam = new MenuDialogTwoButtons.OpenParameter();
		
		string itemName = MenuUtility.GetRewardItemName(parseData.Id);
		string body = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText (MasterDataManager.TextCategory.Home, 3206001);
		string title = string.Format(body, itemName);
		string description = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText (MasterDataManager.TextCategory.Home, 3206002);
		
		DialogParameter.OpenParameter openParam = new DialogParameter.OpenParameter (title, description, null, customParam, TextAnchor.MiddleCenter);
		
		// Cancelling unlocks the window; Yes opens a second confirmation before anything is
		// removed.
		MenuDialogManager.OnDialogClose closeCallback = delegate(object arg) {
			DialogParameter.CloseParameter closeParam = arg as DialogParameter.CloseParameter;
			
			if (closeParam == null || closeParam.Result != DialogParameter.ResultType.Yes) {
				m_IsInteractive = true;
				return;
			}
			
			// 最終位置デコ撤去確認ウィンドウを開く
			OpenOtherWorldDecoRemoveCheck(data);
		};
		
		App.SingletonMonoBehaviour<MenuDialogManager>.Instance.OpenDialog (MenuDialogId.YesNo, closeCallback, openParam, true);
	}

	/**
	 * 最終位置デコ撤去確認ウィンドウオープン
	 */
	private void OpenOtherWorldDecoRemoveCheck (object data)
	{
		// Final confirmation in other worlds. Confirming removes decos for area 0 through
		// CallRemoveArea.
		ItemData parseData = data as ItemData;
		if (parseData == null)
			return;
		
		// デコ撤去対象指定ウィンドウON
		m_IsInteractive = false;
		
		m_SelectItemData = null;
		
		MenuDialogTwoButtons.OpenParameter customParam = new MenuDialogTwoButtons.OpenParameter();
		
		string itemName = MenuUtility.GetRewardItemName(parseData.Id);
		string body = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText (MasterDataManager.TextCategory.Home, 3207001);
		string title = string.Format(body, itemName);
		string description = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText (MasterDataManager.TextCategory.Home, 3207002);
		
		DialogParameter.OpenParameter openParam = new DialogParameter.OpenParameter (title, description, null, customParam, TextAnchor.MiddleCenter);
		
		// Cancelling unlocks the window; the fixed area 0 matches the progress index checked in
		// OtherWorldDecoRemove.
		MenuDialogManager.OnDialogClose closeCallback = delegate(object arg) {
			DialogParameter.CloseParameter closeParam = arg as DialogParameter.CloseParameter;
			
			if (closeParam == null || closeParam.Result != DialogParameter.ResultType.Yes) {
				m_IsInteractive = true;
				return;
			}
			
			// 最終位置デコ撤去処理
			StartCoroutine(CallRemoveArea(0));
		};
		
		App.SingletonMonoBehaviour<MenuDialogManager>.Instance.OpenDialog (MenuDialogId.YesNo, closeCallback, openParam, true);
	}

	/**
	 * エリア選択ウィンドウを開く
	 */
	private void OpenRemoveAreaSelect(object data)
	{
		// Reuses the exchange-item window and its parameters as an area picker for the removal
		// ticket.
		ItemData parseData = data as ItemData;
		if (parseData == null)
			return;
		
		// デコ撤去対象指定ウィンドウON
		m_IsInteractive = false;

		m_SelectItemData = null;

		// The ticket ID goes in UseItemId; on close, GetItemId carries the chosen area.
		SelectExchangeItemWindow.OpenParameter customParam = new SelectExchangeItemWindow.OpenParameter ();
		customParam.UseItemId = parseData.Id;		
		
		DialogParameter.OpenParameter openParam = new DialogParameter.OpenParameter (string.Empty, string.Empty, null, customParam, TextAnchor.MiddleCenter);
		
		MenuDialogManager.OnDialogClose closeCallback = delegate(object arg) {
			SelectExchangeItemWindow.CloseParameter closeParam = arg as SelectExchangeItemWindow.CloseParameter;
			
			if (closeParam == null || closeParam.Result != DialogParameter.ResultType.Yes) {
				m_IsInteractive = true;
				return;
			}
			
			// GetItemId is passed on as the area index for removal.
			StartCoroutine (CallRemoveArea(closeParam.GetItemId));
		};
		
		App.SingletonMonoBehaviour<MenuDialogManager>.Instance.OpenDialog (MenuDialogId.SelectExchangeItem, closeCallback, openParam, true);
	}

	/**
	 * エリアデコ撤去コール
	 */
	IEnumerator CallRemoveArea (int areaId)
	{
		// The int is cast to Region and also used later as an index into m_HappyPoint, so both
		// must refer to the same area numbering.
		App.SingletonMonoBehaviour<FieldMapController>.Instance.RemoveAreaDeco ((AreaDefs.Region)areaId);

		// Waits while the field map reports that it is still rebuilding after the removal.
		while (App.SingletonMonoBehaviour<FieldMapController>.Instance.BuiltWait ()) {
			yield return null;
		}

		// Refreshes the menu display and yields one frame before the progress check.
		App.SingletonMonoBehaviour<GameMenuController>.Instance.UpdateDataDisplay ();
		yield return null;
		
		// 幸福ポイントが対象エリア分0になっていたら結果を表示する
		if (App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_HappyPoint[areaId] <= 0) {
			// The result dialog opens only when the area's progress value has dropped to 0 or
			// below.
			MyItemInstantDialog.OpenRemoveDecoResult(areaId);
		}

		// Unlocks the window in every case; this coroutine does not close it.
		m_IsInteractive = true;
	}

	/**
	 * ボードアイテム使用Request
	 */
	IEnumerator Request (MasterData.MasterBoardItemData boardItemData)
	{
		// Sends the generic board-item use request and waits for it.
		int handle = App.SingletonMonoBehaviour<NetworkManager>.Instance.Request (new NetworkRequestBoardItemUse (boardItemData.Id));
		// With a handle of 0 nothing else happens, and the window stays open and locked.
		if (handle != 0) {
			while (!App.SingletonMonoBehaviour<NetworkManager>.Instance.RequestIsDone (handle)) {
				yield return null;
			}

			// The response object is looked up by handle after completion, before the handle is
			// destroyed.
			NetworkRequestBoardItemUse resObj = App.SingletonMonoBehaviour<NetworkManager>.Instance.GetRequestObj (handle) as NetworkRequestBoardItemUse;

			// 結果
			if (resObj != null && resObj.response.result_code == (uint)NetworkDefine.RESULT_CODE.SUCCESS) {
				Debug.Log ("ItemUseSuccess boarditemdata=" + (boardItemData == null ? "null" : boardItemData.ToString()));
				// Must run before the next line, which reads m_SelectItemData.Id, the value set by
				// this call.
				ItemSelectCallback (boardItemData);
				App.SingletonMonoBehaviour<BoardItemManager>.Instance.SetUseItem (m_SelectItemData.Id, BoardItemManager.ItemUserType.player);
			}
			else {
				Debug.Log ("ItemUseFail");
			}

			// The window closes on both success and failure once the request has completed.
			App.SingletonMonoBehaviour<MenuDialogManager>.Instance.CloseDialog (this);

			// Destroyed after CloseDialog, so the response is no longer needed by then.
			App.SingletonMonoBehaviour<NetworkManager>.Instance.Destroy (handle);
		}
		yield return null;
	}
	

	/**
	 * ボードアイテムワープ使用Request
	 */
	IEnumerator RequestRandomWarpItem (MasterData.MasterBoardItemData boardItemData)
	{
		// Same request as Request, but on success it also picks the warp target.
		int handle = App.SingletonMonoBehaviour<NetworkManager>.Instance.Request (new NetworkRequestBoardItemUse (boardItemData.Id));
		if (handle != 0) {
			while (!App.SingletonMonoBehaviour<NetworkManager>.Instance.RequestIsDone (handle)) {
				yield return null;
			}

			NetworkRequestBoardItemUse resObj = App.SingletonMonoBehaviour<NetworkManager>.Instance.GetRequestObj (handle) as NetworkRequestBoardItemUse;
			
			// 結果
			if (resObj != null && resObj.response.result_code == (uint)NetworkDefine.RESULT_CODE.SUCCESS) {
				Debug.Log ("ItemUseSuccess boarditemdata=" + (boardItemData == null ? "null" : boardItemData.ToString()));
				// Records the use so OnForeground can react, as in the other success paths.
				RandomCheckCallback (boardItemData);
				// The region comes from the same ID table that the confirmation message used.
				AreaDefs.Region region = SelectRegionFromBoardItem (boardItemData);
				// Can be null when no city qualifies; it is passed to SetUseItemWarp as it is.
				SelectCityData selectCity = RandomSelectCityFromRegion (region);
				App.SingletonMonoBehaviour<BoardItemManager>.Instance.SetUseItemWarp (boardItemData.Id, selectCity, BoardItemManager.ItemUserType.player);
			}
			else {
				Debug.Log ("ItemUseFail");
			}

			// Closes the window on success and on failure, as Request does.
			App.SingletonMonoBehaviour<MenuDialogManager>.Instance.CloseDialog (this);
			
			App.SingletonMonoBehaviour<NetworkManager>.Instance.Destroy (handle);
		}
		yield return null;
	}

	/// <summary>
	/// Ignored while a use is pending. Otherwise it reports No and closes.
	/// </summary>
	public void OnCloseButton ()
	{
		if (!m_IsInteractive)
			return;
		
		m_CloseParam.Result = DialogParameter.ResultType.No;
		
		App.SingletonMonoBehaviour<MenuDialogManager>.Instance.CloseDialog (this);
	}

	/// <summary>
	/// Restores inertia at the first scroll event after SetupFlow disabled it; later events find it
	/// already on.
	/// </summary>
	public void OnScroll ()
	{
		if (m_Scroll != null && !m_Scroll.CachedScrollrect.inertia) {
			m_Scroll.CachedScrollrect.inertia = true;
		}
	}

	/**
	 * タブ押下
	 * @param int タブの順番
	 */
	public void OnTabButton (int tabId)
	{
		// Tab presses are ignored while a use is pending.
		if (!m_IsInteractive) {
			return;
		}
		
		// Rejects any integer that is not a defined member of ItemTabType, so a wrongly wired
		// button index is ignored.
		if (!Enum.IsDefined (typeof(MenuDefs.ItemTabType), tabId)) {
			return;
		}
		
		MenuDefs.ItemTabType type = (MenuDefs.ItemTabType)tabId;
		
		// Switching tabs always reloads the list, even when the same tab is pressed again.
		SetTabDisplay (type);
	}

	/**
	 * 遠取りアイスクリームetc.
	 */
	private void OpenKaritoriWindow (object data)
	{
		// Same validation and inactive-item handling as OpenUseCheckWindow, repeated here because
		// this path is reached with the raw object.
		if (data == null)
			return;
		
		ItemData parseData = data as ItemData;
		if (parseData == null)
			return;
		
		MasterData.MasterBoardItemData boardItemData = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterBoarditemData (parseData.Id);
		if (boardItemData == null)
			return;

		// An inactive item shows the notice and jumps to the title when it closes, and nothing
		// below runs.
		if (!boardItemData.IsActive) {
			//タイトルからやり直す
			//使用できないので一旦タイトル画面に戻ります
			MenuDialogDecide.OpenParameter custom = new MenuDialogDecide.OpenParameter ();
			custom.ButtonName = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText (MasterDataManager.TextCategory.Global, 103);
			string title = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText (MasterDataManager.TextCategory.Home, 601005);
			string itemName = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText (MasterDataManager.TextCategory.BoarditemName, boardItemData.NameId);
			string message = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText (MasterDataManager.TextCategory.Home, 601018);
			
			DialogParameter.OpenParameter param = new DialogParameter.OpenParameter (title, string.Format (message, itemName), null, custom, TextAnchor.MiddleCenter);
			MenuDialogManager.OnDialogClose closeCallback = delegate(object arg) {
				StartCoroutine (TitleJump ());
			};
			
			App.SingletonMonoBehaviour<MenuDialogManager>.Instance.OpenDialog (MenuDialogId.SysDialogStart, closeCallback, param, true);
			return;
		} 

		// Gets the deco IDs eligible for auto-harvest. An empty result shows a plain notice
		// instead of the harvest dialog.
		int[] targets = App.SingletonMonoBehaviour<UserDataManager>.Instance.Items.AutoHarvestDecopartsData (false);
		if (targets.Length > 0) {

		// Totals the pending resources of the eligible decos by the harvest item ID each one
		// yields.
		int apple = 0;
		int coin = 0;
		for (int i = 0; i < targets.Length; i++) {
			UserDecopartsData data2 = App.SingletonMonoBehaviour<UserDataManager>.Instance.Items.GetDecopartsData (targets [i]);
			if (data2 != null) {
				MasterData.MasterDecopartsData master = data2.MasterData;
				// Only the two harvest IDs checked here are counted; decos yielding anything else
				// add nothing.
				if (master.HarvestItemId == 100002){
					apple += data2.NowResource;
				}
				if (master.HarvestItemId == 100001){
					coin += data2.NowResource;
				}
			}
		}
		
		MinoruWindow.OpenParameter param = new MinoruWindow.OpenParameter ();
		param.Message = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText (MasterDataManager.TextCategory.Home, 601009);
		param.Caption = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText (MasterDataManager.TextCategory.Home, 601016);
		param.Notes = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText (MasterDataManager.TextCategory.Home, 601017);
		// Two preview rows are built, each holding an item ID, the current amount and the amount
		// after harvesting.
		MinoruWindow.TargetInfo[] info = new MinoruWindow.TargetInfo[2];
		int nowApple = App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_Apple;
		// For example, 40 owned and 15 pending gives a row of 40 then 55.
		info [0] = new MinoruWindow.TargetInfo (100002, nowApple, nowApple + apple);
		int nowCoin = App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_Coin;
		info [1] = new MinoruWindow.TargetInfo (100001, nowCoin, nowCoin + coin);
		param.TargetData = info;
		string close = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText (MasterDataManager.TextCategory.Home, 601005);
		// The title comes from a text entry and the message is null, because the text is carried
		// in the Minoru parameter.
		DialogParameter.OpenParameter openParam = new DialogParameter.OpenParameter (close, null, null, param, TextAnchor.MiddleCenter);
		// Cancelling leaves the window interactive. Confirming locks it and starts the harvest
		// with the same targets array shown in the preview.
		MenuDialogManager.OnDialogClose closeCallback = delegate (object arg) {
			DialogParameter.CloseParameter closeParam = arg as DialogParameter.CloseParameter;
			
			if (closeParam == null || closeParam.Result != DialogParameter.ResultType.Yes) {
				return;
			}
			
			m_IsInteractive = false;
			StartCoroutine (Karitori (targets, boardItemData));
		};
		
		App.SingletonMonoBehaviour<MenuDialogManager>.Instance.OpenDialog (MenuDialogId.Minoru, closeCallback, openParam, true);
		} else {
			// With no eligible decos, a single-button notice opens with no close callback, and the
			// window stays interactive.
			MenuDialogDecide.OpenParameter custom = new MenuDialogDecide.OpenParameter ();
			custom.ButtonName = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText (MasterDataManager.TextCategory.Global, 103);
			string title = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText (MasterDataManager.TextCategory.Home, 601005);
			string message = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText (MasterDataManager.TextCategory.Home, 601010);
			DialogParameter.OpenParameter param = new DialogParameter.OpenParameter (title, message, null, custom, TextAnchor.MiddleCenter);
			App.SingletonMonoBehaviour<MenuDialogManager>.Instance.OpenDialog (MenuDialogId.SysDialogStart, null, param, true);
		}
	}
	
	/// <summary>
	/// Queues the auto-harvest, waits for the queue to flush, and applies the results only if the
	/// harvest manager reports success.
	/// </summary>
	IEnumerator Karitori (int[] targets, MasterData.MasterBoardItemData boardItemData)
	{
		App.SingletonMonoBehaviour<DecoHarvestCastManager>.Instance.AddQueuesAutoHarvest (targets);
		// Polled once per frame until the harvest manager stops flushing.
		while (App.SingletonMonoBehaviour<DecoHarvestCastManager>.Instance.IsFlushing) {
			yield return null;
		}

		// On failure the item is not consumed and no decos are touched, but the window still
		// closes below.
		if (App.SingletonMonoBehaviour<DecoHarvestCastManager>.Instance.IsKaritoriSuccess) {
			// Recorded before the decos are harvested, so OnForeground sees the use.
			ItemSelectCallback(boardItemData);
			for (int i = 0; i < targets.Length; i++) {
				GridPanelDeco deco = App.SingletonMonoBehaviour<FieldMapController>.Instance.GetGridPanelDeco (targets [i]);
				if (deco != null) {
					// A target with no panel on the field is skipped.
					deco.Harvest (false, false, false);
				}
			}
			// Consumes one use of the item locally; this path sends no separate board-item network
			// request of its own.
			App.SingletonMonoBehaviour<UserDataManager>.Instance.Items.UseBoardItem (boardItemData.Id);
			App.SingletonMonoBehaviour<SoundControl.SoundManager>.Instance.SePlay ("SE_happy");
		}

		// Closes on success and on failure alike.
		App.SingletonMonoBehaviour<MenuDialogManager>.Instance.CloseDialog (this);
		yield return null;
	}
	
	/// <summary>
	/// Ripen flow. It previews how much the affected decos would yield and starts the ripen request
	/// on confirmation.
	/// </summary>
	private void OpenMinoruWindow (object data)
	{
		if (data == null)
			return;
		
		ItemData parseData = data as ItemData;
		if (parseData == null)
			return;
		
		MasterData.MasterBoardItemData boardItemData = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterBoarditemData (parseData.Id);
		if (boardItemData == null)
			return;

		if (!boardItemData.IsActive) {
			//タイトルからやり直す
			//使用できないので一旦タイトル画面に戻ります
			MenuDialogDecide.OpenParameter custom = new MenuDialogDecide.OpenParameter ();
			custom.ButtonName = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText (MasterDataManager.TextCategory.Global, 103);
			string title = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText (MasterDataManager.TextCategory.Home, 601005);
			string itemName = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText (MasterDataManager.TextCategory.BoarditemName, boardItemData.NameId);
			string message = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText (MasterDataManager.TextCategory.Home, 601018);
			
			DialogParameter.OpenParameter param = new DialogParameter.OpenParameter (title, string.Format (message, itemName), null, custom, TextAnchor.MiddleCenter);
			MenuDialogManager.OnDialogClose closeCallback = delegate(object arg) {
				StartCoroutine (TitleJump ());
			};
			
			App.SingletonMonoBehaviour<MenuDialogManager>.Instance.OpenDialog (MenuDialogId.SysDialogStart, closeCallback, param, true);
			return;
		} 

		// RipenType 2 targets only decos tied to this item's ID; type 1 leaves minoruID at 0 and
		// targets every deco.
		int minoruID = 0;
		if (boardItemData.RipenType == 2) {
			minoruID = parseData.Id;
		}
		// Starts empty so the length check below is safe whichever branch runs.
		int[] targets = new int[0];
		if (minoruID != 0) {
			// Called with true here; Minoru repeats the same call with false after the server
			// reports success.
			targets = App.SingletonMonoBehaviour<UserDataManager>.Instance.Items.ResetTargetHarvestTimeDecopartsData (minoruID, -1, true);
		} else {
			targets = App.SingletonMonoBehaviour<UserDataManager>.Instance.Items.ResetHarvestTimeDecopartsData (-1, true);
		}

		// No target means nothing would ripen, so a notice opens instead and the item is not used.
		if (targets.Length > 0) {
			MinoruWindow.OpenParameter param = new MinoruWindow.OpenParameter ();
			string itemName = MenuUtility.GetItemName(parseData.Id);

			string message = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText (MasterDataManager.TextCategory.Home, 601007);
			if (minoruID != 0) {
				// Sums, per harvest item ID, the amount each target still lacks of its
				// bonus-adjusted maximum.
				var itemDic = new Dictionary<int, int>();
				for (int i = 0; i < targets.Length; i++) {
					UserDecopartsData data2 = App.SingletonMonoBehaviour<UserDataManager>.Instance.Items.GetDecopartsData (targets [i]);
					if (data2 != null) {
						MasterData.MasterDecopartsData master = data2.MasterData;
						// 生産施設のボーナス取得
						long decomax = App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.AvatarWearBonus_DecoHarvestCorrectValue((int)data2.HarvestMax, master.HarvestItemId);
						// For example, a bonus-adjusted maximum of 120 with 30 already stored adds
						// 90.
						long now = decomax - data2.NowResource;
						if (!itemDic.ContainsKey(master.HarvestItemId)) {
							itemDic.Add(master.HarvestItemId, 0);
						}
						// The long difference is cast to int before it is added.
						itemDic[master.HarvestItemId] += (int)now;
					}	
				}

				MinoruWindow.TargetInfo[] targetinfo = new MinoruWindow.TargetInfo[1];
				int tid = 0;
				int tnow = 0;
				int taim = 0;
				// A single harvest type keeps its ID in the preview row. With several types, tid
				// stays 0 and the current and target amounts are summed across all types into one
				// row.
				if (itemDic.Count == 1) {
					foreach (KeyValuePair<int,int> item in itemDic) {
						int nowValue = App.SingletonMonoBehaviour<UserDataManager>.Instance.Items.CalcAllHarvestResource(item.Key);
						tid = item.Key;
						tnow = nowValue;
						taim = nowValue + item.Value;
					}
				} else {
					foreach (KeyValuePair<int,int> item in itemDic) {
						int nowValue = App.SingletonMonoBehaviour<UserDataManager>.Instance.Items.CalcAllHarvestResource(item.Key);
						tnow += nowValue;
						taim += nowValue + item.Value;
					}
				}

				// Only one preview row is used in the targeted case.
				targetinfo [0] = new MinoruWindow.TargetInfo (tid, tnow, taim);
				param.TargetData = targetinfo;

			} else {
				// Untargeted ripen shows two fixed rows, counting only decos that yield the two
				// IDs checked below.
				int getApple = 0;
				int getCoin = 0;
				for (int i = 0; i < targets.Length; i++) {
					UserDecopartsData data2 = App.SingletonMonoBehaviour<UserDataManager>.Instance.Items.GetDecopartsData (targets [i]);
					if (data2 != null) {
						MasterData.MasterDecopartsData master = data2.MasterData;
						// 生産施設のボーナス取得
						long decomax = App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.AvatarWearBonus_DecoHarvestCorrectValue((int)data2.HarvestMax, master.HarvestItemId);
						long now = decomax - data2.NowResource;
						if (master.HarvestItemId == 100002){
							getApple += (int)now;
						}
						if (master.HarvestItemId == 100001){
							getCoin += (int)now;
						}
					}	
				}
				// Current amounts come from CalcAllHarvestResource, not from profile fields as in
				// the auto-harvest preview.
				MinoruWindow.TargetInfo[] info = new MinoruWindow.TargetInfo[2];
				int nowApple = App.SingletonMonoBehaviour<UserDataManager>.Instance.Items.CalcAllHarvestResource(100002);
				info [0] = new MinoruWindow.TargetInfo (100002, nowApple, nowApple + getApple);
				int nowCoin = App.SingletonMonoBehaviour<UserDataManager>.Instance.Items.CalcAllHarvestResource(100001);
				info [1] = new MinoruWindow.TargetInfo (100001, nowCoin, nowCoin + getCoin);
				param.TargetData = info;
			}
			param.Message = message;
			param.Caption = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText (MasterDataManager.TextCategory.Home, 601015);
			param.Notes = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText (MasterDataManager.TextCategory.Home, 601017);

			// The dialog title is the item name looked up for the tapped ID.
			string title = itemName;
			DialogParameter.OpenParameter openParam = new DialogParameter.OpenParameter (title, null, null, param, TextAnchor.MiddleCenter);
			MenuDialogManager.OnDialogClose closeCallback = delegate(object arg) {
				DialogParameter.CloseParameter closeParam = arg as DialogParameter.CloseParameter;
				
				if (closeParam == null || closeParam.Result != DialogParameter.ResultType.Yes) {
					return;
				}
				
				// The window is locked only after Yes; the Minoru coroutine closes it when done.
				m_IsInteractive = false;
				StartCoroutine (Minoru (boardItemData, minoruID));
			};

			App.SingletonMonoBehaviour<MenuDialogManager>.Instance.OpenDialog (MenuDialogId.Minoru, closeCallback, openParam, true);
		} else {
			// A single-button notice opens with no callback, and the window stays interactive.
			MenuDialogDecide.OpenParameter custom = new MenuDialogDecide.OpenParameter ();
			custom.ButtonName = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText (MasterDataManager.TextCategory.Global, 103);
			string title = MenuUtility.GetItemName(parseData.Id);
			string message = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText (MasterDataManager.TextCategory.Home, 601008);
			DialogParameter.OpenParameter param = new DialogParameter.OpenParameter (title, message, null, custom, TextAnchor.MiddleCenter);
			App.SingletonMonoBehaviour<MenuDialogManager>.Instance.OpenDialog (MenuDialogId.SysDialogStart, null, param, true);
		}
	}
	
	/// <summary>
	/// Sends the ripen request, applies the reset locally on success, and then closes the window.
	/// </summary>
	IEnumerator Minoru (MasterData.MasterBoardItemData boardItemData, int minoruID)
	{
		// Without a targeted item ID a fixed ID is sent; the current world goes with it.
		var sendID = minoruID != 0 ? minoruID : 100053;
		int handle = App.SingletonMonoBehaviour<NetworkManager>.Instance.Request (new NetworkRequestDecoRipen (sendID, App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_PlayWorld));
		if (handle != 0) {
			while (!App.SingletonMonoBehaviour<NetworkManager>.Instance.RequestIsDone (handle)) {
				yield return null;
			}
			
			NetworkRequestDecoRipen resObj = App.SingletonMonoBehaviour<NetworkManager>.Instance.GetRequestObj (handle) as NetworkRequestDecoRipen;
	
			// 結果
			if (resObj != null && resObj.response.result_code == (uint)NetworkDefine.RESULT_CODE.SUCCESS) {		
				// Repeats the same reset as the preview, now with false, for the same target set.
				if (minoruID != 0) {
					App.SingletonMonoBehaviour<UserDataManager>.Instance.Items.ResetTargetHarvestTimeDecopartsData (minoruID, -1, false);
				} else {
					App.SingletonMonoBehaviour<UserDataManager>.Instance.Items.ResetHarvestTimeDecopartsData (-1, false);
				}
				// The item is consumed only after the server reports success.
				App.SingletonMonoBehaviour<UserDataManager>.Instance.Items.UseBoardItem (boardItemData.Id);
				App.SingletonMonoBehaviour<SoundControl.SoundManager>.Instance.SePlay ("SE_happy");
			}
		}
		// Closes even when no request was sent or it failed, because this call sits outside the
		// handle check.
		App.SingletonMonoBehaviour<MenuDialogManager>.Instance.CloseDialog (this);
		yield return null;
	}

	/// <summary>
	/// Chooses the caution line for a tab. The general rules run first, and the tab switch may then
	/// override them.
	/// </summary>
	private void CautationTextSetting (MenuDefs.ItemTabType type)
	{
		// Returns early when the text reference or the user data singleton is missing, so the
		// lookups below never run.
		if (m_CautationText == null || App.SingletonMonoBehaviour<UserDataManager>.Instance == null) {
			return;  // シーンを移った場合の例外回避
		}
		
		// An item already used this turn takes priority over having no moves left.
		if (App.SingletonMonoBehaviour<BoardItemManager>.Instance.IsNowTurnItemUsed ()) {
			m_CautationText.text = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText (MasterDataManager.TextCategory.Home, 600001);
		} else if (App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.NumMove <= 0) {
			m_CautationText.text = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText (MasterDataManager.TextCategory.Home, 600003);
		} else {
			m_CautationText.text = string.Empty;
		}
		
		// Dice and any unlisted tab keep the general result.
		switch (type) {
		// BoardItem shows the used-this-turn text, or else an unopened-area text; if neither
		// applies it keeps the general result, such as the no-moves text.
		case MenuDefs.ItemTabType.BoardItem:	
			if (App.SingletonMonoBehaviour<BoardItemManager>.Instance.IsNowTurnItemUsed ()) {
				m_CautationText.text = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText (MasterDataManager.TextCategory.Home, 600001);
			} else if (!App.SingletonMonoBehaviour<UserDataManager>.Instance.Board.IsAreaOpened (AreaDefs.Region.Non)) {
				m_CautationText.text = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Home, 600002);
			}
			break;
		// Harvest ignores the move count and shows only the used-this-turn text or nothing.
		case MenuDefs.ItemTabType.Harvest:	
			if (App.SingletonMonoBehaviour<BoardItemManager>.Instance.IsNowTurnItemUsed ()) {
				m_CautationText.text = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText (MasterDataManager.TextCategory.Home, 600001);
			} else {
				m_CautationText.text = string.Empty;
			}
			break;
		// The Crystal tab never shows a caution.
		case MenuDefs.ItemTabType.Crystal:	
			m_CautationText.text = string.Empty;
			break;
		}
	}

	/**
	 * キラキラウォーカーの売却
	 */
	public void OnSellButton ()
	{
		// The coroutine does nothing when no crystal is selected.
		StartCoroutine (OpenSellCrystal());
	}
}
