/*
 * Floating menu that tracks the field map's decoration cursor and lets the player place, flip,
 * level up, remove, inspect or deselect a decoration. SetCustomParam takes a LayoutMenuParam and
 * calls Setup, which records the ids and activates the cursor. Open hides the global menu and the
 * parts list and registers Setup with GameMenuController so the target can be switched from
 * outside; Close undoes that registration. Update calls UpdateDispParts each frame to follow the
 * cursor and refresh the cost, put button and caution animation. m_IsPlaying is a busy flag that
 * blocks most buttons while a placement, removal or sub-dialog is in progress.
 */
using System;
using System.Collections;
using FenreTec;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// レイアウトメニュー
/// </summary>
public class LayoutMenuWindow : MenuDialogBase
{
    /// <summary>
    /// Animator states for the cost caution: once plays when the cost changes, loop runs while
    /// apples are short.
    /// </summary>
    private readonly int CautionOnceHash = Animator.StringToHash("LayoutMenu_caution_once");
    private readonly int CautionLoopHash = Animator.StringToHash("LayoutMenu_caution_loop");

    [ContextMenu("none")]
    public void NOne()
    {
        m_CautionAnimator.Play(MenuDefs.HashIdle);
    }
    
    [ContextMenu("once")]
    public void Once()
    {
        m_CautionAnimator.Play(CautionOnceHash);
    }

    // アニメーションの都合
    // loopNoは付与しないでください。
    [ContextMenu("loop")]
    public void Loop()
    {
        m_CautionAnimator.Play(CautionLoopHash);
    }

    [SerializeField]
    Animator m_CautionAnimator;

    [SerializeField]
    private Button m_PutButton;

    [SerializeField]
    private Button m_RollButton;

    [SerializeField]
    private Button m_LevelUpButton;

    [SerializeField]
    private Button m_RemoveButton;

    [SerializeField]
    private PutCostDisplay m_PutCostDisp;

    /// <summary>
    /// When true, OnForeground closes the window one frame later through DelayClose; Open clears
    /// it.
    /// </summary>
    private bool m_CloseFlag = false;
    private LayoutMenuParam m_CustomParam;
    /// <summary>
    /// Stays false until Setup first runs, keeping UpdateDispParts idle before the ids and the
    /// cursor exist.
    /// </summary>
    private bool m_IsSetCustomParam = false;
    /// <summary>
    /// Marks closes that this window started itself; Close reads it together with CanRemove.
    /// </summary>
    private bool m_CloseMyself = false;
    /// <summary>
    /// Keeps the loop caution from being restarted every frame while apples stay short.
    /// </summary>
    private bool m_IsCautionLoop = false;
    /// <summary>
    /// Always true, so OnShow shows the cost display even right after UpdateDispParts hid it; the
    /// next Update sets it from the cost again.
    /// </summary>
    private bool CanPut
    {
        get
        {
            return true;
        }
    }
    
    /// <summary>
    /// Last region sent to UpdateHappyPointDisplay, so the display is refreshed only on a change.
    /// </summary>
    private AreaDefs.Region m_AreaType;
    /// <summary>
    /// Busy flag: set by placement, removal, detail and close actions and cleared when they finish
    /// or when Setup runs.
    /// </summary>
    private bool m_IsPlaying;

    private void Update()
    {
        UpdateDispParts();
    }

    /// <summary>
    /// The argument must be a LayoutMenuParam, because its ids are passed straight to Setup. The
    /// current cursor region is then pushed to the happy-point display.
    /// </summary>
    protected override void SetCustomParam(object arg)
    {
        base.SetCustomParam(arg);

        m_CustomParam = arg as LayoutMenuParam;
        Setup(m_CustomParam.DecoPartsId, m_CustomParam.DecoUniqueId);
        
        m_AreaType = App.SingletonMonoBehaviour<FieldMapController>.Instance.DecoCursolRegion;
        App.SingletonMonoBehaviour<GameMenuController>.Instance.UpdateHappyPointDisplay(m_AreaType);
        
        m_IsCautionLoop = false;// カーソルが別のアイテムになったらフラグを戻す
    }

    public override void Open(object arg)
    {
        base.Open(arg);

        // レイアウトはその場所の情報も必要なので、UI表示はしない
        App.SingletonMonoBehaviour<GameMenuController>.Instance.CloseGlobalMenu();

        m_CloseMyself = false;
        if (m_CustomParam == null) {
            m_CustomParam = new LayoutMenuParam();
        }
        m_CloseFlag = false;
        
        // Buttons stay hidden until OnShow turns them back on.
        m_ButtonRoot.gameObject.SetActive(false);

        App.SingletonMonoBehaviour<GameMenuController>.Instance.CloseDecoPartsList();
        // Lets GameMenuController retarget this window to another decoration by calling Setup;
        // Close sets it back to null.
        App.SingletonMonoBehaviour<GameMenuController>.Instance.UpdateLayoutMenuData = Setup;
        
    }
    
