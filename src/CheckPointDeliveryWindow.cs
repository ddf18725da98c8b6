/*
 * Lets the player hand items in at a checkpoint. It shows the global and personal delivered
 * totals, the current global reward tier and the personal reward, plus a quantity counter bounded
 * by the owned amount. SetCustomParam reads master data and inventory into fields that Initialize,
 * the button handlers and DeliveryFlow use later. DeliveryFlow is a coroutine that shows a yes/no
 * confirmation, sends a network request, updates the profile and missions on success, shows a
 * completion popup and then closes with a Yes result. The m_IsNowDisp flag is shared with dialog
 * close callbacks and polled each frame to wait for popups, and every button handler claims the
 * scene controller's touch flag to block overlapping presses.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CheckPointDeliveryWindow : MenuDialogBase
{
    /// <summary>開幕時の引数</summary>
	public class OpenParameter
	{
		/// <summary>最新のチェックポイントID</summary>
		public int NowDisplayCheckPointId;
		/// <summary>納品する納品物のコンテンツID</summary>
        public int TargetDeliveryContentsId;
		/// <summary>納品数</summary>
        public int NowAllAchievedAmount;
		/// <summary>納品数</summary>
        public int NowMyAchievedAmount;
		/// <summary>現在のマップのID</summary>
		public int NowMapId;
		/// <summary>現在の納品処理が止まっているかどうか</summary>
		public bool IsNowStop = false;
    }
    
    /// <summary>閉じる時に返すパラメータ</summary>
    public class CloseParameter : DialogParameter.CloseParameter
    {
        /// <summary>
        /// Holds the last quantity chosen on the counter, copied in OnNumUpdate. It is 1 before any
        /// change.
        /// </summary>
        public int DeliveryNum = 1;
    }
    
    [SerializeField]
    private Text m_AllAchieveText;            // 全体での納品数テキスト
    [SerializeField]
    private Text m_SoloAchieveText;           // 個人での納品数テキスト
    [SerializeField]
    private Text m_SpanText;                  // 期間中のイベントテキスト

    [SerializeField]
    private MultiImageSelector m_TargetItemIcon;  // 納品する納品物のアイコン
    [SerializeField]
    private NumberCounter m_NumberCounter;        // 数量
    [SerializeField]
    private MultiButton m_DecideButton;           // 納品するボタン
    [SerializeField]
    private GameObject m_DecideMask;              // 納品ボタンのマスク

	[SerializeField]
	private Text m_RewardAllText;							// 全体卸での報酬最大数テキスト
	[SerializeField]
	private MultiImageSelector m_RewardAllItemIcon;			// 報酬のアイコン
	[SerializeField]
	private Text m_RewardAllItemNumText;					// 報酬の数量
	[SerializeField]
	private GameObject m_RewardAllAchieveMark;				// 報酬が獲得されているマーク

	[SerializeField]
	private Text m_RewardSoloText;							// 個人卸での報酬最大数テキスト
	[SerializeField]
	private MultiImageSelector m_RewardSoloItemIcon;		// 報酬のアイコン
	[SerializeField]
	private Text m_RewardSoloItemNumText;					// 報酬の数量
	[SerializeField]
	private GameObject m_RewardSoloAchieveMark;				// 報酬が獲得されているマーク
	
	[SerializeField]
	private FenreTec.ImageSelector m_ImageIcon;				// 差し替えアイコン

    private OpenParameter m_OpenParam;                              // 開幕時の引数
    private MasterData.MasterCheckPointData m_CheckPointData;       // チェックポイントマスターデータ
    private MasterData.MasterCheckPointContentsData m_ContentsData; // コンテンツ情報
    /// <summary>
    /// A single instance reused across opens and returned by Close. Result starts as No and becomes
    /// Yes only after a successful delivery.
    /// </summary>
    private CheckPointDeliveryWindow.CloseParameter m_CloseParam = new CloseParameter();    // 閉じるときに返すパラメータ
	
	/// <summary>
	/// Index into TargetValue and RewardItem for the global tier on display. It is computed in
	/// SetCustomParam and reused by OnClickRewardAllItem so a tap matches what is shown.
	/// </summary>
	private int m_NowTargetNumber;													// 現在の達成人数
	/// <summary>
	/// Owned count of the delivery item, used as the counter's bound and as the cap in OnNumUpdate
	/// and DeliveryFlow. Only the crystal and deco part types set it; any other type keeps the
	/// earlier value, which is 0 on a fresh instance.
	/// </summary>
	private int m_NumOfMaxDelivery;													// 納品数の最大数
	
	/// <summary>
	/// Nothing in this class clears it once it is set.
	/// </summary>
	private bool m_IsOpened = false;												// オープン演出中フラグ
	/// <summary>
	/// True while a confirmation or message popup is open. The popup close callbacks clear it, and
	/// DeliveryFlow polls it each frame.
	/// </summary>
	private bool m_IsNowDisp = false;												// 確認ダイアログ中フラグ
	/// <summary>
	/// Set by the confirmation callback, and true only for a Yes result.
	/// </summary>
	private bool m_IsNeedDelivery = false;											// 納品が必要かどうか
	/// <summary>
	/// True only when the delivery request finished with a success result code.
	/// </summary>
	private bool m_IsDeliveried = false;											// 納品処理が完了しているかどうか
    
	/// <summary>
	/// ウィンドウの初期化情報を取得します.
	/// </summary>
	public override void Open(object arg)
	{
		base.Open(arg);

        // 表示設定
        Initialize();
    }
	
	/// <summary>
	/// ダイアログが開いたときのレンダリング演出が終了したときに呼ばれます.
	/// </summary>
	public override void OnOpenAnimEnd()
	{
		// Returning early skips base.OnOpenAnimEnd, so the base runs only for the first completed
		// open animation on this instance and not when the dialog comes back to the front.
		if(m_IsOpened == true)
		{
			// 復帰時に呼ばれないようにする
			return;
		}
		base.OnOpenAnimEnd();
		
		m_IsOpened = true;
	}

	/// <summary>
	/// 閉じるときに呼ばれます.
	/// </summary>
	/// <returns>閉じるときに返すパラメータ</returns>
	public override object Close()
	{
		// Hands back m_CloseParam so the opener can read Result and DeliveryNum.
		base.Close();
		// 終了時のボタンイベントで渡す
		return m_CloseParam;
	}
	
	/// <summary>
	/// 拡張引数を入れたかったらoverrideする.
	/// </summary>
	/// <param name="arg">拡張引数</param>
	protected override void SetCustomParam(object arg)
	{
		base.SetCustomParam(arg);
		
		m_OpenParam = arg as OpenParameter;
		if (m_OpenParam == null)
		{
			return;
		}
		
		// マスターデータ
        m_CheckPointData = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterCheckPointData(m_OpenParam.NowDisplayCheckPointId);
        // Both master records are looked up by the ids in the open parameter.
        m_ContentsData = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterCheckPointContentsData(m_OpenParam.TargetDeliveryContentsId);
        // If either record is missing, every text, icon and the delivery cap keep their previous
        // values and the rest of the setup is skipped.
        if (m_ContentsData == null || m_CheckPointData == null)
        {
            return;
        }
        
        // 納品物アイコン
        MultiImageSelector.DataType type = MultiImageSelector.DataType.DecoAndItem;
        if (m_TargetItemIcon != null)
        {
            // 現状インベン情報起因の項目のみを対象とする為、
            // MultiImageSelectorとの対応をハードコーディングとする。
            type = (m_ContentsData.DeliveryItemType == GameDefs.RewardItemType.CharaCorde) ? MultiImageSelector.DataType.Chara : MultiImageSelector.DataType.DecoAndItem;
            m_TargetItemIcon.Apply(type, MenuUtility.GetRewardItemImageName((int)m_ContentsData.DeliveryItemType, m_ContentsData.DeliveryItemId));
        }
        
        // 最大納品数
        switch (m_ContentsData.DeliveryItemType)
        {
            case GameDefs.RewardItemType.Crystal:
                // Crystals use the total crystal count for the item id.
                m_NumOfMaxDelivery = App.SingletonMonoBehaviour<UserDataManager>.Instance.Items.GetCrystalNum(m_ContentsData.DeliveryItemId);
                break;
            case GameDefs.RewardItemType.DecoParts:
                // Deco parts use the unused deco parts count, so the cap is what that query
                // reports and not the total owned.
                m_NumOfMaxDelivery = App.SingletonMonoBehaviour<UserDataManager>.Instance.Items.GetUnusedDecoPartsNum(m_ContentsData.DeliveryItemId);
                break;
            // Any other type leaves m_NumOfMaxDelivery unchanged.
            default:
                break;
        }
        
        // 期間中のイベントテキスト
        if (m_SpanText != null)
        {
            // The contents' SpanEnd value is formatted into the period text.
            m_SpanText.text = string.Format(App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Home, 3300005), m_ContentsData.SpanEnd);
        }
        
        // 全体での納品数テキスト
        if(m_AllAchieveText != null)
        {
            m_AllAchieveText.text = string.Format(App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Home, 3300003), m_OpenParam.NowAllAchievedAmount);
        }
        
        // 個人での納品数テキスト
        if(m_SoloAchieveText != null)
        {
            m_SoloAchieveText.text = string.Format(App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Home, 3300004), m_OpenParam.NowMyAchievedAmount);
        }
        
        // 全体での報酬情報表示
        if(m_RewardAllText != null
        && m_RewardAllAchieveMark != null
        && m_RewardAllItemIcon != null
        && m_RewardAllItemNumText != null)
        {
            // 現在の達成項目を計算する
            m_NowTargetNumber= 0;
            // The last threshold met sets the index: one past it, clamped to the last tier. For
            // example, thresholds {100, 500, 1000} with a total of 600 give 2; a total of 50 gives
            // 0; a total of 1200 gives 2, the clamp at the last entry.
            for (int i = 0; i < m_ContentsData.TargetValue.Length; ++i)
            {
                if (m_OpenParam.NowAllAchievedAmount >= m_ContentsData.TargetValue[i])
                {
                    if ((i + 1) < m_ContentsData.TargetValue.Length)
                    {
                        m_NowTargetNumber = i + 1;
                    }
                    else
                    {
                        m_NowTargetNumber = i;
                    }
                }
            }
            // With ascending thresholds this shows the next unmet target, or the top target once
            // all are met.
            m_RewardAllText.text = string.Format(App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Home, 3300010), m_ContentsData.TargetValue[m_NowTargetNumber]);
            
            // 現状インベン情報起因の項目のみを対象とする為、
            // MultiImageSelectorとの対応をハードコーディングとする。
            type = (m_ContentsData.RewardItem[m_NowTargetNumber].Type == GameDefs.RewardItemType.CharaCorde) ? MultiImageSelector.DataType.Chara : MultiImageSelector.DataType.DecoAndItem;
            m_RewardAllItemIcon.Apply(type, MenuUtility.GetRewardItemImageName((int)m_ContentsData.RewardItem[m_NowTargetNumber].Type, m_ContentsData.RewardItem[m_NowTargetNumber].Id));
            m_RewardAllItemNumText.text = string.Format(App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Home, 3300008), m_ContentsData.RewardItem[m_NowTargetNumber].Value);
            // The mark shows only when the index is at the last tier and that threshold is
            // reached. With the thresholds above, 1200 shows it and 600 does not, even though both
            // give index 2.
            if ((m_NowTargetNumber + 1) >= m_ContentsData.TargetValue.Length
                && m_OpenParam.NowAllAchievedAmount >= m_ContentsData.TargetValue[m_NowTargetNumber])
            {
                // 100%になっているかを判定する
                m_RewardAllAchieveMark.SetActive(true);
            }
            else
            {
                m_RewardAllAchieveMark.SetActive(false);
            }
        }
        
        // 個人での報酬情報表示
        if(m_RewardSoloText != null
        && m_RewardSoloAchieveMark != null
        && m_RewardSoloItemIcon != null
        && m_RewardSoloItemNumText != null)
        {
            // The personal reward has a single target value and uses only the first reward entry.
            m_RewardSoloText.text = string.Format(App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Home, 3300013), m_ContentsData.TargetValueSolo);
            // 現状インベン情報起因の項目のみを対象とする為、
            // MultiImageSelectorとの対応をハードコーディングとする。
            type = ((m_ContentsData.RewardItemSolo[0].Type == GameDefs.RewardItemType.CharaCorde)) ? MultiImageSelector.DataType.Chara : MultiImageSelector.DataType.DecoAndItem;
            m_RewardSoloItemIcon.Apply(type, MenuUtility.GetRewardItemImageName((int)m_ContentsData.RewardItemSolo[0].Type, m_ContentsData.RewardItemSolo[0].Id));
            m_RewardSoloItemNumText.text = string.Format(App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Home, 3300011), m_ContentsData.RewardItemSolo[0].Value);
            // The mark shows once the player's own total reaches TargetValueSolo.
            if (m_OpenParam.NowMyAchievedAmount >= m_ContentsData.TargetValueSolo)
            {
                // 100%になっているかを判定する
                m_RewardSoloAchieveMark.SetActive(true);
            }
            else
            {
                m_RewardSoloAchieveMark.SetActive(false);
            }
        }
		
		// アイコン差し替え
		if( m_ImageIcon != null )
		{
			// The image is picked by a name built from the checkpoint's character id, so id 3
			// gives "Tips_NPC3".
			m_ImageIcon.Apply( "Tips_NPC" + m_CheckPointData.CharacterId );
		}
    }
    
    /// <summary>
    /// オープン時に表示する内容の登録.
    /// </summary>
    protected override void Initialize()
    {
        // Reset on each open so the close result is No until a delivery succeeds.
        m_CloseParam.Result = DialogParameter.ResultType.No;
        
        if(m_NumberCounter != null)
        {
            int num = m_NumOfMaxDelivery;
            // The counter gets the owned count and a lower bound of 1, or 0 when nothing is owned.
            int min = ((m_NumOfMaxDelivery <= 0) ? 0 : 1);
            m_NumberCounter.Initialize(num, min);
        }
        
        if (m_OpenParam != null)
        {
            // When IsNowStop is false, the counter is re-initialised to 0 and 0 and the decide
            // button is disabled under its mask, which overrides the setup above. When it is true,
            // the button is enabled.
            if (m_OpenParam.IsNowStop == false)
            {
                // 納品不可であれば、
                int num = 0;
                int min = 0;
                m_NumberCounter.Initialize(num, min);
                m_DecideButton.interactable = false;
                m_DecideMask.SetActive(true);
            }
            else
            {
                m_DecideButton.interactable = true;
                m_DecideMask.SetActive(false);
            }
        }
    }
    
    /// <summary>
    /// 所持上限ポップアップを開く
    /// </summary>
    private void OpenExcessWindow()
    {
        MenuDialogDecide.OpenParameter customParam = new MenuDialogDecide.OpenParameter();
        // Formats the delivery item's name and the next checkpoint's name into the message, shown
        // in a single-button popup with no close callback.
        string massage = string.Format(App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Home, 3304001), MenuUtility.GetItemName(m_ContentsData.DeliveryItemId),
            App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.CheckPointName, m_CheckPointData.CheckPointNext));
        customParam.ButtonName = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Global, 103);
        DialogParameter.OpenParameter openParam = new DialogParameter.OpenParameter(string.Empty, massage, null, customParam, TextAnchor.UpperCenter);
        App.SingletonMonoBehaviour<MenuDialogManager>.Instance.OpenDialog(MenuDialogId.SysDialogStart, null, openParam);
    }
    
    /// <summary>
    /// 納品フロー
    /// </summary>
    private IEnumerator DeliveryFlow()
    {
        // With nothing to hand in, the excess popup opens instead and the flow ends at once.
        if (m_NumOfMaxDelivery <= 0)
        {
            // 所持上限ポップアップを開く
            OpenExcessWindow();
            yield break;
        }
        
        // Set before the confirmation opens so the wait loop below holds until the callback clears
        // it.
        m_IsNowDisp = true;
        // 確認コールバック
        MenuDialogManager.OnDialogClose closeCallback = delegate(System.Object arg)
		{
            m_IsNowDisp = false;
            
            DialogParameter.CloseParameter closeParam = arg as DialogParameter.CloseParameter;
			// A missing close parameter or any result other than Yes counts as a cancel.
			if (closeParam == null || closeParam.Result != DialogParameter.ResultType.Yes)
			{
                m_IsNeedDelivery = false;
				return;
			}
			
            m_IsNeedDelivery = true;
            return;
		};
		// 確認ダイアログを出す。
        string title = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Home, 3302001);
        string message = string.Format(App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Home, 3302002), MenuUtility.GetItemName(m_ContentsData.DeliveryItemId), m_NumberCounter.Number);
		DialogParameter.OpenParameter param = new DialogParameter.OpenParameter(title, message, null, null, TextAnchor.UpperCenter);
		App.SingletonMonoBehaviour<MenuDialogManager>.Instance.OpenDialog(MenuDialogId.YesNo, closeCallback, param);
        // Checks once per frame until the yes/no dialog closes.
        while (m_IsNowDisp == true)
        {
            yield return null;
        }
        
        // 納品通信
        m_IsDeliveried = false;
        if (m_IsNeedDelivery == true)
        {
            // The request carries the play world, the current map, the contents id and the
            // counter's current number.
            int nwHandle = App.SingletonMonoBehaviour<NetworkManager>.Instance.Request(new NetworkRequestCheckPointDelivery(App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_PlayWorld, m_OpenParam.NowMapId, m_ContentsData.Id, m_NumberCounter.Number));
            // A zero handle skips the wait and the result check. m_IsDeliveried stays false, and
            // the flow ends after one more frame without a popup.
            if(nwHandle != 0)
            {
                while(App.SingletonMonoBehaviour<NetworkManager>.Instance.RequestIsDone(nwHandle) == false)
                {
                    yield return null;
                }
                var request = App.SingletonMonoBehaviour<NetworkManager>.Instance.GetRequestObj(nwHandle) as NetworkRequestCheckPointDelivery;
                // Only a SUCCESS result code counts. A missing or failed request leaves the
                // profile and missions untouched and ends the flow.
                if (request != null && request.response.result_code == NetWorkError.ErrorStatus.SUCCESS)
                {
                    // 納品成功
                    m_IsDeliveried = true;
                    // The delivered amount is recorded on the profile before mission progress is
                    // added.
                    App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.AddNowCheckPointDelivery(m_ContentsData.DeliveryItemId, m_NumberCounter.Number);
                    // Maps the item's menu type to a mission item type and adds the delivered
                    // number. Types not listed add no mission progress.
                    switch (MenuUtility.GetItemType(m_ContentsData.DeliveryItemId))
                    {
                        case MenuDefs.ItemType.Apple:
                            // ミッション進捗加算
                            App.SingletonMonoBehaviour<MissionManager>.Instance.AddCount_Delivery(MissionDefs.ItemType.Apple, m_ContentsData.DeliveryItemId, m_NumberCounter.Number);
                            break;
                        case MenuDefs.ItemType.Gem:
                            // ミッション進捗加算
                            App.SingletonMonoBehaviour<MissionManager>.Instance.AddCount_Delivery(MissionDefs.ItemType.DiamondFree, m_ContentsData.DeliveryItemId, m_NumberCounter.Number);
                            break;
                        case MenuDefs.ItemType.Stamina:
                            // ミッション進捗加算
                            App.SingletonMonoBehaviour<MissionManager>.Instance.AddCount_Delivery(MissionDefs.ItemType.Dice, m_ContentsData.DeliveryItemId, m_NumberCounter.Number);
                            break;
                        case MenuDefs.ItemType.Crystal:
                            // ミッション進捗加算
                            App.SingletonMonoBehaviour<MissionManager>.Instance.AddCount_Delivery(MissionDefs.ItemType.Crystal, m_ContentsData.DeliveryItemId, m_NumberCounter.Number);
                            break;
                        case MenuDefs.ItemType.Building:
                            // ミッション進捗加算
                            App.SingletonMonoBehaviour<MissionManager>.Instance.AddCount_Delivery(MissionDefs.ItemType.DecoParts, m_ContentsData.DeliveryItemId, m_NumberCounter.Number);
                            break;
                        case MenuDefs.ItemType.Corde:
                            // ミッション進捗加算
                            App.SingletonMonoBehaviour<MissionManager>.Instance.AddCount_Delivery(MissionDefs.ItemType.CharaCord, m_ContentsData.DeliveryItemId, m_NumberCounter.Number);
                            break;
                        case MenuDefs.ItemType.FriendPoint:
                            // ミッション進捗加算
                            App.SingletonMonoBehaviour<MissionManager>.Instance.AddCount_Delivery(MissionDefs.ItemType.FriendPoint, m_ContentsData.DeliveryItemId, m_NumberCounter.Number);
                            break;
                        case MenuDefs.ItemType.EventPoint:
                            // ミッション進捗加算
                            App.SingletonMonoBehaviour<MissionManager>.Instance.AddCount_Delivery(MissionDefs.ItemType.EventPoint, m_ContentsData.DeliveryItemId, m_NumberCounter.Number);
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
            // 納品キャンセル.
            yield break;
        }
        
        if (m_IsDeliveried == true)
        {
            // 納品完了メッセージポップアップを表示
            yield return StartCoroutine(OpenMessageWindow(App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Home, 3303001)));
        }
        else
        {
            yield break;
        }
        while (m_IsNowDisp == true)
        {
            yield return null;
        }
        
        // 日常配布情報を終了処理が走らないように、いったんウィンドウを閉じる
        m_CloseParam.Result = DialogParameter.ResultType.Yes;
        App.SingletonMonoBehaviour<MenuDialogManager>.Instance.CloseDialog(this);
        yield return null;
    }
    
    /// <summary>
    /// 表示メッセージポップアップを開く
    /// </summary>
    private IEnumerator OpenMessageWindow(string message)
    {
        // Raised here and cleared by the popup's close callback. The caller polls it, because this
        // coroutine does not wait for the popup.
        m_IsNowDisp = true;
        // 確認コールバック
        MenuDialogManager.OnDialogClose endCallback = delegate(System.Object arg)
        {
            m_IsNowDisp = false;
            return;
        };

        MenuDialogDecide.OpenParameter customParam = new MenuDialogDecide.OpenParameter();
        customParam.ButtonName = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Global, 103);
        DialogParameter.OpenParameter openParam = new DialogParameter.OpenParameter(string.Empty, message, null, customParam, TextAnchor.UpperCenter);
        App.SingletonMonoBehaviour<MenuDialogManager>.Instance.OpenDialog(MenuDialogId.SysDialogStart, endCallback, openParam);
        yield return null;
    }
    
    #region ボタンイベント
    
    /// <summary>
    /// 閉じるボタン.
    /// </summary>
    public void OnCloseButton()
    {
		// If another handler already holds the scene controller's touch flag, the handler does
		// nothing; otherwise it claims the flag. The check is skipped when no controller instance
		// exists.
		if(App.SingletonMonoBehaviour<GameSceneController>.Instance != null)
		{
			if(App.SingletonMonoBehaviour<GameSceneController>.Instance.isTouch == true)
			{
				// 他のボタン処理中なので何もしない
				return;
			}
			
			App.SingletonMonoBehaviour<GameSceneController>.Instance.SetNowTouch();
		}
		
        // Closing by button always reports No and overwrites any earlier result.
        m_CloseParam.Result = DialogParameter.ResultType.No;
        App.SingletonMonoBehaviour<MenuDialogManager>.Instance.CloseDialog(this);
    }

	/// <summary>
	/// 決定ボタン.
	/// </summary>
	public void OnExecuteButton()
	{
		if(App.SingletonMonoBehaviour<GameSceneController>.Instance != null)
		{
			if(App.SingletonMonoBehaviour<GameSceneController>.Instance.isTouch == true)
			{
				// 他のボタン処理中なので何もしない
				return;
			}
			
			App.SingletonMonoBehaviour<GameSceneController>.Instance.SetNowTouch();
		}
        // Runs as a coroutine so the waits for dialogs and the network can span frames.
        StartCoroutine(DeliveryFlow());
    }
    
    /// <summary>
    /// 個数設定ボタン
    /// </summary>
    public void OnNumUpdate(NumberCounter counter)
    {
        // The chosen number is stored even when it is at the cap, so Close reports the latest
        // value.
        m_CloseParam.DeliveryNum = counter.Number;
        // At or above the owned count, the add button is disabled and any auto count is stopped.
        if (counter.Number >= m_NumOfMaxDelivery)
        {
            counter.SetAddButtonActive(false);
            counter.StopAutoCount();
        }
    }
    
    /// <summary>
    /// 納品物の表示を押された場合の処理
    /// </summary>
    public void OnClickTargetItem()
    {
        // Returns before claiming the touch flag when master data failed to load or the id is not
        // positive.
        if (m_ContentsData == null || (m_ContentsData.DeliveryItemId <= 0))
        {
            return;
        }
		
		if(App.SingletonMonoBehaviour<GameSceneController>.Instance != null)
		{
			if(App.SingletonMonoBehaviour<GameSceneController>.Instance.isTouch == true)
			{
				// 他のボタン処理中なので何もしない
				return;
			}
			
			App.SingletonMonoBehaviour<GameSceneController>.Instance.SetNowTouch();
		}
        
        // Only building and character code items open a detail window. Any other type does nothing
        // further after the touch flag is claimed.
        switch (MenuUtility.GetItemType(m_ContentsData.DeliveryItemId))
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
	/// 全体卸での報酬の表示を押された場合の処理
	/// </summary>
	public void OnClickRewardAllItem()
	{
		// Uses the tier index from SetCustomParam, so the detail shown matches the displayed
		// global reward.
		if (m_ContentsData == null || (m_ContentsData.RewardItem[m_NowTargetNumber].Id <= 0))
		{
			return;
		}
		
		if(App.SingletonMonoBehaviour<GameSceneController>.Instance != null)
		{
			if(App.SingletonMonoBehaviour<GameSceneController>.Instance.isTouch == true)
			{
				// 他のボタン処理中なので何もしない
				return;
			}
			
			App.SingletonMonoBehaviour<GameSceneController>.Instance.SetNowTouch();
		}
        
        switch (MenuUtility.GetItemType(m_ContentsData.RewardItem[m_NowTargetNumber].Id))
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
	/// 個人卸での報酬の表示を押された場合の処理
	/// </summary>
	public void OnClickRewardSoloItem()
	{
		// Like the display, the personal reward detail always refers to the first reward entry.
		if (m_ContentsData == null || (m_ContentsData.RewardItemSolo[0].Id <= 0))
		{
			return;
		}
		
		if(App.SingletonMonoBehaviour<GameSceneController>.Instance != null)
		{
			if(App.SingletonMonoBehaviour<GameSceneController>.Instance.isTouch == true)
			{
				// 他のボタン処理中なので何もしない
				return;
			}
			
			App.SingletonMonoBehaviour<GameSceneController>.Instance.SetNowTouch();
		}
		
        switch (MenuUtility.GetItemType(m_ContentsData.RewardItemSolo[0].Id))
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
    /// 家具の詳細を開く
    /// </summary>
    public void OpenDecoDetailWindow(int id)
    {
	    DecoPartsDetailWindow.OpenParameter param = new DecoPartsDetailWindow.OpenParameter();
	    param.Id = id;
	    // The detail window is always opened at level 1.
	    param.Level = 1;
	    DialogParameter.OpenParameter openParam = new DialogParameter.OpenParameter(string.Empty, string.Empty, null, param, TextAnchor.UpperCenter);
	    App.SingletonMonoBehaviour<MenuDialogManager>.Instance.OpenDialog(MenuDialogId.DecoPartsDetial, null, openParam);
    }
    
    /// <summary>
    /// グレードコルデの詳細を開く
    /// </summary>
    public void OpenCordeDetailWindow(int id)
    {
	    CordeDetailWindow.OpenParameter param = new CordeDetailWindow.OpenParameter();
	    param.CordeId = id;
	    // No close callback is passed, so nothing in this window reacts when the detail window
	    // closes.
	    DialogParameter.OpenParameter openParam = new DialogParameter.OpenParameter(string.Empty, string.Empty, null, param, TextAnchor.UpperCenter);
	    App.SingletonMonoBehaviour<MenuDialogManager>.Instance.OpenDialog(MenuDialogId.CordeDetail, null, openParam);
    }
    #endregion
}
