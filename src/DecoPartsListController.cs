/*
 * Drives an animated panel that lists the user's deco parts. Initialize and Setup prepare state
 * and category tabs, and Open and Close animate the panel. SetDispData filters the user's items by
 * category, sorts them and hands them to the scroll list through the UpdateDispData coroutine.
 * Tapping an item records it in a shared selection and opens or updates a layout menu, a long
 * press opens a detail dialog, and the sell button runs a coroutine chain of dialogs and a sale
 * request. m_IsPlaying, m_IsPlayingAnimation and m_IsOpenLayoutMenu keep these dialogs and
 * animations from overlapping, and the callbacks of closed dialogs refresh or rebuild the list.
 */
using MasterData;
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;


public class DecoPartsListController : MonoBehaviour
{
    // 確認ダイアログを出す星3のレア度
    private const int CheckRarityMin = 3;    
    // アニメーション
    [SerializeField]
    private Animator m_Animator = null;
    // スクロールリスト
    [SerializeField]
    private DecoPartsScroll m_Scroll = null;
    // 所持数テキスト
    [SerializeField]
    private Text m_HaveNumText = null;
    // 売却ボタン
    [SerializeField]
    private Button m_SellButton = null;
    // 編成デコ非ソート表示ボタン
    [SerializeField]
    private Button m_ChangeToHaveListButton = null;
    // 編成デコソート表示ボタン
    [SerializeField]
    private Button m_ChangeToPutListButton = null;
    // ソートボタン
    [SerializeField]
    private Text m_SortButtonText = null;
    // カテゴリーの親
    [SerializeField]
    private GameObject m_CategoryRoot = null;
    // すべてのカテゴリータブ
    [SerializeField]
    private MenuTab m_AllTabButton = null;
    // 開閉フラグ
    private bool m_IsOpen = false;
    // アニメーションフラグ
    private bool m_IsPlayingAnimation = false;
    // 一覧表示アクティブタブ
    private DecoPartsCategoryTab m_ActiveTab = null;
    // タブ一覧
    private DecoPartsCategoryTab[] m_TabList = null;
    // ソートの種類
    private DecoPartsSortWindow.SortType m_SortType = DecoPartsSortWindow.SortType.AcquisitionDesc;    
    // 売却パラメータ
    private SaleParameter m_SaleParam = null;
    // 選択しているデコのパラメータ
    private DecoPartsSelectData m_SelectItemData;
    // 持っているデコに表示するかどうか
    private bool m_IsHaveListDisplay = true;
    // 編成メニューを開いているかどうか
    private bool m_IsOpenLayoutMenu = false;
    // ビルド中フラグ
    private bool m_IsPlaying = false;    
    // 売却フロー中フラグ
    private bool m_IsSaleFlow = true;    


    // 初期化
    public void Initialize()
    {
        // フラグ関連の初期化        
        m_IsPlayingAnimation = false;
        // Resets every flag and hides all three buttons without playing any animation. It reads
        // m_Animator without a null check, so that reference must be assigned. It also registers
        // UpdateDecoPartsList with GameMenuController so that layout changes made elsewhere
        // refresh this list.
        m_IsPlaying = false;
        m_IsOpen = false;
        if (m_SellButton != null)
        {
            m_SellButton.gameObject.SetActive(false);
        }
        if (m_ChangeToHaveListButton != null)
        {
            m_ChangeToHaveListButton.gameObject.SetActive(false);
        }
        if (m_ChangeToPutListButton != null)
        {
            m_ChangeToPutListButton.gameObject.SetActive(false);
        }
        // Starting in have-list mode means the open animation will show the put-list button, the
        // one that switches to the other mode.
        m_IsHaveListDisplay = true;

        // ポジションリセット
        m_Animator.transform.localPosition = Vector3.zero;   

        // 選択デコのデータを初期生成
        m_SelectItemData = new DecoPartsSelectData();

        // ソートタイプを初期化
        m_SortType = DecoPartsSortWindow.SortType.AcquisitionDesc;
        // The sort type goes back to AcquisitionDesc and the button label is reset from master
        // text at the same time, so the label and the sort stay in step after a re-initialize.
        if (m_SortButtonText != null)
        {
            m_SortButtonText.text = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Home, 901007);
        }

