/*
 * Persistent singleton that holds the menu scene's system UI pieces and decides what the Android
 * back button does. Awake marks it to survive scene loads. Start fills any unassigned component
 * references from its children, finds the DialogManager, enables the back key and only then sets
 * IsInitialize. onGameExit walks a fixed priority: quit flag, pending network work, scene,
 * tutorial, the foreground menu dialog, then header, deco and capture states, falling back to a
 * quit-confirmation dialog. m_nowOpen tracks that dialog and is cleared either by its result
 * callback or by Update noticing it has closed.
 */
using App;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// メニューシーンの管理用クラス
/// </summary>
public class MenuSysManager : SingletonMonoBehaviour<MenuSysManager>
{
    /// <summary>
    /// Used as the index into m_CanvasScalerList; Num marks the count of real entries, so with only
    /// System defined Num equals 1.
    /// </summary>
    public enum CanvasTypes
    {
        System,

        Num,
    }

    // システム用カメラ（MenuScene上での各種コンポーネント表示用、例えば通信中のインジケーター等）
    [SerializeField]
    private Camera[]		m_CameraList;
    [SerializeField]
    private CanvasScaler[]	m_CanvasScalerList;

	[SerializeField]
	private GameObject		m_TouchMaskButton;	// 処理中専用のボタン（拡大から戻ってくる処理中はユーザの入力を受け付けないようにする）

    [SerializeField]
    private UIFade m_Fade;

    [SerializeField]
    private MenuIndicator m_Indicator;

    [SerializeField]
    private MenuAlertView m_AlertView;

    [SerializeField]
    private MenuTipsView m_TipsView;

    [SerializeField]
    private MenuLoadingAnimation m_LoadingAnimation;

    [SerializeField]
	private MenuProgress m_Progress;

	[SerializeField]
	private TelopManager m_TelopManager;

	[SerializeField]
	private TutorialTapMaskManager m_TutorialTapMask;

	[SerializeField]
	private GameObject[]	m_SystemDialogPrefabList;
	
	/// <summary>
	/// Found by name in Start; while it is null, Update does nothing and
	/// ExecuteConfirmApplicationQuit shows no dialog.
	/// </summary>
	private DialogManager m_DialogManager;

	/// <summary>
	/// True from the moment the quit confirmation is requested until OnResult or Update sees it
	/// closed.
	/// </summary>
	private bool m_nowOpen = false;

	/// <summary>
	/// Backing field for the static EnableQuit; onGameExit ignores the back button while it is
	/// false, and Start sets it true.
	/// </summary>
	private bool m_enableQuit = false;

	protected bool m_IsInitialize = false;


    public UIFade GetFade()
    {
        return m_Fade;
    }

    public MenuIndicator GetIndicator()
    {
        return m_Indicator;
    }

    public MenuAlertView GetAlertView()
    {
        return m_AlertView;
    }

    public MenuTipsView GetTipsView()
    {
        return m_TipsView;
    }

    public MenuLoadingAnimation GetLoadingAnimation()
    {
        return m_LoadingAnimation;
    }

	public MenuProgress GetProgress()
	{
		return m_Progress;
	}

	public UIGauge GetProgressUIGauge()
	{
		return m_Progress.GetUIGauge();
	}

	public TelopManager GetTelopManager()
	{
		return m_TelopManager;
	}

	public TutorialTapMaskManager GetTutorialTapMask()
	{
		// A dead mask is returned as null so callers treat it as missing; GetTutorialTapMaskObj
		// returns the raw reference regardless.
		if (m_TutorialTapMask != null)
		{
			if (m_TutorialTapMask.IsDead)		// 別アセットが読み込まれている状況下で呼ぶとIsDeadがtrueになるのでnullで返す
			{
				return null;
			}
		}
		return m_TutorialTapMask;
	}

	// 初期化が完了したかのフラグを取得.
	public bool IsInitialize
	{
		get
		{
			return m_IsInitialize;
		}
	}

	// チュートリアルタップマスクの管理オブジェクトをそのまま取得(暗転がまだ解かれていない場合などの救済処置)
	public TutorialTapMaskManager GetTutorialTapMaskObj()
	{
		return m_TutorialTapMask;
	}

    /// <summary>
    /// DontDestroyOnLoad keeps this manager and its child UI alive across scene changes;
    /// IsInitialize stays false until Start has finished.
    /// </summary>
    protected override void OnAwake()
    {
        DontDestroyOnLoad(this);

		// 初期化フラグを無効化.
		m_IsInitialize = false;
    }

