/*
 * Full-screen gacha menu: when its open animation ends, it fetches the gacha banner list and then
 * the gacha lineup from the network. It builds one GachaItemData per distinct gacha id, each with
 * a downloading banner, and feeds them to the scroll list. If the window was opened with draw
 * results, the same completion step shows the single or multi result dialog. Buy buttons in the
 * scroll run BuyFlow, which checks free play or balance through modal dialogs, reads the shared
 * m_PlayGacha flag they set, deducts the cost on the client, fills GachaActData and asks the
 * dialog manager for the gacha scene. m_IsLoading blocks the open-animation handler and the close
 * button while the lineup loads.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Dialog subclass driven by the base class hooks Open, SetCustomParam, OnOpenAnimEnd,
/// OnAndroidBackButton and Close.
/// </summary>
public class GachaFullWindow : MenuDialogBase
{
    /// <summary>
    /// Argument given to Open; when ResultDataList is set, those draw results are shown once the
    /// lineup has loaded.
    /// </summary>
    public class OpenParameter
    {
        /// <summary>
        /// One entry selects the single-result dialog; any other non-null length, zero included,
        /// selects the multi-result dialog.
        /// </summary>
        public GachaResultItemData[] ResultDataList;
    }

    [SerializeField]
    private Texture m_BackgroundTexture = null;
    [SerializeField]
    private GameObject m_FullDialogHeaderRoot = null;
    /// <summary>
    /// Instantiated once per Open under m_FullDialogHeaderRoot; if either of the two is unset, no
    /// header is created.
    /// </summary>
    [SerializeField]
    private GameObject m_FullDialogHeaderPrefab = null;
    [SerializeField]
    private GachaItemScroll m_Scroll = null;
    [SerializeField]
    private FenreTec.ImageSelector m_TicketIconSelector = null;
    [SerializeField]
    private Text m_TicketNumText = null;
    [SerializeField]
    private FenreTec.ImageSelector m_FriendPointIconSelector = null;
    [SerializeField]
    private Text m_FriendPointNumText = null;

    /// <summary>
    /// Lineup entries, one per distinct gacha id; created on the first load and kept across
    /// reloads, so ids already present are skipped rather than added twice.
    /// </summary>
    private List<GachaItemData> m_GachaDataList = null;

    /// <summary>
    /// Set from Open's argument in SetCustomParam; null when the argument is not an OpenParameter,
    /// which makes SettingGachaResultData return at once.
    /// </summary>
    private OpenParameter m_CustomParam = null;

    /// <summary>
    /// Makes the lineup load and the BGM start in OnOpenAnimEnd run only once per window instance.
    /// </summary>
    private bool m_IsOpenAnimEnd = false;
    /// <summary>
    /// Written by the confirmation dialog callbacks and read by BuyFlow after they finish; reset to
    /// false at the start of every buy attempt so an earlier confirmation cannot carry over.
    /// </summary>
    private bool m_PlayGacha = false;
    /// <summary>
    /// True while LoadGachaLineupData runs; OnOpenAnimEnd and OnCloseButton return early while it
    /// is set.
    /// </summary>
    private bool m_IsLoading = false;

    private FullDialogHeaderController m_FullDialogHeaderController = null;

    [SerializeField]
    private GameObject m_BannerLoadRoot = null;
    [SerializeField]
    private UIRawImageDownload m_BannerRawImage;
    /// <summary>
    /// Every cloned banner, so BannerImagesRelease can release its image and destroy its object.
    /// </summary>
    private List<UIRawImageDownload> m_DownloadBannerImages;

    public override void Open(object arg)
    {
        base.Open(arg);
        // The header is built before the background fade starts; the fade uses m_BackgroundTexture
        // with a top and a bottom tint.
        CreateHeader();

        Color topColor = new Color(1.0f, 250.0f / 255.0f, 214.0f / 255.0f);
        Color underColor = new Color(1.0f, 187.0f / 255.0f, 235.0f / 255.0f);

        App.SingletonMonoBehaviour<GameMenuController>.Instance.FullScreenImageSetFade(true, m_BackgroundTexture, Color.white, topColor, underColor, 0.5f);
    }
    public override object Close()
    {
        base.Close();
        // Releases banners again even after OnCloseButton has done so; a second call finds the
        // list already cleared and loops zero times.
        BannerImagesRelease();
        App.SingletonMonoBehaviour<GameMenuController>.Instance.FullScreenImageSetFade(false, 0.5f);
        // SetNowTouch is only called when a scene controller instance exists.
        if (App.SingletonMonoBehaviour<GameSceneController>.Instance != null)
        {
            App.SingletonMonoBehaviour<GameSceneController>.Instance.SetNowTouch();
        }
        return null;
    }
    public override void OnOpenAnimEnd()
    {
        //何度も呼ばれないように
        if (m_IsOpenAnimEnd)
        {
            // The base handler may fire more than once; only the first call outside loading gets
            // past these checks.
            return;
        }
        // 抽選リストの演出中は動かさない
        if (m_IsLoading)
        {
            return;
        }

        base.OnOpenAnimEnd();

        // Runs at the end of a lineup load: the scroll gets an array copy of the list, then any
        // pending result dialog opens, then the ticket and friend point counts are read from the
        // profile that the lineup response may have updated.
        Action endCallback = () =>
        {
            if (m_Scroll != null)
            {
                m_Scroll.LoadData(m_GachaDataList.ToArray(), BuyButtonClickAction);
            }
            SettingGachaResultData();
            Setup();
        };
        // If the banner request fails, this callback is never invoked, so the scroll stays empty
        // and no results are shown.
        StartCoroutine(LoadGachaLineupData(endCallback));

        // StartCoroutine runs the coroutine up to its first yield, so m_IsLoading is already true
        // here and later calls would also stop at the loading check.
        m_IsOpenAnimEnd = true;

        // ガチャBGM再生
        App.SingletonMonoBehaviour<SoundControl.SoundManager>.Instance.BgmPlay("BGM_menu_03", 0.0f);
    }

    protected override void SetCustomParam(object arg)
    {
        base.SetCustomParam(arg);
        m_CustomParam = arg as OpenParameter;
        // Icons are applied and the count texts cleared here so no stale numbers show before Setup
        // fills them after loading.
        if (m_TicketIconSelector != null)
        {
            m_TicketIconSelector.Apply("Icon_ticket");
        }
        if (m_TicketNumText != null)
        {
            m_TicketNumText.text = string.Empty;
        }
        if (m_FriendPointIconSelector != null)
        {
            m_FriendPointIconSelector.Apply("Icon_friendP");
        }
        if (m_FriendPointNumText != null)
        {
            m_FriendPointNumText.text = string.Empty;
        }
    }
    public override void OnAndroidBackButton()
    {
        base.OnAndroidBackButton();
        OnCloseButton();
    }

    private void CreateHeader()
    {
        if (m_FullDialogHeaderRoot == null || m_FullDialogHeaderPrefab == null)
        {
            return;
        }

        // The prefab's local position and scale are read before SetParent and written back after
        // it, so reparenting does not alter them.
        var headerDialogObject = Instantiate<GameObject>(m_FullDialogHeaderPrefab);
        var pos = headerDialogObject.transform.localPosition;
        var scale = headerDialogObject.transform.localScale;
        headerDialogObject.transform.SetParent(m_FullDialogHeaderRoot.transform);
        headerDialogObject.transform.localPosition = pos;
        headerDialogObject.transform.localScale = scale;

        m_FullDialogHeaderController = headerDialogObject.GetComponent<FullDialogHeaderController>();
        if (m_FullDialogHeaderController != null)
        {
            // The header's close action goes through OnCloseButton, so it is also ignored while
            // loading.
            m_FullDialogHeaderController.Setup(FullDialogHeaderController.SelectType.GACHA, () => OnCloseButton()); 
            //各表示設定        ※ここで表示の上書きが出来る
            m_FullDialogHeaderController.SetVisibleParts(true, true);
        }
    }

    private void Setup()
    {
        // ガチャチケットアイコン
        if (m_TicketIconSelector != null)
        {
            m_TicketIconSelector.Apply("Icon_ticket");
        }
        if (m_TicketNumText != null)
        {
            // Counts are read from the profile at call time, after LoadGachaLineupData may have
            // written the response values into it.
            m_TicketNumText.text = App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_Ticket.ToString();
        }
        // フレンドポイント
        if (m_FriendPointIconSelector != null)
        {
            m_FriendPointIconSelector.Apply("Icon_friendP");
        }
        if (m_FriendPointNumText != null)
        {
            m_FriendPointNumText.text = App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_FriendPoint.ToString();
        }
    }

    // 抽選したらデータを処理
    private void SettingGachaResultData()
    {
        // なんらかのエラー・処理終了
        if (m_CustomParam == null)
        {
            return;
        }
        // リストに入ってる場合はガチャ演出表示
        if ( m_CustomParam != null && m_CustomParam.ResultDataList != null)
        {
            // A one-element list opens the single-result dialog; for example, a length of 10 opens
            // the multi-result dialog with all ten entries. Neither coroutine is awaited, so the
            // jingle starts at once.
            bool isSingle = m_CustomParam.ResultDataList.Length == 1;
            if (isSingle)
            {
                StartCoroutine(OpenSingleResultDialog(m_CustomParam.ResultDataList[0]));
            }
            else
            {
                StartCoroutine(OpenMultiResultDialog(m_CustomParam.ResultDataList));
            }

            // ガチャコールジングル再生
            App.SingletonMonoBehaviour<SoundControl.SoundManager>.Instance.JinglePlay("JNG_05");
        }
    }

    // スクロール内のガチャボタン押下処理
    private void BuyButtonClickAction(MasterData.MasterGachaData.GachaButtonData buttonData, GachaItem.BuyButtonType buttonType)
    {
        // Every click starts its own BuyFlow coroutine on this window.
        StartCoroutine(BuyFlow(buttonData, buttonType));
    }

    // ガチャ抽選の流れ
    private IEnumerator BuyFlow(MasterData.MasterGachaData.GachaButtonData buttonData, GachaItem.BuyButtonType buttonType)
    {
        if (buttonData == null)
        {
            yield break;
        }
        // Cleared before any dialog so only a confirmation from this attempt can let the purchase
        // continue.
        m_PlayGacha = false;
        // IsFree is an integer flag; only the value 1 counts as free, and a free play skips the
        // balance checks and the cost dialog.
        bool isFree = (buttonData.IsFree == 1);
        // 無料の場合は確認ダイアログのみ表示
        if (isFree)
        {
            yield return StartCoroutine(OpenFreeGachaCheckDialog());
        }
        else
        {
            // チケット不足の場合は不足ダイアログ
            if (buttonData.CurrencyType == GachaDefs.CurrencyType.Ticket
                && App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_Ticket < buttonData.Price)
            {
                // Reached when, for example, the profile holds 3 tickets and Price is 5; the flow
                // ends after the notice closes, so nothing is spent. A balance equal to Price
                // passes.
                yield return StartCoroutine(OpenTicketShortageDialog());
                yield break;
            }
            // フレンドポイント
            if (buttonData.CurrencyType == GachaDefs.CurrencyType.FriendPoint
                && App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_FriendPoint < buttonData.Price)
            {
                yield return StartCoroutine(OpenFriendPointShortageDialog());
                yield break;
            }
            // ダイヤ不足の場合は不足ダイアログ
            if (buttonData.CurrencyType == GachaDefs.CurrencyType.Gem
                && App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_Gem < buttonData.Price)
            {
                // The gem notice offers a move to the shop; the buy flow ends here in either case.
                yield return StartCoroutine(OpenGemShortageDialog());
                yield break;
            }
            // 消費確認ダイアログを表示
            yield return StartCoroutine(OpenExpendResourcesCheckDialog(buttonData));
        }


        // Only an Ok close of the free-play or cost dialog sets m_PlayGacha; any other close ends
        // the flow with nothing spent.
        if (!m_PlayGacha)
        {
            yield break;
        }

        // The price is deducted locally before the gacha scene is created.
        ExpendResources(buttonData);
        // GachaActData is created first, then filled with what the gacha scene reads: ids, types,
        // payment currency and a button number.
        GachaActData.Create();
        App.SingletonMonoBehaviour<GachaActData>.Instance.GachaId = buttonData.GachaId;
        App.SingletonMonoBehaviour<GachaActData>.Instance.GachaPlayType = buttonData.PlayType;
        App.SingletonMonoBehaviour<GachaActData>.Instance.GachaType = buttonData.GachaType;
        // BuyButtonType is cast to its integer value and shifted by one; for example, a value of 0
        // is stored as 1.
        App.SingletonMonoBehaviour<GachaActData>.Instance.GachaButtonNum = (int)buttonType + 1;
        App.SingletonMonoBehaviour<GachaActData>.Instance.PaymentType = buttonData.CurrencyType;

        //ガチャシーン作成
        App.SingletonMonoBehaviour<MenuDialogManager>.Instance.CreateGachaScene();
        // After the scene request, the coroutine yields every frame without finishing; a Unity
        // coroutine stops when its GameObject is destroyed or deactivated.
        while (true)
        {
            yield return null;
        }
    }

    /// <summary>
    /// Subtracts Price by adding its negative to the matching profile balance; for example, a price
    /// of 5 with 12 gems leaves 7. Currency types other than these three change nothing.
    /// </summary>
    private void ExpendResources(MasterData.MasterGachaData.GachaButtonData buttonData)
    {
        // 使用後はクライアント側から減らす
        switch (buttonData.CurrencyType)
        {
        case GachaDefs.CurrencyType.Gem:
            {
                App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.AddGem(buttonData.Price * -1);
            }
            break;
        case GachaDefs.CurrencyType.Ticket:
            {
                App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.AddTicket(buttonData.Price * -1);
            }
            break;
        case GachaDefs.CurrencyType.FriendPoint:
            {
                App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.AddFriendPoint(buttonData.Price * -1);
            }
            break;
        }
    }

    // ガチャ情報取得
    private IEnumerator LoadGachaLineupData(Action endCallback = null)
    {
        // Closing is blocked from here until the final frame, or until the early banner-failure
        // exit clears this flag.
        m_IsLoading = true;

        // バナー画像初期化
        BannerImagesRelease();

        // A new list after the release above; the old list was cleared, so its destroyed objects
        // are not touched again.
        m_DownloadBannerImages = new List<UIRawImageDownload>();

        // An existing list is kept, so a reload only adds gachas whose ids are not yet in it.
        if (m_GachaDataList == null)
        {
            m_GachaDataList = new List<GachaItemData>();
        }

        //バナー情報取得
        List<NWBannerGet.BannerInfo> bannerList = new List<NWBannerGet.BannerInfo>();
        int handleNormal = App.SingletonMonoBehaviour<NetworkManager>.Instance.Request(new NetworkRequestBannerGet(5)); //5:ガチャのバナー固定
        // A handle of 0 skips the banner wait; the lineup is then built with no banner matches.
        if (handleNormal != 0)
        {
            while (!App.SingletonMonoBehaviour<NetworkManager>.Instance.RequestIsDone(handleNormal))
            {
                yield return null;
            }
            NetworkRequestBannerGet reqValue = App.SingletonMonoBehaviour<NetworkManager>.Instance.GetRequestObj(handleNormal) as NetworkRequestBannerGet;
            // A result_code of 0 is treated as success.
            if( reqValue != null && reqValue.response.result_code == 0 )
            {
                bannerList.AddRange(reqValue.response.banner);
                App.SingletonMonoBehaviour<NetworkManager>.Instance.Destroy(handleNormal);
            }
            else
            {
                // 必須データなのでエラー
                App.SingletonMonoBehaviour<NetworkManager>.Instance.Destroy(handleNormal);
                // Without banners the load stops here: the lineup request is never sent and
                // endCallback is not called.
                m_IsLoading = false;
                yield break;
            }
        }

        int handle = App.SingletonMonoBehaviour<NetworkManager>.Instance.Request(new NetworkRequestGachaListGet());
        if (handle != 0)
        {
            while (!App.SingletonMonoBehaviour<NetworkManager>.Instance.RequestIsDone(handle))
            {
                yield return null;
            }
            NetworkRequestGachaListGet reqValue = App.SingletonMonoBehaviour<NetworkManager>.Instance.GetRequestObj(handle) as NetworkRequestGachaListGet;
            // Same success test as the banner request.
            if(reqValue != null && reqValue.response.result_code == 0)
            {
                for (int i = 0; i < reqValue.response.gachaList.Length; i++)
                {
                    var gachaData = reqValue.response.gachaList[i];
                    // The response can hold several rows per gacha id, one per button; the first
                    // row for an id builds the entry, and later rows with that id, or ids loaded
                    // earlier, are skipped here.
                    if(m_GachaDataList.Any(item => item.GachaData.Id == gachaData.gacha_id))
                    {
                        continue;
                    }
                    
                    // All rows sharing the id, in response order, become that gacha's buttons; for
                    // example, rows for ids 7, 7 and 9 give gacha 7 two buttons and gacha 9 one.
                    NWGachaListGet.GachaInfo[] dataList = reqValue.response.gachaList.Where(item => item.gacha_id == gachaData.gacha_id).ToArray();
                    //対象のバナー情報を取得
                    NWBannerGet.BannerInfo bannerData = new NWBannerGet.BannerInfo();
                    // The first banner whose target_id matches is used; with no match the
                    // default-constructed BannerInfo stays, and its image_path is appended to the
                    // base image URL as it is.
                    for (int idx = 0; idx < bannerList.Count; idx++)
                    {
                        if (bannerList[idx].target_id == gachaData.gacha_id)
                        {
                            bannerData = bannerList[idx];
                            break;
                        }
                    }
                    //ガチャ一覧のバナー画像ダウンロード
                    var bannerDownload = UnityEngine.Object.Instantiate(m_BannerRawImage, m_BannerLoadRoot.transform);
                    bannerDownload.SetTextureURL(NetWorkURL.GetURLBaseImage() + bannerData.image_path);
                    m_DownloadBannerImages.Add(bannerDownload);
                    //ガチャ一覧のデータ作成時にバナーをセットする 
                    m_GachaDataList.Add(new GachaItemData(dataList, bannerDownload));
                    // ガチャチケット・フレンドポイントの所持数更新
					App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_Ticket = reqValue.response.userInfo.gacha_ticket;
					// The counts come from the response's userInfo and are written once per new
					// entry, so they stay unchanged when the list is empty or every id was already
					// loaded.
					App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_FriendPoint = reqValue.response.userInfo.friend_point;
                }
                App.SingletonMonoBehaviour<NetworkManager>.Instance.Destroy(handle);
            }
            else
            {
                // A failed lineup request still falls through to endCallback, so the scroll
                // reloads with whatever m_GachaDataList already holds.
                Debug.Log("ListGetFail");
                App.SingletonMonoBehaviour<NetworkManager>.Instance.Destroy(handle);
            }
            if(reqValue != null)
            {
	            // The request object is destroyed in addition to its handle, whenever the cast
	            // succeeded.
	            reqValue.Destroy();
            }
        }

        if( endCallback != null )
        {
            endCallback();
        }
        // endCallback runs before these yields, so result dialogs may already be opening while
        // m_IsLoading is still true; the dice are hidden one frame later, and the flag clears a
        // frame after that.
        yield return null;
        // 演出にさまたげられないようにダイスを非表示
        App.SingletonMonoBehaviour<BoardItemManager>.Instance.HideDice();

        yield return null;

        // From here OnCloseButton and OnOpenAnimEnd no longer return early on loading.
        m_IsLoading = false;
    }

    /// <summary>
    /// バナー画像リリース
    /// </summary>
    private void BannerImagesRelease()
    {
        // Each banner's image is released before its GameObject is destroyed; clearing the list
        // afterwards makes later calls loop zero times.
        if (m_DownloadBannerImages != null)
        {
            for (int bannerCount = 0; bannerCount < m_DownloadBannerImages.Count; bannerCount++)
            {
                m_DownloadBannerImages[bannerCount].ReleaseRawImage();
                UnityEngine.Object.Destroy(m_DownloadBannerImages[bannerCount].gameObject);
            }
            m_DownloadBannerImages.Clear();
        }
    }

    private IEnumerator OpenGachaEndedDialog()
    {
        MenuDialogDecide.OpenParameter customParam = new MenuDialogDecide.OpenParameter();
        customParam.ButtonName = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Global, 103);
        customParam.Parent = gameObject;

        string title = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Home, 1103001);
        string message = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Home, 1103002);
        DialogParameter.OpenParameter openParam = new DialogParameter.OpenParameter(
            title,
            message,
            null,
            customParam,
            TextAnchor.UpperCenter
        );


        // Same wait as the other dialog coroutines: a local flag, cleared by the close callback,
        // is polled every frame.
        bool isPlaying = true;
        MenuDialogManager.OnDialogClose endCallback = (arg) =>
        {
            isPlaying = false;
        };
        App.SingletonMonoBehaviour<MenuDialogManager>.Instance.OpenDialog(MenuDialogId.SysDialogStart, endCallback, openParam, true);
        while (isPlaying)
        {
            yield return null;
        }
    }

    private IEnumerator OpenFreeGachaCheckDialog()
    {
        MenuDialogTwoButtons.OpenParameter customParam = new MenuDialogTwoButtons.OpenParameter();
        // Button captions come from Global master text entries.
        customParam.NoButtonName = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Global, 102);
        customParam.YesButtonName = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Global, 101);
        customParam.Parent = gameObject;

        string title = string.Empty;
        string message = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Home, 1104001);
        DialogParameter.OpenParameter openParam = new DialogParameter.OpenParameter(
            title,
            message,
            null,
            customParam,
            TextAnchor.UpperCenter
        );


        bool isPlaying = true;
        MenuDialogManager.OnDialogClose endCallback = (arg) =>
        {
            isPlaying = false;
            // Only an Ok close sets m_PlayGacha; a null argument or one that is not a
            // CloseParameter counts as a cancel.
            DialogParameter.CloseParameter result = arg as DialogParameter.CloseParameter;
            if (result == null || result.Result != DialogParameter.ResultType.Ok)
            {
                return;
            }
            m_PlayGacha = true;
        };
        App.SingletonMonoBehaviour<MenuDialogManager>.Instance.OpenDialog(MenuDialogId.YesNo, endCallback, openParam, true);
        while (isPlaying)
        {
            yield return null;
        }
    }

    private IEnumerator OpenTicketShortageDialog()
    {
        bool isPlaying = true;
        MenuDialogDecide.OpenParameter customParam = new MenuDialogDecide.OpenParameter();
        customParam.ButtonName = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Global, 103);

        string itemName = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Global, 100051);
        string shortageText = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Home, 1105001);
        string title = string.Empty;
        // The shortage text is a format string whose {0} receives the currency name; the ticket
        // and friend point notices share it with different names.
        string message = string.Format(shortageText, itemName);

        DialogParameter.OpenParameter openParam = new DialogParameter.OpenParameter(
            title,
            message,
            null,
            customParam,
            TextAnchor.UpperCenter
        );


        MenuDialogManager.OnDialogClose endCallback = (arg) =>
        {
            isPlaying = false;
        };
        App.SingletonMonoBehaviour<MenuDialogManager>.Instance.OpenDialog(MenuDialogId.SysDialogStart, endCallback, openParam, true);
        while (isPlaying)
        {
            yield return null;
        }
    }

    /// <summary>
    /// 友好ポイント不足時に表示するダイアログ
    /// </summary>
    /// <returns></returns>
    private IEnumerator OpenFriendPointShortageDialog()
    {
        bool isPlaying = true;
        MenuDialogDecide.OpenParameter customParam = new MenuDialogDecide.OpenParameter();
        // Same one-button notice as the ticket case, with the friend point name put into the
        // shared text.
        customParam.ButtonName = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Global, 103);

        string itemName = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Global, 100061);
        string shortageText = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Home, 1105001);
        string title = string.Empty;
        string message = string.Format(shortageText, itemName);

        DialogParameter.OpenParameter openParam = new DialogParameter.OpenParameter(
            title,
            message,
            null,
            customParam,
            TextAnchor.UpperCenter
        );


        MenuDialogManager.OnDialogClose endCallback = (arg) =>
        {
            isPlaying = false;
        };
        App.SingletonMonoBehaviour<MenuDialogManager>.Instance.OpenDialog(MenuDialogId.SysDialogStart, endCallback, openParam, true);
        while (isPlaying)
        {
            yield return null;
        }
    }

    private IEnumerator OpenGemShortageDialog()
    {
        bool isPlaying = true;
        // No button names are set on this two-button dialog.
        MenuDialogTwoButtons.OpenParameter customParam = new MenuDialogTwoButtons.OpenParameter();

        string title = string.Empty;
        string message = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Home, 1402001);

        DialogParameter.OpenParameter openParam = new DialogParameter.OpenParameter(
            title,
            message,
            null,
            customParam,
            TextAnchor.UpperCenter
        );


        MenuDialogManager.OnDialogClose endCallback = (arg) =>
        {
            isPlaying = false;
            DialogParameter.CloseParameter result = arg as DialogParameter.CloseParameter;
            // On Ok the dialog manager is asked to close all dialogs, with OpenGemShopDialog
            // passed as the callback.
            if (result == null || result.Result != DialogParameter.ResultType.Ok)
            {
                return;
            }
            // ジェム購入ダイアログへ画面遷移
            App.SingletonMonoBehaviour<MenuDialogManager>.Instance.CloseAllDialog(OpenGemShopDialog);
        };
        App.SingletonMonoBehaviour<MenuDialogManager>.Instance.OpenDialog(MenuDialogId.YesNo, endCallback, openParam, true);
        while (isPlaying)
        {
            yield return null;
        }
    }

    private void OpenGemShopDialog()
    {
        if (App.SingletonMonoBehaviour<GameMenuController>.Instance != null)
        {
            // The fade is only touched when a menu controller instance exists.
            App.SingletonMonoBehaviour<GameMenuController>.Instance.FullScreenImageSetFade(true, 0.5f);
        }
        ShopTopWindow.OpenParameter openParam = new ShopTopWindow.OpenParameter();
        // The shop is opened forced onto its diamond section, without a close callback.
        openParam.ForceMove = true;
        openParam.SelectShop = ShopTopWindow.ShopSelect.Diamond;
        DialogParameter.OpenParameter param = new DialogParameter.OpenParameter(
            string.Empty,
            string.Empty,
            null,
            openParam,
            TextAnchor.UpperCenter
        );
        App.SingletonMonoBehaviour<MenuDialogManager>.Instance.OpenDialog(MenuDialogId.ShopTop, null, param, false);
    }

    private IEnumerator OpenExpendResourcesCheckDialog(MasterData.MasterGachaData.GachaButtonData buttonData)
    {
        // Only a single play paid with tickets reports the tutorial tap.
        if(buttonData.PlayType == GachaDefs.PlayType.Single && buttonData.CurrencyType == GachaDefs.CurrencyType.Ticket)
        {
            // チュートリアル条件
            TutorialManager.CheckTapAndStopTutorial(TutorialDefs.TapTiming.TapGachaPlayTicket1);
        }

        GachaExpendWindow.OpenParameter customParam = new GachaExpendWindow.OpenParameter();
        customParam.GachaButtonData = buttonData;
        DialogParameter.OpenParameter openParam = new DialogParameter.OpenParameter(
            string.Empty,
            string.Empty,
            null,
            customParam,
            TextAnchor.UpperCenter
        );
        bool isPlaying = true;
        MenuDialogManager.OnDialogClose endCallback = (arg) =>
        {
            isPlaying = false;
            // On Ok the confirming tutorial tap is reported before m_PlayGacha is set for BuyFlow.
            DialogParameter.CloseParameter result = arg as DialogParameter.CloseParameter;
            if (result == null || result.Result != DialogParameter.ResultType.Ok)
            {
                return;
            }
            // チュートリアル終了
            TutorialManager.CheckTapAndStopTutorial(TutorialDefs.TapTiming.TapGachaPlayTicketYes);

            m_PlayGacha = true;
        };
        App.SingletonMonoBehaviour<MenuDialogManager>.Instance.OpenDialog(MenuDialogId.GachaExpend, endCallback, openParam, true);
        while (isPlaying)
        {
            yield return null;
        }
    }

    private IEnumerator OpenSingleResultDialog(GachaResultItemData itemData)
    {
        GachaSingleResultWindow.OpenParameter customParam = new GachaSingleResultWindow.OpenParameter();
        customParam.ItemData = itemData;
        DialogParameter.OpenParameter openParam = new DialogParameter.OpenParameter(
            string.Empty,
            string.Empty,
            null,
            customParam,
            TextAnchor.UpperCenter
        );
        bool isPlaying = true;
        MenuDialogManager.OnDialogClose endCallback = (arg) =>
        {
            isPlaying = false;
        };

        App.SingletonMonoBehaviour<MenuDialogManager>.Instance.OpenDialog(MenuDialogId.GachaResultSingle, endCallback, openParam, true);
        // HideDice runs every frame while the result dialog is open, so the dice stay hidden even
        // if something shows them again; one extra frame is yielded after it closes.
        while (isPlaying)
        {
            // 演出にさまたげられないようにダイスを非表示
            App.SingletonMonoBehaviour<BoardItemManager>.Instance.HideDice();
            yield return null;
        }
        yield return null;
    }

    private IEnumerator OpenMultiResultDialog(GachaResultItemData[] itemDataList)
    {
        GachaMultiResultWindow.OpenParameter customParam = new GachaMultiResultWindow.OpenParameter();
        customParam.ItemDataList = itemDataList;
        DialogParameter.OpenParameter openParam = new DialogParameter.OpenParameter(
            string.Empty,
            string.Empty,
            null,
            customParam,
            TextAnchor.UpperCenter
        );
        bool isPlaying = true;
        MenuDialogManager.OnDialogClose endCallback = (arg) =>
        {
            isPlaying = false;
        };

        App.SingletonMonoBehaviour<MenuDialogManager>.Instance.OpenDialog(MenuDialogId.GachaResultMulti, endCallback, openParam, true);
        // Same per-frame dice hiding and extra frame as the single-result dialog.
        while (isPlaying)
        {
            // 演出にさまたげられないようにダイスを非表示
            App.SingletonMonoBehaviour<BoardItemManager>.Instance.HideDice();
            yield return null;
        }
        yield return null;
    }

    public void OnCloseButton()
    {
        // 抽選リストの演出中は動かさない
        if (m_IsLoading)
        {
            // Ignored while loading; otherwise banners are released before the dialog manager
            // closes this window, then the default BGM is restored if a scene controller exists.
            return;
        }
        // バナー画像開放
        BannerImagesRelease();

        App.SingletonMonoBehaviour<MenuDialogManager>.Instance.CloseDialog(this);

        // マイページBGM復帰
        if (App.SingletonMonoBehaviour<GameSceneController>.Instance != null)
        {
            App.SingletonMonoBehaviour<GameSceneController>.Instance.ChangetoDefaultBGM();
        }
    }

}
