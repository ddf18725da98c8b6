/*
 * Runs the board-phase footer: once Initialize has set m_IsActive, it refreshes the move count,
 * max, recovery countdown and stamina gauge every frame, and it turns the press, drag-out and
 * release of the roll button into OnRoll, OnCancel and OnShot events for
 * ISugorokuDiceRequestHandler receivers found through GameObjectUtil. A press records
 * m_InputStartTime and arms m_CanDiceRoll and m_IsDiceRolling, and the later move-out or click
 * reads them to decide between cancelling and shooting. When the user has no moves left, or taps
 * the recovery button, a chain of dialogs ends either in the shop or in the Recovery coroutine.
 * That coroutine locks input, waits on a network request and then refreshes the menu display.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class BoardPhaseParts : MenuResideObject
{
  /// <summary>
  /// Minimum hold time in seconds between press start and click. For example, a press at 5.00 and a
  /// click at 5.08 gives 0.08, which is at most 0.1, so the roll is cancelled instead of shot.
  /// </summary>
  public const float InputInvalidTime = 0.1f;
  [SerializeField]
  private Text m_StaminaNumText;
  [SerializeField]
  private Text m_StaminaMaxNumText;
  [SerializeField]
  private Animator m_StaminaAnimator;
  [SerializeField]
  private Text m_TimeToNextDiceText;
  [SerializeField]
  private GaugeController m_StaminaGage;
  [SerializeField]
  private GameObject m_UseDiceNumObject;
  [SerializeField]
  private Button m_DiceRollButton;
  [SerializeField]
  private Button m_ItemButton;
  [SerializeField]
  private Button m_SutaminaButton;
  [SerializeField]
  private ItemIconDisplay m_MyItemIcon;
  [SerializeField]
  private ItemIconDisplay m_LuckeyItemIcon;
  [SerializeField]
  private ItemIconDisplay m_LilizabethItemIcon;
  /// <summary>
  /// Set true on each accepted press start and cleared by OnMoveOut, so a click after the pointer
  /// has left the button does nothing.
  /// </summary>
  private bool m_CanDiceRoll = true;
  /// <summary>
  /// Time.time of the last accepted press; OnRollButtonClick subtracts it from the click time to
  /// apply InputInvalidTime.
  /// </summary>
  private float m_InputStartTime;
  /// <summary>
  /// True from an accepted press start until a move-out or a click; while it is set,
  /// OnRollButtonPressStart ignores further presses.
  /// </summary>
  private bool m_IsDiceRolling;

  private void Update()
  {
    // Nothing is read or drawn until Initialize has finished and set m_IsActive.
    if (!this.m_IsActive)
      return;
    this.DispDataUpdate();
  }

  public override void Initialize()
  {
    // The header/footer camera turns the world positions of these UI elements into screen
    // positions that other managers use for effects.
    Camera camera = App.SingletonMonoBehaviour<MenuManager>.Instance.GetCamera(MenuManager.CanvasType.HeaderAndFooter);
    App.SingletonMonoBehaviour<DiceShotManager>.Instance.DiceDispPos2D = camera.WorldToScreenPoint(this.m_DiceRollButton.transform.position);
    if (this.m_MyItemIcon != null)
      App.SingletonMonoBehaviour<GameMenuController>.Instance.MyItemPos2D = camera.WorldToScreenPoint(this.m_MyItemIcon.transform.position);
    // A delegate is handed over instead of a fixed point because the Lilizabeth icon's slot
    // depends on which other icons are visible when it is asked.
    App.SingletonMonoBehaviour<GameMenuController>.Instance.LilizabethItemPos2D = new Func<Vector3>(this.LilizabethItemPos2D);
    this.m_UseDiceNumObject.SetActive(false);
    // The gauge spans one recovery interval. When the move count is over max it is drawn with the
    // full interval; otherwise it gets the profile's NumMoveUpdateSeconds. DispDataUpdate repeats
    // the same rule every frame.
    if (this.m_StaminaGage != null)
    {
      this.m_StaminaGage.Initialize(UserProfileData.NUMMOVE_RECOVERY_SECONDS);
      if (App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.NumMoveIsOverMax())
        this.m_StaminaGage.DispDataUpdate(UserProfileData.NUMMOVE_RECOVERY_SECONDS);
      else
        this.m_StaminaGage.DispDataUpdate(App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.NumMoveUpdateSeconds);
    }
    // Icons start with item id 0 and 0 turns; UpdateItemIcon later fills in real values.
    if (this.m_MyItemIcon != null)
      this.m_MyItemIcon.Setup(0, 0);
    if (this.m_LuckeyItemIcon != null)
      this.m_LuckeyItemIcon.Setup(0, 0);
    if (this.m_LilizabethItemIcon != null)
      this.m_LilizabethItemIcon.Setup(0, 0);
    this.DispDataUpdate();
    // Set last, so Update only starts refreshing after every part above is in place.
    this.m_IsActive = true;
  }

  /// <summary>
  /// Puts the Lilizabeth icon to the right of the visible icons and returns its screen position. It
  /// starts from the my-item icon's local position and shifts x by that icon's width for each
  /// active my-item or luckey icon. With a width of 100: both active gives x+200, one active gives
  /// x+100, and none leaves it on top of the my-item slot. It moves the icon's transform as a side
  /// effect and expects all three icon fields to be assigned.
  /// </summary>
  public Vector3 LilizabethItemPos2D()
  {
    Camera camera = App.SingletonMonoBehaviour<MenuManager>.Instance.GetCamera(MenuManager.CanvasType.HeaderAndFooter);
    Vector3 localPosition = this.m_MyItemIcon.transform.localPosition;
    int num = 0;
    if (this.m_MyItemIcon.gameObject.activeSelf)
      ++num;
    if (this.m_LuckeyItemIcon.gameObject.activeSelf)
      ++num;
    localPosition.x += this.m_MyItemIcon.GetComponent<RectTransform>().sizeDelta.x * num;
    this.m_LilizabethItemIcon.transform.localPosition = localPosition;
    return camera.WorldToScreenPoint(this.m_LilizabethItemIcon.transform.position);
  }

  /// <summary>
  /// Called from Initialize and from Update every frame. Each display element is optional and
  /// skipped when unassigned. The max text gets a "/" prefix so the pair reads as, for example, "3"
  /// and "/5".
  /// </summary>
  public void DispDataUpdate()
  {
    if (this.m_StaminaNumText != null)
      this.m_StaminaNumText.text = App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.NumMove.ToString();
    if (this.m_StaminaMaxNumText != null)
      this.m_StaminaMaxNumText.text = "/" + App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_MaxMove.ToString();
    if (this.m_TimeToNextDiceText != null)
      this.m_TimeToNextDiceText.text = App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.NumMoveRecoveryRemainTimeToString();
    if (this.m_StaminaGage == null)
      return;
    if (App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.NumMoveIsOverMax())
      this.m_StaminaGage.DispDataUpdate(UserProfileData.NUMMOVE_RECOVERY_SECONDS);
    else
      this.m_StaminaGage.DispDataUpdate(App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.NumMoveUpdateSeconds);
  }

  /// <summary>
  /// Does nothing without a BoardItemManager. For the player, system and lilizabeth user types it
  /// gets the item in effect and its remaining turns, sets up the matching icon, then refreshes all
  /// three displays. Setup runs before UpdateDataDisplay so each display shows the new data.
  /// </summary>
  public void UpdateItemIcon()
  {
    if (App.SingletonMonoBehaviour<BoardItemManager>.Instance == null)
      return;
    int effectItemIdFromUser = App.SingletonMonoBehaviour<BoardItemManager>.Instance.GetEffectItemIdFromUser(BoardItemManager.ItemUserType.player);
    this.m_MyItemIcon.Setup(effectItemIdFromUser, App.SingletonMonoBehaviour<BoardItemManager>.Instance.LeftTurnItem(effectItemIdFromUser));
    int itemIdFromUser1 = App.SingletonMonoBehaviour<BoardItemManager>.Instance.GetEffectItemIdFromUser(BoardItemManager.ItemUserType.system);
    this.m_LuckeyItemIcon.Setup(itemIdFromUser1, App.SingletonMonoBehaviour<BoardItemManager>.Instance.LeftTurnItem(itemIdFromUser1));
    int itemIdFromUser2 = App.SingletonMonoBehaviour<BoardItemManager>.Instance.GetEffectItemIdFromUser(BoardItemManager.ItemUserType.lilizabeth);
    this.m_LilizabethItemIcon.Setup(itemIdFromUser2, App.SingletonMonoBehaviour<BoardItemManager>.Instance.LeftTurnItem(itemIdFromUser2));
    this.m_MyItemIcon.UpdateDataDisplay();
    this.m_LuckeyItemIcon.UpdateDataDisplay();
    this.m_LilizabethItemIcon.UpdateDataDisplay();
  }

  public void ItemSelected(object arg)
  {
    DialogParameter.CloseParameter closeParameter = arg as DialogParameter.CloseParameter;
    if (closeParameter == null || closeParameter.Result != DialogParameter.ResultType.DECIDE)
      return;
  }

  /// <summary>
  /// Enables or disables the roll, item and stamina buttons and the three item icons together. The
  /// item button stays off whenever BoardItemManager reports board items disabled, whatever
  /// isActive is. Every other control follows isActive directly.
  /// </summary>
  public void SetInteractable(bool isActive)
  {
    if (this.m_DiceRollButton != null)
      this.m_DiceRollButton.interactable = isActive;
    if (this.m_ItemButton != null)
    {
      if (App.SingletonMonoBehaviour<BoardItemManager>.Instance.IsDisableBoaldItems)
        this.m_ItemButton.interactable = false;
      else
        this.m_ItemButton.interactable = isActive;
    }
    if (this.m_SutaminaButton != null)
      this.m_SutaminaButton.interactable = isActive;
    if (this.m_MyItemIcon != null)
      this.m_MyItemIcon.SetInteractable(isActive);
    if (this.m_LuckeyItemIcon != null)
      this.m_LuckeyItemIcon.SetInteractable(isActive);
    if (this.m_LilizabethItemIcon == null)
      return;
    this.m_LilizabethItemIcon.SetInteractable(isActive);
  }

  /// <summary>
  /// Reached from the roll click when the move count is zero or less. It checks whether the user
  /// has neither a recovery ticket nor enough gems for a recovery before picking between the ad
  /// wait and OpenShortageWindow.
  /// </summary>
  private void OpenShortageWindowUseAd()
  {
    if (App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_RecoveryTicket == 0 && App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_Gem < UserProfileData.NUMMOVE_RECOVERY_GEMS)
    {
      int num = 0;
      if (num != 0)
        this.StartCoroutine(this.WaitAdExec(num, true));
      else
        this.OpenShortageWindow();
    }
    else
      this.OpenShortageWindow();
  }

  private IEnumerator WaitAdExec(int adId, bool openShortageWindow)
  {
    yield return null;
  }

  /// <summary>
  /// Uses the same affordability test as the caller, with two outcomes. If the user cannot pay, a
  /// Yes/No dialog is shown, and its DECIDE leads to the shop on the Diamond tab. Otherwise a
  /// confirmation shows the currency name, the current count and the count after paying, and DECIDE
  /// starts Recovery.
  /// </summary>
  private void OpenShortageWindow()
  {
    string title = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Home, 1001001, true);
    if (App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_RecoveryTicket == 0 && App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_Gem < UserProfileData.NUMMOVE_RECOVERY_GEMS)
    {
      string message = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Home, 1001003, true);
      DialogParameter.OpenParameter parameter = new DialogParameter.OpenParameter(title, message, null, null, TextAnchor.UpperCenter);
      MenuDialogManager.OnDialogClose onClose = arg =>
      {
        DialogParameter.CloseParameter closeParameter = arg as DialogParameter.CloseParameter;
        if (closeParameter == null || closeParameter.Result != DialogParameter.ResultType.DECIDE)
          return;
        // All open dialogs are destroyed before the shop opens, so the shop is not stacked over
        // the shortage dialog. ForceMove and the Diamond selection are passed to ShopTopWindow
        // through the custom parameter.
        App.SingletonMonoBehaviour<MenuDialogManager>.Instance.DestroyAllDialog();
        if (App.SingletonMonoBehaviour<GameMenuController>.Instance != null)
          App.SingletonMonoBehaviour<GameMenuController>.Instance.FullScreenImageSetFade(true, 0.5f);
        ShopTopWindow.OpenParameter customParam = new ShopTopWindow.OpenParameter();
        customParam.ForceMove = true;
        customParam.SelectShop = ShopTopWindow.ShopSelect.Diamond;
        DialogParameter.OpenParameter openParam = new DialogParameter.OpenParameter(string.Empty, string.Empty, null, customParam, TextAnchor.UpperCenter);
        App.SingletonMonoBehaviour<MenuDialogManager>.Instance.OpenDialog(MenuDialogId.ShopTop, null, openParam, false);
      };
      App.SingletonMonoBehaviour<MenuDialogManager>.Instance.OpenDialog(MenuDialogId.YesNo, onClose, parameter, true);
    }
    else
    {
      // Gems are the default payment. Any ticket count above zero switches to the ticket, which
      // costs exactly one. Example with a gem cost of 10: 50 gems and no ticket gives "50" and
      // "40"; 3 tickets gives "3" and "2" under the ticket name.
      string messageFormat = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Home, 1001002, true);
      string currencyName = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Global, 100003, true);
      bool useTicket = false;
      int haveCount = App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_Gem;
      int afterCount = haveCount - UserProfileData.NUMMOVE_RECOVERY_GEMS;
      if (App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_RecoveryTicket > 0)
      {
        useTicket = true;
        currencyName = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Global, 100004, true);
        haveCount = App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_RecoveryTicket;
        afterCount = haveCount - 1;
      }
      MenuDialogTwoButtons.OpenParameter twoButtonParam = new MenuDialogTwoButtons.OpenParameter();
      twoButtonParam.MessageFontSize = 40;
      DialogParameter.OpenParameter twoButtonOpenParam = new DialogParameter.OpenParameter(title, string.Format(messageFormat, currencyName, haveCount.ToString(), afterCount.ToString()), null, twoButtonParam, TextAnchor.UpperCenter);
      // A null close parameter is ignored. Third is the extra button of the three-button dialog.
      // DECIDE starts Recovery, and any other result does nothing.
      MenuDialogManager.OnDialogClose onClose = arg =>
      {
        DialogParameter.CloseParameter closeParameter = arg as DialogParameter.CloseParameter;
        if (closeParameter == null)
          return;
        if (closeParameter.Result == DialogParameter.ResultType.Third)
        {
          int num = 0;
          if (num != 0)
            this.StartCoroutine(this.WaitAdExec(num, false));
          return;
        }
        if (closeParameter.Result != DialogParameter.ResultType.DECIDE)
          return;
        // useTicket is captured from the enclosing method, so the server is asked to spend the
        // same currency the message showed.
        this.StartCoroutine(this.Recovery(useTicket));
      };
      // A nonzero ad id selects the three-button dialog with an extra third button. Otherwise the
      // plain Yes/No dialog opens with the same message and the same close callback.
      int adId = 0;
      if (adId != 0)
      {
        MenuDialogThreeButtons.OpenParameter threeButtonParam = new MenuDialogThreeButtons.OpenParameter();
        threeButtonParam.MessageFontSize = 40;
        threeButtonParam.ThirdButtonName = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Home, 1001010, true);
        DialogParameter.OpenParameter threeButtonOpenParam = new DialogParameter.OpenParameter(title, string.Format(messageFormat, currencyName, haveCount.ToString(), afterCount.ToString()), null, threeButtonParam, TextAnchor.UpperCenter);
        App.SingletonMonoBehaviour<MenuDialogManager>.Instance.OpenDialog(MenuDialogId.MenuDialogYesNoThird, onClose, threeButtonOpenParam, true);
      }
      else
        App.SingletonMonoBehaviour<MenuDialogManager>.Instance.OpenDialog(MenuDialogId.YesNo, onClose, twoButtonOpenParam, true);
    }
  }

  /// <summary>
  /// Coroutine for one recovery. The max and current move counts are read before the request so the
  /// success message can show before and after. recover is now + max; for example, now 2 and max 5
  /// give "2/5" and "7/5". The menu and camera scroll are locked for the whole request and unlocked
  /// afterwards.
  /// </summary>
  private IEnumerator Recovery(bool useTicket)
  {
    int max = App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_MaxMove;
    int now = App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.NumMove;
    int recover = now + max;
    if (App.SingletonMonoBehaviour<GameMenuController>.Instance != null)
      App.SingletonMonoBehaviour<GameMenuController>.Instance.SetInteractable(false);
    if (App.SingletonMonoBehaviour<GameCameraController>.Instance != null)
      App.SingletonMonoBehaviour<GameCameraController>.Instance.SetScrollEnable(false);
    int handle = App.SingletonMonoBehaviour<NetworkManager>.Instance.Request(new NetworkRequestDiceRecovery(useTicket));
    // A handle of 0 means no request was started. The coroutine then skips the wait, the dialog
    // and the refresh, and only unlocks the input.
    if (handle != 0)
    {
      // Polls once per frame until the NetworkManager reports the request done.
      while (!App.SingletonMonoBehaviour<NetworkManager>.Instance.RequestIsDone(handle))
        yield return null;
      NetworkRequestDiceRecovery res = App.SingletonMonoBehaviour<NetworkManager>.Instance.GetRequestObj(handle) as NetworkRequestDiceRecovery;
      // A result_code of 0 is the only case that shows the success dialog. The display refresh and
      // sound below run for every completed request, whatever its code.
      if (res.response.result_code == 0)
      {
        MenuDialogDecide.OpenParameter customParam = new MenuDialogDecide.OpenParameter();
        customParam.ButtonName = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Global, 103, true);
        customParam.RescaleByRowCharaMax = false;
        customParam.MessageFontSize = 40;
        string title = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Home, 1001005, true);
        string message = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Home, 1001004, true);
        message = string.Format(message, now.ToString() + "/" + max.ToString(), recover.ToString() + "/" + max.ToString());
        DialogParameter.OpenParameter openParam = new DialogParameter.OpenParameter(title, message, null, customParam, TextAnchor.UpperCenter);
        App.SingletonMonoBehaviour<MenuDialogManager>.Instance.OpenDialog(MenuDialogId.SysDialogStart, null, openParam, true);
      }
      App.SingletonMonoBehaviour<GameMenuController>.Instance.UpdateDataDisplay();
      App.SingletonMonoBehaviour<SoundControl.SoundManager>.Instance.SePlay("SE_happy", false);
    }
    // Runs on both paths, so the menu and camera scroll are unlocked whether or not a request was
    // made.
    if (App.SingletonMonoBehaviour<GameMenuController>.Instance != null)
      App.SingletonMonoBehaviour<GameMenuController>.Instance.SetInteractable(true);
    if (App.SingletonMonoBehaviour<GameCameraController>.Instance != null)
      App.SingletonMonoBehaviour<GameCameraController>.Instance.SetScrollEnable(true);
    yield return null;
  }

  /// <summary>
  /// Ignored while a roll is already running, while the button is disabled, or when the sugoroku
  /// controller is not in WaitDice. OnCancel is sent before OnRoll so any earlier roll state is
  /// reset before a new one starts.
  /// </summary>
  public void OnRollButtonPressStart()
  {
    if (this.m_IsDiceRolling || !this.m_DiceRollButton.interactable || App.SingletonMonoBehaviour<GameSugorokuPartController>.Instance.state != GameSugorokuPartController.State.WaitDice)
      return;
    GameObjectUtil.CallExecuteEventToFindGameObjectWithTag<ISugorokuDiceRequestHandler>("GameManager", "DiceShotManager", null, (receiver, ev) => receiver.OnCancel());
    // The press time and the re-armed m_CanDiceRoll are read by OnRollButtonClick to tell a short
    // tap from a real shot.
    this.m_InputStartTime = Time.time;
    this.m_CanDiceRoll = true;
    if (this.m_StaminaAnimator != null)
      this.m_StaminaAnimator.Play(MenuDefs.HashLoop);
    this.m_UseDiceNumObject.SetActive(true);
    GameObjectUtil.CallExecuteEventToFindGameObjectWithTag<ISugorokuDiceRequestHandler>("GameManager", "DiceShotManager", null, (receiver, ev) => receiver.OnRoll());
    this.m_IsDiceRolling = true;
    App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_IsUserMoveItemFlag = false;
  }

  /// <summary>
  /// Pointer leaving the button. m_IsDiceRolling is always cleared so a new press can start. The
  /// rest only runs while the button is interactable: it hides the dice indicator, disarms
  /// m_CanDiceRoll so the following click is ignored, returns the animator to idle and cancels the
  /// roll.
  /// </summary>
  public void OnMoveOut()
  {
    this.m_IsDiceRolling = false;
    if (!this.m_DiceRollButton.interactable)
      return;
    this.m_UseDiceNumObject.SetActive(false);
    this.m_CanDiceRoll = false;
    if (this.m_StaminaAnimator != null)
      this.m_StaminaAnimator.Play(MenuDefs.HashIdle);
    GameObjectUtil.CallExecuteEventToFindGameObjectWithTag<ISugorokuDiceRequestHandler>("GameManager", "DiceShotManager", null, (receiver, ev) => receiver.OnCancel());
  }

  /// <summary>
  /// Release of the roll button. GameSceneController's isTouch acts as a shared touch lock: it is
  /// checked first, then claimed with SetNowTouch, so the same touch is not handled twice. The dice
  /// request is then cancelled, shot or replaced by the shortage flow.
  /// </summary>
  public void OnRollButtonClick()
  {
    if (App.SingletonMonoBehaviour<GameSceneController>.Instance != null)
    {
      if (App.SingletonMonoBehaviour<GameSceneController>.Instance.isTouch)
        return;
      App.SingletonMonoBehaviour<GameSceneController>.Instance.SetNowTouch();
    }
    this.m_IsDiceRolling = false;
    // A disabled button, or a roll disarmed by OnMoveOut, ends here without sending any event.
    if (!this.m_DiceRollButton.interactable || !this.m_CanDiceRoll)
      return;
    GameObjectUtil.CallExecuteEventToFindGameObjectWithTag<ISugorokuDiceRequestHandler>("GameManager", "DiceShotManager", null, (receiver, ev) => receiver.OnCancel());
    this.m_UseDiceNumObject.SetActive(false);
    // With zero or fewer moves, no shot is sent and the user is led to recovery instead.
    if (App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.NumMove <= 0)
    {
      this.OpenShortageWindowUseAd();
    }
    else
    {
      // A release within InputInvalidTime of the press counts as a tap and only cancels. Example:
      // 0.05 s cancels, while 0.3 s shoots.
      if (Time.time - this.m_InputStartTime <= BoardPhaseParts.InputInvalidTime)
      {
        GameObjectUtil.CallExecuteEventToFindGameObjectWithTag<ISugorokuDiceRequestHandler>("GameManager", "DiceShotManager", null, (receiver, ev) => receiver.OnCancel());
      }
      else
      {
        // The menu is locked and the global menu closed before OnShot, so no other input can slip
        // in while the dice is thrown.
        App.SingletonMonoBehaviour<GameMenuController>.Instance.SetInteractable(false);
        HeaderController header = App.SingletonMonoBehaviour<MenuManager>.Instance.GetHeader<HeaderController>();
        if (header != null)
          header.CloseGlobalMenu();
        GameObjectUtil.CallExecuteEventToFindGameObjectWithTag<ISugorokuDiceRequestHandler>("GameManager", "DiceShotManager", null, (receiver, ev) => receiver.OnShot());
        App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_IsUserMoveItemFlag = false;
        if (this.m_StaminaAnimator != null)
          this.m_StaminaAnimator.Play("Update");
      }
    }
  }

  /// <summary>
  /// Plays the stamina animator's "Update" state, the same state a shot plays; does nothing without
  /// an animator.
  /// </summary>
  public void ExpandStaminaAnimationPlay()
  {
    if (this.m_StaminaAnimator == null)
      return;
    this.m_StaminaAnimator.Play("Update");
  }

  /// <summary>
  /// Returns the stamina animator to idle; does nothing without an animator.
  /// </summary>
  public void ExpandStaminaAnimationStart()
  {
    if (this.m_StaminaAnimator == null)
      return;
    this.m_StaminaAnimator.Play(MenuDefs.HashIdle);
  }

  /// <summary>
  /// Uses the same touch lock as the roll click, then opens the item-use dialog with ItemSelected
  /// as its close callback.
  /// </summary>
  public void OnUseItemButton()
  {
    if (App.SingletonMonoBehaviour<GameSceneController>.Instance != null)
    {
      if (App.SingletonMonoBehaviour<GameSceneController>.Instance.isTouch)
        return;
      App.SingletonMonoBehaviour<GameSceneController>.Instance.SetNowTouch();
    }
    App.SingletonMonoBehaviour<MenuDialogManager>.Instance.OpenDialog(MenuDialogId.ItemUse, new MenuDialogManager.OnDialogClose(this.ItemSelected), null, false);
  }

  /// <summary>
  /// Three outcomes, checked in order. With no tickets, an info dialog is shown; this check comes
  /// first, so a user with no tickets and full moves sees it. With moves at or above max, another
  /// info dialog is shown. Otherwise a Yes/No dialog shows the ticket name, the current count and
  /// the count minus one, for example 4 and 3. Its DECIDE runs Recovery paying with a ticket.
  /// </summary>
  public void OnDiceRecoveryButton()
  {
    if (App.SingletonMonoBehaviour<GameSceneController>.Instance != null)
    {
      if (App.SingletonMonoBehaviour<GameSceneController>.Instance.isTouch)
        return;
      App.SingletonMonoBehaviour<GameSceneController>.Instance.SetNowTouch();
    }
    string title = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Home, 1001005, true);
    string ticketName = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Global, 100004, true);
    if (App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_RecoveryTicket == 0)
    {
      string text = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Home, 1001006, true);
      MenuDialogDecide.OpenParameter customParam = new MenuDialogDecide.OpenParameter();
      customParam.ButtonName = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Global, 103, true);
      DialogParameter.OpenParameter parameter = new DialogParameter.OpenParameter(title, string.Format(text, ticketName), null, customParam, TextAnchor.UpperCenter);
      App.SingletonMonoBehaviour<MenuDialogManager>.Instance.OpenDialog(MenuDialogId.SysDialogStart, null, parameter, true);
    }
    else if (App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.NumMove >= App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_MaxMove)
    {
      string text = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Home, 1001008, true);
      MenuDialogDecide.OpenParameter customParam = new MenuDialogDecide.OpenParameter();
      customParam.ButtonName = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Global, 103, true);
      DialogParameter.OpenParameter parameter = new DialogParameter.OpenParameter(title, string.Format(text, ticketName), null, customParam, TextAnchor.UpperCenter);
      App.SingletonMonoBehaviour<MenuDialogManager>.Instance.OpenDialog(MenuDialogId.SysDialogStart, null, parameter, true);
    }
    else
    {
      string messageFormat = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Home, 1001009, true);
      int recoveryTicket = App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_RecoveryTicket;
      int afterCount = recoveryTicket - 1;
      string message = string.Format(messageFormat, ticketName, recoveryTicket, afterCount);
      MenuDialogTwoButtons.OpenParameter customParam = new MenuDialogTwoButtons.OpenParameter();
      customParam.MessageFontSize = 40;
      DialogParameter.OpenParameter parameter = new DialogParameter.OpenParameter(title, message, null, customParam, TextAnchor.UpperCenter);
      MenuDialogManager.OnDialogClose onClose = arg =>
      {
        DialogParameter.CloseParameter closeParameter = arg as DialogParameter.CloseParameter;
        if (closeParameter == null || closeParameter.Result != DialogParameter.ResultType.DECIDE)
          return;
        this.StartCoroutine(this.Recovery(true));
      };
      App.SingletonMonoBehaviour<MenuDialogManager>.Instance.OpenDialog(MenuDialogId.YesNo, onClose, parameter, true);
    }
  }
}