	// Use this for initialization
    void Start()
    {
        // Inspector assignments win; only empty fields are filled by searching children, inactive
        // ones included, so panels that start hidden are still found.
        if (m_Fade == null)
        {
            m_Fade = gameObject.GetComponentInChildren<UIFade>(true);
        }
        if (m_Indicator == null)
        {
            m_Indicator = gameObject.GetComponentInChildren<MenuIndicator>(true);
        }
        if (m_AlertView == null)
        {
            m_AlertView = gameObject.GetComponentInChildren<MenuAlertView>(true);
        }
        if (m_TipsView == null)
        {
            m_TipsView = gameObject.GetComponentInChildren<MenuTipsView>(true);
        }

		if (m_Progress == null)
		{
			m_Progress = gameObject.GetComponentInChildren<MenuProgress>(true);
		}

		if (m_TelopManager == null)
		{
			m_TelopManager = gameObject.GetComponentInChildren<TelopManager>(true);
		}

		if (m_TutorialTapMask == null)
		{
			m_TutorialTapMask = gameObject.GetComponentInChildren<TutorialTapMaskManager>(true);
		}

		m_DialogManager = GameObjectUtil.FindGameObjectComponent<DialogManager>("DialogManager");

		// Enabling the back key and setting the initialize flag come after every lookup above, so
		// IsInitialize being true means those references have been resolved.
		EnableQuit = true;

		// 初期化完了.
		m_IsInitialize = true;
    }

	// Update is called once per frame
	void Update()
	{
		if(m_DialogManager == null) 
		{
			return;
		}

		// Catches the quit dialog being closed by some path other than OnResult, keeping m_nowOpen
		// in step with the DialogManager.
		if(m_nowOpen && !m_DialogManager.IsNowOpen())
		{
			OnCloseDialog(false);
		}
	}