    public override object Close()
    {
        base.Close();
        
        // The parts list is reopened only when this window closed itself for a non-removable
        // decoration; a close started elsewhere leaves it shut.
        if (m_CustomParam.CanRemove == false && m_CloseMyself == true) {
            App.SingletonMonoBehaviour<GameMenuController>.Instance.OpenDecoPartsList();
        }

        App.SingletonMonoBehaviour<GameMenuController>.Instance.UpdateLayoutMenuData = null;
        App.SingletonMonoBehaviour<FieldMapController>.Instance.DeactivateDecoCursol();
        return null;
    }
    
    public override void OnShow()
    {
        base.OnShow();
        
        UpdateDispParts();
        
        if (CanPut == true) {
            m_PutCostDisp.gameObject.SetActive(true);
        } else {
            m_PutCostDisp.gameObject.SetActive(false);
        }

        m_ButtonRoot.gameObject.SetActive(true);
    }

    public override void OnForeground()
    {
        base.OnForeground();
        
        if (m_CloseFlag == true) {
            
            StartCoroutine(DelayClose());
        }
    }

    /// <summary>
    /// Sets the busy flag first so no button reacts during the frame before the dialog manager
    /// closes the window.
    /// </summary>
    public IEnumerator DelayClose()
    {
        m_IsPlaying = true;
        yield return null;    // 一フレーム待たせることでMenuDialogManagerのイベント受け取りを完了させる

        App.SingletonMonoBehaviour<MenuDialogManager>.Instance.CloseDialog(this);
        m_CloseMyself = true;
    }

    /// <summary>
    /// Clears the busy flag, stores the ids and activates the cursor at its current world position;
    /// a missing LayoutMenuParam is replaced by defaults.
    /// </summary>
    void Setup(int decoId, int decoUniqueId)
    {
        m_IsPlaying = false;
        
        if (m_CustomParam == null) {
            m_CustomParam = new LayoutMenuParam();
        }

        //改築不可能な建物かどうか
        if (!m_CustomParam.CanRemove){
            if (m_RemoveButton != null) m_RemoveButton.interactable = false;
            if (m_LevelUpButton != null) m_LevelUpButton.interactable = false;
        }
        //反転不可能な建物かどうか
        if (!m_CustomParam.CanRoll)
        {
            if (m_RollButton != null)
            {
                m_RollButton.interactable = false;
            }
        }
        
        m_CustomParam.DecoPartsId = decoId;
        m_CustomParam.DecoUniqueId = decoUniqueId;

        if (App.SingletonMonoBehaviour<FieldMapController>.Instance != null) {
            
            App.SingletonMonoBehaviour<FieldMapController>.Instance.ActivateDecoCursol(m_CustomParam.DecoPartsId, m_CustomParam.DecoUniqueId, App.SingletonMonoBehaviour<FieldMapController>.Instance.DecoCursolWorldPosition);
        }

        m_IsSetCustomParam = true;
    }

