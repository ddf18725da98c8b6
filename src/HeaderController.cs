/*
 * Drives the in-game header bar: the status bar, the happy-point readout, the global menu, the
 * event notices and the buttons that switch between the board phase and the decoration phase.
 * Initialize seeds the cached "before" happy-point values from the local profile, or from the
 * visited user's data when another user's map is shown. UpdateUserDataDisplay later compares the
 * cached world total with the current one. When the total has grown, it plays an effect at the
 * icon and starts a coroutine that counts the text up from the cached values to the current ones.
 * BoardPhaseDisplay and BuildPhaseDisplay choose which header elements each phase shows, and
 * SetInteractable gates input on them. The phase buttons switch the scene state, then finish the
 * footer, menu, tutorial and link updates in a callback that runs when the phase-button animation
 * ends.
 */
using FenreTec;
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class HeaderController : MonoBehaviour
{
    [SerializeField]
    private StatusBar m_Statusbar;
    [SerializeField]
    private FlowingTextViewer m_TextViewer;
    [SerializeField]
    private Animator m_PhaseButtonAnimator;
    [SerializeField]
    private Button m_ToDecoButton;
    [SerializeField]
    private Button m_ToBoardButton;
    [SerializeField]
    private Button m_TargetButton;
    [SerializeField]
    private Button m_ShuffleButton;
    [SerializeField]
    private Button m_DecoDispButton;
    [SerializeField]
    private Button m_MultiEventDispButton;
    [SerializeField]
    private Button m_LimitedEventDispButton;
    [SerializeField]
    private MultiEventNotice m_MultiEventNotice;
    [SerializeField]
    private LimitedEventNotice m_LimitedEventNotice;
    [SerializeField]
    private MenuGlobal m_GlobalMenu;
    public StatusBar UserStatus
    {
        get { return m_Statusbar; }
    }
    public MultiEventNotice MultiEventNoticeCtrl
    {
        get { return m_MultiEventNotice; }
    }
    public LimitedEventNotice LimitedEventNoticeCtrl
    {
        get { return m_LimitedEventNotice; }
    }
    [SerializeField]
    private GameObject m_HappyPointRoot;
    [SerializeField]
    private Text m_HappyPointText;
    [SerializeField]
    private Image m_HappyPointIcon;
    [SerializeField]
    private Button m_EndContents;
    /// <summary>
    /// Fetched from m_DecoDispButton on the first call to SetDecoDispSw and reused afterwards.
    /// </summary>
    private ImageSelector m_HideButtonImageSelecter;
    /// <summary>
    /// Area points last written to the readout, or the target of the running count-up;
    /// UpdateUserDataDisplay passes it as the animation start value.
    /// </summary>
    private int m_BeforeAreaPoint;
    /// <summary>
    /// World total last written to the readout; UpdateUserDataDisplay animates only when the
    /// current total is larger than this value.
    /// </summary>
    private int m_BeforeTotalPoint;
    /// <summary>
    /// Area pinned by the last non-Non argument to UpdateUserDataDisplay; Non means the readout
    /// follows the board's current area, and BoardPhaseDisplay resets it to Non.
    /// </summary>
    private AreaDefs.Region m_SettingAreaType;
    /// <summary>
    /// Only stored and returned by the two accessors below; nothing else in this class reads it.
    /// </summary>
    private FullDialogHeaderController m_FullDialogHeader;
    /// <summary>
    /// Puts the phase buttons in their starting state, to-deco shown and to-board hidden, skipping
    /// either one that is not assigned in the inspector.
    /// </summary>
    void Awake()
    {
        if (m_ToDecoButton != null)
        {
            m_ToDecoButton.gameObject.SetActive(true);
        }
        if (m_ToBoardButton != null)
        {
            m_ToBoardButton.gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// Initialize.
    /// </summary>
    public void Initialize()
    {
        // The data defaults to the local user's profile and board area, and is replaced only when
        // another user's map is shown and GetNowUserData returns data for that user; a null result
        // keeps the local values.
        var profileData = App.SingletonMonoBehaviour <UserDataManager>.Instance.Profile;
        var nowArea = App.SingletonMonoBehaviour<UserDataManager>.Instance.Board.OnArea;
        if (!App.SingletonMonoBehaviour<GameSceneController>.Instance.IsNowMyMap)
        {
            var otherUserData = App.SingletonMonoBehaviour<GameSceneController>.Instance.GetNowUserData();
            if (otherUserData != null)
            {
                profileData = otherUserData.Profile;
                nowArea = otherUserData.Board.OnArea;
            }
        }
        // Index 0 of m_HappyPoint is read as the all-area total throughout this class, while area
        // entries are indexed by the region's integer value.
        m_BeforeTotalPoint = profileData.m_HappyPoint[0];
        if (m_GlobalMenu != null)
        {
            m_GlobalMenu.Initialize();
        }
        if (m_Statusbar != null)
        {
            m_Statusbar.Initialize();
        }
        // Drops the viewer reference, so from here on the null checks in BoardPhaseDisplay and
        // BuildPhaseDisplay skip activating it.
        if (m_TextViewer != null)
        {
            m_TextViewer = null;
        }
        if (m_MultiEventNotice != null)
        {
            m_MultiEventNotice.Initialize();
        }
        if (m_LimitedEventNotice != null)
        {
            m_LimitedEventNotice.Initialize();
        }
        // The end-contents button is shown only when a TutorialManager instance exists, no
        // tutorial is currently enabled and the profile reports ranking; in every other case,
        // including a missing TutorialManager, it is hidden.
        if (m_EndContents != null)
        {
            if (App.SingletonMonoBehaviour<TutorialManager>.Instance != null && !App.SingletonMonoBehaviour<TutorialManager>.Instance.IsNowEnableTutorial() && profileData.GetIsRanking())
            {
                m_EndContents.gameObject.SetActive(true);
            }
            else
            {
                m_EndContents.gameObject.SetActive(false);
            }
        }
        //Happy値の取得
        var happyPoint = profileData.m_HappyPoint[(int)nowArea];
        var happyPointAll = profileData.m_HappyPoint[0];
        //アプデ予備処理
        m_BeforeAreaPoint = happyPoint;
        // Seeding both cached values with the current points means the first UpdateUserDataDisplay
        // finds no increase and writes the text directly, without the effect.
        m_BeforeTotalPoint = happyPointAll;
        // The labels come from the local profile's play world even when the points belong to a
        // visited user.
        SetHappayPointData(nowArea, happyPoint, happyPointAll);
    }
    /// <summary>
    /// Sets the interactable.
    /// </summary>
    /// <param name="isActive">If set to <c>true</c> is active.</param>
    public void SetInteractable(bool isActive)
    {
        m_Statusbar.SetInteractable(isActive);
        if (m_GlobalMenu != null)
        {
            m_GlobalMenu.SetInteractable(isActive);
        }
        if (m_TargetButton != null)
        {
            m_TargetButton.interactable = isActive;
        }
        if (m_DecoDispButton != null)
        {
            m_DecoDispButton.interactable = isActive;
        }
        if (m_ShuffleButton != null)
        {
            // Shuffle availability is read from the local user's board, and it overrides isActive:
            // an area that cannot shuffle keeps the button disabled even when the header is
            // enabled.
            if (!App.SingletonMonoBehaviour<UserDataManager>.Instance.Board.IsAreaShuffleExecutable(App.SingletonMonoBehaviour<UserDataManager>.Instance.Board.OnArea))
            {
                m_ShuffleButton.interactable = false;
            }
            else
            {
                m_ShuffleButton.interactable = isActive;
            }
        }
        if (m_ToDecoButton != null)
        {
            m_ToDecoButton.interactable = isActive;
        }
        if (m_ToBoardButton != null)
        {
            m_ToBoardButton.interactable = isActive;
        }
        if (m_MultiEventDispButton != null)
        {
            m_MultiEventDispButton.interactable = isActive;
        }
        if (m_LimitedEventDispButton != null)
        {
            m_LimitedEventDispButton.interactable = isActive;
        }
        if (m_EndContents != null)
        {
            m_EndContents.interactable = isActive;
        }
    }
    /// <summary>
    /// Boards the phase display.
    /// </summary>
    public void BoardPhaseDisplay()
    {
        // Shows the board-phase elements, the opposite of BuildPhaseDisplay, and the player marker
        // through GameMenuController.
        if (m_Statusbar != null)
        {
            m_Statusbar.BoardPhaseDisplay();
        }
        if (m_TextViewer != null)
        {
            m_TextViewer.gameObject.SetActive(true);
        }
        if (m_MultiEventNotice != null)
        {
            m_MultiEventNotice.SetActive(true);
        }
        if (App.SingletonMonoBehaviour<GameMenuController>.Instance != null)
        {
            App.SingletonMonoBehaviour<GameMenuController>.Instance.SetActivePlayerMarker(true);
        }
        if (m_ShuffleButton != null)
        {
            // Interactability is recomputed from the board each time the phase is shown, so it
            // matches the current area before the button appears.
            m_ShuffleButton.interactable = App.SingletonMonoBehaviour<UserDataManager>.Instance.Board.IsAreaShuffleExecutable(App.SingletonMonoBehaviour<UserDataManager>.Instance.Board.OnArea);
            m_ShuffleButton.gameObject.SetActive(true); 
        }
        m_TargetButton.gameObject.SetActive(true);
        m_DecoDispButton.gameObject.SetActive(true);
        // Clearing the pinned area makes the refresh below, and later calls with no argument,
        // follow the board's current area again.
        m_SettingAreaType = AreaDefs.Region.Non;
        UpdateUserDataDisplay();
    }
    /// <summary>
    /// Builds the phase display.
    /// </summary>
    public void BuildPhaseDisplay()
    {
        // Hides the board-only controls (the multi-event notice, the player marker, shuffle,
        // target and deco-display buttons) and makes sure the happy-point root is visible.
        if (m_Statusbar != null)
        {
            m_Statusbar.BuildPhaseDisplay();
        }
        if (m_TextViewer != null)
        {
            m_TextViewer.gameObject.SetActive(true);
        }
        if (m_MultiEventNotice != null)
        {
            m_MultiEventNotice.SetActive(false);
        }
        if (App.SingletonMonoBehaviour<GameMenuController>.Instance != null)
        {
            App.SingletonMonoBehaviour<GameMenuController>.Instance.SetActivePlayerMarker(false);
        }
        if (m_HappyPointRoot != null)
        {
            m_HappyPointRoot.SetActive(true);
        }
        if (m_ShuffleButton != null)
        {
            m_ShuffleButton.gameObject.SetActive(false);
        }
        m_TargetButton.gameObject.SetActive(false);
        m_DecoDispButton.gameObject.SetActive(false);
    }
    /// <summary>
    /// Sets the flow text.
    /// </summary>
    /// <param name="text">Text.</param>
    public void SetFlowText(string text)
    {
        // Passes the text straight to the viewer, so it relies on m_TextViewer still being
        // assigned.
        m_TextViewer.SetFlowingText(text);
    }
    /// <summary>
    /// Updates the user data display.
    /// </summary>
    /// <param name="targetAreaType">Target area type.</param>
    public void UpdateUserDataDisplay(AreaDefs.Region targetAreaType = AreaDefs.Region.Non)
    {
        // The status bar is refreshed first, then the happy-point text, whose source and area are
        // chosen below.
        if (m_Statusbar != null)
        {
            m_Statusbar.UpdateDisplay();
        }
        //表示用Prof
        var profileData = App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile;
        //自分の現在地の情報
        var otherUserData = App.SingletonMonoBehaviour<GameSceneController>.Instance.GetNowUserData();
        if (!App.SingletonMonoBehaviour<GameSceneController>.Instance.IsNowMyMap && otherUserData != null)
        {
            profileData = otherUserData.Profile;
        }
        // There are three cases for the area. With no argument and nothing pinned, the board's
        // current area is used, taken from the visited user on their map. With no argument but a
        // pinned area, the pinned area is used. An explicit region is used and also pinned.
        // Example: a call with region R, then a call with Non, both show R until BoardPhaseDisplay
        // clears the pin.
        AreaDefs.Region nowArea = AreaDefs.Region.Non;
        if (AreaDefs.Region.Non == targetAreaType && AreaDefs.Region.Non == m_SettingAreaType)
        {
            nowArea = App.SingletonMonoBehaviour<UserDataManager>.Instance.Board.OnArea;
            if (!App.SingletonMonoBehaviour<GameSceneController>.Instance.IsNowMyMap && otherUserData != null)
            {
                nowArea = otherUserData.Board.OnArea;
            }
        }
        else if (AreaDefs.Region.Non == targetAreaType)
        {
            nowArea = m_SettingAreaType;
        }
        else
        {
            nowArea = m_SettingAreaType = targetAreaType;
        }
        //Happy値の取得
        var happyPoint = profileData.m_HappyPoint[(int)nowArea];
        var happyPointAll = profileData.m_HappyPoint[0];

        //前回のHappayが少ない場合（エフェクト再生後に呼ばれた場合入る
        if (m_BeforeTotalPoint < happyPointAll)
        {
            PlayAddHappyPointEffect(nowArea, m_BeforeAreaPoint, m_BeforeTotalPoint);
            m_BeforeAreaPoint = happyPoint;
            m_BeforeTotalPoint = happyPointAll;
        }
        else
        {
            //保存
            m_BeforeAreaPoint = happyPoint;
            m_BeforeTotalPoint = happyPointAll;

            // The local map shows area and world points; another user's map shows only the world
            // total.
            if (App.SingletonMonoBehaviour<GameSceneController>.Instance.IsNowMyMap)
            {
                SetHappayPointData(nowArea, happyPoint, happyPointAll);
            }
            else
            {
                SetOtherHappayPointData(m_BeforeTotalPoint);
            }
        }
    }
    /// <summary>
    /// Opens the global menu.
    /// </summary>
    public void OpenGlobalMenu()
    {
        if (m_GlobalMenu != null)
        {
            m_GlobalMenu.OpenMenu();
        }
    }
    /// <summary>
    /// Closes the global menu.
    /// </summary>
    public void CloseGlobalMenu()
    {
        // Does nothing when no global menu is assigned, as do the other menu wrappers below.
        if (m_GlobalMenu == null) { return; }
        m_GlobalMenu.CloseMenu();
    }
    /// <summary>
    /// Determines whether this instance is global menu opened.
    /// </summary>
    /// <returns><c>true</c> if this instance is global menu opened; otherwise, <c>false</c>.</returns>
    public bool IsGlobalMenuOpened()
    {
        // Reports closed when no global menu is assigned.
        if (m_GlobalMenu == null) { return false; }
        return m_GlobalMenu.IsOpen;
    }
    /// <summary>
    /// Sets the global menu notice mark.
    /// </summary>
    /// <param name="type">Type.</param>
    /// <param name="isVisible">If set to <c>true</c> is visible.</param>
    public void SetGlobalMenuNoticeMark(MenuDefs.GlobalMenuType type,bool isVisible)
    {
        if(m_GlobalMenu != null)
        {
            m_GlobalMenu.SetNoticeMarkVisible(type, isVisible);
        }
    }
    /// <summary>
    /// Maps the select call.
    /// </summary>
    public void OpenMapChangeMenu()
    {
        if (m_GlobalMenu != null)
        {
            m_GlobalMenu.MapSelectCall();
        }
    }
    /// <summary>
    /// Opens the additional links.
    /// </summary>
    public void OpenAdditionalLinks()
    {
        if (m_GlobalMenu == null) { return; }
        m_GlobalMenu.SetVisibleLinks(true);
    }
    /// <summary>
    /// Opens the additional links.
    /// </summary>
    public void OpenAdditionalLinksDelay()
    {
        // Same as OpenAdditionalLinks but calls the menu's delayed variant.
        if (m_GlobalMenu == null) { return; }
        m_GlobalMenu.SetVisibleLinksDelay(true);
    }
    /// <summary>
    /// Closes the additional links.
    /// </summary>
    public void CloseAdditionalLinks()
    {
        if (m_GlobalMenu == null) { return; }
        m_GlobalMenu.SetVisibleLinks(false);
    }
    /// <summary>
    /// ボタンからのエフェクトを生成を生成
    /// </summary>
    /// <param name="pos"></param>
    private void CreateButtonEffect(Vector3 pos)
    {
        // Converts the position through screen space: world to screen on the header canvas camera,
        // then screen to world on the UI effect camera. This lets the effect appear over the same
        // on-screen spot even though the two cameras differ; the screen point's z, its distance
        // from the header camera, is reused as the depth in front of the effect camera.
        var mainCamera = App.SingletonMonoBehaviour<MenuManager>.Instance.GetCamera(MenuManager.CanvasType.HeaderAndFooter);
        //スクリーン座標を取得
        var screenPosition = mainCamera.WorldToScreenPoint(pos);
        //エフェクト再生用のカメラを取得し、スクリーン座標からワールド座標へ変換
        Camera effectCamera = GameCameraControllerUtil.GetUIEffectCamera();
        var worldPosition = effectCamera.ScreenToWorldPoint(screenPosition);
        //エフェクトを再生
        GameObject effect = App.SingletonMonoBehaviour<ResourceManager>.Instance.GetResource(ResourceCategory.ObjectInGame, "EF_PhaseChangeButtons") as GameObject;
        var effectObj = App.SingletonMonoBehaviour<EffectManager>.Instance.Create(effect, true);
        effectObj.transform.position = worldPosition;
    }
    /// <summary>
    /// HappyPointのエフェクト再生
    /// </summary>
    /// <param name="areaType">再生地域データ</param>
    public void PlayAddHappyPointEffect(AreaDefs.Region areaType, int beforeAreaPoint, int beforeTotalPoint)
    {
        // Spawns the happy-point effect over m_HappyPointIcon, using the same camera-to-camera
        // conversion as CreateButtonEffect, and then starts the count-up from the given starting
        // values.
        GameObject effect = App.SingletonMonoBehaviour<ResourceManager>.Instance.GetResource(ResourceCategory.ObjectInGame, "EF_get_happypoint_UI") as GameObject;
        var effectObj = App.SingletonMonoBehaviour<EffectManager>.Instance.Create(effect, true);

        //生成位置をハピネスポイント付近へ変更
        var mainCamera = App.SingletonMonoBehaviour<MenuManager>.Instance.GetCamera(MenuManager.CanvasType.HeaderAndFooter);
        //スクリーン座標を取得
        var screenPosition = mainCamera.WorldToScreenPoint(m_HappyPointIcon.transform.position);
        //エフェクト再生用のカメラを取得し、スクリーン座標からワールド座標へ変換
        Camera effectCamera = GameCameraControllerUtil.GetUIEffectCamera();
        effectObj.transform.position = effectCamera.ScreenToWorldPoint(screenPosition);

        StartCoroutine(HappyPointAnimation(areaType, beforeAreaPoint, beforeTotalPoint));
    }
    /// <summary>
    /// Waits two seconds of scaled game time before counting. The target values are read from the
    /// local profile only after that wait, so any change written during it is included.
    /// </summary>
    private IEnumerator HappyPointAnimation(AreaDefs.Region areaType, int beforeAreaPoint, int beforeTotalPoint)
    {
        yield return new WaitForSeconds(2.0f);
        //減算する値
        var before_Area = (float)beforeAreaPoint;
        var after_Area = (float)App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_HappyPoint[(int)areaType];
        var before_Total = (float)beforeTotalPoint;
        var after_Total = (float)App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_HappyPoint[0];

        var nowTime = 0.0f;
        var endTime = 1.0f;
        var area_point = 0.0f;
        var total_point = 0.0f;

        // Each frame advances by Time.deltaTime, eases both numbers over one second and writes
        // them truncated to int, so the text steps between the start and target values.
        while (nowTime < endTime)
        {
            nowTime += Time.deltaTime;
            area_point = Easing.Linear(before_Area, after_Area, nowTime, endTime);
            total_point = Easing.Linear(before_Total, after_Total, nowTime, endTime);
            SetHappayPointData(areaType, (int)area_point, (int)total_point);
            yield return null;
        }

        // The last write uses the exact targets, because the final loop step can overshoot endTime
        // and the int truncation can leave the text just short of the target.
        SetHappayPointData(areaType, (int)after_Area, (int)after_Total);

        yield break;
    }
    /// <summary>
    /// change display type
    /// </summary>
    private bool ChangeDispType()
    {
        // The toggle result is returned to OnDecoPartsDispOnOff, which reads true as "decorations
        // now visible"; the button image is refreshed in between.
        var result = GameCameraControllerUtil.DecoDispChange();
        SetDecoDispSw();
        return result;
    }
    private void SetDecoDispSw()
    {
        // If the deco-display button has no ImageSelector component, the method returns without
        // changing anything.
        if (m_HideButtonImageSelecter == null)
        {
            m_HideButtonImageSelecter = m_DecoDispButton.GetComponent<ImageSelector>();
        }
        if (m_HideButtonImageSelecter == null)
        {
            return;
        }
        // Three display states map to three button images; any other state value leaves the
        // current image unchanged.
        switch (GameCameraControllerUtil.DecoDispState())
        {
            case 0:
                m_HideButtonImageSelecter.Apply("Button_decoHide_off");
                break;
            case 1:
                m_HideButtonImageSelecter.Apply("Button_decoHide_off2");
                break;
            case 2:
                m_HideButtonImageSelecter.Apply("Button_decoHide_on");
                break;
        }
        
    }
    /// <summary>
    /// Sets the full dialog header reference.
    /// </summary>
    /// <param name="reference">Reference.</param>
    public void SetFullDialogHeaderReference(FullDialogHeaderController reference = null)
    {
        // Both branches store the argument, so calling with no argument clears the reference.
        if (reference == null)
        {
            m_FullDialogHeader = null;
        }
        else
        {
            m_FullDialogHeader = reference;
        }

    }
    /// <summary>
    /// Gets the full dialog header reference.
    /// </summary>
    /// <returns>The full dialog header reference.</returns>
    public FullDialogHeaderController GetFullDialogHeaderReference()
    {
        return m_FullDialogHeader;
    }
    /// <summary>
    /// Sets the happay point data.
    /// </summary>
    /// <param name="areaType">Area type.</param>
    /// <param name="areaPoint">Area point.</param>
    /// <param name="allAreaPoint">All area point.</param>
    private void SetHappayPointData(AreaDefs.Region areaType, int areaPoint, int allAreaPoint)
    {
        if (m_HappyPointText == null) { return; }

        // With a play world set, the text shows the area name and points, then the world name and
        // total. With play world 0, it shows the total and then the world name looked up for id 0.
        int playWorld = App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_PlayWorld;
        if (playWorld != 0)
        {
            // The area id joins the decimal digits of the world and the region number, for example
            // world 3 and region 2 give "32", which is 32, and world 3 with region 12 gives 312.
            int areaId = int.Parse(App.SingletonMonoBehaviour <UserDataManager>.Instance.Profile.m_PlayWorld.ToString() + ((int)areaType).ToString());
            string areaText = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.AreaName, areaId, true);
            string worldText = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.WorldName, playWorld, true);
            string areaString = areaText + " " + areaPoint;
            string worldString = worldText + " " + allAreaPoint;
            m_HappyPointText.text = string.Format("{0} / {1}", areaString, worldString);   
        }
        else
        {
            string worldText = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.WorldName, playWorld, true);
            m_HappyPointText.text = string.Format("{0} / {1}", allAreaPoint, worldText);
        }
    }
    /// <summary>
    /// 他ユーザーのハピネスポイントの表示ポイント
    /// </summary>
    /// <param name="allAreaPoint"></param>
    private void SetOtherHappayPointData(int allAreaPoint)
    {
        if (m_HappyPointText == null) { return; }
        // The world name is taken from the local profile's play world and joined directly to the
        // total, with no separator, unlike the own-map format.
        string worldText = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.WorldName, App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_PlayWorld, true);
        m_HappyPointText.text = worldText + allAreaPoint;
    }
    #region UI
    /// <summary>
    /// ターゲット表示がタップされました
    /// </summary>
    public void OnTargetDisplayButton()
    {
        // Centers the camera on the target, then adds one to the custom mission counter when a
        // MissionManager exists.
        GameCameraControllerUtil.GotoCenteringTarget();

        if (App.SingletonMonoBehaviour<MissionManager>.Instance != null)
        {
            //ミッション 7000512
            App.SingletonMonoBehaviour<MissionManager>.Instance.SetCount_Custom(7000512, 1);
        }
    }
    /// <summary>
    /// デコ表示の非表示が切り替わった
    /// </summary>
    public void OnDecoPartsDispOnOff()
    {
        // The mission is counted only when the toggle leaves decorations visible, not when it
        // hides them.
        var isVisible = ChangeDispType();

        if (isVisible)
        {
            if (App.SingletonMonoBehaviour<MissionManager>.Instance != null)
            {
                //ミッション 7000501
                App.SingletonMonoBehaviour<MissionManager>.Instance.SetCount_Custom(7000501, 1);
            }
        }
    }
    public void OnDistinationShuffle()
    {
        // Shuffle availability is checked again at tap time, because the button's interactable
        // state may be stale. The call is then dispatched through GameObjectUtil to
        // ISugorokuDistinationShuffle receivers, located with the "GameManager" tag and
        // "GameSceneController" arguments.
        if (App.SingletonMonoBehaviour<UserDataManager>.Instance.Board.IsAreaShuffleExecutable(App.SingletonMonoBehaviour<UserDataManager>.Instance.Board.OnArea))
        {
            GameObjectUtil.CallExecuteEventToFindGameObjectWithTag<ISugorokuDistinationShuffle>("GameManager",
                                                                                                  "GameSceneController",
                                                                                                null,
                                                                                (reciever, y) =>
                                                                                {
                                                                                    reciever.OnDistinationShuffle();
                                                                                });
        }
    }
    /// <summary>
    /// チュートリアルでタップされたときに戻すボタン
    /// </summary>
    public void OnChangeToDecoButton()
    {
        // A tap while the scene's touch flag is set returns early; otherwise the flag is set, so a
        // second tap during the transition cannot start another.
        if (App.SingletonMonoBehaviour<GameSceneController>.Instance != null)
        {
            if (App.SingletonMonoBehaviour<GameSceneController>.Instance.isTouch == true)
            {
                return;
            }
            App.SingletonMonoBehaviour<GameSceneController>.Instance.SetNowTouch();
        }
        TutorialManager.CheckTapAndStopTutorial(TutorialDefs.TapTiming.ChangeToDecoPhase);
        if (App.SingletonMonoBehaviour<GameMenuController>.Instance != null)
        {
            // Menu input stays disabled for the animation and is turned back on in OnAnimationEnd.
            App.SingletonMonoBehaviour<GameMenuController>.Instance.SetInteractable(false);
        }
        if (App.SingletonMonoBehaviour<GameSceneController>.Instance != null)
        {
            // The scene state switches before the animation, but the footer parts, the deco button
            // image, the tutorial check and the closing of links and banner wait for the callback.
            App.SingletonMonoBehaviour<GameSceneController>.Instance.ChangeStateDecoPartImmediatly();
        }
        System.Action OnAnimationEnd = new System.Action(() =>
        {
            var footer = App.SingletonMonoBehaviour<MenuManager>.Instance.GetFooter<FooterController>();
            if (footer != null)
            {
                footer.GamePhaseCtrl.DispDecoPhaseParts();
            }
            SetDecoDispSw();
            if (App.SingletonMonoBehaviour<GameMenuController>.Instance != null)
            {
                App.SingletonMonoBehaviour<GameMenuController>.Instance.SetInteractable(true);
            }
            TutorialManager.CheckAndPlayTutorial(TutorialDefs.TimingType.ChangeDecoPhase, false);
            CloseAdditionalLinks();
            if ( App.SingletonMonoBehaviour<GameMenuController>.Instance != null )
            {
                App.SingletonMonoBehaviour<GameMenuController>.Instance.CloseRotationBanner();
            }
        });
        int animationHash = Animator.StringToHash("PhaseChangeButtons_toDeco");
        // OnAnimationEnd is passed as the completion callback of the phase-button animation
        // coroutine.
        StartCoroutine(MenuUtility.PlayAnimation(m_PhaseButtonAnimator, animationHash, OnAnimationEnd));
    }
    /// <summary>
    /// チュートリアルでタップされたときに戻すボタン
    /// </summary>
    public void OnChangeToBoardButton()
    {
        {
            // The same touch-flag guard as OnChangeToDecoButton.
            if (App.SingletonMonoBehaviour<GameSceneController>.Instance != null)
            {
                if (App.SingletonMonoBehaviour<GameSceneController>.Instance.isTouch == true)
                {
                    return;
                }
                App.SingletonMonoBehaviour<GameSceneController>.Instance.SetNowTouch();
            }
            TutorialManager.CheckTapAndStopTutorial(TutorialDefs.TapTiming.ChangeToBoardPhase);
            // Before the switch, the last system dialog and the global menu are closed and menu
            // input is disabled; the callback re-enables input.
            App.SingletonMonoBehaviour<MenuDialogManager>.Instance.CloseDialog(MenuDialogId.SystemDialogLast);
            if (App.SingletonMonoBehaviour<GameMenuController>.Instance != null)
            {
                App.SingletonMonoBehaviour<GameMenuController>.Instance.SetInteractable(false);
                App.SingletonMonoBehaviour<GameMenuController>.Instance.CloseGlobalMenu();
            }
            if (App.SingletonMonoBehaviour<GameSceneController>.Instance != null)
            {
                App.SingletonMonoBehaviour<GameSceneController>.Instance.ChangeStateSugorokuPartImmediatly();
            }
            // Mirrors the deco callback: it shows the board footer parts and reopens the links and
            // rotation banner that the deco transition closed.
            System.Action OnAnimationEnd = new System.Action(() =>
                                                             {
                var footer = App.SingletonMonoBehaviour<MenuManager>.Instance.GetFooter<FooterController>();
                if (footer != null)
                {
                    footer.GamePhaseCtrl.DispBoardPhaseParts();
                }
                SetDecoDispSw();
                if (App.SingletonMonoBehaviour<GameMenuController>.Instance)
                {
                    App.SingletonMonoBehaviour<GameMenuController>.Instance.SetInteractable(true);
                }
                TutorialManager.CheckAndPlayTutorial(TutorialDefs.TimingType.ChangeBoardPhase, false);
                OpenAdditionalLinks();
                if ( App.SingletonMonoBehaviour<GameMenuController>.Instance != null )
                {
                    App.SingletonMonoBehaviour<GameMenuController>.Instance.OpenRotationBanner();
                }
            });
            int animationHash = Animator.StringToHash("PhaseChangeButtons_toBord");
            StartCoroutine(MenuUtility.PlayAnimation(m_PhaseButtonAnimator, animationHash, OnAnimationEnd));
        }
    }
    /// <summary>
    /// Unlike OnChangeToBoardButton, this has no touch-flag guard, and the scene state switches
    /// only at the end of the animation, after the footer parts, deco image and links are updated.
    /// </summary>
    public void OnChangeToBoard()
    {
        TutorialManager.CheckTapAndStopTutorial(TutorialDefs.TapTiming.ChangeToBoardPhase);
        App.SingletonMonoBehaviour<MenuDialogManager>.Instance.CloseDialog(MenuDialogId.SystemDialogLast);
        if (App.SingletonMonoBehaviour<GameMenuController>.Instance != null)
        {
            App.SingletonMonoBehaviour<GameMenuController>.Instance.SetInteractable(false);
            App.SingletonMonoBehaviour<GameMenuController>.Instance.CloseGlobalMenu();
        }
        System.Action OnAnimationEnd = new System.Action(() =>
                                                         {
            var footer = App.SingletonMonoBehaviour<MenuManager>.Instance.GetFooter<FooterController>();
            if (footer != null)
            {
                footer.GamePhaseCtrl.DispBoardPhaseParts();
            }
            SetDecoDispSw();
            OpenAdditionalLinks();
            if (App.SingletonMonoBehaviour<GameSceneController>.Instance != null)
            {
                App.SingletonMonoBehaviour<GameSceneController>.Instance.ChangeStateSugorokuPartImmediatly();
            }
        });
        int animationHash = Animator.StringToHash("PhaseChangeButtons_toBord");
        StartCoroutine(MenuUtility.PlayAnimation(m_PhaseButtonAnimator, animationHash, OnAnimationEnd));
    }
    #endregion
    /// <summary>
    /// Closes the last system dialog and the global menu and disables menu input, then opens the
    /// ranking dialog, whose close callback turns menu input back on.
    /// </summary>
    public void OnEndContentsButton()
    {
        TutorialManager.CheckTapAndStopTutorial(TutorialDefs.TapTiming.ChangeToBoardPhase);
        App.SingletonMonoBehaviour<MenuDialogManager>.Instance.CloseDialog(MenuDialogId.SystemDialogLast);
        if (App.SingletonMonoBehaviour<GameMenuController>.Instance != null)
        {
            App.SingletonMonoBehaviour<GameMenuController>.Instance.SetInteractable(false);
            App.SingletonMonoBehaviour<GameMenuController>.Instance.CloseGlobalMenu();
        }
        
        // Without a global menu or MasterDataManager the method stops here, before the dialog is
        // opened.
        if (m_GlobalMenu == null || App.SingletonMonoBehaviour<MasterDataManager>.Instance == null)
        {
            return;
        }

        if (App.SingletonMonoBehaviour<MenuDialogManager>.Instance != null)
        {
            App.SingletonMonoBehaviour<MenuDialogManager>.Instance.CloseDialog(MenuDialogId.SystemDialogLast);
        }

            MenuDialogManager.OnDialogClose onCloseEndContents = (object arg) =>
            {
                //ここのメニュー関係を再接続
                App.SingletonMonoBehaviour<GameMenuController>.Instance.SetInteractable(true);
            };
            App.SingletonMonoBehaviour<MenuDialogManager>.Instance.OpenDialog(MenuDialogId.EndContentsRanking, onCloseEndContents, null, true);
    }
}