	// バック・ボタン を押したら 呼ばれる メソッド
	public void onGameExit()
	{
		//決定時の振る舞い
		Debug.Log("BackButton Detected.");

		// The checks below run in priority order, and each handled case ends the call, so one
		// press triggers at most one back action.
		if (!EnableQuit)
		{
			return;
		}

		// すでにネットワーク処理中なら終了ダイアログは呼ばない.
		if(NetWorkHelper.Instance != null)
		{
			// A count of 1 or more from GetConnectCntExclude means network work is pending, so the
			// press is dropped rather than offering to quit mid-request.
			if(NetWorkHelper.Instance.GetConnectCntExclude() >= 1)
			{
				Debug.Log("Network Connecting...Please wait");
				return;
			}
		}

		// 現在ゲームシーンでない場合、アプリ終了
		if (SceneManager.GetActiveScene().name != "GameScene")
		{
			ExecuteConfirmApplicationQuit();
			Debug.Log("Not GameScene, Application Quit Confirm Dialog Open");
			return;
		}

		// ゲームシーンでチュートリアル進行中の場合、アプリ終了
		if(TutorialManager.Instance != null)
		{
			if(TutorialManager.Instance.IsNowEnableTutorial())
			{
				ExecuteConfirmApplicationQuit();
				Debug.Log("In Tutorial.. Application Quit Confirm Dialog Open");
				return;
			}
		}

		// メニューダイアログが開いているかどうか
		if (MenuDialogManager.Instance != null && MenuDialogManager.Instance.IsOpen)
		{
			// メニューダイアログが閉じれるかどうか.

			// 前面のダイアログを取得.
			MenuDialogId id = MenuDialogManager.Instance.GetForgroundDialogId();
			
			// デバッグログ.
			Debug.Log("Forground Dialog : " + id);

			// The foreground dialog id picks who handles the press: most ids delegate to
			// MenuDialogManager.ExecAndroidBackButton, talk-related ones to TalkCharacterManager,
			// two ignore it, and unlisted ids fall to default.
			switch (id)
			{
			// None while IsOpen is true means no identifiable front dialog, so quitting is offered
			// instead.
			case MenuDialogId.None:
				Debug.Log("###################################ID Is None!");

				// アプリ終了確認.
				ExecuteConfirmApplicationQuit();
				
				Debug.Log("Application Quit Confirm Dialog Open");
				break;

			// それぞれ専用の振る舞い
			case MenuDialogId.Minoru:
			// This group and the next few all make the same call, letting the front dialog apply
			// its own back behaviour.
			case MenuDialogId.BuyGlobalShopItemNotice: 
			case MenuDialogId.BuyGlobalShopItemNoticeNonScale:
			case MenuDialogId.MenuDialogYesNo:
			case MenuDialogId.TransportInput:
			case MenuDialogId.DecoSellCheck:
            case MenuDialogId.GachaExpend:               
            case MenuDialogId.YesNo:
            case MenuDialogId.DecoPartsSort:
            case MenuDialogId.DecoPartsSell:
            case MenuDialogId.DistShuffle:
				MenuDialogManager.Instance.ExecAndroidBackButton();
				break;

			case MenuDialogId.GameMoneyShopAll:	// ポップアイエ商店はバックキーONだが、フルスクリーンに切り替わるまで時間がかかるので先にフルスクリーン時の挙動を適用
			case MenuDialogId.CordeFull:
			case MenuDialogId.CordeShopFull:
			case MenuDialogId.PresentBoxFull:
			case MenuDialogId.FriendListFull:
            case MenuDialogId.GachaFull:
            case MenuDialogId.OtherTop:
            case MenuDialogId.ShopTop:
                MenuDialogManager.Instance.ExecAndroidBackButton();
				break;

            case MenuDialogId.News:
                MenuDialogManager.Instance.ExecAndroidBackButton();
                break;
			case MenuDialogId.LuckeyEvent:
            case MenuDialogId.BlueSlot:
            case MenuDialogId.RedSlot:
                MenuDialogManager.Instance.ExecAndroidBackButton();
				break;

			case MenuDialogId.TalkCharacterDummy:	// 他人ページの時、キャラクターは手に持たなくても話しかけれるようにしたので、TalkCharacter判定よりは上のページへ移動にした.
				if (TalkCharacterManager.Instance != null)
				{
					TalkCharacterManager.Instance.ExecAndroidBackButton();
				}
				break;

			case MenuDialogId.ItemGet:		// アイテムを手に入れた時　その時フレンドにショートカットツタワールのイベント発生中なら移動したら話す
			case MenuDialogId.LeftStep:		// 左足歩数入手ダイアログ中
			case MenuDialogId.FriendCross:	// すれちがい通信中.

				// キャラクターが話すダイアログ(移動時等)が動作中かどうか
				if (TalkCharacterManager.Instance != null && TalkCharacterManager.Instance.IsAndroidBackButtonEnable())
				{
					// During an item, step or pass-by event, an active talk takes the press; with
					// no such talk, quitting is offered.
					TalkCharacterManager.Instance.ExecAndroidBackButton();
				}
				else
				{
					ExecuteConfirmApplicationQuit();
					Debug.Log("Application Quit Confirm Dialog Open");
					return ;
				}
				break;

			case MenuDialogId.MissionReport:
				MenuDialogManager.Instance.ExecAndroidBackButton();
				break;

			case MenuDialogId.Mission:
				MenuDialogManager.Instance.ExecAndroidBackButton();
				break;

			case MenuDialogId.PresentBoxAllReceive:
				MenuDialogManager.Instance.ExecAndroidBackButton();
				break;

			// ShareImage and LilizabethEvent ignore the back button entirely.
			case MenuDialogId.ShareImage:
				break;
			case MenuDialogId.LilizabethEvent:
				break;
			case MenuDialogId.RecyclingShop:
				MenuDialogManager.Instance.ExecAndroidBackButton();
				break;

			// それ以外(トーク画面中　or 質問テレビ中か調べて正しく対処してダイアログを閉じる)
			default:
				// For unlisted ids, a talk screen that accepts back takes priority; otherwise the
				// front menu dialog is closed directly.
				if (TalkCharacterManager.Instance != null && TalkCharacterManager.Instance.IsAndroidBackButtonEnable())
				{
					TalkCharacterManager.Instance.ExecAndroidBackButton();
				}
				else
				{
					MenuDialogManager.Instance.CloseDialog();
				}
				break;
			}
		}
		else
		{
			// Reached only in GameScene with no tutorial running and no menu dialog open: header
			// and game-phase states are checked before offering to quit.
			HeaderController header = MenuManager.Instance.GetHeader<HeaderController>();
			if(header != null && header.IsGlobalMenuOpened())
			{
                Debug.Log("###################################GlobalMenuClose!");
				header.CloseGlobalMenu();	// グローバルメニュー開いてたらグローバルメニューを閉じる.
				return ;
			}


			// Deco and capture phases are exited only when the header or footer is found; if
			// missing, control drops through to the quit confirmation below.
			if (GameSceneController.Instance.currentPhase == GameSceneController.GamePhase.Deco)
			{
				if (header != null)
				{
					Debug.Log("###################################DecoPhaseClose!");
					header.OnChangeToBoardButton();	// ゲーム画面のデコ中ならデコ終了.
					return ;
				}
			}
			else if(GameSceneController.Instance.currentPhase == GameSceneController.GamePhase.Capture)
			{
				FooterController footer = MenuManager.Instance.GetFooter<FooterController>();
				if (footer != null)
				{
					Debug.Log("###################################CapturePhaseClose!");
					// ゲーム画面のキャプチャーモード中はキャプチャーモード終了.
					footer.GamePhaseCtrl.OnBackButtonInCapturePhase();
					return ;
				}
			}
			
            Debug.Log("###################################Opening Dialog Is None!");
			// アプリ終了確認.
			ExecuteConfirmApplicationQuit();
			
			Debug.Log("Application Quit Confirm Dialog Open");
		}
	}