    /// <summary>
    /// オブジェクトの位置へ移動
    /// </summary>
    private void UpdateDispParts()
    {
        if (m_IsSetCustomParam == false || App.SingletonMonoBehaviour<FieldMapController>.Instance == null) {
            return;
        }
        
        // Converts the cursor's screen position with the header-and-footer camera, so the menu
        // sits over the cursor.
        transform.position = App.SingletonMonoBehaviour<MenuManager>.Instance.GetCamera(MenuManager.CanvasType.HeaderAndFooter).ScreenToWorldPoint(App.SingletonMonoBehaviour<FieldMapController>.Instance.DecoCursolPosition);
        
        if (m_AreaType != App.SingletonMonoBehaviour<FieldMapController>.Instance.DecoCursolRegion)
        {
            m_AreaType = App.SingletonMonoBehaviour<FieldMapController>.Instance.DecoCursolRegion;
            App.SingletonMonoBehaviour<GameMenuController>.Instance.UpdateHappyPointDisplay(m_AreaType);
        }
        
        // A negative cost means the spot cannot be built on: with cost -1 the put button is
        // disabled and the cost display hidden, while a cost of 0 or more still needs IsDecoBuilt
        // to allow placing.
        var built = App.SingletonMonoBehaviour<FieldMapController>.Instance.IsDecoBuilt();
        m_PutCostDisp.PutCost = App.SingletonMonoBehaviour<FieldMapController>.Instance.DecoBuiltCost();
        
        var canBuild = m_PutCostDisp.PutCost >= 0;
        
        m_PutButton.interactable = (built && canBuild);
        m_PutCostDisp.gameObject.SetActive(canBuild);
        
        // A negative cost always counts as affordable, so it never starts the loop caution.
        var isEnoughApple = m_PutCostDisp.PutCost <= App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_Apple;
        
        if (isEnoughApple)
        {
            // Restarts the once state from time 0 whenever the cost differs from BeforePutCost,
            // e.g. moving from a 120-apple spot to a 150-apple spot, as long as the new cost is
            // not negative.
            if (m_PutCostDisp.BeforePutCost != m_PutCostDisp.PutCost && m_PutCostDisp.PutCost >= 0)
            {
                m_CautionAnimator.Play(CautionOnceHash, 0, 0); // 強制的に再生をたたせる
            }
            m_IsCautionLoop = false;
        }
        else
        {
            // The loop starts once per shortage; having enough apples again clears the flag so the
            // next shortage starts it again.
            if (m_IsCautionLoop == false)
            {
                m_CautionAnimator.Play(CautionLoopHash);
                m_IsCautionLoop = true;
            }
        }
    }
    
    /// <summary>
    /// リストを閉じた時にDecoID及びユニークIDを更新する
    /// </summary>
    private void UpdateSelectDecoPartsData()
    {
        // Reads the selection through GetSelectDecoData and swaps the ids for an unused copy of
        // that part and level. A missing callback, a null result, or an ID or Level of 0 or less
        // changes nothing; when no unused copy exists, both ids become 0.
        if (m_CustomParam == null) {
            return;
        }
        if (m_CustomParam.GetSelectDecoData == null) {
            return;
        }
        
        var param = m_CustomParam.GetSelectDecoData();
        if (param == null) {
            return;
        }

        if (param.ID <= 0 || param.Level <= 0) {
            return;
        }

        var data = App.SingletonMonoBehaviour<UserDataManager>.Instance.Items.GetUnusedDecoPartsData(param.ID, param.Level);

        if (data == null) {
            m_CustomParam.DecoPartsId = 0;
            m_CustomParam.DecoUniqueId = 0;
            return;
        }
        
        m_CustomParam.DecoPartsId = data.MasterData.Id;
        m_CustomParam.DecoUniqueId = data.UniqueId;
    }

    /// <summary>
    /// Opens the detail dialog for the current unique id with harvest info shown, holding the busy
    /// flag until the close callback runs.
    /// </summary>
    private void OpenDetailWindow()
    {
        if (m_IsPlaying == true) {
            return;
        }
        
        var parameter = new DecoPartsDetailWindow.OpenParameter();
        parameter.UniqueId = m_CustomParam.DecoUniqueId;
        parameter.DispHarvestInfo = true;
        
        DialogParameter.OpenParameter param = new DialogParameter.OpenParameter(
            string.Empty,
            string.Empty,
            null,
            parameter
        );

        m_IsPlaying = true;
        MenuDialogManager.OnDialogClose onClose = (object arg) =>	{
            m_IsPlaying = false;
            return ;
        };
        App.SingletonMonoBehaviour<MenuDialogManager>.Instance.OpenDialog(MenuDialogId.DecoPartsDetial, onClose, param);
    }
    
    #region ButtonCallback
    /// <summary>
    /// 設置ボタンイベント
    /// </summary>
    public void OnPutButton()
    {
        // Ignored while busy. The tutorial tap check runs before placement is attempted, and
        // BuiltWait starts only when BuiltDeco returns true.
        if (m_IsPlaying == true) {
            return;
        }
        TutorialManager.CheckTapAndStopTutorial(TutorialDefs.TapTiming.TapLayoutBuild);

        if (App.SingletonMonoBehaviour<FieldMapController>.Instance != null) {

            // 設置完了判定
            if (App.SingletonMonoBehaviour<FieldMapController>.Instance.BuiltDeco()) {
                StartCoroutine(BuiltWait());
            }
        }
    }
    
