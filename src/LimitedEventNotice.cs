/*
 * Shows the home-screen limited-event notice: a banner, the player's current event rank and a team
 * icon. It also opens the event dialogs when tapped. Initialize either reuses banners saved in the
 * profile or, when an event is open, fetches home banners from the network and saves them there.
 * The button handlers start coroutine flows that fetch the current event info and look up its
 * master rows. Those flows then open a ranking, aggregate, Ekiden or regular event dialog and wait
 * for its close callback. m_IsPlaying is shared by the flows so a new flow cannot start while one
 * is running, and the nested NowRankDisplay renders rank text and team icon from profile data.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using App;
using UnityEngine;
using UnityEngine.UI;

public class LimitedEventNotice : MonoBehaviour
{
	/// <summary>
	/// Drives the open and close animations; Open, OpenDirect and Close return at once when it is
	/// unassigned, and its GameObject is what Root exposes.
	/// </summary>
	[SerializeField]
	Animator m_Animator;

	/// <summary>
	/// Serialized nested display for rank text and team icon; it is refreshed in Initialize and
	/// again whenever an event top dialog closes.
	/// </summary>
	[SerializeField]
	NowRankDisplay m_NowRank;

	// 遊戲終了お知らせの表示中
	bool m_IsPlaying;

	/// <summary>
	/// Set true by Open and OpenDirect and false at the very start of Close, even when no animator
	/// is assigned.
	/// </summary>
	bool m_CanNotice = true;

	//Banner情報一時リスト
	List<NWBannerGet.BannerInfo> m_BannerTopList = new List<NWBannerGet.BannerInfo>();
	/// <summary>
	/// Filled from the EventHome banner response in OpenBannerFlow and appended to the profile's
	/// saved list, so later Initialize calls take the saved-banner path instead of the network.
	/// </summary>
	List<NWBannerGet.BannerInfo> m_BannerHomeList = new List<NWBannerGet.BannerInfo>();
	/// <summary>
	/// This list and m_BannerTopList are cleared and refilled before each event top dialog opens,
	/// then handed to the dialog as arrays.
	/// </summary>
	List<NWBannerGet.BannerInfo> m_BannerTopImageList = new List<NWBannerGet.BannerInfo>();

	#region MenuUI Interface

	/// <summary>
	/// Same object that Open and Close activate, so hiding Root hides the animated notice.
	/// </summary>
	public GameObject Root
	{
		get { return m_Animator.gameObject; }
	}

	/// <summary>
	/// Does nothing without a UserDataManager. The rank display is refreshed first, then the banner
	/// source is chosen: saved banners win over a network fetch. When there are no saved banners
	/// and no open event, this object's active state is left as it was.
	/// </summary>
	public void Initialize()
    {
		if(SingletonMonoBehaviour<UserDataManager>.Instance != null)
		{
			// 現在進行中のイベントの順位状況を表示する
			if (m_NowRank != null)
			{
				m_NowRank.Setup();
			}

            // HOMEバナー保存データが存在する場合
            if (SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_BannerHomeSavedList != null && SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_BannerHomeSavedList.Count > 0)
            {
                // Activated before OpenBanner so the child lookups there run on an active
                // hierarchy.
                gameObject.SetActive(true);

                OpenBanner();
            }
            // 通常表示
            else
            {
                // いまイベント開催中であれば
                if (SingletonMonoBehaviour<UserDataManager>.Instance.Profile.GetIsNowLimitedEventOpen()) 
                {
                    // Unity cannot start a coroutine on an inactive GameObject, so activation must
                    // come before StartCoroutine.
                    gameObject.SetActive(true);

                    StartCoroutine(OpenBannerFlow());
                }
            }
        }
    }
    #endregion

    /// <summary>
    /// 保存済みHOMEバナーを表示する
    /// </summary>
    private void OpenBanner()
    {
        // Works on a copy of the saved list; only the first entry, index 0, is ever displayed.
        List<NWBannerGet.BannerInfo> banner = new List<NWBannerGet.BannerInfo>();
        banner.AddRange(SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_BannerHomeSavedList);
        if (banner != null && banner.Count > 0)
        {
            UIRawImageDownload rawImageDownload = GetComponentInChildren<UIRawImageDownload>();
            if (rawImageDownload != null)
            {
                // The texture URL is the base image URL with the banner's image_path appended as
                // is.
                rawImageDownload.SetTextureURL(NetWorkURL.GetURLBaseImage() + banner[0].image_path);
            }

            // バナー画像の表示調整
            RawImage frame = GetComponentInChildren<RawImage>();
            // The banner is made opaque white only when a TutorialManager exists and no tutorial
            // is running; otherwise the RawImage keeps whatever color it already has.
            if (frame != null && SingletonMonoBehaviour<TutorialManager>.Instance != null && !SingletonMonoBehaviour<TutorialManager>.Instance.IsNowEnableTutorial())
            {
                frame.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
            }
        }
    }

    //バナー取得API待ち
    IEnumerator OpenBannerFlow()
    {
        // Cleared so a repeated run starts from an empty list rather than adding to the previous
        // result.
        m_BannerHomeList.Clear();
        int homeHandle = SingletonMonoBehaviour<NetworkManager>.Instance.Request(new NetworkRequestBannerGet((int)NWBannerGet.BANNER_ID.EventHome));
        // A handle of 0 means no request was issued; the wait is skipped, the list stays empty and
        // nothing is shown or saved.
        if (homeHandle != 0)
        {
            // Polls once per frame until the network manager reports the request finished.
            while (SingletonMonoBehaviour<NetworkManager>.Instance.RequestIsDone(homeHandle) == false)
            {
                yield return null;
            }

            NetworkRequestBannerGet res = SingletonMonoBehaviour<NetworkManager>.Instance.GetRequestObj(homeHandle) as NetworkRequestBannerGet;
            if (res != null && res.response.result_code == NetWorkError.ErrorStatus.SUCCESS)
            {
                // Banners are copied into the list before the handle is destroyed, so they stay
                // available after the request object is released.
                m_BannerHomeList.AddRange(res.response.banner);
                //ネット：バナー停止中はDestroyを先に行う
                SingletonMonoBehaviour<NetworkManager>.Instance.Destroy(homeHandle);
            }
            else
            {
                //ネット：バナー停止中はDestroyを先に行う
                SingletonMonoBehaviour<NetworkManager>.Instance.Destroy(homeHandle);
                // On a failed or mistyped response the flow ends here with nothing saved and no
                // image set.
                yield break;
            }
        }
        // HOMEバナーリスト登録
        if (m_BannerHomeList != null && m_BannerHomeList.Count > 0)
        { 
            // Appends to the profile's saved list, which is what makes the next Initialize call
            // use OpenBanner.
            SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_BannerHomeSavedList.AddRange(m_BannerHomeList);

            UIRawImageDownload rawImageDownload = GetComponentInChildren<UIRawImageDownload>();
            if (rawImageDownload != null)
            {
                // As in OpenBanner, only the first banner's image is loaded.
                rawImageDownload.SetTextureURL(NetWorkURL.GetURLBaseImage() + m_BannerHomeList[0].image_path);
            }

            //バナー画像の表示調整
            RawImage rawImage = GetComponentInChildren<RawImage>();
            // Same tutorial rule as OpenBanner: opaque only when the tutorial is not active.
            if (rawImage != null && SingletonMonoBehaviour<TutorialManager>.Instance != null && !SingletonMonoBehaviour<TutorialManager>.Instance.IsNowEnableTutorial())
            {
                rawImage.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
            }
        }
        
        yield return null;
    }

    /// <summary>
    /// Also reachable from the component's inspector context menu for testing the animation in the
    /// editor.
    /// </summary>
    [ContextMenu("open")]
	public void open()
	{
		StartCoroutine(this.Open());
	}

	/// <summary>
	/// Shows the notice without the open animation; see OpenDirect.
	/// </summary>
	public void openDirect()
	{
		StartCoroutine(OpenDirect());
	}

	[ContextMenu("Close")]
	public void close()
	{
		StartCoroutine(Close());
	}

	/// <summary>
	/// Resets to the Prepare_Close pose, then plays the open animation and waits for each via
	/// MenuUtility.PlayAnimation, leaving the animator in idle.
	/// </summary>
	public IEnumerator Open()
	{
		if (m_Animator == null)
		{
			yield break;
		}

		m_CanNotice = true;
		m_Animator.enabled = true;
		m_Animator.gameObject.SetActive(true);
		// Waits one frame after activation so the animator is running on an active object before
		// any state is played.
		yield return null;

		{
			// The hash is computed from the state name on every call; the name must match a state
			// in the animator controller.
			int hashReadyClose = Animator.StringToHash("Prepare_Close");
			yield return StartCoroutine(MenuUtility.PlayAnimation(m_Animator, hashReadyClose));
		}
		yield return StartCoroutine(MenuUtility.PlayAnimation(m_Animator, MenuDefs.HashOpen));
		m_Animator.Play(MenuDefs.HashIdle);
	}

	/// <summary>
	/// Same setup as Open but jumps straight to the idle state, so the notice appears without
	/// transition.
	/// </summary>
	public IEnumerator OpenDirect()
	{
		if (m_Animator == null)
		{
			yield break;
		}

		m_CanNotice = true;
		m_Animator.enabled = true;
		m_Animator.gameObject.SetActive(true);
		yield return null;


		m_Animator.Play(MenuDefs.HashIdle);
	}

	/// <summary>
	/// Plays the close animation, then the Prepare_Open pose, so the next Open starts from a known
	/// state.
	/// </summary>
	public IEnumerator Close()
	{
		m_CanNotice = false;

		if (m_Animator == null)
		{
			yield break;
		}

		// Activated so the close animation can play even if the object was hidden.
		m_Animator.gameObject.SetActive(true);
		yield return null;

		yield return StartCoroutine(MenuUtility.PlayAnimation(m_Animator, MenuDefs.HashClose));
		{
			int hashReadyOpen = Animator.StringToHash("Prepare_Open");
			yield return StartCoroutine(MenuUtility.PlayAnimation(m_Animator, hashReadyOpen));
		}

		// Disabling the animator freezes the final pose; Open and OpenDirect re-enable it.
		m_Animator.enabled = false;
	}

	/// <summary>
	/// When a UserDataManager exists and no limited event is open, the request is ignored for both
	/// true and false, so the object keeps its current state. Without a UserDataManager the flag is
	/// applied directly.
	/// </summary>
	public void SetActive(bool isActive)
	{
		if(SingletonMonoBehaviour<UserDataManager>.Instance != null)
		{
			if (!SingletonMonoBehaviour<UserDataManager>.Instance.Profile.GetIsNowLimitedEventOpen())
			{
				// アクティベートさせない
				return;
			}
		}

        if (isActive)
        {
            gameObject.SetActive(true);
        }
        else
        {
            gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// ポーズ中も複数回お知らせ表示が出来る条件を満たしているか
    /// </summary>
    /// <returns></returns>
    public bool IsCanDisplayMultiNotice()
	{
        // Returns true on every call.
        return true;
	}

	/// <summary>
	/// イベント画面に遷移開始
	/// </summary>
	public IEnumerator StartOpenEventWindowFlow()
	{
		// Public entry so another object can yield on the full event-window flow until its dialog
		// closes.
		yield return StartCoroutine(OpenEventWindowFlow());
	}

	/// <summary>
	/// イベント画面に遷移
	/// </summary>
	IEnumerator OpenEventWindowFlow()
	{
		// Refuses to start while another flow is running or master data is unavailable; every exit
		// below resets m_IsPlaying.
		if (m_IsPlaying || SingletonMonoBehaviour<MasterDataManager>.Instance == null)
		{
			yield break;
		}
		m_IsPlaying = true;

		// イベント情報を取得する
        NetworkRequestLimitedEventGet.Response resEventInfo = null;
        // The callback stores the fetched info in this local. It is not invoked when the API call
        // fails, so resEventInfo then stays null.
        Action<object> callback = (arg) =>
        {
            resEventInfo = (NetworkRequestLimitedEventGet.Response)arg;
        };
        yield return StartCoroutine(CallEventInfoGetAPI(callback));

        // 現在進行中のイベントなし
        if (resEventInfo == null || resEventInfo.limited_event_id == 0 || resEventInfo.limited_event_detail_id == 0)
		{
			// An event id or detail id of 0 is treated as no event in progress.
			m_IsPlaying = false;
			yield break;
		}

		if (SingletonMonoBehaviour<MenuDialogManager>.Instance != null)
		{
			// 表示されているSystemDialogを全てClose(読込中表示の画面も対象の為ここでCloseしている)
			SingletonMonoBehaviour<MenuDialogManager>.Instance.CloseDialog(MenuDialogId.SystemDialogLast);
        }

		//イベント開催期間の画面を開く
		MasterData.MasterLimitedEventDetailData eventDetailData = SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterLimitedEventDetailData(resEventInfo.limited_event_detail_id);
		// A missing master row for the detail id ends the flow without opening anything.
		if (eventDetailData == null)
		{
			m_IsPlaying = false;
			yield break;
		}
		// A missing master row for limited_event_id ends the flow before the category is read
		// below.
		MasterData.MasterLimitedEventData eventData = SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterLimitedEventData(resEventInfo.limited_event_id);
		if (eventData == null)
		{
			m_IsPlaying = false;
			yield break;
		}

		//イベント情報表示
		//分岐で順位表表示か、イベント通常表示かを決定
		if (eventDetailData.EventStatus == GameDefs.LimitedEventStatus.Close_Reward)
		{
			//順位表表示
			yield return StartCoroutine(OpenRankingWindow(resEventInfo, true, (eventData.EventCategory == GameDefs.LimitedEventCategory.EkidenRanking)));
		}
		else if (eventDetailData.EventStatus == GameDefs.LimitedEventStatus.Close_Aggregate)
		{
			//集計中お知らせ表示
			yield return StartCoroutine(OpenAggregateWindow());
		}
		else if (eventData.EventCategory == GameDefs.LimitedEventCategory.EkidenRanking)
		{
			//箱根イベント画面
			yield return StartCoroutine(OpenEkidenEventTopWindow(resEventInfo));
		}
		else
		{
			//イベント表示
			yield return StartCoroutine(OpenEventTopWindow(resEventInfo));
		}

		// Reached only after the chosen dialog closes, since each branch waits on its coroutine.
		// Status is checked before category. For example, an EkidenRanking event in Close_Reward
		// opens OpenRankingWindow(res, true, true); the same event in any status other than
		// Close_Reward or Close_Aggregate opens the Ekiden top window instead.
		m_IsPlaying = false;
	}

	/// <summary>
	/// イベント順位リンクから遷移(仮実装）
	/// </summary>
	IEnumerator OpenEventRankingWindowFlow()
	{
        // Same guard and lookups as OpenEventWindowFlow, but every path that gets past them opens
        // the ranking window with eventEnd false, whatever the event status.
        if (m_IsPlaying || SingletonMonoBehaviour<MasterDataManager>.Instance == null)
		{
			yield break;
		}
		m_IsPlaying = true;

		// 現在のイベント詳細情報を取得する
		NetworkRequestLimitedEventGet.Response resEventInfo = null;
		Action<object> callback = (arg) =>
		{
			resEventInfo = (NetworkRequestLimitedEventGet.Response)arg;
		};
		yield return StartCoroutine(CallEventInfoGetAPI(callback));

		// 現在進行中のイベントなし
		if (resEventInfo == null || resEventInfo.limited_event_id == 0 || resEventInfo.limited_event_detail_id == 0)
		{
			m_IsPlaying = false;
			yield break;
		}

		if (SingletonMonoBehaviour<MenuDialogManager>.Instance != null)
		{
			// 表示されているSystemDialogを全てClose(読込中表示の画面も対象の為ここでCloseしている)
			SingletonMonoBehaviour<MenuDialogManager>.Instance.CloseDialog(MenuDialogId.SystemDialogLast);
		}

        //イベント開催期間の画面を開く
        MasterData.MasterLimitedEventDetailData eventDetailData = SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterLimitedEventDetailData(resEventInfo.limited_event_detail_id);
        if (eventDetailData == null)
        {
            m_IsPlaying = false;
            yield break;
        }
        MasterData.MasterLimitedEventData eventData = SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterLimitedEventData(resEventInfo.limited_event_id);
        if (eventData == null)
        {
            m_IsPlaying = false;
            yield break;
        }

        //順位表表示
        yield return StartCoroutine(OpenRankingWindow(resEventInfo, false, (eventData.EventCategory == GameDefs.LimitedEventCategory.EkidenRanking)));

        m_IsPlaying = false;
	}

    /// <summary>
    /// 終了したイベントの順位一覧を表示する
    /// </summary>
    /// <param name="resData"></param>
    /// <returns></returns>
    IEnumerator OpenRankingWindow(NetworkRequestLimitedEventGet.Response resData, bool eventEnd, bool showResult)
    {
        // A null response ends the coroutine without opening a dialog.
        if (resData == null)
        {
            yield break;
        }

        // ダイアログ経由
        LimitedEventRankingWindow.OpenParameter customParam = new LimitedEventRankingWindow.OpenParameter();
        customParam.EventId = resData.limited_event_id;
        customParam.UserRank = resData.limited_event_ranking;
        customParam.EventPoint = resData.limited_event_point;
        // IsRankingFinish comes from the caller: true from the event flow's Close_Reward branch,
        // false from the ranking-link flow.
        customParam.IsRankingFinish = eventEnd;
		customParam.IsShowResult = showResult;

        // Title and message are empty; the ranking window takes its content from the custom
        // parameter.
        DialogParameter.OpenParameter openParam = new DialogParameter.OpenParameter(string.Empty, string.Empty, null, customParam);

        // The close callback clears this flag and the loop below waits on it. If the dialog never
        // closes, the coroutine keeps waiting and the calling flow keeps m_IsPlaying true.
        bool isOpen = true;
        MenuDialogManager.OnDialogClose callback = (object arg) =>
        {
            isOpen = false;
        };
        SingletonMonoBehaviour<MenuDialogManager>.Instance.OpenDialog(MenuDialogId.LimitedEventRanking, callback, openParam);
        while (isOpen)
        {
            yield return null;
        }
    }

	/// <summary>
	/// イベント集計中表示
	/// </summary>
	/// <returns></returns>
	IEnumerator OpenAggregateWindow()
	{
		// ダイアログ経由
		MenuDialogDecide.OpenParameter customParam = new MenuDialogDecide.OpenParameter();
		// The button label, title and message are read from master text tables by fixed ids.
		customParam.ButtonName = SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Global, 103);

		string title = SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Home, 1804016);
		string message = SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Home, 1804015);

		DialogParameter.OpenParameter openParam = new DialogParameter.OpenParameter(title, message, null, customParam);

		bool isOpen = true;
		MenuDialogManager.OnDialogClose endCallback = (object arg) =>
		{
			isOpen = false;
		};
		// Waits in the same way as OpenRankingWindow until the dialog's close callback fires.
		SingletonMonoBehaviour<MenuDialogManager>.Instance.OpenDialog(MenuDialogId.SysDialogStart, endCallback, openParam);
		while (isOpen)
		{
			yield return null;
		}
	}

	/// <summary>
	/// イベント表示
	/// </summary>
	/// <param name="resData"></param>
	/// <returns></returns>
	IEnumerator OpenEventTopWindow(NetworkRequestLimitedEventGet.Response resData)
	{
		if (resData == null)
		{
			yield break;
		}

        //バナー情報を取得する
        yield return StartCoroutine(CallTopBannerGetAPI());
        //トップ画像を取得する
        yield return StartCoroutine(CallTopImageGetAPI());

        // ダイアログ経由
        LimitedEventWindow.OpenParameter customParam = new LimitedEventWindow.OpenParameter();
		// Event fields are copied unchanged from the fetched event info into the dialog parameter.
		customParam.LimitedEventId = resData.limited_event_id;
		customParam.LimitedEventDetailId = resData.limited_event_detail_id;
		customParam.LimitedEventSpanId = resData.limited_event_span_id;
		customParam.LimitedEventStatus = resData.limited_event_status;
		customParam.LimitedEventPoint = resData.limited_event_point;
		customParam.LimitedEventRanking = resData.limited_event_ranking;
		customParam.LimitedEventBefore = resData.limited_event_before;
        // ToArray takes a snapshot, so later clears of the banner lists do not change what the
        // open dialog holds.
        customParam.Banners = m_BannerTopList.ToArray();
        customParam.TopBanners = m_BannerTopImageList.ToArray();

        DialogParameter.OpenParameter openParam = new DialogParameter.OpenParameter(string.Empty, string.Empty, null, customParam);

		bool isOpen = true;
		// Besides ending the wait, closing the dialog refreshes the rank display and team icon.
		MenuDialogManager.OnDialogClose callback = (object arg) =>
		{
			isOpen = false;
			//アイコンを現在のイベント情報に変更
			if (m_NowRank != null)
			{
				m_NowRank.Setup();
			}
		};

		// The master lookup runs after both banner requests; a missing row ends the coroutine
		// without a dialog.
		MasterData.MasterLimitedEventData masterData = SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterLimitedEventData(resData.limited_event_id);
		if (masterData == null)
		{
			yield break;
		}

		// Ranking and HappyRanking events use the ranking variant of the top dialog; every other
		// category uses the plain one.
		if (masterData.EventCategory == GameDefs.LimitedEventCategory.Ranking ||
			 masterData.EventCategory == GameDefs.LimitedEventCategory.HappyRanking)
		{
			SingletonMonoBehaviour<MenuDialogManager>.Instance.OpenDialog(MenuDialogId.LimitedEventTopForRanking, callback, openParam);
		}
		else
		{
			SingletonMonoBehaviour<MenuDialogManager>.Instance.OpenDialog(MenuDialogId.LimitedEventTop, callback, openParam);
		}

		while (isOpen)
		{
			yield return null;
		}
	}

    /// <summary>
    /// 箱根イベント画面
    /// </summary>
    /// <param name="resData"></param>
    /// <returns></returns>
    IEnumerator OpenEkidenEventTopWindow(NetworkRequestLimitedEventGet.Response resData)
    {
        if (resData == null)
        {
            yield break;
        }

        // 箱根リスト情報を取得
        int handle = SingletonMonoBehaviour<NetworkManager>.Instance.Request(new NetworkRequestEkidenDetailGet("0"));
        // The response is not read from the request object; the Ekiden data below is read from the
        // profile after the request finishes.
        if (handle != 0)
        {
            while (SingletonMonoBehaviour<NetworkManager>.Instance.RequestIsDone(handle) == false)
            {
                yield return null;
            }
        }
        // When the profile has no Ekiden data, an ekiden_id of 0 or no master row, the coroutine
        // ends without opening a dialog.
        NWEkidenDetailGet.Ekiden resEkidenInfo = SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_Ekiden;
        NWEkidenDetailGet.TeamPoint[] resEkidenTeamPoint = SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_EkidenTeamPoint;

        if (resEkidenInfo != null && resEkidenInfo.ekiden_id != 0)
        {
            //マスターを取得する
            MasterData.MasterEkidenData ekidenDetailData = SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterEkidenData(resEkidenInfo.ekiden_id);

            if (ekidenDetailData != null)
            {
                //バナー情報を取得する
                yield return StartCoroutine(CallTopBannerGetAPI());
                //トップ画像を取得する
                yield return StartCoroutine(CallTopImageGetAPI());

                // ダイアログ経由
                LimitedEventEkidenWindow.OpenParameter customParam = new LimitedEventEkidenWindow.OpenParameter();
                customParam.LimitedEventId = resData.limited_event_id;
                customParam.LimitedEventDetailId = resData.limited_event_detail_id;
                customParam.LimitedEventSpanId = resData.limited_event_span_id;
                customParam.LimitedEventStatus = resData.limited_event_status;
                customParam.LimitedEventPoint = resData.limited_event_point;
                customParam.LimitedEventRanking = resData.limited_event_ranking;
                customParam.LimitedEventBefore = resData.limited_event_before;

                // Ekiden-specific fields come from the profile's Ekiden record and team point
                // array.
                customParam.EkidenId = resEkidenInfo.ekiden_id;
                customParam.EkidenPlayerPoint = resEkidenInfo.ekiden_point;
                customParam.EkidenGroupId = resEkidenInfo.ekiden_group;
                customParam.EkidenTeamCharacterId = resEkidenInfo.teame_character;
                customParam.IsInterval = resEkidenInfo.is_interval;
                customParam.IsTodayCheer = resEkidenInfo.enabled_today_cheer;
                customParam.EkidenTeamPoint = resEkidenTeamPoint;

                customParam.Banners = m_BannerTopList.ToArray();
                customParam.TopBanners = m_BannerTopImageList.ToArray();

                DialogParameter.OpenParameter openParam = new DialogParameter.OpenParameter(string.Empty, string.Empty, null, customParam);

                bool isOpen = true;
                MenuDialogManager.OnDialogClose callback = (object arg) =>
                {
                    isOpen = false;
                    //アイコンを現在のイベント情報に変更
                    if (m_NowRank != null)
                    {
                        m_NowRank.Setup();
                    }
                };

                // Re-enables camera scrolling and the menu or deco-parts UI before the Ekiden
                // dialog opens.
                ProductionBackInteractableTrue();

                SingletonMonoBehaviour<MenuDialogManager>.Instance.OpenDialog(MenuDialogId.LimitedEventEkidenTop, callback, openParam);

                while (isOpen)
                {
                    yield return null;
                }
            }
        }
    }

    /// <summary>
    /// 現在進行中のイベント情報を取得する
    /// </summary>
    /// <param name="callback"></param>
    /// <returns></returns>
    IEnumerator CallEventInfoGetAPI(Action<object> callback)
    {
        // Stays null when the request handle is 0, and the callback then receives null.
        NetworkRequestLimitedEventGet.Response resEventInfo = null;
        // Requests the current event info with an argument of 0.
        int handle = SingletonMonoBehaviour<NetworkManager>.Instance.Request(new NetworkRequestLimitedEventGet(0));
        if (handle != 0)
        {
            while (SingletonMonoBehaviour<NetworkManager>.Instance.RequestIsDone(handle) == false)
            {
                yield return null;
            }

            NetworkRequestLimitedEventGet res = SingletonMonoBehaviour<NetworkManager>.Instance.GetRequestObj(handle) as NetworkRequestLimitedEventGet;

            // 結果のチェック
            if (res != null && res.response.result_code == NetWorkError.ErrorStatus.SUCCESS)
            {
                // DestroyすることでResponseが破棄されるため、コピー処理をしておく
                resEventInfo = res.response.Copy();

                // The copy above is taken before this Destroy, because destroying the handle
                // discards the response.
                SingletonMonoBehaviour<NetworkManager>.Instance.Destroy(handle);
            }
            else
            {
                // On failure m_IsPlaying is cleared and the callback is skipped, so the caller
                // sees a null result and ends its flow.
                m_IsPlaying = false;
                SingletonMonoBehaviour<NetworkManager>.Instance.Destroy(handle);
                yield break;
            }
        }

        // コールバック実行
        if (callback != null)
        {
            callback(resEventInfo);
        }

        yield return null;
    }

    /// <summary>
    /// 箱根イベント情報を取得する
    /// </summary>
    /// <param name="callback"></param>
    /// <returns></returns>
    IEnumerator CallEkibenInfoGetAPI(Action<object> callback)
    {
        // 箱根リスト情報を取得
        NetworkRequestEkidenDetailGet.Response resEkidenInfo = null;
        // Same request, wait and result check as CallEventInfoGetAPI, but for the Ekiden detail
        // request.
        int handle = SingletonMonoBehaviour<NetworkManager>.Instance.Request(new NetworkRequestEkidenDetailGet("0"));

        if (handle != 0)
        {
            while (SingletonMonoBehaviour<NetworkManager>.Instance.RequestIsDone(handle) == false)
            {
                yield return null;
            }

            NetworkRequestEkidenDetailGet res = SingletonMonoBehaviour<NetworkManager>.Instance.GetRequestObj(handle) as NetworkRequestEkidenDetailGet;

            // 結果のチェック
            if (res != null && res.response.result_code == NetWorkError.ErrorStatus.SUCCESS)
            {
                // The response is passed on as is, with no copy taken.
                resEkidenInfo = res.response;

                SingletonMonoBehaviour<NetworkManager>.Instance.Destroy(handle);
            }
            else
            {
                m_IsPlaying = false;
                SingletonMonoBehaviour<NetworkManager>.Instance.Destroy(handle);
                yield break;
            }
        }

        // コールバック実行
        if (callback != null)
        {
            callback(resEkidenInfo);
        }

        yield return null;
    }

    /// <summary>
    /// バナー情報を取得する
    /// </summary>
    /// <returns></returns>
    IEnumerator CallTopBannerGetAPI()
    {
        // Cleared before the request so a failed or skipped request leaves an empty list, and the
        // dialog then receives an empty array.
        m_BannerTopList.Clear();

        int handle = SingletonMonoBehaviour<NetworkManager>.Instance.Request(new NetworkRequestBannerGet((int)NWBannerGet.BANNER_ID.EventTop));

        // A handle of 0 means no request was issued, and the list stays empty.
        if (handle == 0)
        {
            yield break;
        }

        while (SingletonMonoBehaviour<NetworkManager>.Instance.RequestIsDone(handle) == false)
        {
            yield return null;
        }

        NetworkRequestBannerGet res = SingletonMonoBehaviour<NetworkManager>.Instance.GetRequestObj(handle) as NetworkRequestBannerGet;
        if (res != null && res.response.result_code == NetWorkError.ErrorStatus.SUCCESS)
        {
            m_BannerTopList.AddRange(res.response.banner);
        }

        // The handle is destroyed on both success and failure.
        SingletonMonoBehaviour<NetworkManager>.Instance.Destroy(handle);
    }

    /// <summary>
    /// トップ画像取得API
    /// </summary>
    /// <returns></returns>
    IEnumerator CallTopImageGetAPI()
    {
        // Same pattern as CallTopBannerGetAPI, but for the EventTopFull banner id.
        m_BannerTopImageList.Clear();

        int handle = SingletonMonoBehaviour<NetworkManager>.Instance.Request(new NetworkRequestBannerGet((int)NWBannerGet.BANNER_ID.EventTopFull));

        if (handle == 0)
        {
            yield break;
        }

        while (SingletonMonoBehaviour<NetworkManager>.Instance.RequestIsDone(handle) == false)
        {
            yield return null;
        }

        NetworkRequestBannerGet res = SingletonMonoBehaviour<NetworkManager>.Instance.GetRequestObj(handle) as NetworkRequestBannerGet;
        if (res != null && res.response.result_code == NetWorkError.ErrorStatus.SUCCESS)
        {
            m_BannerTopImageList.AddRange(res.response.banner);
        }

        SingletonMonoBehaviour<NetworkManager>.Instance.Destroy(handle);
    }

    #region OnClick
    /// <summary>
    /// The touch lock is taken before the tutorial check, so a tap during the tutorial still marks
    /// the scene as touched but opens nothing.
    /// </summary>
    public void OnLimitedEventNoticeButton()
	{
		// 多重押し防止
		if (SingletonMonoBehaviour<GameSceneController>.Instance != null)
		{
			if (SingletonMonoBehaviour<GameSceneController>.Instance.isTouch)
			{
				return;
			}

			SingletonMonoBehaviour<GameSceneController>.Instance.SetNowTouch();
        }

		// チュートリアル中は押させない
		if (SingletonMonoBehaviour<TutorialManager>.Instance != null && SingletonMonoBehaviour<TutorialManager>.Instance.IsNowEnableTutorial())
		{
			return;
		}

		// 開始
		StartCoroutine(OpenEventWindowFlow());
	}

	/// <summary>
	/// イベントアイコンボタンが押された場合はランキング画面に移動
	/// </summary>
	public void OnLimitedEventIconButton()
	{
		// 多重押し防止
		if (SingletonMonoBehaviour<GameSceneController>.Instance != null)
		{
			// Same double-tap guard as the notice button, then the ranking-link flow.
			if (SingletonMonoBehaviour<GameSceneController>.Instance.isTouch)
			{
				return;
			}

			SingletonMonoBehaviour<GameSceneController>.Instance.SetNowTouch();
		}

		// チュートリアル中は押させない
		if (SingletonMonoBehaviour<TutorialManager>.Instance != null && SingletonMonoBehaviour<TutorialManager>.Instance.IsNowEnableTutorial())
		{
			return;
		}

		// 開始
		StartCoroutine(OpenEventRankingWindowFlow());
	}

	/// <summary>
	/// Has no touch lock, unlike the two button handlers; only the tutorial check gates the event
	/// flow.
	/// </summary>
	public void LimitedEventNoticeView()
	{
		// チュートリアル中は画面を開かせない
		if (SingletonMonoBehaviour<TutorialManager>.Instance != null && SingletonMonoBehaviour<TutorialManager>.Instance.IsNowEnableTutorial())
		{
			return;
		}

		// 演出開始
		StartCoroutine(OpenEventWindowFlow());
	}
	#endregion

	/// <summary>
	/// 順位等の表示更新
	/// </summary>
	public void RankDisplaySetup()
	{
		// Refreshes rank text and team icon directly through the nested display.
		m_NowRank.Setup();
	}

	/// <summary>
	/// 通常・おしあげ反映
	/// トップページがSeq開始後に呼び出す事
	/// </summary>
	public void SetIconState(bool isHappy, bool isEffect)
	{
		// Applies the happy or normal icon, then plays the cheer effect on it on every call.
		m_NowRank.SetIconState(isHappy);
		IconChangeEffect();
	}

	/// <summary>
	/// おしあげアイコン切り替えエフェクト
	/// </summary>
	public void IconChangeEffect()
	{
		// The effect prefab is loaded from the in-game object resources and created as a child of
		// the team icon.
		var obj = SingletonMonoBehaviour<ResourceManager>.Instance.GetResource(ResourceCategory.ObjectInGame, "EF_cheer") as GameObject;
		var effect = SingletonMonoBehaviour<EffectManager>.Instance.Create(obj, m_NowRank.GetIconObject.transform, true);
		// The icon's layer is copied so the effect is drawn by the same camera as the icon.
		effect.layer = m_NowRank.GetIconObject.layer;
		effect.transform.localPosition = Vector3.zero;
		// Placed at the icon's center and scaled up by a factor of 80 in local space.
		effect.transform.localScale = new Vector3(80f, 80f, 80f);
	}


	/// <summary>
	/// Restores camera scrolling, then re-enables the menu in the Sugoroku phase or the deco-parts
	/// menu in any other phase.
	/// </summary>
	private void ProductionBackInteractableTrue()
	{
		if (SingletonMonoBehaviour<GameCameraController>.Instance != null)
		{
			SingletonMonoBehaviour<GameCameraController>.Instance.SetScrollEnable(true);
		}

		// Reads the current phase directly from GameSceneController.Instance.
		if(SingletonMonoBehaviour<GameSceneController>.Instance.currentPhase == GameSceneController.GamePhase.Sugoroku)
		{
			if (SingletonMonoBehaviour<GameMenuController>.Instance != null)
			{
				SingletonMonoBehaviour<GameMenuController>.Instance.SetInteractable(true);
				SingletonMonoBehaviour<GameMenuController>.Instance.OpenMenuAdditionalLinkDelay();
			}
		}
		else
		{
			//シーンデコパーツで開かれているなら、シーンデコパーツメニューを復活
			SingletonMonoBehaviour<GameMenuController>.Instance.SetDecoPartsActive(true);
			SingletonMonoBehaviour<GameMenuController>.Instance.OpenDecoPartsList();
		}

	}

	/// <summary>
	/// Lets other objects check whether an event flow is running before starting their own.
	/// </summary>
	public bool GetIsPlaying()
	{
		return m_IsPlaying;
	}

	// ================================================================
	// private
	// ================================================================
	[Serializable]
	class NowRankDisplay
	{
		[SerializeField]
		GameObject m_Root;

		[SerializeField]
		Text m_RankText;

		[SerializeField]
		MultiImageSelector m_TeamIcon;

		/// <summary>
		/// 開催アイコン領域
		/// </summary>
		public GameObject GetRoot
		{
			get { return m_Root; }
		}

		/// <summary>
		/// The team icon's GameObject, used as the parent and layer source for the cheer effect.
		/// </summary>
		public GameObject GetIconObject
		{
			get
			{
				return m_TeamIcon.gameObject;
			}
		}

		/// <summary>
		/// ユーザーの現在の順位取得表示更新
		/// </summary>
		public void Setup()
		{
			// Ends at once without a root object or a UserDataManager.
			if (m_Root == null || SingletonMonoBehaviour<UserDataManager>.Instance == null)
			{
				return;
			}

			//順位取得
			int eventDetailId = SingletonMonoBehaviour<UserDataManager>.Instance.Profile.GetNowEventDetailID();
            int userRank = SingletonMonoBehaviour<UserDataManager>.Instance.Profile.GetNowEventRank();

			//マスターを取得
			MasterData.MasterLimitedEventDetailData eventData = SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterLimitedEventDetailData(eventDetailId);

			// 進行中の場合のみ表示
			bool isActive = (eventData != null && eventData.EventStatus == GameDefs.LimitedEventStatus.Open && userRank > 0);
			// The rank area is shown only when the detail master row exists, its status is Open
			// and the rank is above 0. For example, rank 0 hides it.
			m_Root.SetActive(isActive);

			if (isActive)
			{
				//順位
				if (m_RankText != null)
				{
					string rankText = SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Home, 1805002);
					// The reduced size is 80% of the text's font size, truncated: 40 gives 32, and
					// 35 gives 28.
					int lowerFontSize = (int)(m_RankText.fontSize * 0.8f);
					// string.Format fills the master text's placeholders with the rank and the
					// reduced font size.
					m_RankText.text = string.Format(rankText, userRank, lowerFontSize);
				}
			}

			//チーム情報
			string iconName = null;
			// The team icon is updated only when the profile enables it and both the Ekiden record
			// and the team point array exist.
			if (SingletonMonoBehaviour<UserDataManager>.Instance.Profile.GetTeamIconActive())
			{
				if (SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_Ekiden != null && SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_EkidenTeamPoint != null)
				{
					int ekibenTeamCharacter = SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_Ekiden.teame_character;
					int myEkibenPoint = 0;
					int otherEkibenPoint = 0;

					// A team character of 0 leaves the icon as it is.
					if (ekibenTeamCharacter != 0)
					{
						// myEkibenPoint takes the player's own team entry, and otherEkibenPoint
						// ends up holding the last non-matching entry. For example, own 120 with
						// others 100 then 150 gives other 150 and a normal icon.
						foreach (var teamPoint in SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_EkidenTeamPoint)
						{
							if (teamPoint.character_id == ekibenTeamCharacter)
							{
								myEkibenPoint = teamPoint.ekiden_point;
							}
							else
							{
								otherEkibenPoint = teamPoint.ekiden_point;
							}
						}

						// A tie counts as happy, since the comparison is >=.
						SetIconState(myEkibenPoint >= otherEkibenPoint);
					}
				}
			}
		}

		public void SetIconState(bool isHappy)
		{
			string iconName = null;
			// Without Ekiden data iconName stays null and the icon is hidden below.
			if (SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_Ekiden != null && SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_EkidenTeamPoint != null)
			{
				int ekibenTeamCharacter = SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_Ekiden.teame_character;
				// The icon name depends on both the team character and the happy flag.
				iconName = LimitedEventEkidenInfoDisplay.EventTeamIconName(ekibenTeamCharacter, isHappy);
			}

			// A found name is applied and the icon is shown; otherwise the icon is hidden.
			if (iconName != null && m_TeamIcon != null)
			{
				m_TeamIcon.Apply(iconName);
				m_TeamIcon.gameObject.SetActive(true);
			}
			else
			{
				m_TeamIcon.gameObject.SetActive(false);
			}
		}

		/// <summary>
		/// Shows or hides the team icon without changing which image it shows.
		/// </summary>
		public void SetIconActive(bool active)
		{
			m_TeamIcon.gameObject.SetActive(active);
		}
	}
}