	/// <summary>
	/// アプリ終了確認.
	/// </summary>
	private void ExecuteConfirmApplicationQuit() 
	{
		// m_nowOpen is set before the DialogManager check, so it becomes true even when no dialog
		// can be shown.
		OnOpenDialog();
		if(m_DialogManager != null)
		{
			// The callback receives the user's choice; true means quit was confirmed.
			m_DialogManager.ShowSelectDialog("是否要退出游戏？", (result) => {
				OnResult(result);
            });
		}
	}

	/// <summary>
	/// アプリ終了ダイアログ応答.
	/// </summary>
	private void OnResult(bool result)
	{
		Debug.Log("BackKey : Dialog Result "+(result?"true":"false"));
		
		// The flag is cleared before quitting, so state stays consistent where Application.Quit
		// does not end the process, as in the editor.
		OnCloseDialog(result);
		
		if(result)
		{
			Application.Quit();
		}
	}

	/// <summary>
	/// ダイアログを開いた時の動作.
	/// </summary>
	private void OnOpenDialog()
	{
		m_nowOpen = true;
        Debug.Log("Android Dialog Open");
	}

	/// <summary>
	/// ダイアログを閉じた時の動作.
	/// </summary>
	private void OnCloseDialog(bool result)
	{
		m_nowOpen = false;
        Debug.Log("Android Dialog Close");
	}

	/// <summary>
	/// メニューバックボタンの有効フラグをセットする.
	/// </summary>
	public static bool EnableQuit
	{
		// Static so any code can toggle the back key without holding the instance; with no
		// instance the getter reports false and the setter does nothing.
		get
		{
			if(MenuSysManager.Instance != null)
			{
				return MenuSysManager.Instance.m_enableQuit;
			}
			return false;
		}

		set
		{
			if(MenuSysManager.Instance != null)
			{
				MenuSysManager.Instance.m_enableQuit = value;
				Debug.Log("BackKey : EnableQuit : "+(value?"true":"false"));
			}
		}
	}

	// 汎用処理中専用のタップ領域を有効化・無効化
	public void SetTouchEnable(bool enable)
	{
		if (m_TouchMaskButton != null)
		{
			// The mask is an input-blocking button, so the logic is inverted:
			// SetTouchEnable(false) activates the mask, after which GetTouchEnable returns false.
			m_TouchMaskButton.SetActive(!enable);
		}
	}

	// 汎用処理中専用のタップ領域が有効化されているかどうかを取得.
	public bool GetTouchEnable()
	{
		if (m_TouchMaskButton != null)
		{
			// With no mask assigned, touch is reported as enabled.
			return !m_TouchMaskButton.activeSelf;
		}
		return true;
	}

	/// <summary>
	/// システムダイアログのプレハブを返します.
	/// </summary>
	public GameObject GetDialogPrefab(int dialogId)
	{
		return m_SystemDialogPrefabList[dialogId];
	}

    /// <summary>
    /// システムキャンバスを返します.
    /// </summary>
    public CanvasScaler GetCanvas(CanvasTypes canvasType)
    {
        // Types at or beyond the list length return null; for example Num (1) with a one-element
        // list gives null rather than an exception.
        if ((int)canvasType >= m_CanvasScalerList.Length)
        {
            return null;
        }

        return m_CanvasScalerList[(int)canvasType];
    }
}