    /// <summary>
    /// 設置完了待ち
    /// </summary>
    private IEnumerator BuiltWait(Action callback = null)
    {
        // Polls BuiltWait until the map finishes, then charges the cost, e.g. a cost of 50 calls
        // AddApple(-50) and records 50 apples used. Non-removable parts also add their happy
        // points. With CanContinue and another unused copy of the same part and level, Setup
        // retargets the window to it and clears the busy flag; otherwise the window closes. If the
        // placed part's data cannot be found, the busy flag is cleared and nothing else runs.
        if (m_IsPlaying == true) {
            yield break;
        }

        m_IsPlaying = true;
        
        while (App.SingletonMonoBehaviour<FieldMapController>.Instance.BuiltWait()) {
            yield return null;
        }
        
        App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.AddApple(-m_PutCostDisp.PutCost); // りんご所持数更新
        App.SingletonMonoBehaviour<MissionManager>.Instance.AddCount_Use(MissionDefs.ItemType.Apple, 0, m_PutCostDisp.PutCost);

        UserDecopartsData userDecoData = App.SingletonMonoBehaviour<UserDataManager>.Instance.Items.GetDecopartsData(m_CustomParam.DecoUniqueId);
        if (userDecoData == null)
        {
            m_IsPlaying = false;
            yield break;
        }

        // 改築できなかったら幸せポイント更新
        if (m_CustomParam.CanRemove == false)
        {
            int point = DecoPartsUtility.GetHappyPointValue(userDecoData.MasterData, userDecoData.Level, 1f);
            App.SingletonMonoBehaviour<MissionManager>.Instance.AddCount_Get(MissionDefs.ItemType.HappyPoint, 0, point);
        }

        var unusedDecoNum = App.SingletonMonoBehaviour<UserDataManager>.Instance.Items.GetUnusedDecoPartsNum(userDecoData.MasterId, userDecoData.Level, /*existLayout*/ 0);

        if (m_CustomParam.CanContinue == true && unusedDecoNum > 0)
        {
            UserDecopartsData data = App.SingletonMonoBehaviour<UserDataManager>.Instance.Items.GetUnusedDecoPartsData(m_CustomParam.DecoPartsId, userDecoData.Level);

            m_CustomParam.DecoUniqueId = data.UniqueId;
            Setup(m_CustomParam.DecoPartsId, m_CustomParam.DecoUniqueId);
        }
        else
        {
            App.SingletonMonoBehaviour<MenuDialogManager>.Instance.CloseDialog(this);
            m_CloseMyself = true;
        }
        
        // 建築物リストの表示更新をする
        App.SingletonMonoBehaviour<GameMenuController>.Instance.UpdateDecoPartsListDisplay(userDecoData.MasterData, userDecoData.Level, false);

        App.SingletonMonoBehaviour<GameMenuController>.Instance.UpdateDataDisplay();

        TutorialManager.CheckAndPlayTutorial(TutorialDefs.TimingType.BuildDeco);

        m_IsPlaying = false;
        yield return null;
    }

    /// <summary>
    /// 回転ボタンイベント
    /// </summary>
    public void OnRollButton()
    {
        // Ignored while busy or while a tutorial is active.
        if (m_IsPlaying == true) {
            return;
        }
        if (App.SingletonMonoBehaviour<TutorialManager>.Instance.IsNowEnableTutorial() == true) {
            return;
        }
        
        App.SingletonMonoBehaviour<FieldMapController>.Instance.FlipDeco();
    }

    /// <summary>
    /// 改築ボタンイベント
    /// </summary>
    public void OnLevelUpButton()
    {
        // Checks only the tutorial state, not the busy flag, then opens the strengthen dialog for
        // the current part and unique id with no close callback.
        if (App.SingletonMonoBehaviour<TutorialManager>.Instance.IsNowEnableTutorial() == true) {
            return;
        }
        
        DecoPartsStrengthenWindow.OpenParameter _parameter = new DecoPartsStrengthenWindow.OpenParameter();
        _parameter.Id = m_CustomParam.DecoPartsId;
        _parameter.UniqueId = m_CustomParam.DecoUniqueId;

        DialogParameter.OpenParameter parameter = new DialogParameter.OpenParameter(
            string.Empty,
            string.Empty,
            null,
            _parameter
        );
        App.SingletonMonoBehaviour<MenuDialogManager>.Instance.OpenDialog(MenuDialogId.DecoPartsStrength, null, parameter);
    }

    /// <summary>
    /// 撤去ボタンイベント
    /// </summary>
    public void OnRemoveButton()
    {
        // Holds the busy flag from the moment the confirmation opens. Yes with a successful
        // RemoveDeco hands the flag to RemoveWait; any other outcome clears it. m_CloseMyself is
        // set on Yes even if removal does not start.
        if (App.SingletonMonoBehaviour<TutorialManager>.Instance.IsNowEnableTutorial() == true) {
            return;
        }
        if (m_IsPlaying == true) {
            return;
        }
        m_IsPlaying = true;

        string confirmText = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Home, 903001);
        
