/*
 * Runs a dialog where the player hands over items for a checkpoint delivery event. SetCustomParam
 * looks up the checkpoint and contents master rows and fills the item, period and achievement
 * texts. It also sets m_NumOfMaxDelivery from the player's stock of the delivered item. Initialize
 * then uses that limit and OpenParameter.IsNowStop to set up the number counter and the decide
 * button. The execute button starts DeliveryFlow, which confirms, sends the network request,
 * updates local user data and mission counts, shows a completion message and closes with Yes.
 * Other buttons open item detail, ranking and web notice dialogs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using FenreTec;

/// <summary>
/// チェックポイント配送ウインドウ.
/// </summary>
public class CheckPointWeekDeliveryWindow : MenuDialogBase
{
    /// <summary>
    /// オープンパラメータ
    /// </summary>
    public class OpenParameter
    {
        public int NowDisplayCheckPointId;      //!< 現在高明ポイントID
        public int TargetDeliveryContentsId;    //!< 配送対象のコンテンツID
        public int NowSoloAchievedAmount;       //!< 全体の達成数
        public int NowMyAchievedAmount;         //!< 自分の達成数
        public int NowMapId;                    //!< 現在のマップID
        public bool IsNowStop;                    //!< 現在配送可能かのフラグ
    }

    /// <summary>
    /// クローズパラメータ
    /// </summary>
    public class CloseParameter : DialogParameter.CloseParameter
    {
        /// <summary>
        /// Starts at 1, and OnNumUpdate overwrites it with the counter value on each change; the
        /// network request itself reads the counter directly.
        /// </summary>
        public int DeliveryNum = 1;
    }

    [SerializeField]
    private Text m_SoloAchieveText;                         //!< 全体の達成率テキスト

    [SerializeField]
    private Text m_SpanText;                                //!< 配送期限テキスト

    [SerializeField]
    private MultiImageSelector m_TargetItemIcon;            //!< 配送対象のアイテム

    [SerializeField]
    private Text m_TargetItemName;                          //!< データ名文言

    [SerializeField]
    private NumberCounter m_NumberCounter;                  //!< 数の操作

    [SerializeField]
    private MultiButton m_DecideButton;                     //!< 配送するボタン

    [SerializeField]
    private GameObject m_DecideMask;                        //!< マスク

    [SerializeField]
    private Text m_RankingButtonText;                       //!< ランキングボタンの文言

    [SerializeField]
    private Text m_SyousaiButtonText;                       //!< 詳細(Web)ボタンの文言

    [SerializeField]
    private Text m_RewardAllText;                           //!< 全体達成表示

    [SerializeField]
    private ImageSelector m_ImageIcon;                      //!< キャラアイコン画像

    [SerializeField]
    private Text m_LetterText;                              //!< 期間限定イベント

    private CheckPointWeekDeliveryWindow.CloseParameter m_CloseParam = new CheckPointWeekDeliveryWindow.CloseParameter();       //!< 終了パラメータ
    private CheckPointWeekDeliveryWindow.OpenParameter m_OpenParam = null;    //!< オープン時のパラメータ.

    private MasterData.MasterCheckPointData m_CheckPointData = null;        //!< チェックポイントデータ
    private MasterData.MasterCheckPointContentsData m_ContentsData = null;  //!< コンテンツデータ
    /// <summary>
    /// Used as the index into RewardItem; nothing in this class changes it from 0.
    /// </summary>
    private int m_NowTargetNumber = 0;                                      //!< 配送する個数
    /// <summary>
    /// The player's current stock of the delivered item, written by SetCustomParam. For item types
    /// its switch does not handle, the value is left as it was (0 on a fresh instance).
    /// </summary>
    private int m_NumOfMaxDelivery = 0;                                     //!< 配送可能な個数の上限

    private bool m_IsOpened = false;                //!< すでにオープンしたかのフラグ
    /// <summary>
    /// Set while a child dialog opened by DeliveryFlow or OpenMessageWindow is showing. Their close
    /// callbacks clear it, and DeliveryFlow polls it each frame to wait for the player.
    /// </summary>
    private bool m_IsNowDisp = false;               //!< ダイアログ表示中かのフラグ
    /// <summary>
    /// Written by the confirmation dialog's close callback; true only when that dialog closed with
    /// Yes.
    /// </summary>
    private bool m_IsNeedDelivery = false;          //!< 配送を要求するかのフラグ
    /// <summary>
    /// True only after the server answered with result_code 0; it gates the completion message and
    /// the final close.
    /// </summary>
    private bool m_IsDeliveried = false;            //!< 配送完了したかのフラグ

    /// <summary>
    /// 開きます.
    /// </summary>
    /// <param name="arg">引数.</param>
    public override void Open(object arg)
    {
        base.Open(arg);
        Initialize();
    }

    /// <summary>
    /// 開き終わり.
    /// </summary>
    public override void OnOpenAnimEnd()
    {
        // The flag lets the base handling run only on the first call for this instance, since
        // nothing in this class clears it.
        if (m_IsOpened)
        {
            return;
        }
        base.OnOpenAnimEnd();

        m_IsOpened = true;
    }

    /// <summary>
    /// 閉じます.
    /// </summary>
    public override object Close()
    {
        base.Close();
        return m_CloseParam;
    }

    /// <summary>
    /// パラメータをセットします.
    /// </summary>
    protected override void SetCustomParam(object arg)
    {
        base.SetCustomParam(arg);
        // An argument of any other type gives null, leaving the master rows and m_NumOfMaxDelivery
        // untouched.
        m_OpenParam = arg as CheckPointWeekDeliveryWindow.OpenParameter;
        if (m_OpenParam == null)
        {
            return;
        }

        m_CheckPointData = MasterDataManager.Instance.GetMasterCheckPointData(m_OpenParam.NowDisplayCheckPointId);
        m_ContentsData = MasterDataManager.Instance.GetMasterCheckPointContentsData(m_OpenParam.TargetDeliveryContentsId);

        // With either row missing, the method stops before the delivery limit is computed, so
        // m_NumOfMaxDelivery keeps its earlier value.
        if(m_ContentsData == null || m_CheckPointData == null)
        {
            return;
        }

        // This default only matters as the starting value; it is replaced whenever the icon
        // exists.
        MultiImageSelector.DataType type = MultiImageSelector.DataType.DecoAndItem;

        if (m_TargetItemIcon != null)
        {
            // Chara-code rewards use their own image set; every other delivery type is drawn as a
            // deco or item image.
            type = (m_ContentsData.DeliveryItemType == GameDefs.RewardItemType.CharaCorde) ? MultiImageSelector.DataType.CharaCorde : MultiImageSelector.DataType.DecoAndItem;
            m_TargetItemIcon.Apply(type, MenuUtility.GetRewardItemImageName((int)m_ContentsData.DeliveryItemType, m_ContentsData.DeliveryItemId));
        }

        if (m_TargetItemName != null)
        {
            // An item id of 0 is shown with the name stored for the fixed id 100002 instead of
            // looking up id 0.
            if(m_ContentsData.DeliveryItemId == 0)
            {
                m_TargetItemName.text = MenuUtility.GetRewardItemName(100002);
            }
            else
            {
                m_TargetItemName.text = MenuUtility.GetRewardItemName(m_ContentsData.DeliveryItemId);
            }
        }

        // The limit is the player's stock of the delivered type: apples come from the profile,
        // crystals and unused deco parts are counted by item id. For example, holding 7 apples
        // allows up to 7 to be delivered.
        switch(m_ContentsData.DeliveryItemType)
        {
            case GameDefs.RewardItemType.Apple:

                m_NumOfMaxDelivery = UserDataManager.Instance.Profile.m_Apple;
                break;

            case GameDefs.RewardItemType.Crystal:

                m_NumOfMaxDelivery = UserDataManager.Instance.Items.GetCrystalNum(m_ContentsData.DeliveryItemId);
                break;

            case GameDefs.RewardItemType.DecoParts:

                m_NumOfMaxDelivery = UserDataManager.Instance.Items.GetUnusedDecoPartsNum(m_ContentsData.DeliveryItemId, 0, 0);
                break;
            
            default:
                break;
        }

        if ( m_SpanText != null )
        {
            // The period text is filled from the contents row's SpanEnd through a Home text
            // template.
            m_SpanText.text = string.Format( MasterDataManager.Instance.GetText( MasterDataManager.TextCategory.Home, 3600006, true ), m_ContentsData.SpanEnd );
        }

        if (m_SoloAchieveText != null)
        {
            // The achievement text shows the player's own amount, NowMyAchievedAmount.
            m_SoloAchieveText.text = String.Format(MasterDataManager.Instance.GetText(MasterDataManager.TextCategory.Home, 3600005, true), m_OpenParam.NowMyAchievedAmount);
        }

        if (m_ImageIcon != null)
        {
            // The character icon uses a fixed image key, not one derived from the checkpoint data.
            m_ImageIcon.Apply("Tips_NPC300002");
        }

        if(m_LetterText != null)
        {
            m_LetterText.text = MasterDataManager.Instance.GetText( MasterDataManager.TextCategory.Home, 3600007, true );
        }

    }

    /// <summary>
    /// 初期化します.
    /// </summary>
    protected override void Initialize()
    {
        // Reads m_NumOfMaxDelivery and m_OpenParam, so the counter and button reflect the delivery
        // limit only if SetCustomParam has already run.
        m_CloseParam.Result = DialogParameter.ResultType.No;

        if(m_NumberCounter != null)
        {
            int num = m_NumOfMaxDelivery;
            // Passes the stock to the counter with a starting value of 1, or 0 when the stock is 0
            // or less. For example, stock 7 starts at 1, and stock 0 starts at 0.
            int decideNum = (num > 0) ? 1 : 0;
            m_NumberCounter.Initialize(num, decideNum);
        }

        if(m_OpenParam != null)
        {
            // When IsNowStop is false, the counter is re-initialised with 0 and 0 and the decide
            // button is disabled under its mask. Delivery is offered only when IsNowStop is true.
            if(!m_OpenParam.IsNowStop)
            {
                int num = 0;
                int decideNum = 0;

                m_NumberCounter.Initialize(num, decideNum);
                m_DecideButton.interactable = false;
                m_DecideMask.SetActive(true);
            }
            else
            {
                m_DecideButton.interactable = true;
                m_DecideMask.SetActive(false);

                // Even when delivery is open, an empty stock disables the button; for example,
                // m_NumOfMaxDelivery 0 leaves the mask showing.
                if(m_NumOfMaxDelivery <= 0)
                {
                    m_DecideButton.interactable = false;
                    m_DecideMask.SetActive(true);
                }
            }
        }

        if (m_RankingButtonText != null)
        {
            m_RankingButtonText.text = MasterDataManager.Instance.GetText(MasterDataManager.TextCategory.Home, 3600003, true);
        }

        if (m_SyousaiButtonText != null)
        {
            m_SyousaiButtonText.text = MasterDataManager.Instance.GetText(MasterDataManager.TextCategory.Home, 3600004, true);
        }
    }

    /// <summary>
    /// 配送可能数が足りない時にソフト決済に誘導する
    /// </summary>
    private void OpenExcessWindow()
    {
        // Tells the player their stock of the item is too low, using a single-button dialog
        // labelled from a global text entry. It has no close callback, so DeliveryFlow does not
        // wait for it.
        MenuDialogDecide.OpenParameter decideParam = new MenuDialogDecide.OpenParameter();
        decideParam.ButtonName = MasterDataManager.Instance.GetText(MasterDataManager.TextCategory.Global, 103, true);
        string message = string.Format(MasterDataManager.Instance.GetText(MasterDataManager.TextCategory.Home, 3600010, true), 
                                        MenuUtility.GetItemName(m_ContentsData.DeliveryItemId));
        DialogParameter.OpenParameter param = new DialogParameter.OpenParameter(string.Empty, message, null, decideParam, TextAnchor.UpperCenter);
        MenuDialogManager.Instance.OpenDialog(MenuDialogId.SysDialogStart, null, param);
    }

    /// <summary>
    /// 配送します
    /// </summary>
    /// <returns></returns>
    private IEnumerator DeliveryFlow()
    {
        // With no stock, the flow shows the shortage dialog and ends without asking for
        // confirmation or sending anything.
        if (m_NumOfMaxDelivery <= 0)
        {
            OpenExcessWindow();
            yield break;
        }

        m_IsNowDisp = true;
        string title = MasterDataManager.Instance.GetText(MasterDataManager.TextCategory.Home, 3302001, true);
        string message = MasterDataManager.Instance.GetText(MasterDataManager.TextCategory.Home, 3600009, true) ;

        DialogParameter.OpenParameter param = new DialogParameter.OpenParameter(title, message, null, null, TextAnchor.UpperCenter);
        // Any close other than Yes counts as a refusal, including a null argument or one of
        // another type.
        MenuDialogManager.OnDialogClose closeCallback = (arg) =>
        {
            m_IsNowDisp = false;
            DialogParameter.CloseParameter closeParam = arg as DialogParameter.CloseParameter;
            if (closeParam == null || closeParam.Result != DialogParameter.ResultType.Yes)
            {
                m_IsNeedDelivery = false;
                return;
            }
            m_IsNeedDelivery = true;
        };

        MenuDialogManager.Instance.OpenDialog(MenuDialogId.YesNo, closeCallback, param);

        // Polls once per frame until the confirmation closes, so the steps below see the final
        // m_IsNeedDelivery.
        while(m_IsNowDisp)
        {
            yield return null;
        }

        // Reset on each run so a success from an earlier run does not carry over.
        m_IsDeliveried = false;
        if (m_IsNeedDelivery)
        {
            // Sends the play world, map id, contents id and the counter's current value. A handle
            // of 0 means no request was issued, so the flow falls through with m_IsDeliveried
            // still false.
            int nwHandle = NetworkManager.Instance.Request(new NetworkRequestCheckPointDelivery( UserDataManager.Instance.Profile.m_PlayWorld, m_OpenParam.NowMapId, m_ContentsData.Id, m_NumberCounter.Number ));
            if (nwHandle != 0)
            {
                while (NetworkManager.Instance.RequestIsDone(nwHandle) == false)
                {
                    yield return null;
                }

                NetworkRequestCheckPointDelivery res = NetworkManager.Instance.GetRequestObj(nwHandle) as NetworkRequestCheckPointDelivery;
                // Local data changes only on result_code 0. A missing or failed response leaves
                // m_IsDeliveried false, and the flow ends with this dialog still open.
                if (res != null && res.response.result_code == 0)
                {
                    //データの更新
                    m_IsDeliveried = true;
                    // Records the delivered amount in the profile before the per-type bookkeeping
                    // below.
                    UserDataManager.Instance.Profile.AddNowCheckPointDelivery(m_ContentsData.DeliveryItemId, m_NumberCounter.Number);

                    // Classifies by item id through MenuUtility.GetItemType, not by the contents'
                    // DeliveryItemType used in SetCustomParam.
                    MenuDefs.ItemType type = MenuUtility.GetItemType(m_ContentsData.DeliveryItemId);

                    switch(type)
                    {
                        case MenuDefs.ItemType.Apple:
                            // Apples are deducted from the profile and saved at once, then counted
                            // toward delivery missions.
                            UserDataManager.Instance.Profile.AddApple(-m_NumberCounter.Number);
                            UserDataManager.Instance.SaveData();
                            MissionManager.Instance.AddCount_Delivery( MissionDefs.ItemType.Apple, m_ContentsData.DeliveryItemId, m_NumberCounter.Number );
                            break;

                        case MenuDefs.ItemType.Gem:
                            MissionManager.Instance.AddCount_Delivery( MissionDefs.ItemType.DiamondFree, m_ContentsData.DeliveryItemId, m_NumberCounter.Number );
                            break;

                        case MenuDefs.ItemType.Stamina:
                            MissionManager.Instance.AddCount_Delivery( MissionDefs.ItemType.Dice, m_ContentsData.DeliveryItemId, m_NumberCounter.Number );
                            break;

                        case MenuDefs.ItemType.Crystal:
                            MissionManager.Instance.AddCount_Delivery( MissionDefs.ItemType.Crystal, m_ContentsData.DeliveryItemId, m_NumberCounter.Number );
                            break;

                        case MenuDefs.ItemType.Building:
                            MissionManager.Instance.AddCount_Delivery( MissionDefs.ItemType.DecoParts, m_ContentsData.DeliveryItemId, m_NumberCounter.Number );
                            // Deco parts are fetched again from the server and the deco list is
                            // redrawn, rather than being deducted locally. The flow waits for the
                            // load to finish.
                            yield return StartCoroutine(UserDataManager.Instance.LoadDecoPartsDataFromAPI());
                            GameMenuController.Instance.UpdateDecoListDisplay();
                            break;

                        case MenuDefs.ItemType.Corde:
                            MissionManager.Instance.AddCount_Delivery( MissionDefs.ItemType.CharaCord, m_ContentsData.DeliveryItemId, m_NumberCounter.Number );
                            break;

                        case MenuDefs.ItemType.FriendPoint:
                            MissionManager.Instance.AddCount_Delivery( MissionDefs.ItemType.FriendPoint, m_ContentsData.DeliveryItemId, m_NumberCounter.Number );
                            break;

                        case MenuDefs.ItemType.EventPoint:
                            MissionManager.Instance.AddCount_Delivery( MissionDefs.ItemType.EventPoint, m_ContentsData.DeliveryItemId, m_NumberCounter.Number );
                            break;

                        case MenuDefs.ItemType.None:

                            // An unclassified item with id 0 is handled as apples: deducted from
                            // the profile and counted as an apple delivery.
                            if( m_ContentsData.DeliveryItemId == 0 )
                            {
                                UserDataManager.Instance.Profile.AddApple(-m_NumberCounter.Number);
                                MissionManager.Instance.AddCount_Delivery( MissionDefs.ItemType.Apple, m_ContentsData.DeliveryItemId, m_NumberCounter.Number );                              
                            }

                            break;

                        default:
                            break;
                    }
                }
            }
            yield return null;
        }
        else
        {
            yield break;
        }

        if(m_IsDeliveried)
        {
            // OpenMessageWindow raises m_IsNowDisp and returns after one frame, so the loop below
            // is what waits for the player to dismiss the message.
            yield return StartCoroutine(OpenMessageWindow("\n" + MasterDataManager.Instance.GetText(MasterDataManager.TextCategory.Home, 3303001, true)));
        }
        else
        {
            yield break;
        }

        while (m_IsNowDisp)
        {
            yield return null;
        }
        // Only a completed delivery closes this dialog with Yes.
        m_CloseParam.Result = DialogParameter.ResultType.Yes;
        MenuDialogManager.Instance.CloseDialog(this);

        // The header is refreshed after the close so the user values it shows follow the deduction
        // made above.
        HeaderController header = MenuManager.Instance.GetHeader<HeaderController>();
        header.UpdateUserDataDisplay(AreaDefs.Region.Non);

        yield return null;
    }

    /// <summary>
    /// コールバック付きのダイアログを開く
    /// </summary>
    /// <returns></returns>
    private IEnumerator OpenMessageWindow(string message)
    {
        // Raises the flag before opening; the close callback lowers it, which is what the caller's
        // polling loop waits on.
        m_IsNowDisp = true;
        MenuDialogDecide.OpenParameter customParam = new MenuDialogDecide.OpenParameter();
        customParam.ButtonName = MasterDataManager.Instance.GetText(MasterDataManager.TextCategory.Global, 103, true);
        DialogParameter.OpenParameter openParam = new DialogParameter.OpenParameter(string.Empty, message, null, customParam, TextAnchor.UpperCenter);

        MenuDialogManager.OnDialogClose endCallback = (arg) =>
        {
            m_IsNowDisp = false;
        };
        
        MenuDialogManager.Instance.OpenDialog(MenuDialogId.SysDialogStart, endCallback, openParam);

        yield return null;
    }

    /// <summary>
    /// 閉じるボタンを押した
    /// </summary>
    public void OnCloseButton()
    {
        // エフェクトの裏で押せないように止める
        if(GameSceneController.Instance != null)
        {
            if(GameSceneController.Instance.isTouch)
            {
                return;
            }
            GameSceneController.Instance.SetNowTouch();
        }

        m_CloseParam.Result = DialogParameter.ResultType.No;

        // メニューを閉じる.
        MenuDialogManager.Instance.CloseDialog(this);
    }

    /// <summary>
    /// 配送
    /// </summary>
    public void OnExecuteButton()
    {
        // エフェクトの裏で押せないように止める
        if(GameSceneController.Instance != null)
        {
            if(GameSceneController.Instance.isTouch)
            {
                return;
            }
            GameSceneController.Instance.SetNowTouch();
        }

        // The delivery runs as a coroutine on this component, so confirmation, network waiting and
        // messages span several frames without blocking.
        StartCoroutine(DeliveryFlow());
    }

    /// <summary>
    /// 数を変えた時に呼ばれる
    /// </summary>
    /// <param name="counter"></param>
    public void OnNumUpdate(NumberCounter counter)
    {
        // Keeps DeliveryNum in step with the counter. At or above the stock, the add button is
        // turned off and auto counting stops; for example, stock 5 with count 5 blocks any further
        // increase.
        m_CloseParam.DeliveryNum = counter.Number;
        if(counter.Number >= m_NumOfMaxDelivery)
        {
            counter.SetAddButtonActive(false);
            counter.StopAutoCount();
        }
    }

    /// <summary>
    /// ターゲットアイテムをタップ
    /// </summary>
    public void OnClickTargetItem()
    {
        // Ids of 0 or below have no detail to show. Only Building and Corde types open a detail
        // window, and other types do nothing after the touch lock.
        if (m_ContentsData == null || m_ContentsData.DeliveryItemId <= 0) { return; }
        if (GameSceneController.Instance != null)
        {
            if (GameSceneController.Instance.isTouch) { return; }
            GameSceneController.Instance.SetNowTouch();
        }

        MenuDefs.ItemType itemType = MenuUtility.GetItemType(m_ContentsData.DeliveryItemId);
        switch (itemType)
        {
            case MenuDefs.ItemType.Building:
                OpenDecoDetailWindow(m_ContentsData.DeliveryItemId);
                break;
            case MenuDefs.ItemType.Corde:
                OpenCordeDetailWindow(m_ContentsData.DeliveryItemId);
                break;
        }
    }

    /// <summary>
    /// 確定アイテムをタップ
    /// </summary>
    public void OnClickRewardAllItem()
    {
        // Inspects the reward entry at m_NowTargetNumber and uses the same Building/Corde dispatch
        // as the delivered item.
        if (m_ContentsData == null || m_ContentsData.RewardItem[m_NowTargetNumber].Id <= 0) { return; }
        if (GameSceneController.Instance != null)
        {
            if (GameSceneController.Instance.isTouch) { return; }
            GameSceneController.Instance.SetNowTouch();
        }

        MenuDefs.ItemType itemType = MenuUtility.GetItemType(m_ContentsData.RewardItem[m_NowTargetNumber].Id);
        switch (itemType)
        {
            case MenuDefs.ItemType.Building:
                OpenDecoDetailWindow(m_ContentsData.RewardItem[m_NowTargetNumber].Id);
                break;
            case MenuDefs.ItemType.Corde:
                OpenCordeDetailWindow(m_ContentsData.RewardItem[m_NowTargetNumber].Id);
                break;
        }
    }

    /// <summary>
    /// 個人賞品をタップ
    /// </summary>
    public void OnClickRewardSoloItem()
    {
        // Only the first solo reward entry is inspected.
        if (m_ContentsData == null || m_ContentsData.RewardItemSolo[0].Id <= 0) { return; }
        if (GameSceneController.Instance != null)
        {
            if (GameSceneController.Instance.isTouch) { return; }
            GameSceneController.Instance.SetNowTouch();
        }

        MenuDefs.ItemType itemType = MenuUtility.GetItemType(m_ContentsData.RewardItemSolo[0].Id);
        switch (itemType)
        {
            case MenuDefs.ItemType.Building:
                OpenDecoDetailWindow(m_ContentsData.RewardItemSolo[0].Id);
                break;
            case MenuDefs.ItemType.Corde:
                OpenCordeDetailWindow(m_ContentsData.RewardItemSolo[0].Id);
                break;
        }
    }

    /// <summary>
    /// ランキングボタンを押した
    /// </summary>
    public void OnClickRankingButton()
    {
        if (m_ContentsData == null) { return; }
        if (GameSceneController.Instance != null)
        {
            if (GameSceneController.Instance.isTouch) { return; }
            GameSceneController.Instance.SetNowTouch();
        }

        // Stops any tutorial waiting on this tap timing before the menus are closed.
        TutorialManager.CheckTapAndStopTutorial(TutorialDefs.TapTiming.ChangeToBoardPhase);

        //ダイアログを消す	
        MenuDialogManager.Instance.CloseDialog( MenuDialogId.SystemDialogLast );
        
        if( GameMenuController.Instance != null )
        {
            // Menu input stays disabled until the ranking dialog's close callback turns it back
            // on.
            GameMenuController.Instance.SetInteractable( false );
            GameMenuController.Instance.CloseGlobalMenu();
        }

        //最後に出たダイアログを消す
        if( MenuDialogManager.Instance != null )
        {
            MenuDialogManager.Instance.CloseDialog( MenuDialogId.SystemDialogLast );
        }

        // EndContentRankingを開く.
        MenuDialogManager.OnDialogClose onDialogClose = (arg) => {
            GameMenuController.Instance.SetInteractable( true );
        };

        EndContentsRankingWindow.OpenParameter endContentRankingParam = new EndContentsRankingWindow.OpenParameter();

        // Opens the ranking on its delivery tab.
        endContentRankingParam.OpenPage = MenuDefs.EndContentsRankingTabType.Delivery;

        
        DialogParameter.OpenParameter param = new DialogParameter.OpenParameter(string.Empty, string.Empty, null, endContentRankingParam);
        MenuDialogManager.Instance.OpenDialog(MenuDialogId.EndContentsRanking, onDialogClose, param);
    }

    /// <summary>
    /// 詳細(Web)ボタンを押した
    /// </summary>
    public void OnClickDetailsButton()
    {
        if (m_ContentsData == null) { return; }
        if (GameSceneController.Instance != null)
        {
            if (GameSceneController.Instance.isTouch) { return; }
            GameSceneController.Instance.SetNowTouch();
        }

        WebViewDisplayWindow.OpenParameter param = new WebViewDisplayWindow.OpenParameter();

        param.TitleName = MasterDataManager.Instance.GetMasterTextData(MasterDataManager.TextCategory.Home, 1700001).Text;
        // The page URL is the notice base URL with a path from a Home text entry appended.
        param.URL = NetWorkURL.GetURLNotice() + MasterDataManager.Instance.GetMasterTextData(MasterDataManager.TextCategory.Home, 3600008).Text;

        DialogParameter.OpenParameter dialogParam = new DialogParameter.OpenParameter(string.Empty, string.Empty, null, param);
        MenuDialogManager.Instance.OpenDialog(MenuDialogId.WebView, null, dialogParam);
    }

    /// <summary>
    /// Opens the deco parts detail dialog for the given id, always at level 1, with no close
    /// callback.
    /// </summary>
    public void OpenDecoDetailWindow(int id)
    {
        DecoPartsDetailWindow.OpenParameter detailParam = new DecoPartsDetailWindow.OpenParameter();
        detailParam.Id = id;
        detailParam.Level = 1;

        DialogParameter.OpenParameter param = new DialogParameter.OpenParameter(string.Empty, string.Empty, null, detailParam);

        MenuDialogManager.Instance.OpenDialog(MenuDialogId.DecoPartsDetial, null, param);
    }

    /// <summary>
    /// Opens the chara-code detail dialog for the given id, with no close callback.
    /// </summary>
    public void OpenCordeDetailWindow(int id)
    {
        CordeDetailWindow.OpenParameter detailParam = new CordeDetailWindow.OpenParameter();
        detailParam.CordeId = id;

        DialogParameter.OpenParameter param = new DialogParameter.OpenParameter(string.Empty, string.Empty, null, detailParam);

        MenuDialogManager.Instance.OpenDialog(MenuDialogId.CordeDetail, null, param);
    }
}
