/*
 * Drives the in-game global menu: a slide-out panel toggled by an open button, whose buttons open
 * full-screen dialogs through MenuDialogManager, plus gacha and shop shortcut links that can be
 * shown at once or after a countdown. Each button handler except OnOpenButton first passes
 * GameSceneController's touch gate, then checks the shared m_IsButtonProcessing flag and raises
 * it, and the dialog's close callback lowers it again, so only one dialog flow runs at a time.
 * Some flows first fetch data through NetworkManager, polling a request handle each frame, then
 * destroy the handle and pass the response into the dialog's open parameters. Open and close
 * animations run as coroutines that set m_IsOpen only when the animation ends, and several flows
 * call CloseMenu and then wait on that flag.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;  //List<T>用

//===================================================
//グローバルメニュークラス
//===================================================
public class MenuGlobal : MenuResideObject
{
	/// <summary>
	/// Legacy Animation holding the MenuGlobal_Open and MenuGlobal_Close clips; PlayOpen and
	/// PlayClose poll its isPlaying to know when the slide has finished.
	/// </summary>
	[SerializeField]
	private Animation m_AnimRoot;						// アニメ
	[SerializeField]
	private Button m_OpenButton;						// グローバルメニューを開く/閉じる用
	/// <summary>
	/// SetNoticeMarkVisible recomputes this mark as the OR of every active entry in
	/// m_ButtonNortice.
	/// </summary>
	[SerializeField]
	private GameObject m_OpenButtonNortice;						// グローバルメニューの通知マーク(通知があったら出す)
	[SerializeField]
	private GlobalMenuButton m_MissionButton;			// ミッションを開く用(通知マーク表示あり)
	[SerializeField]
	private Button m_GachaLinkButton;					// ガチャを開く用(リンク用)
	/// <summary>
	/// On show, each link object is activated before its Animator plays Open; on hide only Close is
	/// played and the object itself stays active.
	/// </summary>
	[SerializeField]
	private GameObject m_GachaLinkObject;					// ガチャリンクを開く/閉じる用
	[SerializeField]
	private Animator m_GachaLinkAnimator;					// ガチャリンクを開く/閉じる用
	[SerializeField]
	private GameObject m_GachaLinkNotice;						// ガチャリンクの新着マーク
	[SerializeField]
	private Button m_ShopLinkButton;					// ショップを開く用(リンク用)
	[SerializeField]
	private GameObject m_ShopLinkObject;					// ショップリンクを開く/閉じる用
	[SerializeField]
	private Animator m_ShopLinkAnimator;					// ショップリンクを開く/閉じる用
	[SerializeField]
	private GameObject m_ShopLinkNotice;						// ショップリンクの新着マーク
	[SerializeField]
	private GameObject m_ButtonRoot;					// ボタンボタンのルート
	[SerializeField]
	private Button m_PhotoButton;						// 写真ボタンの処理を削除するときに入力を制御するため追加
	[SerializeField]
	private Button m_DefaultMapButton;					// マップを開く用
	[SerializeField]
	private Button m_MapSelectButton;					// マップを開く用

	/// <summary>
	/// Indexed by the GlobalMenuType value minus one. Mission never indexes it because
	/// SetNoticeMarkVisible routes Mission to m_MissionButton. Null entries are skipped when the
	/// open-button mark is recomputed.
	/// </summary>
	[SerializeField]
	private GameObject[] m_ButtonNortice;			// グローバルメニューの各ボタンの通知マーク(通知があっても出さない)

	// プレゼントBOX取得用
	private NWPresentListGet.PresentInfo[] m_PresentDataList = new NWPresentListGet.PresentInfo[0];

	/// <summary>
	/// True from the start of an open or close animation until it ends; only OnOpenButton reads it,
	/// and it ignores the toggle meanwhile.
	/// </summary>
	private bool m_IsPlaying	    = false;
	/// <summary>
	/// Shared lock for the dialog and phase flows. It is raised before a dialog opens or a request
	/// starts, and lowered in the dialog close callback, on a failed request, or when a phase
	/// change finishes. While it is true, OpenMenu and every button handler except OnOpenButton
	/// return early.
	/// </summary>
	private bool m_IsButtonProcessing = false;
	/// <summary>
	/// Becomes true only after the open animation ends and false only after the close animation
	/// ends, so during either animation it still holds the previous state.
	/// </summary>
	private bool m_IsOpen		    = false;							// グローバルメニューの開閉状態
	public bool IsOpen { get { return m_IsOpen; } }

	/// <summary>
	/// Seconds left before Update shows the link buttons; SetVisibleLinksDelay starts it at 2 and
	/// Update subtracts Time.deltaTime each frame.
	/// </summary>
	private float m_DispLinkTimer = 0.0f;
	/// <summary>
	/// Update counts down only while this is true. It is cleared when the links open or when a hide
	/// call cancels the countdown.
	/// </summary>
	private bool m_IsDispLinkCountDown = false;

	// グローバルメニューの通知マーク表示フラグ更新
	public void SetNoticeMarkVisible(MenuDefs.GlobalMenuType type, bool isVisible)
	{
		// ミッション
		if( type == MenuDefs.GlobalMenuType.Mission ) {
			// Mission has its own mark inside m_MissionButton and is the one type that touches
			// neither m_ButtonNortice nor the open-button mark.
			if (m_MissionButton != null)
			{
				m_MissionButton.SetNoticeMarkVisible(isVisible);
			}
		}
		// ミッション以外
		else {
			// Mission is handled above, so the enum value minus one is the array index; for
			// example, a type whose value is 3 toggles m_ButtonNortice[2]. A value of 0, or one
			// past the array length, throws IndexOutOfRangeException.
			int index = (int)type - 1;	// デクリメント
			// SetActive is called only when the state actually changes.
			if (m_ButtonNortice[index] != null && m_ButtonNortice[index].activeSelf != isVisible)
			{
				m_ButtonNortice[index].SetActive(isVisible);
			}
			// 全てのボタンの通知とオープンボタンの通知を連動させる(広告、ガチャ、ショップ)
			bool linkButtonState = false;
			// Rebuilds the open-button mark from all marks, not just the changed one. With [0] and
			// [2] inactive and [1] now switched off, linkButtonState stays false and the
			// open-button mark hides; if [2] were still on, it would stay shown.
			for (int i=0; i<m_ButtonNortice.Length; i++) {
				if(m_ButtonNortice[i] == null) {
					continue;
				}
				if( m_ButtonNortice[i].activeSelf == true) {
					linkButtonState = true;
				}
			}
			if (m_OpenButtonNortice != null && m_OpenButtonNortice.activeSelf != linkButtonState)
			{
				m_OpenButtonNortice.SetActive(linkButtonState);
			}
		}
		// リンクボタンの通知マーク装飾変更
		if(type == MenuDefs.GlobalMenuType.Gacha) {
			if( m_GachaLinkNotice != null && m_GachaLinkNotice.activeSelf != isVisible) {
				m_GachaLinkNotice.SetActive(isVisible);
			}
		}
		else if(type == MenuDefs.GlobalMenuType.Shop){
			if( m_ShopLinkNotice != null && m_ShopLinkNotice.activeSelf != isVisible) {
				m_ShopLinkNotice.SetActive(isVisible);
			}
		}
	}

	// ====================== 初期化関連 ======================

	// ====================== イベントハンドラ ======================

	//---------------------------------------------------
	// 初期化
	//---------------------------------------------------
	void Awake()
	{
	}


	//---------------------------------------------------
	// プレゼントBOX表示
	//---------------------------------------------------
	public IEnumerator OpenPresentBoxWindow()
	{
		// Raised here rather than in OnPresentBoxButton. StartCoroutine runs this body up to the
		// first yield at once, so the flag is already set when the caller goes on to CloseMenu.
		m_IsButtonProcessing = true;

		// These defaults apply when no request is issued (handle 0): the dialog then opens as page
		// 1 of 1 with whatever m_PresentDataList last held, which is initially empty.
		int nowPageNum = 1;
		int totalPageNum = 1;

		// プレゼントDBのデータリスト取得
		{
			NetworkRequestPresentListGet reqObj = new NetworkRequestPresentListGet((int)NetworkDefine.PRESENT_DB_PROC_TYPE.GET_LIST);
			int handle = NetworkManager.Instance.Request(reqObj);

			// A handle of 0 skips the wait and the response handling and falls through to open the
			// dialog with the defaults.
			if( 0 != handle )
			{
				// Polls once per frame until NetworkManager marks the request done.
				while( false == NetworkManager.Instance.RequestIsDone(handle) ) {
					yield return null;
				}

				// データ取得
				NetworkRequestPresentListGet tgtNetwork =  NetworkManager.Instance.GetRequestObj(handle) as NetworkRequestPresentListGet;
				// The handle is destroyed on both paths after its response is read; on failure the
				// lock is lowered and no dialog opens.
				if(tgtNetwork != null && tgtNetwork.response.result_code == (int)NetworkDefine.COMMON_RESULT_CODE.OK)	// 呼び出し成功
				{
					// Kept in the field, so a later call whose request gets handle 0 shows this
					// list again.
					m_PresentDataList = tgtNetwork.response.present_list;
					nowPageNum = tgtNetwork.response.nowPageNum;
					totalPageNum = tgtNetwork.response.totalPageNum;
					NetworkManager.Instance.Destroy(handle);
				}
				else
				{
					NetworkManager.Instance.Destroy(handle);
					m_IsButtonProcessing = false;
					yield break;
				}
			}
		}

		PresentBoxFullWindow.OpenParameter customParam = new PresentBoxFullWindow.OpenParameter();
		// Each server entry is wrapped in a PresentItemData, keeping the server's order.
		PresentItemData[] dataList = new PresentItemData[m_PresentDataList.Length];
		for(int r=0; r<dataList.Length; r++)
		{
			dataList[r] = new PresentItemData(m_PresentDataList[r]);
		}
		customParam.PresentDataList = dataList;
		customParam.NowPageNum = nowPageNum;
		customParam.TotalPageNum = totalPageNum;
		DialogParameter.OpenParameter openParam = new DialogParameter.OpenParameter(string.Empty, //!< 使用しない
																					string.Empty, //!< 使用しない
																					null,
																					customParam,
																					TextAnchor.MiddleCenter);

		// The dialog's close callback is what releases the lock for this flow.
		MenuDialogManager.OnDialogClose callback = delegate(object arg)
		{
			m_IsButtonProcessing = false;
			return;
		};

		// ダイアログを開く
		App.SingletonMonoBehaviour<MenuDialogManager>.Instance.OpenDialog( MenuDialogId.PresentBoxFull, callback, openParam );
		yield return null;
	}



	// ====================== イベントハンドラ ======================

	//---------------------------------------------------
	// フレンド表示
	//---------------------------------------------------
	public IEnumerator OpenFriendWindow()
	{
		m_IsButtonProcessing = true;

		NetworkRequestFriendTabListGet.Response resData = null;

		NetworkRequestFriendTabListGet reqObj = new NetworkRequestFriendTabListGet((int)NetworkDefine.FRIEND_TAB_LIST_REQ_TYPE.GET_LIST);
		int handle = NetworkManager.Instance.Request(reqObj);

		// Unlike the present box, a handle of 0 here leaves resData null, and the check below
		// turns that into an early exit with the lock lowered.
		if( 0 != handle )
		{
			while( false == NetworkManager.Instance.RequestIsDone(handle) ) {
				yield return null;
			}

			// データ取得
			NetworkRequestFriendTabListGet tgtNetwork =  NetworkManager.Instance.GetRequestObj(handle) as NetworkRequestFriendTabListGet;
			if(tgtNetwork != null && tgtNetwork.response.result_code == (int)NetworkDefine.COMMON_RESULT_CODE.OK)	// 呼び出し成功
			{
				resData = tgtNetwork.response;
				NetworkManager.Instance.Destroy(handle);
			}
			else
			{
				NetworkManager.Instance.Destroy(handle);
				m_IsButtonProcessing = false;
				yield break;
			}
		}

		// タブリストデータ取得できなかったら終了
		if(resData == null)
		{
			m_IsButtonProcessing = false;
			yield break;
		}

		FriendWindowFullDialog.OpenParameter customParam = new FriendWindowFullDialog.OpenParameter();
		customParam.ResponseData = resData;
		DialogParameter.OpenParameter openParam = new DialogParameter.OpenParameter(string.Empty, //!< 使用しない
																					string.Empty, //!< 使用しない
																					null,
																					customParam,
																					TextAnchor.MiddleCenter);

		MenuDialogManager.OnDialogClose callback = delegate(object arg)
		{
			m_IsButtonProcessing = false;
			return;
		};

		// ダイアログを開く
		App.SingletonMonoBehaviour<MenuDialogManager>.Instance.OpenDialog( MenuDialogId.FriendListFull, callback, openParam );
		yield return null;
	}

	//---------------------------------------------------
	// 開閉ボタン押下
	//---------------------------------------------------
	public void OnOpenButton()
	{
		// Touch gate: the tap is dropped while GameSceneController reports isTouch, otherwise
		// SetNowTouch claims it before anything else runs. With no GameSceneController instance,
		// the gate is skipped.
		if(GameSceneController.Instance != null) {
			if(GameSceneController.Instance.isTouch) {
				return;
			}
			GameSceneController.Instance.SetNowTouch();
		}

		// システムダイアログが出ていたら削除
		App.SingletonMonoBehaviour<MenuDialogManager>.Instance.CloseDialog(MenuDialogId.SystemDialogLast);

		// 写真モード中にはアイコン表示しないようにする。
		if(m_PhotoButton != null) {
			// This reads GameSceneController.Instance without the null check used above. The photo
			// button only accepts input in the Sugoroku phase.
			if( GameSceneController.Instance.currentPhase == GameSceneController.GamePhase.Sugoroku) {
				m_PhotoButton.interactable = true;
			}
			else {
				m_PhotoButton.interactable = false; 
			}
		}


		// 演出中は動かさない
		if (m_IsPlaying)
		{
			// The touch is still claimed and the system dialog still closed when this returns
			// during an animation; only the open/close toggle is skipped.
			return;
		}

		// This handler does not check m_IsButtonProcessing, so the menu can be toggled while a
		// dialog flow holds the lock.
		if (m_IsOpen)
		{
			StartCoroutine(PlayClose());
		}
		else
		{
			StartCoroutine(PlayOpen());
		}
	}

	//	---------------------------------------------------
	// コルデボタン押下
	//  ---------------------------------------------------
	public void OnCordeButton()
	{
		if( GameSceneController.Instance != null ) {
			if( GameSceneController.Instance.isTouch ) {
				return;
			}
			GameSceneController.Instance.SetNowTouch();
		}

		if( m_IsButtonProcessing ) {
			return;
		}

		// The coroutine sets m_IsButtonProcessing before its first yield, so the lock is in place
		// when CloseMenu runs.
		StartCoroutine( OnCordeButtonFlow() );

		CloseMenu();
	}

	//---------------------------------------------------
	// コルデ表示
	//---------------------------------------------------
	private IEnumerator OnCordeButtonFlow()
	{
		m_IsButtonProcessing = true;

		// Normal banners are added first and event banners after them, and the dialog receives
		// them in that combined order.
		List<NWBannerGet.BannerInfo> bannerList = new List<NWBannerGet.BannerInfo>();

		// 通常バナー取得
		{
			NetworkRequestBannerGet reqObj = new NetworkRequestBannerGet(1);
			int handle = NetworkManager.Instance.Request(reqObj);

			// If either request gets handle 0, its banners are simply absent; if either fails, the
			// whole flow stops without a dialog.
			if( 0 != handle )
			{
				while( false == NetworkManager.Instance.RequestIsDone(handle) ) {
					yield return null;
				}

				// データ取得
				NetworkRequestBannerGet tgtNetwork =  NetworkManager.Instance.GetRequestObj(handle) as NetworkRequestBannerGet;
				if(tgtNetwork != null && tgtNetwork.response.result_code == (int)NetworkDefine.COMMON_RESULT_CODE.OK)	// 呼び出し成功
				{
					bannerList.AddRange(tgtNetwork.response.banner);
					NetworkManager.Instance.Destroy(handle);
				}
				else
				{
					NetworkManager.Instance.Destroy(handle);
					m_IsButtonProcessing = false;
					yield break;
				}
			}
		}

		// Waits one frame between the two requests.
		yield return null;

		// イベントバナー取得
		{
			NetworkRequestBannerGet reqObj = new NetworkRequestBannerGet(2);
			int handleEvent = NetworkManager.Instance.Request(reqObj);

			if( 0 != handleEvent )
			{
				while( false == NetworkManager.Instance.RequestIsDone(handleEvent) ) {
					yield return null;
				}

				// データ取得
				NetworkRequestBannerGet tgtNetwork =  NetworkManager.Instance.GetRequestObj(handleEvent) as NetworkRequestBannerGet;
				if(tgtNetwork != null && tgtNetwork.response.result_code == (int)NetworkDefine.COMMON_RESULT_CODE.OK)	// 呼び出し成功
				{
					bannerList.AddRange(tgtNetwork.response.banner);
					NetworkManager.Instance.Destroy(handleEvent);
				}
				else
				{
					NetworkManager.Instance.Destroy(handleEvent);
					m_IsButtonProcessing = false;
					yield break;
				}
			}
		}

		CordeWindowFullDialog.OpenParameter customParam = new CordeWindowFullDialog.OpenParameter();
		customParam.Banners = bannerList.ToArray();
		DialogParameter.OpenParameter openParam = new DialogParameter.OpenParameter(string.Empty, //!< 使用しない
																					string.Empty, //!< 使用しない
																					null,
																					customParam,
																					TextAnchor.MiddleCenter);

		MenuDialogManager.OnDialogClose callback = delegate(object arg)
		{
			m_IsButtonProcessing = false;
			return;
		};

		// ダイアログを開く
		App.SingletonMonoBehaviour<MenuDialogManager>.Instance.OpenDialog( MenuDialogId.CordeFull, callback, openParam );
		yield return null;
	}

	//	---------------------------------------------------
	// ガチャボタン押下
	//  ---------------------------------------------------
	public void OnGachaButton()
	{
		if( GameSceneController.Instance != null ) {
			if( GameSceneController.Instance.isTouch ) {
				return;
			}
			GameSceneController.Instance.SetNowTouch();
		}

		if( m_IsButtonProcessing ) {
			return;
		}

		m_IsButtonProcessing = true;

		// Reports the tap to the tutorial so that a step waiting on the gacha menu can end;
		// OnGachaLinkButton instead refuses taps while a tutorial runs.
		TutorialManager.CheckTapAndStopTutorial( TutorialDefs.TapTiming.TapGachaMenu );

		GachaFullWindow.OpenParameter customParam = new GachaFullWindow.OpenParameter();
		DialogParameter.OpenParameter openParam = new DialogParameter.OpenParameter(string.Empty, //!< 使用しない
																					string.Empty, //!< 使用しない
																					null,
																					customParam,
																					TextAnchor.MiddleCenter);

		MenuDialogManager.OnDialogClose callback = delegate(object arg)
		{
			m_IsButtonProcessing = false;
			return;
		};

		// ダイアログを開く
		App.SingletonMonoBehaviour<MenuDialogManager>.Instance.OpenDialog( MenuDialogId.GachaFull, callback, openParam );

		// CloseMenu does nothing when the menu is closed or still animating open.
		CloseMenu();
	}

	//	---------------------------------------------------
	// ガチャボタン下ボタン押下
	//  ---------------------------------------------------
	public void OnGachaLinkButton()
	{
		if( GameSceneController.Instance != null ) {
			if( GameSceneController.Instance.isTouch ) {
				return;
			}
			GameSceneController.Instance.SetNowTouch();
		}
	
		if( m_IsButtonProcessing ) {
			return;
		}
		// チュートリアルは操作不可
		if(TutorialManager.Instance != null && TutorialManager.Instance.IsNowEnableTutorial()) {
			return;
		}

		m_IsButtonProcessing = true;

		// Opens the same gacha dialog as OnGachaButton, without the tutorial tap report.
		GachaFullWindow.OpenParameter customParam = new GachaFullWindow.OpenParameter();
		DialogParameter.OpenParameter openParam = new DialogParameter.OpenParameter(string.Empty, //!< 使用しない
																					string.Empty, //!< 使用しない
																					null,
																					customParam,
																					TextAnchor.MiddleCenter);

		MenuDialogManager.OnDialogClose callback = delegate(object arg)
		{
			m_IsButtonProcessing = false;
			return;
		};

		// ダイアログを開く
		App.SingletonMonoBehaviour<MenuDialogManager>.Instance.OpenDialog( MenuDialogId.GachaFull, callback, openParam );

		CloseMenu();
	}

	//	---------------------------------------------------
	// ショップボタン押下
	//  ---------------------------------------------------
	public void OnShopButton()
	{
		if( GameSceneController.Instance != null ) {
			if( GameSceneController.Instance.isTouch ) {
				return;
			}
			GameSceneController.Instance.SetNowTouch();
		}

		if( m_IsButtonProcessing ) {
			return;
		}

		m_IsButtonProcessing = true;
		
		// フルスクリーン画像フェードアウト
		if(App.SingletonMonoBehaviour<GameMenuController>.Instance != null) {
			App.SingletonMonoBehaviour<GameMenuController>.Instance.FullScreenImageSetFade(true, 0.5f);
		}


			// Opens the shop top with ForceMove set and the Osusume tab selected, the same
			// parameters OnShopLinkButton uses.
			ShopTopWindow.OpenParameter customParam = new ShopTopWindow.OpenParameter();
			customParam.ForceMove = true;
			customParam.SelectShop = ShopTopWindow.ShopSelect.Osusume;
			DialogParameter.OpenParameter openParam = new DialogParameter.OpenParameter(string.Empty, //!< 使用しない
																						string.Empty, //!< 使用しない
																						null,
																						customParam,
																						TextAnchor.MiddleCenter);

			MenuDialogManager.OnDialogClose callback = delegate(object arg)
			{
				m_IsButtonProcessing = false;
				return;
			};

			// ダイアログを開く
			App.SingletonMonoBehaviour<MenuDialogManager>.Instance.OpenDialog( MenuDialogId.ShopTop, callback, openParam );

			CloseMenu();


		// お知らせリストからショップを押して新着フラグを無くす
		App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_NotificationFlag[(int)MenuDefs.GlobalMenuType.Shop] = 0;

		// お知らせ通知マーク更新
		if(App.SingletonMonoBehaviour<GameMenuController>.Instance != null) {
			// Runs after the shop notification flag above is zeroed; that flag array is indexed by
			// the raw GlobalMenuType value, while m_ButtonNortice uses the value minus one.
			App.SingletonMonoBehaviour<GameMenuController>.Instance.SetGlobalMenuNoticeMarkUpdate();
		}
	}

	//	---------------------------------------------------
	// ショップ下ボタン押下
	//  ---------------------------------------------------
	public void OnShopLinkButton()
	{
		if( GameSceneController.Instance != null ) {
			if( GameSceneController.Instance.isTouch ) {
				return;
			}
			GameSceneController.Instance.SetNowTouch();
		}

		if( m_IsButtonProcessing ) {
			return;
		}
		// チュートリアルの時は操作不可
		if(TutorialManager.Instance != null && TutorialManager.Instance.IsNowEnableTutorial()) {
			return;
		}

		m_IsButtonProcessing = true;

		// フルスクリーン画像フェードアウト
		if(App.SingletonMonoBehaviour<GameMenuController>.Instance != null) {
			App.SingletonMonoBehaviour<GameMenuController>.Instance.FullScreenImageSetFade(true, 0.5f);
		}


		// Same dialog, flag clearing and mark refresh as OnShopButton, but rejected while a
		// tutorial runs.
		ShopTopWindow.OpenParameter customParam = new ShopTopWindow.OpenParameter();
		customParam.ForceMove = true;
		customParam.SelectShop = ShopTopWindow.ShopSelect.Osusume;
		DialogParameter.OpenParameter openParam = new DialogParameter.OpenParameter(string.Empty, //!< 使用しない
																					string.Empty, //!< 使用しない
																					null,
																					customParam,
																					TextAnchor.MiddleCenter);

		MenuDialogManager.OnDialogClose callback = delegate(object arg)
		{
			m_IsButtonProcessing = false;
			return;
		};

		// ダイアログを開く
		App.SingletonMonoBehaviour<MenuDialogManager>.Instance.OpenDialog( MenuDialogId.ShopTop, callback, openParam );

		CloseMenu();


		// お知らせリストからショップを押して新着フラグを無くす
		App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_NotificationFlag[(int)MenuDefs.GlobalMenuType.Shop] = 0;

		// お知らせ通知マーク更新
		if(App.SingletonMonoBehaviour<GameMenuController>.Instance != null) {
			App.SingletonMonoBehaviour<GameMenuController>.Instance.SetGlobalMenuNoticeMarkUpdate();
		}

	}


	//	---------------------------------------------------
	// ミッション画面表示
	//  ---------------------------------------------------
	public void OnMissionListButton()
	{
		if( GameSceneController.Instance != null ) {
			if( GameSceneController.Instance.isTouch ) {
				return;
			}
			GameSceneController.Instance.SetNowTouch();
		}

		if( m_IsButtonProcessing ) 
		{
			return;
		}

		// The lock is raised before the mission-update check and lowered again if that check
		// rejects the tap, and the touch is claimed either way.
		m_IsButtonProcessing = true;

		// ミッションチェック中は開かない
		if (MissionManager.Instance != null && MissionManager.Instance.IsMissionUpdating())
		{
			m_IsButtonProcessing = false;
			return;
		}

		//! システムダイアログが出ていたら削除
		App.SingletonMonoBehaviour<MenuDialogManager>.Instance.CloseDialog(MenuDialogId.SystemDialogLast);

		// チュートリアルのタイミングに沿ってタップがあったら止める
		TutorialManager.CheckTapAndStopTutorial( TutorialDefs.TapTiming.TapMissionWindow );

		MissionScrollWindow.OpenParameter customParam = new MissionScrollWindow.OpenParameter();
		// Outside WORLD_1 the dialog opens on the event category with IsNeedMove set; in WORLD_1
		// the parameter keeps its defaults.
		if (App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_PlayWorld != (int)NetworkDefine.WORLD_TYPE.WORLD_1)
		{
			customParam.OpenCategory = MissionDefs.Category.Event;	// 他惑星ならイベントミッションリストを開く
			customParam.IsNeedMove = true;
		}
		DialogParameter.OpenParameter openParam = new DialogParameter.OpenParameter(string.Empty, //!< 使用しない
																					string.Empty, //!< 使用しない
																					null,
																					customParam,
																					TextAnchor.MiddleCenter);

		// The global menu is left open by this handler; the callback only releases the lock.
		MenuDialogManager.OnDialogClose callback = delegate(object arg)
		{
			m_IsButtonProcessing = false;
			return;
		};

		// ダイアログを開く
		App.SingletonMonoBehaviour<MenuDialogManager>.Instance.OpenDialog( MenuDialogId.Mission, callback, openParam, true );
	}

	//	---------------------------------------------------
	// お知らせ表示
	//  ---------------------------------------------------
	public void OnNewsButton()
	{
		if( GameSceneController.Instance != null ) {
			if( GameSceneController.Instance.isTouch ) {
				return;
			}
			GameSceneController.Instance.SetNowTouch();
		}

		if( m_IsButtonProcessing ) 
		{
			return;
		}

		m_IsButtonProcessing = true;

		NewsWindow.OpenParameter customParam = new NewsWindow.OpenParameter();
		DialogParameter.OpenParameter openParam = new DialogParameter.OpenParameter(string.Empty, //!< 使用しない
																					string.Empty, //!< 使用しない
																					null,
																					customParam,
																					TextAnchor.MiddleCenter);

		MenuDialogManager.OnDialogClose callback = delegate(object arg)
		{
			m_IsButtonProcessing = false;
			return;
		};

		// ダイアログを開く
		App.SingletonMonoBehaviour<MenuDialogManager>.Instance.OpenDialog( MenuDialogId.News, callback, openParam );
		
		CloseMenu();
	}

	//	---------------------------------------------------
	// その他表示
	//  ---------------------------------------------------
	public void OnOtherButton()
	{
		if( GameSceneController.Instance != null ) {
			if( GameSceneController.Instance.isTouch ) {
				return;
			}
			GameSceneController.Instance.SetNowTouch();
		}

		if( m_IsButtonProcessing ) {
			return;
		}

		m_IsButtonProcessing = true;
		
		// フルスクリーン画像フェードアウト
		if(App.SingletonMonoBehaviour<GameMenuController>.Instance != null) {
			App.SingletonMonoBehaviour<GameMenuController>.Instance.FullScreenImageSetFade(true, 0.5f);
		}


		OtherTopWindow.OpenParameter customParam = new OtherTopWindow.OpenParameter();
		DialogParameter.OpenParameter openParam = new DialogParameter.OpenParameter(string.Empty, //!< 使用しない
																					string.Empty, //!< 使用しない
																					null,
																					customParam,
																					TextAnchor.MiddleCenter);

		MenuDialogManager.OnDialogClose callback = delegate(object arg)
		{
			m_IsButtonProcessing = false;
			return;
		};

		// ダイアログを開く
		App.SingletonMonoBehaviour<MenuDialogManager>.Instance.OpenDialog( MenuDialogId.OtherTop, callback, openParam );

		CloseMenu();

	}

	//---------------------------------------------------
	// 他惑星のお知らせウィンドウを開く
	//---------------------------------------------------
	IEnumerator OpenMultiDestNoticeWindow()
	{
		// Fetches today's schedule for the profile's m_PlayWorld and passes it to
		// MultiDestNoticeWindow. Handle 0 leaves it an empty array, and a failed request ends the
		// flow with the lock lowered.
		m_IsButtonProcessing = true;

		// 多重惑星スケジュール取得
		NWMultiGoalTodaySchedule.TodaySchedule[] m_TodaySchedule = new NWMultiGoalTodaySchedule.TodaySchedule[0];
		{
			NetworkRequestMultiGoalTodaySchedule reqObj = new NetworkRequestMultiGoalTodaySchedule(App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_PlayWorld);
			int handle = NetworkManager.Instance.Request(reqObj);

			if( 0 != handle )
			{
				while( false == NetworkManager.Instance.RequestIsDone(handle) ) {
					yield return null;
				}

				// データ取得
				NetworkRequestMultiGoalTodaySchedule tgtNetwork =  NetworkManager.Instance.GetRequestObj(handle) as NetworkRequestMultiGoalTodaySchedule;
				if(tgtNetwork != null && tgtNetwork.response.result_code == (int)NetworkDefine.COMMON_RESULT_CODE.OK)	// 呼び出し成功
				{
					m_TodaySchedule = tgtNetwork.response.today_schedule;
					NetworkManager.Instance.Destroy(handle);
				}
				else
				{
					NetworkManager.Instance.Destroy(handle);
					m_IsButtonProcessing = false;
					yield break;
				}
			}
		}

		MultiDestNoticeWindow.OpenParameter customParam = new MultiDestNoticeWindow.OpenParameter();
		//取得データ	
		Debug.Log("MultiDestNotice Data Length : " + m_TodaySchedule.Length);
		customParam.TodaySchedule = m_TodaySchedule;
		DialogParameter.OpenParameter openParam = new DialogParameter.OpenParameter(string.Empty, //!< 使用しない
																					string.Empty, //!< 使用しない
																					null,
																					customParam,
																					TextAnchor.MiddleCenter);

		MenuDialogManager.OnDialogClose callback = delegate(object arg)
		{
			m_IsButtonProcessing = false;
			return;
		};

		// ダイアログを開く
		App.SingletonMonoBehaviour<MenuDialogManager>.Instance.OpenDialog( MenuDialogId.MultiDestNotice, callback, openParam, true );

		yield break;
	}

	//	---------------------------------------------------
	// キャプチャフェーズへ
	//  ---------------------------------------------------
	IEnumerator ChangeCapturePhase()
	{
		m_IsButtonProcessing = true;

		// Closes the menu and waits for PlayClose to clear m_IsOpen before switching the header,
		// footer and dice to the capture layout.
		CloseMenu();
		yield return null;

		// While the menu is still playing its open animation, m_IsOpen is false and CloseMenu did
		// nothing, so this loop exits without waiting.
		while(m_IsOpen)
		{
			yield return null;
		}

		HeaderController header = App.SingletonMonoBehaviour<MenuManager>.Instance.GetHeader<HeaderController>();
		if(header != null)
		{
			header.gameObject.SetActive(false);
		}

		FooterController footer = App.SingletonMonoBehaviour<MenuManager>.Instance.GetFooter<FooterController>();
		if(footer != null)
		{
			footer.GamePhaseCtrl.DispCapturePhaseParts();
		}

		// サイコロを非表示に
		App.SingletonMonoBehaviour<BoardItemManager>.Instance.HideDice();

		// Released here rather than by a dialog callback, because this flow opens no dialog.
		m_IsButtonProcessing = false;
	}

	//	---------------------------------------------------
	// プレゼントBOXボタン押下
	//  ---------------------------------------------------
	public void OnPresentBoxButton()
	{
		if( GameSceneController.Instance != null ) {
			if( GameSceneController.Instance.isTouch ) {
				return;
			}
			GameSceneController.Instance.SetNowTouch();
		}

		if( m_IsButtonProcessing ) {
			return;
		}

		StartCoroutine( OpenPresentBoxWindow() );

		CloseMenu();
	}

	//	---------------------------------------------------
	// フレンドボタン押下
	//  ---------------------------------------------------
	public void OnFriendButton()
	{
		if( GameSceneController.Instance != null ) {
			if( GameSceneController.Instance.isTouch ) {
				return;
			}
			GameSceneController.Instance.SetNowTouch();
		}

		if( m_IsButtonProcessing ) {
			return;
		}

		// If the request fails, the coroutine lowers the lock itself, but by then the menu has
		// already been closed here.
		StartCoroutine( OpenFriendWindow() );

		CloseMenu();
	}

	//	---------------------------------------------------
	// キャプチャボタン押下
	//  ---------------------------------------------------
	public void OnCaptureButton()
	{
		if( GameSceneController.Instance != null ) {
			if( GameSceneController.Instance.isTouch ) {
				return;
			}
			GameSceneController.Instance.SetNowTouch();
		}

		if( m_IsButtonProcessing ) {
			return;
		}

		// ChangeCapturePhase closes the menu itself and waits for the close animation.
		StartCoroutine( ChangeCapturePhase() );
	}

	// ====================== イベントハンドラ(ここまで) ======================

	void Update()
	{
		if( m_IsDispLinkCountDown )
		{
			// Counts down in seconds: starting at 2.0 at 60 frames per second, about 120 frames
			// pass before the else branch runs, on the first frame the timer is at or below zero.
			if(m_DispLinkTimer >0.0f)
			{
				m_DispLinkTimer -= Time.deltaTime;
			}
			else
			{
				// タイマー動かしてたら開く
				m_IsDispLinkCountDown = false;
				// Same showing steps as SetVisibleLinks(true); GameMenuController's rotation
				// banner opens in the same frame.
				if( m_GachaLinkObject != null ) {
					m_GachaLinkObject.SetActive(true);
					if(m_GachaLinkAnimator != null) {
						m_GachaLinkAnimator.Play("Open");
					}
				}

				if( m_ShopLinkObject != null ) {
					m_ShopLinkObject.SetActive(true);
					if(m_ShopLinkAnimator != null) {
						m_ShopLinkAnimator.Play("Open");
					}
				}

				// 遅延して開く
				App.SingletonMonoBehaviour<GameMenuController>.Instance.OpenRotationBanner();
			}
		}
	}

	// ====================== ローカル関数 ======================

	//---------------------------------------------------
	/// メニュー再生処理
	/// 起動時の位置からスライドして出す。
	/// 
	//---------------------------------------------------
	IEnumerator PlayOpen()
	{
		// メニューを開くのタイミングで行うと、一瞬「開催期間外」と出てしまうのでメニューを開く前に行う
		if (m_ButtonRoot != null)
		{
			// GetComponentsInChildren is called without includeInactive, so only setters on active
			// objects under m_ButtonRoot are refreshed here.
			UITextSetter[] textSetterList = m_ButtonRoot.GetComponentsInChildren<UITextSetter>();	// 非アクティブ状態だと検出できないので、回避のために直で操作
			for (int i = 0; i < textSetterList.Length; i++)
			{
				textSetterList[i].SetText();
			}
		}
		

		// 装飾パーツメニューが開いていたら閉じる
		App.SingletonMonoBehaviour<GameMenuController>.Instance.CloseDecoPartsList();


		// 文言設定
		{
			// A second pass over m_AnimRoot; setters lying under both roots get SetText twice.
			UITextSetter[] textList = m_AnimRoot.GetComponentsInChildren<UITextSetter>();
			foreach(var util in textList) {
				util.SetText();
			}
		}


		// 演出再生
		m_AnimRoot.Play("MenuGlobal_Open");

		// チュートリアルのタイミングに沿ってタップかタイムアウトがあったら止める
		TutorialManager.CheckTapAndStopTutorial( TutorialDefs.TapTiming.TapGlobalMenu );

		// アニメーション再生開始
		m_IsPlaying = true;

		// アニメーションの終了を待つ
		while(m_AnimRoot.isPlaying) {
			yield return null;
		}

		// 演出が終了したら開いたフラグを立てる
		m_IsOpen = true;
		// Both flags change in the same frame once isPlaying turns false.
		m_IsPlaying = false;
	}

	//---------------------------------------------------
	/// メニュー閉じ処理
	/// 閉じる演出を再生する。
	/// 
	//---------------------------------------------------
	IEnumerator PlayClose()
	{
		// 演出再生
		m_AnimRoot.Play("MenuGlobal_Close");

		// Raised in the same frame as Play, before the first yield, so no toggle can start between
		// them.
		m_IsPlaying = true;

		// アニメーションの終了を待つ
		while(m_AnimRoot.isPlaying) {
			yield return null;
		}

		// 演出が終了したら開いたフラグを下げる
		m_IsOpen = false;
		m_IsPlaying = false;
	}

	// ====================== ローカル関数(ここまで) ======================

	/// <summary>
	/// プレートのインタラクティブをON/OFFにする。
	/// </summary>
	/// <param name="canInput">If set to <c>true</c> can input.</param>
	public void SetInteractable( bool canInput )
	{
		// Only the open, mission, gacha-link and shop-link buttons are toggled; the photo and map
		// buttons keep their own state.
		if(m_OpenButton != null)
		{
			m_OpenButton.interactable = canInput;
		}

		if(m_MissionButton != null)
		{
			m_MissionButton.interactable = canInput;
		}

		if(m_GachaLinkButton != null)
		{
			m_GachaLinkButton.interactable = canInput;
		}

		if(m_ShopLinkButton != null)
		{
			m_ShopLinkButton.interactable = canInput;
		}
	}

	/// <summary>
	/// メニューを開く
	/// チュートリアルによるメニュー制御
	/// </summary>
	public void OpenMenu()
	{
		// 動いてるならリターン
		if (m_IsButtonProcessing)
		{
			// Opening is refused while the lock is held or the menu is fully open; unlike
			// OnOpenButton, this skips the touch gate and does not read m_IsPlaying.
			return;
		}
		// 開いてれば何もしない
		if( m_IsOpen ) {
			return;
		}
		// 開く
		StartCoroutine(PlayOpen());
	}

	/// <summary>
	/// メニューを閉じる
	/// チュートリアルによるメニュー制御
	/// </summary>
	public void CloseMenu()
	{
		// 閉じていたら何もしない
		if(!m_IsOpen) {
			// Does nothing unless the open animation has finished, since m_IsOpen is set only
			// then.
			return;
		}
		// 閉じる
		StartCoroutine(PlayClose());
	}

	/// <summary>
	/// リンクボタンの表示切り替え
	/// </summary>
	public void SetVisibleLinks(bool state)
	{
		// チュートリアル中は何もしない
		if(TutorialManager.Instance != null && TutorialManager.Instance.IsNowEnableTutorial()) {
			return;
		}

		// Showing activates each link object before playing Open; hiding only plays Close and
		// leaves the objects active.
		if(state)
		{
			if( m_GachaLinkObject != null ) {
				m_GachaLinkObject.SetActive(true);
				if(m_GachaLinkAnimator != null) {
					m_GachaLinkAnimator.Play("Open");
				}
			}

			if( m_ShopLinkObject != null ) {
				m_ShopLinkObject.SetActive(true);
				if(m_ShopLinkAnimator != null) {
					m_ShopLinkAnimator.Play("Open");
				}
			}
		}
		else
		{
			if( m_GachaLinkObject != null && m_GachaLinkAnimator != null ) {
				m_GachaLinkAnimator.Play("Close");
			}
			if( m_ShopLinkObject != null && m_ShopLinkAnimator != null ) {
				m_ShopLinkAnimator.Play("Close");
			}
			// タイマー停止
			m_DispLinkTimer = 0.0f;
			// Hiding also cancels a pending SetVisibleLinksDelay countdown, so an earlier delayed
			// show cannot reopen the links.
			m_IsDispLinkCountDown = false;
		}
	}

	/// <summary>
	/// リンクボタンの表示切り替え(表示は遅延させる)
	/// </summary>
	public void SetVisibleLinksDelay(bool state)
	{
		// チュートリアル中は何もしない
		if(TutorialManager.Instance != null && TutorialManager.Instance.IsNowEnableTutorial()) {
			return;
		}

		if(state)
		{
			// タイマー開始
			m_DispLinkTimer = 2.0f;
			// Only arms the countdown, and Update performs the showing about two seconds later;
			// calling this again restarts the full two seconds.
			m_IsDispLinkCountDown = true;
		}
		else
		{
			if( m_GachaLinkObject != null && m_GachaLinkAnimator != null ) {
				m_GachaLinkAnimator.Play("Close");
			}
			if( m_ShopLinkObject != null && m_ShopLinkAnimator != null ) {
				m_ShopLinkAnimator.Play("Close");
			}
			// タイマー停止
			m_DispLinkTimer = 0.0f;
			m_IsDispLinkCountDown = false;
		}
	}

	// マップ選択ボタン押下で呼ぶ
	public void OnMapSelectButton()
	{
		if(GameSceneController.Instance != null) {
			if(GameSceneController.Instance.isTouch) {
				return;
			}
			GameSceneController.Instance.SetNowTouch();
		}

		if( m_IsButtonProcessing ) {
			return;
		}

		m_IsButtonProcessing = true;

		// No custom parameter is passed; MapSelectWindow reports its choice through a
		// CloseParameter given to the callback.
		DialogParameter.OpenParameter openParam = new DialogParameter.OpenParameter(string.Empty, //使用しない
																					string.Empty, //使用しない
																					null,
																					null,
																					TextAnchor.MiddleCenter);

		MenuDialogManager.OnDialogClose callback = delegate(object arg)
		{
			// ボタン処理フラグを下げる
			m_IsButtonProcessing = false;

			// 成功時の処理
			MapSelectWindow.CloseParameter customParam = arg as MapSelectWindow.CloseParameter;
			// A result other than Yes, or an argument that is not a
			// MapSelectWindow.CloseParameter, ends the flow with the lock already released.
			if (customParam == null || customParam.Result != DialogParameter.ResultType.Yes)
			{
				// 失敗時の処理
				return;
			}

			// 変更不要（不意に戻ってきた）の場合
			int playWorldID = App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_PlayWorld;
			// Choosing the world already stored in the profile changes nothing.
			if (playWorldID == customParam.WorldID)
			{
				return;
			}

			// 惑星変更処理
			StartCoroutine(ChangeWorld(customParam.WorldID));

			return;
		};

		// ダイアログを開く
		App.SingletonMonoBehaviour<MenuDialogManager>.Instance.OpenDialog(MenuDialogId.MapSelect, callback, openParam, true);
	}

	/// <summary>
	/// Opens the same map-select dialog with the same close handling as OnMapSelectButton, but
	/// without the touch gate or lock check and without raising the lock, although the callback
	/// still lowers it.
	/// </summary>
	public void MapSelectCall()
	{
		DialogParameter.OpenParameter openParam = new DialogParameter.OpenParameter(string.Empty, //使用しない
																					string.Empty, //使用しない
																					null,
																					null,
																					TextAnchor.MiddleCenter);

		MenuDialogManager.OnDialogClose callback = delegate(object arg)
		{
			// ボタン処理フラグを下げる
			m_IsButtonProcessing = false;

			// 成功時の処理
			MapSelectWindow.CloseParameter customParam = arg as MapSelectWindow.CloseParameter;
			if (customParam == null || customParam.Result != DialogParameter.ResultType.Yes)
			{
				// 失敗時の処理
				return;
			}

			// 変更不要（不意に戻ってきた）の場合
			int playWorldID = App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_PlayWorld;
			if (playWorldID == customParam.WorldID)
			{
				return;
			}

			// 惑星変更処理
			StartCoroutine(ChangeWorld(customParam.WorldID));

			return;
		};

		// ダイアログを開く
		App.SingletonMonoBehaviour<MenuDialogManager>.Instance.OpenDialog(MenuDialogId.MapSelect, callback, openParam, true);
	}

	/// <summary>
	/// Raises the lock, closes the menu and waits for it, then sets a black fade colour, counts the
	/// world change for missions, reloads the profile data for worldId, and starts the game scene,
	/// in that order.
	/// </summary>
	private IEnumerator ChangeWorld(int worldId)
	{
		// ボタン処理中フラグを上げる
		m_IsButtonProcessing = true;

		CloseMenu();

		yield return null;

		// As in ChangeCapturePhase, a menu still animating open has m_IsOpen false, so this loop
		// exits at once.
		while(m_IsOpen)
		{
			yield return null;
		}

		// フェードを暗くしておく
		App.SingletonMonoBehaviour<MenuSysManager>.Instance.GetFade().SetFadeColor( UIFade.ColorTypes.Black );

		// カウント加算
		App.SingletonMonoBehaviour<MissionManager>.Instance.AddCount_WorldChange( worldId );

		// 惑星を切り替え
		App.SingletonMonoBehaviour<UserDataManager>.Instance.ReloadWorldData( worldId );

		App.SingletonMonoBehaviour<GameSceneController>.Instance.GoToGameScene();

		// The coroutine never finishes and never lowers m_IsButtonProcessing, so every handler
		// that checks the lock stays blocked while GoToGameScene proceeds.
		while( true )
		{
			yield return null;
		}
	}
}