        // デコ編成更新を明示的に指定する
        App.SingletonMonoBehaviour<GameMenuController>.Instance.UpdateDecoPartsList = UpdateDecoPartsList;
    }


    // セットアップ
    public void Setup()
    {
        // Clears m_IsPlaying, re-highlights the All tab and always reloads category All, whatever
        // tab was active before.
        m_IsPlaying = false;
        if(m_AllTabButton != null)
        {
            m_AllTabButton.ClickColorChangeAction();
        }

        // Tabs are collected and bound to TabAction only on the first call, so each tab's Setup
        // runs once. m_CategoryRoot must be assigned by then.
        if (m_TabList == null)
        {
            // カテゴリータブ一覧を取得
            m_TabList = m_CategoryRoot.GetComponentsInChildren<DecoPartsCategoryTab>();            
            foreach (DecoPartsCategoryTab tab in m_TabList)
            {
                tab.Setup(TabAction);
            }
        }

        // 全てを表示する
        if (m_Scroll != null)
        {
            // SetDispData walks m_TabList, so this call relies on the tab list built just above.
            SetDispData(DecopartsDefs.Category.All);
        }
    }


    // オープン
    public IEnumerator Open()
    {
        // Opening a panel that is already open does nothing. Otherwise the global menu is closed
        // first.
        if (m_IsOpen)
        {
            yield break;
        }

        // ビルドメニューを閉じる
        App.SingletonMonoBehaviour<GameMenuController>.Instance.CloseGlobalMenu();

        // チュートリアルの対象タイミングチェック        
        if (TutorialManager.CheckTapAndStopTutorial(TutorialDefs.TapTiming.TapOpenDecoList))
        {
            // When the tutorial check returns true, the coroutine waits one frame and then carries
            // on opening.
            yield return true;
        }

        // m_IsPlayingAnimation stays true for the whole animation, so OnOpenButton ignores taps
        // and SetMoveActive waits. ListModeChangeButtonOnOpenDisp is handed to PlayAnimation to
        // show the mode button.
        m_IsPlayingAnimation = true;
        yield return StartCoroutine(MenuUtility.PlayAnimation(m_Animator, MenuDefs.HashOpen, ListModeChangeButtonOnOpenDisp));
        m_IsPlayingAnimation = false;

        // m_IsOpen flips only after the animation ends. While it plays, repeated taps are held off
        // by the m_IsPlayingAnimation check in OnOpenButton.
        m_IsOpen = true;

        // チュートリアルを認識する再生ならチェック        
        TutorialManager.CheckAndPlayTutorial(TutorialDefs.TimingType.OpenDecoList);        
    }


    // クローズ
    public IEnumerator Close()
    {
        // Closing a panel that is already closed does nothing. Both mode buttons are hidden before
        // the close animation starts, and the sell button is not touched here.
        if (!m_IsOpen)
        {
            yield break;
        }

        // すべて閉じる
        ListModeChangeButtonOnCloseDisp();

        m_IsPlayingAnimation = true;
        yield return StartCoroutine(MenuUtility.PlayAnimation(m_Animator, MenuDefs.HashClose));
        m_IsPlayingAnimation = false;

        m_IsOpen = false;
    }


    // 強制的に表示および非表示にします。
    public void SetActive(bool isActive)
    {
        // Unlike Open and Close, this switches objects at once, with no animation and without
        // changing m_IsOpen. Showing reactivates only the animator object, so the sell and mode
        // buttons stay hidden until a selection or the open animation turns them on.
        if (isActive)
        {
            // 表示する時
            if (m_Animator != null)
            {
                m_Animator.gameObject.SetActive(isActive);
            }
        }
        else
        {
            // 閉じる時
            if (m_Animator != null)
            {
                m_Animator.gameObject.SetActive(isActive);
            }  

            if (m_SellButton != null)
            {
                m_SellButton.gameObject.SetActive(isActive);
            }  

            if (m_ChangeToHaveListButton != null)
            {
                m_ChangeToHaveListButton.gameObject.SetActive(isActive);
            }

            if (m_ChangeToPutListButton != null)
            {
                m_ChangeToPutListButton.gameObject.SetActive(isActive);
            }                  
        }
    }


    // 移動のためのアクティブを設定します。
    public IEnumerator SetMoveActive(bool isActive)
    {        
        // Does the same switching as SetActive, but first waits frame by frame until the
        // m_IsPlayingAnimation flag set by Open or Close clears. This way it does not deactivate
        // the animator during a running animation.
        while (m_IsPlayingAnimation)
        {
            yield return null;
        }

        if (isActive)
        {
            // 表示する時
            if (m_Animator != null)
            {
                m_Animator.gameObject.SetActive(isActive);
            }
        }
        else
        {
            // 閉じる時
            if (m_Animator != null)
            {
                m_Animator.gameObject.SetActive(isActive);
            }

            if (m_SellButton != null)
            {
                m_SellButton.gameObject.SetActive(isActive);
            }

            if (m_ChangeToHaveListButton != null)
            {
                m_ChangeToHaveListButton.gameObject.SetActive(isActive);
            }

            if (m_ChangeToPutListButton != null)
            {
                m_ChangeToPutListButton.gameObject.SetActive(isActive);
            }
        }
    }


    // オープン時の編成モード変更ボタン表示
    private void ListModeChangeButtonOnOpenDisp()
    {
        // 持っているアイテムを表示する時の一覧表示
        if (!m_IsHaveListDisplay)
        {
            // Shows at most one mode button: the one that switches to the mode not currently
            // displayed. For example, with m_IsHaveListDisplay true the put-list button appears.
            if (m_ChangeToHaveListButton != null)
            {
                m_ChangeToHaveListButton.gameObject.SetActive(true);
            }
        }
        // 編成しているアイテムを表示する時の一覧
        else
        {
            if (m_ChangeToPutListButton != null)
            {
                m_ChangeToPutListButton.gameObject.SetActive(true);
            }
        }
    }


    // クローズ時の編成モード変更ボタン表示
    private void ListModeChangeButtonOnCloseDisp()
    {
        // Hides both mode buttons whatever the current mode is.
        if (m_ChangeToHaveListButton != null)
        {
            m_ChangeToHaveListButton.gameObject.SetActive(false);
        }
        if (m_ChangeToPutListButton != null)
        {
            m_ChangeToPutListButton.gameObject.SetActive(false);
        }
    }


    // タブアクション
    private void TabAction(DecoPartsCategoryTab tab)
    {
        // Each category tab calls this with itself. The tab's Category both picks m_ActiveTab and
        // filters the list.
        SetDispData(tab.Category);
    }


    // 集めたデータからUI表示データを生成
    private void SetDispData(DecopartsDefs.Category category)
    {
        // The first tab whose Category matches becomes m_ActiveTab. If none matches, it keeps its
        // old value. Later refreshes re-read m_ActiveTab.Category, so they rely on some tab having
        // matched at least once.
        foreach (DecoPartsCategoryTab tab in m_TabList)
        {
            if (tab.Category == category)
            {
                m_ActiveTab = tab;
                break;
            }
        }

        UserDecopartsData[] list = null;
        // All uses the full list and any other category uses the per-category list. A null result
        // leaves the scroll as it was.
        if (category == DecopartsDefs.Category.All)
        {
            list = App.SingletonMonoBehaviour<UserDataManager>.Instance.Items.GetDecopartsDataAllList();
        }
        else
        {
            list = App.SingletonMonoBehaviour<UserDataManager>.Instance.Items.GetDecopartsDataList(category);
        }

        if (list == null)
        {
            return;
        }

        // 選択されたソートを確認
        Func<UserDecopartsData, UserDecopartsData, int> selectedSort = null;
        // The sort type picks a comparator. A type with no case here leaves selectedSort null, and
        // then the list is not sorted at all, not even by availability.
        switch (m_SortType)
        {
            // The Acquisition orders compare UniqueId, the Rarity orders compare master Rarity and
            // the Level orders compare the owned Level. Each Desc variant swaps x and y.
            case DecoPartsSortWindow.SortType.AcquisitionAsc:   
                selectedSort = delegate(UserDecopartsData x, UserDecopartsData y){
                    return (x.UniqueId.CompareTo(y.UniqueId));
                };
            break;

            case DecoPartsSortWindow.SortType.AcquisitionDesc:
                selectedSort = delegate(UserDecopartsData x, UserDecopartsData y){
                    return (y.UniqueId.CompareTo(x.UniqueId));
                };
            break;

            case DecoPartsSortWindow.SortType.RarityAsc:
                selectedSort = delegate(UserDecopartsData x, UserDecopartsData y){
                    return (x.MasterData.Rarity.CompareTo(y.MasterData.Rarity));
                };
            break;

            case DecoPartsSortWindow.SortType.RarityDesc:
                selectedSort = delegate(UserDecopartsData x, UserDecopartsData y){
                    return (y.MasterData.Rarity.CompareTo(x.MasterData.Rarity));
                };
            break;

            case DecoPartsSortWindow.SortType.LevelAsc:
                selectedSort = delegate(UserDecopartsData x, UserDecopartsData y){
                    return (x.Level.CompareTo(y.Level));
                };
            break;

            case DecoPartsSortWindow.SortType.LevelDesc:
                selectedSort = delegate(UserDecopartsData x, UserDecopartsData y){
                    return (y.Level.CompareTo(x.Level));
                };
            break;
        }

        // 利用可能判定のソートは別扱い
        int nowWorldID = App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_PlayWorld;
        // Availability on the current play world is compared with enableY.CompareTo(enableX),
        // where false is less than true. For example, x enabled and y disabled gives
        // false.CompareTo(true) = -1, so enabled parts sort ahead of disabled ones.
        bool enableX = true;
        bool enableY = true;
        Func<UserDecopartsData, UserDecopartsData, int> enableSort = 
            delegate(UserDecopartsData x, UserDecopartsData y){
                enableX = x.MasterData.EnabledOnWorld(nowWorldID);
                enableY = y.MasterData.EnabledOnWorld(nowWorldID);
                return (enableY.CompareTo(enableX));
        };

        // 並び替え
        int resultEnableSort = 0;
        if(selectedSort != null)
        {
            // Availability decides first and the chosen comparator breaks ties. Array.Sort
            // reorders the given array in place and is not stable, so items equal on both keys may
            // come out in any order.
            Array.Sort(list, delegate(UserDecopartsData x, UserDecopartsData y)
            {   
                // 利用可能を基準にソート
                resultEnableSort = enableSort(x, y);
                if(resultEnableSort != 0)
                {
                    // 利用可能の結果で0以外ならからそっちの順番で
                    return resultEnableSort;
                }

                // 指定したソート条件で判定
                return selectedSort(x, y);
            });
        }

        // The display update runs as a coroutine over several frames, so the scroll shows the new
        // list only after SetDispData has returned.
        StartCoroutine(UpdateDispData(list));
    }


    // UIのデータを更新する
    private IEnumerator UpdateDispData(UserDecopartsData[] dataList)
    {
        // スクロールバーをトップに移動
        m_Scroll.SetScrollbarValue(0.0f);
        // The scrollbar is reset to the top and the items are refreshed before the scroll's
        // position is saved. The two yields let a frame pass before and after Initialize, so
        // LoadData runs two frames after this coroutine starts.
        m_Scroll.UpdateScrollItems();

        // ポジションを保持する
        Vector3 pos = m_Scroll.transform.localPosition;

        yield return null;
        m_Scroll.Initialize();
        yield return null;

        // LoadData receives the click and long-press handlers, GetSelectItemData so the scroll can
        // read the shared selection, and the current list mode flag. The two null arguments pass
        // no handler.
        m_Scroll.LoadData(
            dataList, 
            ClickAction, 
            LongPressAction, 
            null, 
            GetSelectItemData, 
            null,
            m_IsHaveListDisplay
            );

        // ポジションを設定
        m_Scroll.transform.localPosition = pos;
        
        // セクション下の表示更新
        if (m_HaveNumText != null)
        {            
            // The count comes from the full list, so it is the total owned, not the count in the
            // active tab. For example, 12 owned with 3 in this tab shows 12.
            int have = App.SingletonMonoBehaviour<UserDataManager>.Instance.Items.GetDecopartsDataAllList().Length;
            string text = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Home, 901002);

            // 最大所持数は一旦9999で表記する
            m_HaveNumText.text = string.Format(text, have, 9999);
        }
        m_Scroll.UpdateScrollItems();

        yield return null;
    }


    // アイテムのクリックアクション
    private void ClickAction(DecoPartsItem item)
    {
        // Taps are ignored while a detail or unable-build dialog holds m_IsPlaying. An inactive
        // item only opens the unable-build notice and leaves the selection unchanged.
        if (m_IsPlaying)
        {
            return;
        }

        if (!item.ItemData.IsActive)
        {
            OpenUnableBuild();
            return;
        }

        // The selection stores the master ID and level, not the unique ID. The sale and layout
        // code later look up an unused copy with that pair.
        if (m_SelectItemData != null)
        {
            m_SelectItemData.ID = item.ItemData.UserDecoData.MasterId;
            m_SelectItemData.Level = item.ItemData.UserDecoData.Level;
        }

        // 表示更新
        if (m_SellButton != null)
        {
            // Selecting shows the sell button, and the item refresh lets the scroll redraw with
            // the new selection.
            m_SellButton.gameObject.SetActive(true);
        }
        m_Scroll.UpdateScrollItems();

        // 編成デコ情報をアクションを生成
        OpenLayoutMenu(item.ItemData.UserDecoData);
    }


    // 詳細画面へアクション
    private void LongPressAction(int decoId, int level)
    {
        // Long presses are ignored during a tutorial or while another guarded dialog is open.
        // m_IsPlaying stays true until the detail dialog's close callback clears it.
        if (App.SingletonMonoBehaviour<TutorialManager>.Instance.IsNowEnableTutorial())
        {
            return;
        }

        if (m_IsPlaying)
        {
            return;
        }

        m_IsPlaying = true;

        DecoPartsDetailWindow.OpenParameter openParam = new DecoPartsDetailWindow.OpenParameter();
        openParam.Id = decoId;
        openParam.Level = level;
        DialogParameter.OpenParameter dialogParam = new DialogParameter.OpenParameter(
            string.Empty,
            string.Empty,
            null,
            openParam,
            TextAnchor.UpperCenter);

        MenuDialogManager.OnDialogClose CallClose = (arg) =>
            {
                m_IsPlaying = false;
            };

        // 詳細ダイアログを表示
        App.SingletonMonoBehaviour<MenuDialogManager>.Instance.OpenDialog(MenuDialogId.DecoPartsDetial, CallClose, dialogParam, true);
    }
    

    // 選択データ開放
    private void ReleaseSelectData()
    {
        // An ID of -1 marks no selection, and the level is left as it was. The sell button is
        // hidden at the same moment, so it is not offered for a released selection.
        if (m_SelectItemData != null)
        {
            m_SelectItemData.ID = -1;
        }
        if (m_SellButton != null)
        {
            m_SellButton.gameObject.SetActive(false);
        }        
    }


    // 選択データ取得
    private DecoPartsSelectData GetSelectItemData()
    {
        // Returns the same instance every time. The scroll and the layout menu, which both receive
        // this method, therefore read the current selection rather than a snapshot.
        return m_SelectItemData;
    }


    // 売却フロー
    private IEnumerator SaleFlow(int decopartsId, int level)
    {
        // m_IsSaleFlow is reset here because only OpenSellCheckWindow writes it, and only ever to
        // false. Without the reset, one cancelled confirmation would end every later sale of a
        // rarity 3 or higher part. The steps run in order: background, not-for-sale notice,
        // confirmation, sell window with the server price, result dialog, then cleanup.
        m_IsSaleFlow = true;

        // uniqueIDを取得
        UserDecopartsData unuseData = App.SingletonMonoBehaviour<UserDataManager>.Instance.Items.GetUnusedDecoPartsData(decopartsId, level);
        // No unused copy with this ID and level means nothing can be sold. The flow ends before
        // the background is opened, so there is nothing to close.
        if (unuseData == null)
        {
            yield break;
        }

        // 背景を有効化
        App.SingletonMonoBehaviour<GameMenuController>.Instance.OpenBackground(false);

        // 売却不可なら
        if (unuseData.MasterData.NotForSale)
        {
            // A not-for-sale part only gets the notice and never reaches the sale request.
            yield return StartCoroutine(OpenCanNotSellWindow(unuseData));

            // 背景閉じる
            App.SingletonMonoBehaviour<GameMenuController>.Instance.CloseBackground();
            yield break;
        }

        // For example, a rarity 2 part goes straight to the sell window, while a rarity 3 part
        // first needs a Yes in the confirmation. Any other answer ends the flow and closes the
        // background.
        if (unuseData.MasterData.Rarity >= CheckRarityMin)
        {
            // 売却確認
            yield return StartCoroutine(OpenSellCheckWindow(unuseData));

            if (!m_IsSaleFlow)
            {
                // 背景閉じる
                App.SingletonMonoBehaviour<GameMenuController>.Instance.CloseBackground();
                yield break;
            }
        }
        
        // 売却
        yield return StartCoroutine(OpenSellWindow(unuseData));

        // IsSaleFlowEnd closes the background itself when it returns true, so this early exit
        // needs no close of its own. In that case the selection is kept.
        if (IsSaleFlowEnd())
        {
            yield break;
        }

        // 売却した結果を表示
        yield return StartCoroutine(OpenSellResult());

        // 背景閉じる
        App.SingletonMonoBehaviour<GameMenuController>.Instance.CloseBackground();

        // 選択データを開放しておく
        ReleaseSelectData();
    }


    // 売却フローの終了判定
    private bool IsSaleFlowEnd()
    {
        // m_SaleParam is null when the request failed, the price was not positive, or the dialog
        // closed with something other than a SaleParameter. Any of these, or a result other than
        // Yes, ends the flow.
        if (m_SaleParam == null || m_SaleParam.Result != DialogParameter.ResultType.Yes)
        {
            App.SingletonMonoBehaviour<GameMenuController>.Instance.CloseBackground();
            return true;
        }        
        return false;        
    }


    // 売却不可ウィンドウ
    private IEnumerator OpenCanNotSellWindow(UserDecopartsData userDecoData)
    {
        // The notice formats the part's localized name into a master text and waits frame by frame
        // until its close callback clears isOpen. The button result is not read.
        if (userDecoData == null)
        {
            yield break;
        }

        // 開閉判定
        bool isOpen = true;

        // 売却できないことを通知するダイアログを表示        
        MenuDialogDecide.OpenParameter customParam = new MenuDialogDecide.OpenParameter();
        customParam.ButtonName = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Global, 103);
        string title = string.Empty;
        string text = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Home, 906002);
        string name = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.DecoName, userDecoData.MasterData.NameId);
        string message = string.Format(text, name);
        DialogParameter.OpenParameter openParam = new DialogParameter.OpenParameter(
            title,
            message,
            null,
            customParam,
            TextAnchor.UpperCenter);

        MenuDialogManager.OnDialogClose endCallback = delegate(object arg)
            {
                isOpen = false;
            };

        App.SingletonMonoBehaviour<MenuDialogManager>.Instance.OpenDialog(MenuDialogId.SysDialogStart, endCallback, openParam, false);
        while (isOpen)
        {
            yield return null;
        }
    }


    // 売却確認ウィンドウ
    private IEnumerator OpenSellCheckWindow(UserDecopartsData userDecoData)
    {
        // 開閉判定
        bool isOpen = true;

        // 売却確認画面を開く
        string title = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Home, 3001001);
        string message = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Home, 3001003);
        DialogParameter.OpenParameter openParam = new DialogParameter.OpenParameter(
            title,
            message,
            null,
            null,
            TextAnchor.UpperCenter);

        MenuDialogManager.OnDialogClose endCallback = delegate(object arg)
            {
                // Anything but an explicit Yes, including a close argument of another type, sets
                // m_IsSaleFlow false. isOpen is cleared in every case so the wait loop below ends.
                DialogParameter.CloseParameter closeParam = arg as DialogParameter.CloseParameter;
                if (closeParam == null || closeParam.Result != DialogParameter.ResultType.Yes)
                {
                    m_IsSaleFlow = false;
                }
                isOpen = false;
            };

        App.SingletonMonoBehaviour<MenuDialogManager>.Instance.OpenDialog(MenuDialogId.DecoSellCheck, endCallback, openParam, false);
        while (isOpen)
        {
            yield return null;
        }
    }


    // 売却画面を開く
    private IEnumerator OpenSellWindow(UserDecopartsData userDecoData)
    {
        // 開閉判定
        bool isOpen = true;

        // 価格取得        
        int price = 0;

        // 申請リスト用
        var requestList = new System.Collections.Generic.List<int>();
        // m_SaleParam is cleared before any early exit below, so such an exit leaves it null.
        // IsSaleFlowEnd then stops the flow instead of reusing the previous sale's result.
        m_SaleParam = null;

        // ユニークID追加
        requestList.Add(userDecoData.UniqueId);

        // One unique ID is sent to get its sale price. A handle of 0 skips the wait, and the
        // request object lookup below decides the outcome.
        int handle = App.SingletonMonoBehaviour<NetworkManager>.Instance.Request(new NetworkRequestDecoSale(requestList.ToArray(), true));

        // レスポンス待ち
        if (handle != 0)
        {
            while (!App.SingletonMonoBehaviour<NetworkManager>.Instance.RequestIsDone(handle))
            {
                yield return null;
            }
        }

        // きちんと通信結果がはいっているか
        NetworkRequestDecoSale reqObj = App.SingletonMonoBehaviour<NetworkManager>.Instance.GetRequestObj(handle) as NetworkRequestDecoSale;
        if (reqObj == null || reqObj.response.result_code != NetWorkError.ErrorStatus.SUCCESS)
        {
            yield break;
        }

        // ちゃんとあったかチェックしておきます
        if (reqObj.response.sale_deco_list != null && reqObj.response.sale_deco_list.Length > 0)
        {
            // Only the first returned entry is read, matching the single ID sent. An empty or null
            // list leaves the price at 0, which ends the flow.
            price = reqObj.response.sale_deco_list[0].price;
        }

        // 0以下は万が一の時用
        if (price <= 0)
        {
            yield break;
        }

        // 売却画面を開く        
        DecoPartsSellWindow.OpenParameter customParam = new DecoPartsSellWindow.OpenParameter();
        customParam.UniqueId = userDecoData.UniqueId;
        customParam.SalePrice = price;
        customParam.ItemType = GameDefs.RewardItemType.DecoParts;
        DialogParameter.OpenParameter openParam = new DialogParameter.OpenParameter(
            string.Empty,
            string.Empty,
            null,
            customParam,
            TextAnchor.UpperCenter);

        MenuDialogManager.OnDialogClose endCallback = delegate(object arg)
            {
                // A close argument that is not a SaleParameter leaves m_SaleParam null, which
                // IsSaleFlowEnd treats as the end of the flow.
                m_SaleParam = arg as SaleParameter;

                if (m_SaleParam == null)
                {
                    isOpen = false;
                    return;
                }

                // 所持数0なら再設定
                if (m_SaleParam.Result == DialogParameter.ResultType.Yes)
                {
                    // After a confirmed sale, the number of remaining unused copies at this ID and
                    // level decides the refresh. For example, selling the last of 1 leaves 0 and
                    // rebuilds the list for the active tab, while selling one of 3 only redraws
                    // the items.
                    int unusedNum = App.SingletonMonoBehaviour<UserDataManager>.Instance.Items.GetUnusedDecoPartsNum(m_SaleParam.ID, userDecoData.Level);
                    if (unusedNum <= 0)
                    {
                        // 画面の再設定
                        SetDispData(m_ActiveTab.Category);
                    }
                    else
                    {
                        m_Scroll.UpdateScrollItems();
                    }

                    // 売ったら選択は解除する
                    ReleaseSelectData();
                }

                isOpen = false;
                m_Scroll.UpdateScrollItems();
            };

        App.SingletonMonoBehaviour<MenuDialogManager>.Instance.OpenDialog(MenuDialogId.DecoPartsSell, endCallback, openParam, false);
        while (isOpen)
        {
            yield return null;
        }
    }


    // 売却した結果表示
    private IEnumerator OpenSellResult()
    {
        // Shows the price from the sell window's result and waits until that dialog closes.
        if (m_SaleParam == null)
        {
            yield break;
        }

        bool isOpen = true;

        DecoPartsSellResultWindow.OpenParameter customParam = new DecoPartsSellResultWindow.OpenParameter();
        customParam.Price = m_SaleParam.Price;
        DialogParameter.OpenParameter openParam = new DialogParameter.OpenParameter(
            string.Empty,
            string.Empty,
            null,
            customParam,
            TextAnchor.UpperCenter);

        MenuDialogManager.OnDialogClose endCallback = delegate(object arg)
            {
                isOpen = false;
            };

        App.SingletonMonoBehaviour<MenuDialogManager>.Instance.OpenDialog(MenuDialogId.DecoPartsSellResult, endCallback, openParam, false);
        while (isOpen)
        {
            yield return null;
        }

        // まれに複数ウィンドウが開かれているかもしれないので閉じます
        App.SingletonMonoBehaviour<MenuDialogManager>.Instance.CloseDialog(MenuDialogId.SystemDialogLast);
        yield return null;
    }


    // デコ編成メニュー
    private void OpenLayoutMenu(UserDecopartsData userDecoData)
    {
        // The menu works on an unused copy with the same master ID and level as the tapped item.
        // If no unused copy exists, nothing opens.
        UserDecopartsData unusedDecoParts = App.SingletonMonoBehaviour<UserDataManager>.Instance.Items.GetUnusedDecoPartsData(userDecoData.MasterId, userDecoData.Level);        
        if (unusedDecoParts == null)
        {
            return;
        }

        // 開いている場合はデータ更新
        if (m_IsOpenLayoutMenu)
        {
            // While the menu is open, a new tap only pushes the new IDs through
            // GameMenuController's delegate. Nothing happens if that delegate is null.
            if (App.SingletonMonoBehaviour<GameMenuController>.Instance.UpdateLayoutMenuData != null)
            {
                // This passes the unused copy's UniqueId, as the branch that opens the menu does.
                App.SingletonMonoBehaviour<GameMenuController>.Instance.UpdateLayoutMenuData(userDecoData.MasterId, unusedDecoParts.UniqueId);
            }
        }
        else
        {
            // Rolling follows the master EnableInvert, removing is off and continuing is on.
            // GetSelectDecoData gives the menu the same shared selection the list uses.
            LayoutMenuParam dialogParam = new LayoutMenuParam();
            dialogParam.DecoPartsId = userDecoData.MasterId;
            dialogParam.DecoUniqueId = unusedDecoParts.UniqueId;
            dialogParam.CanRoll = userDecoData.MasterData.EnableInvert;
            dialogParam.CanRemove = false;
            dialogParam.CanContinue = true;
            dialogParam.GetSelectDecoData = GetSelectItemData;

            DialogParameter.OpenParameter param = new DialogParameter.OpenParameter(
                    string.Empty,
                    string.Empty,
                    null,
                    dialogParam,
                    TextAnchor.UpperCenter);

            // 閉じた時にデコの所持数を確認
            MenuDialogManager.OnDialogClose CallClose = (arg) =>
                {
                    // On close, the map cursor is turned off and the selection released. The
                    // remaining unused count for the tapped ID and level then decides between a
                    // full rebuild, when 0 are left, and a redraw.
                    App.SingletonMonoBehaviour<FieldMapController>.Instance.DeactivateDecoCursol();

                    ReleaseSelectData();

                    // 所持数がいなくなるなら再設定
                    int unusedNum = App.SingletonMonoBehaviour<UserDataManager>.Instance.Items.GetUnusedDecoPartsNum(userDecoData.MasterId, userDecoData.Level);
                    if (unusedNum <= 0)
                    {
                        // 画面の再設定                    
                        SetDispData(m_ActiveTab.Category);
                    }
                    else
                    {
                        m_Scroll.UpdateScrollItems();
                    }

                    // m_IsOpenLayoutMenu is set before OpenDialog and cleared only here, so every
                    // tap in between goes to the update branch above.
                    m_IsOpenLayoutMenu = false;

                };

            TutorialManager.CheckAndPlayTutorial(TutorialDefs.TimingType.SelectDeco);
            
            m_IsOpenLayoutMenu = true;
            App.SingletonMonoBehaviour<MenuDialogManager>.Instance.OpenDialog(MenuDialogId.SystemDialogLast, CallClose, param, false);
        }
    }


    // デコの編成状態更新
    private void UpdateDecoPartsList(MasterData.MasterDecopartsData decoData, int level, bool isRemove = false, bool isClose = false)
    {
        // Called through GameMenuController once Initialize has registered it. A null deco is
        // ignored, a removal or close releases the selection and rebuilds the list, and any other
        // call only redraws the items.
        if (decoData == null)
        {
            return;
        }

        // 削除時
        if (isRemove || isClose)
        {
            ReleaseSelectData();
            SetDispData(m_ActiveTab.Category);
            return;
        }

        // 配置時はデータ更新
        m_Scroll.UpdateScrollItems();
    }


    // タップした場合はビルド不能ダイアログを開く
    private void OpenUnableBuild()
    {
        // Shares the m_IsPlaying guard with the detail dialog, so this controller opens only one
        // of the two at a time. The flag is cleared when the notice closes.
        if (m_IsPlaying)
        {
            return;
        }

        m_IsPlaying = true;

        // ビルド不能を通知するウィンドウ        
        MenuDialogDecide.OpenParameter customParam = new MenuDialogDecide.OpenParameter();
        customParam.ButtonName = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Global, 103);
        string message = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Home, 907001);
        DialogParameter.OpenParameter openParam = new DialogParameter.OpenParameter(
            string.Empty,
            message,
            null,
            customParam,
            TextAnchor.UpperCenter);

        MenuDialogManager.OnDialogClose endCallback = delegate(object arg)
            {
                m_IsPlaying = false;
            };

        App.SingletonMonoBehaviour<MenuDialogManager>.Instance.OpenDialog(MenuDialogId.SysDialogStart, endCallback, openParam, true);
    }


    // 開閉ボタン
    public void OnOpenButton()
    {
        // Taps are dropped during a tutorial, without an animator, or while an animation runs.
        // Otherwise the button toggles between Open and Close based on m_IsOpen.
        if (App.SingletonMonoBehaviour<TutorialManager>.Instance.IsNowEnableTutorial())
        {
            return;
        }

        if (m_Animator == null || m_IsPlayingAnimation)
        {
            return;
        }

        if (m_IsOpen)
        {
            StartCoroutine(Close());
        }
        else
        {
            StartCoroutine(Open());
        }
    }

    
    // 売却ボタン
    public void OnSellButton()
    {
        // Starts the sale with the selected master ID and level. ReleaseSelectData sets the ID to
        // -1 and hides this button at the same time.
        if (App.SingletonMonoBehaviour<TutorialManager>.Instance.IsNowEnableTutorial())
        {
            return;
        }

        if (m_SelectItemData == null)
        {
            return;
        }

        StartCoroutine(SaleFlow(m_SelectItemData.ID, m_SelectItemData.Level));
    }


    // 編成デコ非ソート表示ボタン
    public void OnChangeToHaveListButton()
    {
        // Swaps which mode button is visible, sets have-list mode and reloads the active tab, so
        // the flag reaches LoadData on the next UpdateDispData.
        if (App.SingletonMonoBehaviour<TutorialManager>.Instance.IsNowEnableTutorial())
        {
            return;
        }

        if (m_ChangeToHaveListButton != null)
        {
            m_ChangeToHaveListButton.gameObject.SetActive(false);
        }
        if (m_ChangeToPutListButton != null)
        {
            m_ChangeToPutListButton.gameObject.SetActive(true);
        }
        m_IsHaveListDisplay = true;

        // 表示の切り替え
        SetDispData(m_ActiveTab.Category);
    }


    // 編成デコソート表示ボタン
    public void OnChangeToPutListButton()
    {
        // Mirrors OnChangeToHaveListButton: put-list mode sets the flag false and shows the button
        // that switches back.
        if (App.SingletonMonoBehaviour<TutorialManager>.Instance.IsNowEnableTutorial())
        {
            return;
        }

        if (m_ChangeToPutListButton != null)
        {
            m_ChangeToPutListButton.gameObject.SetActive(false);
        }
        if (m_ChangeToHaveListButton != null)
        {
            m_ChangeToHaveListButton.gameObject.SetActive(true);
        }
        m_IsHaveListDisplay = false;

        // 表示の切り替え
        SetDispData(m_ActiveTab.Category);
    }


    // ソートボタン
    public void OnSortButton()
    {
        if (App.SingletonMonoBehaviour<TutorialManager>.Instance.IsNowEnableTutorial())
        {
            return;
        }

        // Only a Yes result changes the label, the stored sort type and the list. The result is
        // cast with as and read without a null check, so the sort dialog must close with a
        // DecoSortResultParameter.
        MenuDialogManager.OnDialogClose CallClose = delegate(object result)
            {
                // ソート結果を格納
                DecoPartsSortWindow.DecoSortResultParameter resultData = result as DecoPartsSortWindow.DecoSortResultParameter;

                if (resultData.Result == DialogParameter.ResultType.Yes)
                {
                    // ソート名称を設定               
                    m_SortButtonText.text = resultData.SortName;
                    m_SortType = resultData.SortType;

                    // ソート確定時のみ行う                 
                    SetDispData(m_ActiveTab.Category);
                }
                // キャンセル時はなにもしない
            };


        // ソート変更パネルを開く
        App.SingletonMonoBehaviour<MenuDialogManager>.Instance.OpenDialog(MenuDialogId.DecoPartsSort, CallClose, null, false);
    }


    // 売却結果パラメータ
    public class SaleParameter : DialogParameter.CloseParameter
    {
        // デコID
        public int ID;
        // 売却価格
        public int Price;
    }
}
