/*
 * Shows a paged, weekly ranking dialog with one tab per ranking type. Opening the dialog, a custom
 * parameter, a tab button or the week button all go through TabElementsDisplay, which records the
 * tab type and starts SelectPageDisplay for page 1. The page buttons start SelectPageDisplay
 * directly for the neighbouring page. SelectPageDisplay requests one page from the server, fills
 * the scroll list, the player's own row and the page buttons, then runs a callback that highlights
 * the chosen tab. The shared m_IsPlaying flag is set for the whole load, and tab and week changes
 * return without effect while it is set.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// エンドコンテンツランキング画面.
/// </summary>
public class EndContentsRankingWindow : MenuDialogBase
{
    /// <summary>
    /// 開くためのパラメータ.
    /// </summary>
    public class OpenParameter
    {
        /// <summary>
        /// 開くページ.
        /// </summary>
        public MenuDefs.EndContentsRankingTabType OpenPage;
    }

    /// <summary>
    /// リスト.
    /// </summary>
    [SerializeField]
    private LimitedEventRankingScroll m_Scroll = null;

    /// <summary>
    /// タブ親.
    /// </summary>
    [SerializeField]
    private GameObject m_TabRoot = null;

    /// <summary>
    /// ページのOFFボタン.
    /// </summary>
    [SerializeField]
    private Button m_HigherPageButton = null;

    /// <summary>
    /// ページのNEXTボタン.
    /// </summary>
    [SerializeField]
    private Button m_LowerPageButton = null;

    /// <summary>
    /// 次の順位までの必要距離表示.
    /// </summary>
    [SerializeField]
    private NeedRankToNextReward m_NeedRankDisplay = null;

    /// <summary>
    /// 順位なし時の表示.
    /// </summary>
    [SerializeField]
    private NoRankDisplay m_NoRankDisplay = null;

    /// <summary>
    /// リストフッター時間テキスト.
    /// </summary>
    [SerializeField]
    private Text m_FooterText = null;

    /// <summary>
    /// ユーザー順位情報.
    /// </summary>
    [SerializeField]
    private EndContentsRankingScrollItem m_UserRankingInfo = null;

    /// <summary>
    /// 週切り替えボタン.
    /// </summary>
    [SerializeField]
    private GameObject m_WeekButtonObject = null;

    /// <summary>
    /// 週切り替えボタンテキスト.
    /// </summary>
    [SerializeField]
    private Text m_WeekButtonText = null;

    /// <summary>
    /// タブリスト.
    /// </summary>
    private EndContentsRankingTab[] m_TabList = null;

    /// <summary>
    /// メニュー情報.
    /// </summary>
    private EndContentsRankingWindow.OpenParameter m_CustomParam = null;

    /// <summary>
    /// 現在ページ.
    /// </summary>
    private int m_NowPage = 0;

    /// <summary>
    /// 総ページ数.
    /// </summary>
    private int m_TotalPage = 0;

    /// <summary>
    /// オープンアニメが終わっているかどうか.
    /// </summary>
    private bool m_IsOpen = false;

    /// <summary>
    /// 処理中かどうか.
    /// </summary>
    private bool m_IsPlaying = false;

    /// <summary>
    /// 直近の週かどうか（0：今回、1：前回）.
    /// </summary>
    private int m_IsLastWeek = 0;

    /// <summary>
    /// 押下ペーパーの保持.
    /// </summary>
    private MenuDefs.EndContentsRankingTabType m_TabType;

    /// <summary>
    /// doneタイミングでの初期化.
    /// </summary>
    protected override void Initialize()
    {
        // Both panels start hidden when the dialog is initialized; a successful load hides the
        // no-rank panel again.
        base.Initialize();
        m_NeedRankDisplay.SetVisible(false);
        m_NoRankDisplay.SetVisible(false);
    }

    /// <summary>
    /// ウインドウを開いた際に呼ばれるコールバック.
    /// </summary>
    /// <param name="arg">ウインドウを開くのに渡されてくる引数.</param>
    public override void Open(object arg)
    {
        base.Open(arg);

        if (m_TabRoot != null)
        {
            // Tabs are gathered from the children on each Open, and the parameterless overload
            // finds only active tab objects. If m_TabRoot is unset, m_TabList keeps its previous
            // value (null on the first open) and SettingSelectedTab then does nothing.
            m_TabList = m_TabRoot.GetComponentsInChildren<EndContentsRankingTab>();
        }

        m_CustomParam = arg as OpenParameter;

        // 何も指定されていなかったらハッピーポイントタブ
        if (m_CustomParam != null)
        {
            // With a parameter, the requested tab is highlighted by the success callback of the
            // load rather than by a direct call.
            TabElementsDisplay(m_CustomParam.OpenPage);
            // The first call's coroutine sets m_IsPlaying before its first yield, so this
            // identical second call returns at the guard without sending another request.
            TabElementsDisplay(m_CustomParam.OpenPage);
        }
        else
        {
            // Without a parameter, the HappyPoint tab is highlighted at once and highlighted again
            // by the load's callback if the load succeeds.
            SettingSelectedTab(MenuDefs.EndContentsRankingTabType.HappyPoint);
            TabElementsDisplay(MenuDefs.EndContentsRankingTabType.HappyPoint);
        }
    }

    /// <summary>
    /// オープンアニメが終わった時に呼ばれるコールバック.
    /// </summary>
    public override void OnOpenAnimEnd()
    {
        // Guards against a repeated end-of-animation callback so the base handling runs only once
        // per window instance; m_IsOpen is never reset in this class.
        if (m_IsOpen)
        {
            return;
        }
        m_IsOpen = true;
        base.OnOpenAnimEnd();
    }

    /// <summary>
    /// カスタムパラメータを設定.
    /// </summary>
    /// <param name="arg">渡されてくる引数.</param>
    protected override void SetCustomParam(object arg)
    {
        // A reload happens only when the argument is an OpenParameter; any other argument clears
        // m_CustomParam and leaves the current list as it is. Like any tab change, the reload is
        // dropped if a load is still running.
        base.SetCustomParam(arg);
        m_CustomParam = arg as OpenParameter;

        if (m_CustomParam != null)
        {
            TabElementsDisplay(m_CustomParam.OpenPage);
        }
    }

    /// <summary>
    /// 選ばれたタブの情報を表示.
    /// </summary>
    /// <param name="type">選ばれたタブ.</param>
    private void TabElementsDisplay(MenuDefs.EndContentsRankingTabType type)
    {
        // While a load runs the request is dropped entirely, so m_TabType and the week button keep
        // the values of the load in progress.
        if (m_IsPlaying)
        {
            return;
        }
        // m_TabType must be set before the coroutine starts, because SelectPageDisplay reads it to
        // choose the ranking kind and the week, and the week and page buttons reuse it later.
        m_TabType = type;
        // Weeks can be switched only on tabs other than HappyPoint; SelectPageDisplay also forces
        // week 0 for HappyPoint.
        m_WeekButtonObject.SetActive(type != MenuDefs.EndContentsRankingTabType.HappyPoint);
        System.Action action = delegate ()
        {
            SettingSelectedTab(type);
        };

        // Every tab change starts again from page 1, and the tab is highlighted only after the new
        // page has loaded.
        StartCoroutine(SelectPageDisplay(1, action));
    }

    /// <summary>
    /// 表示ページのセット.
    /// </summary>
    /// <param name="pageNum">セットするページ数.</param>
    /// <param name="successCallback">成功時のコールバック.</param>
    /// <returns>コルーチン.</returns>
    private IEnumerator SelectPageDisplay(int pageNum, System.Action successCallback = null)
    {
        // Set before the first yield, so a second call in the same frame already sees a load
        // running.
        m_IsPlaying = true;

        NetworkRequestWeekRankingList.Response response = null;

        // The API reports through a callback; this closure stores the response so it can be
        // checked after the API coroutine has finished.
        System.Action<object> rankingCallback = (resPoint) =>
        {
            response = resPoint as NetworkRequestWeekRankingList.Response;
        };

        // Week 0 is the current week and 1 the previous one. For example, Delivery after one
        // week-button press requests week 1, while HappyPoint always requests week 0.
        int week = (m_TabType == MenuDefs.EndContentsRankingTabType.HappyPoint) ? 0 : m_IsLastWeek;
        // Waits until the request coroutine completes; the ranking kind sent is the tab type's
        // enum value.
        yield return StartCoroutine(LimitedEventAPI.CallWeekRankingGet((int)m_TabType, week, pageNum, rankingCallback));

        // On a missing response or a non-zero result code, the list, the own row and the page
        // buttons keep the previous page and the tab highlight is not changed. Only the busy flag
        // is cleared.
        if (response == null || response.result_code != 0)
        {
            m_IsPlaying = false;
            yield break;
        }

        m_NoRankDisplay.SetVisible(false);

        if (m_Scroll != null)
        {
            m_Scroll.gameObject.SetActive(true);
        }

        // ページ表示
        UpdatePageButtonState(response.PageData.Page, response.PageData.PageAll);

        int myUseId = int.Parse(App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_UserID);

        //ランキング一覧用に配列用データ作成
        List<LimitedEventRankingScrollData> dataList = new List<LimitedEventRankingScrollData>();

        for (int i = 0; i < response.PageData.List.Length; i++)
        {
            // Null entries in the server list are skipped, so the list can hold fewer rows than
            // the page returned.
            if (response.PageData.List[i] == null)
            {
                continue;
            }

            LimitedEventRankingScrollData data = new LimitedEventRankingScrollData();
            data.UserId = response.PageData.List[i].user_id;
            data.Name = response.PageData.List[i].user_name;
            data.Rank = response.PageData.List[i].rank;
            data.Point = response.PageData.List[i].point;

            dataList.Add(data);
        }

        if (m_Scroll != null)
        {
            m_Scroll.LoadData(dataList.ToArray());
        }

        // The player's own row is shown after every successful load, even when the player has no
        // rank.
        m_UserRankingInfo.gameObject.SetActive(true);

        // When the response has no rank data for the player, the row is still filled with the
        // player's ID and name, but with rank 0 and 0 points.
        if (response.PageData.UserRankData != null)
        {
            LimitedEventRankingScrollData data = new LimitedEventRankingScrollData();
            data.UserId = int.Parse(App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_UserID);
            data.Name = App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_UserName;
            data.Rank = response.PageData.UserRankData.rank;
            data.Point = response.PageData.UserRankData.point;
            m_UserRankingInfo.UpdateContent(data);
        }
        else
        {
            LimitedEventRankingScrollData data = new LimitedEventRankingScrollData();
            data.UserId = int.Parse(App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_UserID);
            data.Name = App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_UserName;
            data.Rank = 0;
            data.Point = 0;
            m_UserRankingInfo.UpdateContent(data);
        }

        // The scroll position is set one frame after the data is loaded; per SetScrollbarValue, 1
        // moves the scrollbars to the top.
        yield return null;

        m_Scroll.SetScrollbarValue(1);

        if (successCallback != null)
        {
            // The callback runs only after a successful load, which is how a tab change highlights
            // the new tab only once its data is shown.
            successCallback();
        }

        // m_IsPlaying stays set for one more frame, so tab and week requests made in that frame
        // are still dropped.
        yield return null;

        m_IsPlaying = false;
    }

    /// <summary>
    /// 選ばれているタブのセット.
    /// </summary>
    /// <param name="type">どのタブか.</param>
    private void SettingSelectedTab(MenuDefs.EndContentsRankingTabType type)
    {
        // Nothing is highlighted until Open has gathered the tabs.
        if (m_TabList == null)
        {
            return;
        }

        // The first tab whose Category equals the type is highlighted; with no match nothing
        // changes.
        EndContentsRankingTab target = m_TabList.FirstOrDefault(item => item.Category == type);
        if (target != null)
        {
            target.ClickColorChangeAction();
        }
    }

    /// <summary>
    /// ページボタンの操作可不可を更新.
    /// </summary>
    /// <param name="nowPage">今のページ.</param>
    /// <param name="totalPage">ページ総数.</param>
    private void UpdatePageButtonState(int nowPage, int totalPage)
    {
        // Stores the page the server returned, not the one requested, so the page buttons step
        // from the server's page. For example, page 1 of 1 disables both buttons, and page 3 of 5
        // enables both.
        m_NowPage = nowPage;
        m_TotalPage = totalPage;

        if (m_HigherPageButton != null)
        {
            m_HigherPageButton.interactable = m_NowPage > 1;
        }

        if (m_LowerPageButton != null)
        {
            m_LowerPageButton.interactable = m_NowPage < m_TotalPage;
        }
    }

    /// <summary>
    /// ダイアログを閉じる処理.
    /// </summary>
    private void CloseDialog()
    {
        MenuDialogManager dialog = App.SingletonMonoBehaviour<MenuDialogManager>.Instance;
        dialog.CloseDialog(this);
    }

    //----------------------------------
    // イベントコールバック関数
    //----------------------------------
    #region イベントコールバック

    /// <summary>
    /// 閉じるボタン押下.
    /// </summary>
    public void OnCloseButton()
    {
        CloseDialog();
    }

    /// <summary>
    /// ハッピーポイントタブボタン押下.
    /// </summary>
    public void OnHappyPointTabButton()
    {
        TabElementsDisplay(MenuDefs.EndContentsRankingTabType.HappyPoint);
    }

    /// <summary>
    /// 先着ゴールタブボタン押下.
    /// </summary>
    public void OnDestinationTabButton()
    {
        TabElementsDisplay(MenuDefs.EndContentsRankingTabType.GoalCount);
    }
    /// <summary>
    /// デリバリーポイントタブボタン押下.
    /// </summary>
    public void OnDeliveryTabButton()
    {
        TabElementsDisplay(MenuDefs.EndContentsRankingTabType.Delivery);
    }
    /// <summary>
    /// 週切り替えボタン押下.
    /// </summary>
    public void OnWeekButton()
    {
        if (m_IsPlaying)
        {
            return;
        }
        // Toggles between the two weeks: 0 becomes 1, and 1 wraps back to 0.
        m_IsLastWeek++;
        if (m_IsLastWeek > 1)
        {
            m_IsLastWeek = 0;
        }

        if (m_IsLastWeek == 0)
        {
            // The label text is updated only when no load is running, so the reload below always
            // starts.
            m_WeekButtonText.text = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(
                MasterDataManager.TextCategory.Home, 3620004);
        }
        if (m_IsLastWeek == 1)
        {
            m_WeekButtonText.text = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(
                MasterDataManager.TextCategory.Home, 3620005);
        }
        // Reloads the current tab from page 1 with the new week value.
        TabElementsDisplay(m_TabType);
    }
    /// <summary>
    /// 詳細ボタン押下.
    /// </summary>
    public void OnDetailButton()
    {
        // The double-tap guard applies only when a GameSceneController instance exists; otherwise
        // the web view opens on every press.
        if (App.SingletonMonoBehaviour<GameSceneController>.Instance != null)
        {
            // ダブルタップ対策
            if (App.SingletonMonoBehaviour<GameSceneController>.Instance.isTouch == true)
            {
                return;
            }

            // Marks a touch as in progress so that a second press returns at the check above; this
            // method never clears the flag.
            App.SingletonMonoBehaviour<GameSceneController>.Instance.SetNowTouch();
        }

        WebViewDisplayWindow.OpenParameter openParam = new WebViewDisplayWindow.OpenParameter();
        openParam.TitleName = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterTextData(
            MasterDataManager.TextCategory.Home, 1700001).Text;

        // The page address is the notice base URL with a path taken from master text appended.
        openParam.URL = NetWorkURL.GetURLNotice() + App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterTextData(
            MasterDataManager.TextCategory.Home, 3620007).Text;
        DialogParameter.OpenParameter openDialogParam = new DialogParameter.OpenParameter(
            string.Empty, string.Empty, null, openParam, TextAnchor.UpperCenter);
        App.SingletonMonoBehaviour<MenuDialogManager>.Instance.OpenDialog(MenuDialogId.WebView, null, openDialogParam, true);
    }

    /// <summary>
    /// ページのOFFボタン押下.
    /// </summary>
    public void OnHigherPageButton()
    {
        // Steps back from the page the server last returned. The button is interactable only when
        // that page is above 1, so page 3 requests page 2.
        StartCoroutine(SelectPageDisplay(m_NowPage - 1, null));
    }

    /// <summary>
    /// ページのNEXTボタン押下.
    /// </summary>
    public void OnLowerPageButton()
    {
        // Enabled only while the current page is below the total, so page 2 of 5 requests page 3.
        StartCoroutine(SelectPageDisplay(m_NowPage + 1, null));
    }

    #endregion

    /// <summary>
    /// 次の順位までの必要距離表示クラス.
    /// </summary>
    [System.Serializable]
    private class NeedRankToNextReward
    {
        /// <summary>
        /// エリアルートのオブジェクト.
        /// </summary>
        [SerializeField]
        private GameObject m_Root = null;

        /// <summary>
        /// 次の順位までの必要距離の表示テキスト.
        /// </summary>
        [SerializeField]
        private Text m_NeedRankText = null;

        /// <summary>
        /// 表示するかどうかの設定.
        /// </summary>
        /// <param name="isVisible">表示するかどうか.</param>
        public void SetVisible(bool isVisible)
        {
            if (m_Root != null)
            {
                m_Root.SetActive(isVisible);
            }
        }

        /// <summary>
        /// 表示設定.
        /// </summary>
        /// <param name="needRank">次の順位までの必要距離.</param>
        /// <param name="nowRank">現在の順位.</param>
        public void Setup(int needRank, int nowRank)
        {
            if (m_NeedRankText != null)
            {
                // 1位だったら特別表示
                if (nowRank == 1)
                {
                    // First place uses its own message, formatted with the rank itself; needRank
                    // is ignored in that case.
                    string format = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(
                        MasterDataManager.TextCategory.Home, 1801014);
                    m_NeedRankText.text = string.Format(format, nowRank);
                }
                else
                {
                    // A needRank of 0 shows a dash placeholder instead of a number. For example,
                    // needRank 120 at rank 5 puts "120" into the message, and the rank itself is
                    // not shown.
                    string needRankText = (needRank != 0) ? needRank.ToString() : "----------";

                    string format = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(
                        MasterDataManager.TextCategory.Home, 1804004);
                    m_NeedRankText.text = string.Format(format, needRankText);
                }
            }
        }
    }

    /// <summary>
    /// 順位なし時の表示.
    /// </summary>
    [System.Serializable]
    private class NoRankDisplay
    {
        /// <summary>
        /// エリアルートのオブジェクト.
        /// </summary>
        [SerializeField]
        private GameObject m_Root = null;

        /// <summary>
        /// 順位無しの表示テキスト.
        /// </summary>
        [SerializeField]
        private Text m_MessageText = null;

        /// <summary>
        /// 表示するかどうかの設定.
        /// </summary>
        /// <param name="isVisible">表示するかどうか.</param>
        public void SetVisible(bool isVisible)
        {
            if (m_Root != null)
            {
                m_Root.SetActive(isVisible);
            }
        }

        /// <summary>
        /// 表示設定.
        /// </summary>
        /// <param name="nowEvent">イベント開催中かどうか.</param>
        public void Setup(bool nowEvent)
        {
            if (m_MessageText == null)
            {
                return;
            }

            // The message depends only on whether the event is running.
            if (nowEvent)
            {
                m_MessageText.text = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Home, 1804007);
            }
            else
            {
                m_MessageText.text = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Home, 1804008);
            }
        }

    }

}