        DialogParameter.OpenParameter param = new DialogParameter.OpenParameter(
            string.Empty,
            confirmText,
            null,
            null
        );
        
        // YesNo選択肢ダイアログ
        MenuDialogManager.OnDialogClose onClose = (object result) =>	{
            
            DialogParameter.CloseParameter closeParam = result as DialogParameter.CloseParameter;
            if (closeParam.Result == DialogParameter.ResultType.Yes) {

                m_CloseMyself = true;

                if (App.SingletonMonoBehaviour<FieldMapController>.Instance != null) {
                    
                    // 撤去完了判定
                    if (App.SingletonMonoBehaviour<FieldMapController>.Instance.RemoveDeco()) {
                        
                        StartCoroutine(RemoveWait());
                        return ;
                    }
                }
                m_IsPlaying = false;
            } else {
                m_IsPlaying = false;
            }

            return ;
        };
        App.SingletonMonoBehaviour<MenuDialogManager>.Instance.OpenDialog(MenuDialogId.YesNo, onClose, param);
    }

    /// <summary>
    /// 撤去完了待ち
    /// </summary>
    private IEnumerator RemoveWait()
    {
        // Waits for the map, then records the part's happy points as a loss, e.g. a part worth 30
        // records -30. It refreshes the list entry with true as the last argument, hides the
        // cursor, closes the window and clears the busy flag.
        while (App.SingletonMonoBehaviour<FieldMapController>.Instance.BuiltWait()) {
            yield return null;
        }

        // 幸せポイント更新
        UserDecopartsData decoData = App.SingletonMonoBehaviour<UserDataManager>.Instance.Items.GetDecopartsData(m_CustomParam.DecoUniqueId);
        // 管理簿の更新がその場で反映されないため、改築前に取得した値の符号を逆転させて値とする
        int happyPoint = DecoPartsUtility.GetHappyPointValue(decoData.MasterData, decoData.Level, 1f) * -1;
        
        App.SingletonMonoBehaviour<GameMenuController>.Instance.UpdateDataDisplay();
        App.SingletonMonoBehaviour<MissionManager>.Instance.AddCount_Get(MissionDefs.ItemType.HappyPoint, 0, happyPoint);
        
        App.SingletonMonoBehaviour<GameMenuController>.Instance.UpdateDecoPartsListDisplay(decoData.MasterData, decoData.Level, true);
        App.SingletonMonoBehaviour<FieldMapController>.Instance.DeactivateDecoCursol();
        App.SingletonMonoBehaviour<MenuDialogManager>.Instance.CloseDialog(this);
        
        m_IsPlaying = false;
    }

    /// <summary>
    /// インフォメーションボタンイベント
    /// </summary>
    public void OnInfomationButton()
    {
        if (m_IsPlaying == true) {
            return;
        }
        if (App.SingletonMonoBehaviour<TutorialManager>.Instance.IsNowEnableTutorial() == true) {
            return;
        }
        OpenDetailWindow();
    }

    /// <summary>
    /// 選択解除ボタンイベント
    /// </summary>
    public void OnCloseButton()
    {
        // Ignored while busy or during a tutorial. Hides the cursor, refreshes the part's list
        // entry if its data exists, and closes the window as a self-started close, so Close may
        // reopen the parts list for non-removable parts.
        if (m_IsPlaying == true) {
            return;
        }
        if (App.SingletonMonoBehaviour<TutorialManager>.Instance.IsNowEnableTutorial() == true) {
            return;
        }
        m_IsPlaying = true;

        if (App.SingletonMonoBehaviour<FieldMapController>.Instance != null) {
            
            // カーソル非表示
            App.SingletonMonoBehaviour<FieldMapController>.Instance.DeactivateDecoCursol();
        }

        var userDecopartsData = App.SingletonMonoBehaviour<UserDataManager>.Instance.Items.GetDecopartsData(m_CustomParam.DecoUniqueId);
        if (userDecopartsData != null)
        {
            App.SingletonMonoBehaviour<GameMenuController>.Instance.UpdateDecoPartsListDisplay(userDecopartsData.MasterData, userDecopartsData.Level, /*selected*/false, true); // 建築アイコン色
        }
        
        App.SingletonMonoBehaviour<MenuDialogManager>.Instance.CloseDialog(this);
        m_CloseMyself = true;
    }
    #endregion
}
