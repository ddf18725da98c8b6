/*
 * Drives menu navigation as a singleton. Initizalize maps serialized prefabs to MenuId values by
 * name, marks matching child objects as resident, and may queue a start menu and a Preset
 * master-data load. NextMenu and BackMenu only record one pending id and parameter through
 * ChangeMenu and disable touch. Update then starts MenuChangeCoroutine once initialization is done
 * and no resource load is running. The coroutine fades and closes the current menu, then either
 * hands off to a scene or opens the next menu, updates the history list and re-enables touch.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO.Compression;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

/// <summary>
/// メニューマネージャー
/// </summary>
public class MenuManager : App.SingletonMonoBehaviour<MenuManager>
{
	//=========================================================================
	// 定数・列挙型定義

	/// <summary>
	/// キャンバス名
	/// </summary>
	public enum CanvasType
	{
		/// <summary>
		/// These values index both m_CameraList and m_CanvasScalerList, so the serialized arrays
		/// must follow this order.
		/// </summary>
		Low                 = 0,
		HeaderAndFooter     = 1,
		Kind                = 2,
	}

	//=========================================================================
	// メンバ変数

	protected const string BgmCueSheetname = "";
	/// <summary>
	/// In the code shown, this value only sets the duration in seconds of the screen fade-out when
	/// leaving a menu.
	/// </summary>
	protected const float BgmFadeTime = 0.5f;

	/// <summary>
	/// Holds the cue name of the menu now shown. It is compared with the next menu's cue to decide
	/// whether the BGM changes.
	/// </summary>
	protected string m_CurrentBgmName ;
	/// <summary>
	/// Set during a change only when the cue differs, then copied into m_CurrentBgmName once the
	/// new menu is committed.
	/// </summary>
	protected string m_NextBgmName ;

	/// <summary>
	/// カメラリスト
	/// </summary>
	[SerializeField]
	private Camera[] m_CameraList = null;

	/// <summary>
	/// キャンバスリスト
	/// </summary>
	[SerializeField]
	private CanvasScaler[] m_CanvasScalerList = null;

	/// <summary>
	/// デフォルト背面
	/// </summary>
	[SerializeField]
	private GameObject m_DefaultBackground = null;

	/// <summary>
	/// ヘッダーオブジェクト
	/// </summary>
	[SerializeField]
	private GameObject m_Header = null;

	/// <summary>
	/// フッターオブジェクト
	/// </summary>
	[SerializeField]
	private GameObject m_Footer = null;

	/// <summary>
	/// バッジプレハブ
	/// </summary>
	[SerializeField]
	private GameObject m_BadgePrefab = null;

	/// <summary>
	/// メニューのプレハブリスト
	/// </summary>
	[SerializeField]
	public GameObject[] m_MenuPrefabList;

	/// <summary>
	/// When true, OnAwake sets up the screen size from the Low canvas scaler, so m_CanvasScalerList
	/// needs a Low entry.
	/// </summary>
	[SerializeField]
	private bool m_DoCanvasInitialize = true;

	/// <summary>
	/// メニューノード
	/// </summary>
	public class MenuNode
	{
		/// <summary>
		/// Holds the enum name without the "Menu" prefix. The prefix is added back when matching
		/// prefab and child object names.
		/// </summary>
		public string Name;
		/// <summary>
		/// 上書きなしメニュー
		/// </summary>
		public bool IsResident;
		/// <summary>
		/// For a resident menu this is the child found under this object. Otherwise it is a prefab
		/// instance created on demand by FindMenu and destroyed when the menu is left.
		/// </summary>
		public MenuBehaviour menuBehaviour;

		public MenuNode(string name)
		{
			Name = name;
		}
	};

	/// <summary>
	/// 遷移Behaviour辞書
	/// </summary>
	protected Dictionary<MenuId , MenuNode> m_MenuDict = null;

	/// <summary>
	/// 現在のメニューId
	/// </summary>
	protected MenuId m_CurrentMenuId = MenuId.None;

	/// <summary>
	/// 開始メニューId
	/// </summary>
	[SerializeField]
	private MenuId m_StartMenuId = MenuId.None;

	/// <summary>
	/// 開始メニューダイアログId
	/// </summary>
	[SerializeField]
	private MenuDialogId m_StartMenuDialogId = MenuDialogId.None;


	/// <summary>
	/// 戻る動作かのフラグ
	/// </summary>
	protected bool m_IsBack = false;

	/// <summary>
	/// 戻る回数
	/// </summary>
	protected int m_BackCount = 0;

	/// <summary>
	/// メニュー履歴ノード
	/// </summary>
	public class MenuHistory
	{
		/// <summary>
		/// BackMenu replays Id and Param. SetCurrentParameter can rewrite Param for the last entry.
		/// </summary>
		public MenuId Id;
		public object Param;
	};

	/// <summary>
	/// 履歴リスト
	/// </summary>
	protected List<MenuHistory> m_MenuHistoryList = null;

	/// <summary>
	/// メニュー開始
	/// </summary>
	protected bool m_IsBegin = false;

	/// <summary>
	/// 現在メニューのパラメータ
	/// </summary>
	protected object m_CurrentMenuParameter = null;

	/// <summary>
	/// 次に渡すパラメータ
	/// </summary>
	protected object m_NextMenuParameter = null;

	/// <summary>
	/// フェード動作フラグ
	/// </summary>
	protected bool m_IsFade = false;

	/// <summary>
	/// フェードカラー
	/// </summary>
	protected UIFade.ColorTypes m_FadeColorType = UIFade.ColorTypes.Current;

	/// <summary>
	/// 初期化済みか
	/// </summary>
	protected bool m_IsInitialize = false;
	public bool IsInitialize { get{ return m_IsInitialize; } }

	/// <summary>
	/// 次に遷移するメニューId
	/// </summary>
	protected MenuId m_NextMenuId = MenuId.None;


	/// <summary>
	/// メニュー遷移中かのフラグ
	/// </summary>
	protected bool m_IsMenuChangeCoroutineStart = false;

	// マスターデータ用
	protected bool m_IsResourceLoadCoroutineStart = false;

	// Web API
	protected MenuWebAPIRequest m_MenuWebAPIRequest = null;

	/// <summary>
	/// メニューネーム
	/// </summary>
	protected readonly string m_MenuNamePrefix = "Menu";

	[SerializeField]
	private MenuIdGroup m_MenuIdGroup = MenuIdGroup.None;

	public MenuIdGroup GetMenuIdGroup()
	{
		return m_MenuIdGroup;
	}

	/// <summary>
	/// Clears the initialized flag so Update ignores queued transitions until Initizalize has
	/// finished.
	/// </summary>
	protected override void OnAwake()
	{
		m_IsInitialize = false;

		if (m_DoCanvasInitialize==true)
		{
			// 画面サイズ設定
			iPhoneScreen.Initialize(m_CanvasScalerList[(int)CanvasType.Low]);
		}
    }

	// Use this for initialization
	void Start ()
	{
	}

	// Update is called once per frame
	void Update ()
	{
		// Transitions requested before initialization stay pending in
		// m_IsMenuChangeCoroutineStart.
		if (!m_IsInitialize)
		{
			return;
		}

		// A pending change waits until ResourceLoadCoroutine clears its flag, so the first menu
		// opens only after Preset master data is ready.
		if (!m_IsResourceLoadCoroutineStart)
		{
			if (m_IsMenuChangeCoroutineStart)
			{
				m_IsMenuChangeCoroutineStart = false;
				// The flag is cleared before starting, so each request starts the coroutine once.
				// It is started by name, so it can also be stopped by name.
				StartCoroutine("MenuChangeCoroutine");
			}
		}
	}

	/// <summary>
	/// 初期化
	/// </summary>
	public void Initizalize()
	{
		const string menuNamePrefix = "Menu";

		// メニュー辞書作成
		m_MenuDict = new Dictionary<MenuId , MenuNode>();
		// GetValues and GetNames list entries in the same value order, so nameIdx pairs each name
		// with its value.
		MenuId[] enumMenuIds = (MenuId[])Enum.GetValues(typeof(MenuId));
		string[] menuNames = Enum.GetNames(typeof(MenuId));
		// Each prefab whose name equals "Menu" plus an enum name gets a node. Two prefabs with the
		// same name make Add throw on the duplicate key.
		foreach (var behaviour in m_MenuPrefabList)
		{
			int nameIdx = 0;
			foreach (var name in menuNames)
			{
				string given_menu_name = menuNamePrefix + name;
				if (behaviour.name.Equals(given_menu_name))
				{
					m_MenuDict.Add(enumMenuIds[nameIdx], new MenuNode(name));
				}
				nameIdx++;
			}
		}

		// 上書き無し用メニューのチェック
		MenuBehaviour []residentmenus = GetComponentsInChildren<MenuBehaviour>(true);
		// Inactive children are included, so a resident menu may start disabled. Its object name
		// must equal "Menu" plus the node name exactly.
		foreach (var residentmenu in residentmenus)
		{
			foreach (var menu in m_MenuDict.Values)
			{
				string resident_menu_name = menuNamePrefix + menu.Name;
				if (resident_menu_name.Equals(residentmenu.name))
				{
					menu.IsResident = true;
					menu.menuBehaviour = residentmenu;
					DebugCommon.Log("Residen Menu = " + menu.menuBehaviour.name);
					break;
				}
			}
		}

		// 上書き無し以外の無効化処理
		foreach (var menu in m_MenuDict.Values)
		{
			// At this point only resident menus have a behaviour, so this hides them until a
			// transition opens them.
			if (menu.menuBehaviour != null)
			{
				menu.menuBehaviour.gameObject.SetActive(false);
			}
		}

		m_CurrentMenuId = MenuId.None;
		m_NextMenuId = MenuId.None;
		// 履歴リスト初期化
		m_MenuHistoryList = new List<MenuHistory>();
		
		// 開始メニューIdチェック
		if (m_StartMenuId != MenuId.None)
		{
			// Only queues the start menu. It opens later from Update, after m_IsInitialize is set
			// at the end of this method.
			NextMenu(m_StartMenuId, null);
		}

		// リソースロードの対象となるものが、プリセットのみなのでのみ対象にしておく
		bool isInitializedAllCategories = App.SingletonMonoBehaviour<MasterDataManager>.Instance.IsInitialize(MasterDataManager.DataCategory.Preset);

		// Only the Preset category is checked. If it is not ready, transitions are held back by
		// m_IsResourceLoadCoroutineStart until the load completes.
		if (!isInitializedAllCategories)
		{
			m_IsResourceLoadCoroutineStart = true;
			StartCoroutine("ResourceLoadCoroutine");
		}

		// Header and footer start hidden. MenuChangeCoroutine or Setup shows them later.
		if (m_Header != null)
		{
			m_Header.SetActive(false);
		}

		if (m_Footer != null)
		{
			m_Footer.SetActive(false);
		}

		if (m_StartMenuDialogId != MenuDialogId.None)
		{
			App.SingletonMonoBehaviour<MenuDialogManager>.Instance.OpenDialog(m_StartMenuDialogId, null, null, true);
		}

		m_IsInitialize = true;
	}


	/// <summary>
	/// ヘッダー・フッター表示
	/// </summary>
	public void Setup()
	{
		if (m_Header != null)
		{
			m_Header.SetActive(true);
		}

		if (m_Footer != null)
		{
			m_Footer.SetActive(true);
		}
	}

	/// <summary>
	/// 通常メニュー遷移
	/// </summary>
	/// <param name="menuId">次に遷移するメニューId</param>
	public void NextMenu(MenuId menuId, object param = null)
	{
		// 次メニューセット
		ChangeMenu(menuId);

		// パラメーターセット
		SetParameter(param);

		// Cleared after ChangeMenu so the coroutine appends a history entry instead of removing
		// entries. SetParameter runs even when ChangeMenu declined the request, so an already
		// pending change receives this parameter.
		m_IsBack = false;
	}

	/// <summary>
	/// 戻るメニュー遷移
	/// </summary>
	/// <param name="param">遷移先メニューに渡して使用するパラメータ object型（※遷移先で正しく解釈する必要があります）</param>
	public void BackMenu(MenuId menuId = MenuId.None, object param = null)
	{
		// Home goes straight to the home scene, bypassing history and the transition coroutine.
		if (menuId == MenuId.Home)
		{
			MenuSceneTrans.GotoHome();
			return;
		}

		// The last entry is the current menu, so there must be at least two entries to go back
		// anywhere.
		if (m_MenuHistoryList.Count <= 1)
		{
			return ;
		}

		int backCount = 1;

		MenuHistory prevMenuHistory = null;

		// With no target this steps back once: the target is the entry before the current one, and
		// backCount stays 1.
		if (menuId == MenuId.None)
		{
			// カレントメニューの一つ前を目標にする
			prevMenuHistory = m_MenuHistoryList[m_MenuHistoryList.Count - 2];

		}
		else
		{
			// menuIdの場所まで遡る
			for (int i = m_MenuHistoryList.Count - 2; i >=0 ; i--)
			{
				// Walks back from the entry before the current one, and backCount counts the
				// entries to drop. Example: history [A,B,C,D] with target B. At i=2 (C) there is
				// no match, so the count becomes 2. At i=1 B matches, so RemoveRange later drops C
				// and D and leaves [A,B]. If nothing matches, the first entry becomes the target
				// and backCount equals the full count.
				prevMenuHistory = m_MenuHistoryList[i];
				if (prevMenuHistory.Id == menuId)
				{
					//一致したらバック回数確定
					break;
				}
				backCount++;
			}
		}

		// The target entry stays in the list. Only the entries after it are removed when the
		// change runs.
		ChangeMenu(prevMenuHistory.Id);

		// パラメーターセット
		SetParameter((param != null) ? param : prevMenuHistory.Param);

		DebugCommon.Log("BackMenu backCount=" + backCount);
		// MenuChangeCoroutine reads these two fields to choose between removing history entries
		// and appending one.
		m_IsBack = true;
		m_BackCount = backCount;
	}

	protected void OnApplicationQuitDialogClose(object result)
	{
	}

	public void GotoDebugMenu()
	{
	}

	/// <summary>
	/// メニュー履歴クリア
	/// </summary>
	public void ClearMenuHistory()
	{
		m_MenuHistoryList.Clear();
	}

	/// <summary>
	/// 履歴を最終項目一つをぬきとる
	/// </summary>
	public void RemoveLastMenuHistory()
	{
		// Remove deletes the first entry equal to that reference. Each entry is a separately
		// created object, so this is the last one.
		if (m_MenuHistoryList.Count>0)
			m_MenuHistoryList.Remove(m_MenuHistoryList[m_MenuHistoryList.Count-1]);
	}

	/// <summary>
	/// 戻る先がないか
	/// </summary>
	/// <returns></returns>
	public bool IsMenuHistoryNone()
	{
		// Two or fewer entries count as "nothing to return to", although BackMenu still moves back
		// when there are exactly two.
		return (m_MenuHistoryList.Count <= 2);
	}

	/// <summary>
	/// 別のメニューに飛ぶ時にメニューバックアップをとる
	/// </summary>
	public void BackupMenuHistory()
	{
	}

	/// <summary>
	/// パラメータセット
	/// </summary>
	public void SetParameter(object param) {
		// Stored as pending. It becomes the value of GetParameter only when MenuChangeCoroutine
		// commits the next menu.
		m_NextMenuParameter = param;
	}

	/// <summary>
	/// パラメータ取得
	/// </summary>
	public object GetParameter() {
		return m_CurrentMenuParameter;
	}

	/// <summary>
	/// 現在のメニューにパラメータをセットしなおす
	/// </summary>
	public void SetCurrentParameter(object param) {
		// Updates the history entry so a later BackMenu to this menu replays the new value.
		// m_CurrentMenuParameter is left as it was.
		if (m_MenuHistoryList.Count >= 1) {
			m_MenuHistoryList[m_MenuHistoryList.Count - 1].Param = param;
		}
	}

	/// <summary>
	/// 現在選択されているトランジションをセットします。
	/// "ボタンが押された"のではなく"ボタンが選択"された。
	/// このメソッドを呼び出すと、OnTransitionIsOpeningOnceAgain()でトランジションのOnStart() 、
	/// OnOpening()、OnEnd()が再度実行されます。
	/// </summary>
	/// <param name="thisObj">現在、選択されているトランジションオブジェクト</param>
	public void SetSelectedTransition(GameObject thisObj)
	{
		MenuTransition thisTransition = thisObj.GetComponent<MenuTransition>();

		if(thisTransition != null)
		{
			thisTransition.IsSelected = true;
		}
	}

	/// <summary>
	/// カメラ参照取得
	/// </summary>
	/// <param name="type">取得タイプ</param>
	/// <returns>カメラ参照</returns>
	public Camera GetCamera(CanvasType type)
	{
		return m_CameraList[(int)type];
	}

	/// <summary>
	/// キャンバス参照取得
	/// </summary>
	/// <param name="type">取得タイプ</param>
	/// <returns>キャンバス参照</returns>
	public CanvasScaler GetCanvas(CanvasType type)
	{
		return m_CanvasScalerList[(int)type];
	}

	public void SetCameraActive(CanvasType type, bool isActive)
	{
		m_CameraList[(int)type].gameObject.SetActive(isActive);
		m_CanvasScalerList[(int)type].gameObject.SetActive(isActive);
	}

	/// <summary>
	/// ヘッダー取得
	/// </summary>
	/// <returns></returns>
	public Class GetHeader<Class>() where Class : MonoBehaviour
	{
		return (m_Header != null) ? m_Header.GetComponent<Class>() : null;
	}

	/// <summary>
	/// フッター取得
	/// </summary>
	/// <returns></returns>
	public Class GetFooter<Class>() where Class : MonoBehaviour
	{
		return (m_Footer != null) ? m_Footer.GetComponent<Class>() : null;
	}

	/// <summary>
	/// バッジ生成
	/// </summary>
	/// <param name="parent">親</param>
	/// <returns>バッジ情報</returns>
	public GameObject CreateBadge(GameObject parent)
	{
		if (m_BadgePrefab != null)
		{
			return MenuUtility.CreateObject(m_BadgePrefab, parent.transform, Vector3.zero);
		}
		return null;
	}

	/// <summary>
	/// 通信中か
	/// </summary>
	/// <returns></returns>
	public bool IsNetworkRequest()
	{
		return false;
	}

	/// <summary>
	/// メニュー遷移
	/// </summary>
	protected void ChangeMenu(MenuId menuId)
	{
		// Only one change may be pending. A second request made before the coroutine clears
		// m_NextMenuId is logged and dropped.
		if (m_NextMenuId != MenuId.None)
		{
			DebugCommon.LogError("already NextMenuId = " + m_NextMenuId);
			return;
		}

		// Also rejects requests while a start is still queued for Update.
		if (m_IsMenuChangeCoroutineStart)
		{
			DebugCommon.LogError("IsMenuChangeCoroutineStart");
			return;
		}

		DebugCommon.Log("ChangeMenu NextMenuId = " + menuId);

		// m_IsBegin stays false until the coroutine calls Begin on the new menu.
		m_IsBegin = false;
		m_NextMenuId = menuId;
		m_IsMenuChangeCoroutineStart = true;

		// Touch stays off until the coroutine finishes opening the next menu. The scene-change
		// path exits without turning it back on.
		MenuSysManager.Instance.SetTouchEnable(false);
	}

	/// <summary>
	/// メニュー取得
	/// </summary>
	/// <param name="menuId">メニューId</param>
	/// <returns>メニュー参照</returns>
	protected MenuBehaviour FindMenu(MenuId menuId)
	{
		if (menuId == MenuId.None)
		{
			return null;
		}

        Debug.Log("MenuID:" + menuId.ToString());

        foreach (var keyvalue in m_MenuDict)
        {
            Debug.Log("MenuDict:" + keyvalue.Value.Name);
        }

        MenuNode menu = null;
		m_MenuDict.TryGetValue(menuId , out menu);
		// Ids with no node (no matching prefab and no resident child) return null, which sends
		// MenuChangeCoroutine to its Resources fallback.
		if (menu == null)
		{
			return null;
		}

		// 上書き利用メニューで生成済みかのチェック
		if (!menu.IsResident && menu.menuBehaviour == null)
		{
			// メニュー生成
			CreateMenuBehaviour(menuId);
		}
		// This can still be null after CreateMenuBehaviour when the prefab lookup fails.
		return menu.menuBehaviour;
	}

	/// <summary>
	/// メニューのプレハブの検索
	/// </summary>
	/// <param name="menuId">メニューId</param>
	/// <returns></returns>
	protected GameObject FindMenuPrefab(MenuId menuId)
	{
		if (menuId == MenuId.None)
		{
			return null;
		}

		GameObject prefab = null;

		// メニューIdからプレハブを検索
		string menuName = string.Empty;
		// Uses the same naming rule as Initizalize: "Menu" plus the enum name must equal the
		// prefab name.
		menuName = m_MenuNamePrefix + Enum.GetName(typeof(MenuId), menuId);
		DebugCommon.Log("FindMenuPrefab menuname=" + menuName);

		foreach (var behaviour in m_MenuPrefabList)
		{
			if (behaviour != null && behaviour.name.Equals(menuName)) {
				prefab = behaviour;
				break;
			}
		}

		return prefab;
	}

	/// <summary>
	/// メニュー生成
	/// </summary>
	/// <param name="menuId">メニューId</param>
	protected void CreateMenuBehaviour(MenuId menuId)
	{
		if (menuId == MenuId.None)
		{
			return;
		}

		MenuNode menu = null;
		m_MenuDict.TryGetValue(menuId , out menu);
		if (menu == null)
		{
			return;
		}

		// 上書き利用メニューで生成済みかのチェック
		if (!menu.IsResident && menu.menuBehaviour == null)
		{
			GameObject prefab = FindMenuPrefab(menuId);

			// プレハブから生成
			if (prefab != null)
			{
				// プレハブから生成
				GameObject menuBehaviourObj = MenuUtility.CreateObject(prefab , null , new Vector3());
				// The prefab's root object is expected to hold the MenuBehaviour.
				menu.menuBehaviour = menuBehaviourObj.GetComponent<MenuBehaviour>();
				
				// セットアップ
				MenuBeahaviourSetup(menu.menuBehaviour);
			}
			else
			{
				DebugCommon.Log("MenuId prefab list none = " + menuId);
			}
		}
	}

	/// <summary>
	/// メニューのセットアップ処理
	/// </summary>
	/// <param name="menuBehaviourObj">対象のバイヘイビア</param>
	protected void MenuBeahaviourSetup(MenuBehaviour menuBehaviourObj)
	{
		DebugCommon.Log(string.Concat("MenuBeahaviourSetup:", menuBehaviourObj));
		// 生成した子供をアクティブに変更
		// 一応、カメラとキャンバスもアクティブに変更
		m_CameraList[(int)CanvasType.Low].gameObject.SetActive(true);
		m_CanvasScalerList[(int)CanvasType.Low].gameObject.SetActive(true);

		// 親子構造
		RectTransform rtValue = menuBehaviourObj.GetComponent<RectTransform>();
		if (rtValue == null)
		{
			rtValue = menuBehaviourObj.gameObject.AddComponent<RectTransform>();
		}
		// Offsets are saved before reparenting and restored after, because SetParent keeps the
		// world position by default and would otherwise change them inside the Low canvas.
		Vector2 offsetMin = rtValue.offsetMin;
		Vector2 offsetMax = rtValue.offsetMax;
		menuBehaviourObj.transform.SetParent(m_CanvasScalerList[(int)CanvasType.Low].transform);
		// Scale is reset because keeping the world position under a scaled canvas alters the local
		// scale.
		menuBehaviourObj.transform.localScale = Vector3.one;
		rtValue.offsetMin = offsetMin;
		rtValue.offsetMax = offsetMax;

		// オフセットやスケールやアンカーの調整処理
		UIFitScreenScale[] fitScreenArray = menuBehaviourObj.GetComponentsInChildren<UIFitScreenScale>();
		// Fitting runs while the object is still active. The object is then disabled until the
		// coroutine opens it.
		foreach (var fitScreen in fitScreenArray)
		{
			fitScreen.FitScreenExec();
		}

		// 最初はgameObjectは無効にしておく
		menuBehaviourObj.gameObject.SetActive(false);
	}

	/// <summary>
	/// メニュー破棄
	/// </summary>
	/// <param name="menuId">メニューId</param>
	protected void DestroyMenuBehaviour(MenuId menuId)
	{
		if (menuId == MenuId.None)
		{
			return;
		}

		MenuNode menu = null;
		m_MenuDict.TryGetValue(menuId , out menu);
		if (menu == null)
		{
			return;
		}

		// 上書き利用メニューで生成済みかのチェック
		if (!menu.IsResident && menu.menuBehaviour != null)
		{
			// Only on-demand instances are destroyed. Clearing the reference makes FindMenu create
			// a new one next time, while resident menus are only deactivated.
			DestroyObject(menu.menuBehaviour.gameObject);
			menu.menuBehaviour = null;
		}
	}

	/// <summary>
	/// リソース初期化
	/// </summary>
	protected IEnumerator ResourceLoadCoroutine()
	{
		DebugCommon.Log("ResourceLoadCoroutine Start!!");
		MasterDataManager.DataCategory dataCategory = MasterDataManager.DataCategory.Preset;
		// Starts the Preset load and polls once per frame. Clearing the flag at the end lets
		// Update start any pending menu change.
		App.SingletonMonoBehaviour<MasterDataManager>.Instance.Initialize(dataCategory, false);
		while (!App.SingletonMonoBehaviour<MasterDataManager>.Instance.IsInitialize(dataCategory))
		{
			yield return null;
		}
		DebugCommon.Log("ResourceLoadCoroutine End!!");

		m_IsResourceLoadCoroutineStart = false;
	}

	/// <summary>
	/// メニュー遷移コルーチン
	/// </summary>
	protected IEnumerator MenuChangeCoroutine()
	{
		DebugCommon.Log("MenuChangeCoroutine Start!!");

		MenuBehaviour menuBehaviour = null;
		UIAnimationBase[] uianimes = null;
		MenuBehaviour nextmenu = null;
		bool isChangeBgm = false;
		// Current means the outgoing menu has not chosen a fade color. The open step then picks
		// the color from the incoming menu.
		m_FadeColorType = UIFade.ColorTypes.Current;
		// シーン以外のMenu動作
		if (m_NextMenuId < MenuId.Scene && m_NextMenuId != MenuId.None)
		{
			// Only ids ordered below MenuId.Scene, other than None, resolve to a menu object here.
			// Scene ids leave nextmenu null.
			nextmenu = FindMenu(m_NextMenuId);

			//Debug用 ResorcesからMenu取得
			if (nextmenu == null)
			{
				DebugCommon.Log("SceneにもPrefabListにも無いのでResourcesから取得="+m_NextMenuId);
				string menuname = string.Empty;
				// Fallback path under Resources: "Menu/Menu" plus the enum name, loaded through
				// ResourceManager and awaited frame by frame.
				menuname = "Menu/Menu" + Enum.GetName(typeof(MenuId), m_NextMenuId);
				DebugCommon.Log("GetResource = "+menuname);
				ResourceManager.LoadAsyncOperation req = App.SingletonMonoBehaviour<ResourceManager>.Instance.LoadBuildInResouce(ResourceCategory.MasterData, string.Empty, menuname);
				while ((req != null) && !req.isDone)
				{
					yield return null;
				}
				GameObject obj = App.SingletonMonoBehaviour<ResourceManager>.Instance.GetResource(menuname) as GameObject;
				if (obj != null)
				{
					MenuNode menu = null;
					m_MenuDict.TryGetValue(m_NextMenuId, out menu);
					if (menu != null)
					{
						GameObject menuBehaviourObj = MenuUtility.CreateObject(obj, null, new Vector3());
						// Any behaviour already on the node is destroyed before the loaded copy
						// takes its place.
						if (menu.menuBehaviour != null)
						{
							Destroy(menu.menuBehaviour.gameObject);
							menu.menuBehaviour = null;
						}
						menu.menuBehaviour = menuBehaviourObj.GetComponent<MenuBehaviour>();

						// セットアップ
						MenuBeahaviourSetup(menu.menuBehaviour);
						nextmenu = menu.menuBehaviour;
					}
				}
				else
				{
					DebugCommon.LogError("Resouorcesにすら無いメニュー="+menuname);
				}
			}

			// BGMのCUE名を取得
			m_NextBgmName = string.Empty;
			if (nextmenu != null)
			{
				// Example with current cue "A". If the next menu returns "A", nothing changes. If
				// it returns "B", m_NextBgmName becomes "B" and isChangeBgm is true. If it returns
				// empty, isChangeBgm is true and the current name becomes empty when committed.
				string bgmName = nextmenu.GetBgmCueName();
				if (!string.IsNullOrEmpty(bgmName))
				{
					if (!bgmName.Equals(m_CurrentBgmName))
					{
						m_NextBgmName = bgmName;
						isChangeBgm = true;
					}
				}
				else
				{
					isChangeBgm = true;
				}
			}
		}

		bool isPrevHeaderShow = false;
		bool isPrevFooterShow = false;
		bool isCurrentHeaderShow = false;
		bool isCurrentFooterShow = false;
		if (nextmenu != null)
		{
			// These flags are compared with the outgoing menu's flags so the shared header and
			// footer close or open only when their visibility changes.
			isCurrentHeaderShow = nextmenu.m_HeaderShowType;
			isCurrentFooterShow = nextmenu.m_FooterShowType;
		}

		// 内容Behaviourの解放処理
		if (m_CurrentMenuId != MenuId.None)
		{
			// 現在のメニュー終了処理
			menuBehaviour = FindMenu(m_CurrentMenuId);
			if (menuBehaviour != null)
			{
				// フェード処理開始
				if (MenuIdManager.IsSceneID(m_NextMenuId))
				{
					// Leaving for a scene always fades out, whatever fade type either menu has.
					m_IsFade = true;
					App.SingletonMonoBehaviour<MenuSysManager>.Instance.GetFade().FadeOut(BgmFadeTime);
				}
				else
				{
					// フェードタイプがNoneの場合、フェードをかけない
					MenuBehaviour nextMenuBehaviour = FindMenu(m_NextMenuId);
					// Fades unless both menus are found and both use FadeType.None. The color
					// follows the outgoing menu (white only for ScreenFade_White) and is
					// remembered for the fade-in.
					if (nextMenuBehaviour == null ||
						nextMenuBehaviour.m_FadeType != MenuBehaviour.FadeType.None ||
						menuBehaviour.m_FadeType != MenuBehaviour.FadeType.None)
					{
						m_IsFade = true;
						UIFade.ColorTypes colorType = UIFade.ColorTypes.Black;
						if (menuBehaviour.m_FadeType == MenuBehaviour.FadeType.ScreenFade_White)
						{
							colorType = UIFade.ColorTypes.White;
						}

						App.SingletonMonoBehaviour<MenuSysManager>.Instance.GetFade().SetFadeColor(colorType);
						App.SingletonMonoBehaviour<MenuSysManager>.Instance.GetFade().FadeOut(BgmFadeTime);

						m_FadeColorType = colorType;
						DebugCommon.Log("prev this.m_FadeColorType=" + m_FadeColorType);
					}
					else
					{
						m_IsFade = false;
					}
				}

				isPrevHeaderShow = menuBehaviour.m_HeaderShowType;
				isPrevFooterShow = menuBehaviour.m_FooterShowType;
				if (isPrevHeaderShow && !isCurrentHeaderShow)
				{
					MenuTransition.MenuTransitionPlay(m_Header, MenuTransition.AnimePlayType.Close, 0.0f, 1.0f);
				}
				if (isPrevFooterShow && !isCurrentFooterShow)
				{
					MenuTransition.MenuTransitionPlay(m_Footer, MenuTransition.AnimePlayType.Close, 0.0f, 1.0f);
				}

				menuBehaviour.Close();

				// Animation停止
				uianimes = menuBehaviour.GetComponentsInChildren<UIAnimationBase>();
				foreach (UIAnimationBase uianime in uianimes)
				{
					// Animations running on unscaled time are left alone. The rest are stopped
					// through StopAndEnd before the close transition plays.
					if (!uianime.IsUnscaledDeltaTime)
					{
						uianime.StopAndEnd(true);
					}
				}

				MenuTransition.MenuTransitionPlay(menuBehaviour.gameObject, MenuTransition.AnimePlayType.Close, 0.0f, 1.0f);
			}
		}

		DebugCommon.Log("prev menu IsFade=" + m_IsFade);

		// Waits for the header, footer and menu close transitions and the fade-out before the menu
		// is ended.
		MenuBehaviour currentMenu = FindMenu(m_CurrentMenuId);
		if (currentMenu != null)
		{
			while ( (m_CurrentMenuId != MenuId.None) &&
				   ((MenuTransition.IsMenuTransitionPlay(m_Header)) ||
					(MenuTransition.IsMenuTransitionPlay(m_Footer)) ||
					(MenuTransition.IsMenuTransitionPlay(currentMenu.gameObject)) ||
					(App.SingletonMonoBehaviour<MenuSysManager>.Instance.GetFade().IsFade)	)	)
			{
				yield return null;
			}
		}

		if (m_CurrentMenuId != MenuId.None)
		{
			menuBehaviour = currentMenu;
			menuBehaviour.End();
			menuBehaviour.gameObject.SetActive(false);
		}

		// シーン名の情報を残している
		string sceneName = SceneManager.GetActiveScene().name;
		DebugCommon.Log("ActiveSceneName = " + sceneName);

		// Re-entering the same menu keeps its instance. Otherwise a non-resident current menu is
		// destroyed.
		if (m_CurrentMenuId != m_NextMenuId)
		{
			DestroyMenuBehaviour(m_CurrentMenuId);
		}

		if (MenuIdManager.IsSceneID(m_NextMenuId))
		{
			// Copied before the fields are reset so the branches below still know the target.
			MenuId nextMenuId = m_NextMenuId;

			m_CurrentMenuId = MenuId.None;
			m_NextMenuId = MenuId.None;
			m_CurrentBgmName = string.Empty;
			m_NextBgmName = string.Empty;

			// シーン遷移時は、一端、メニュー履歴を消す
			BackupMenuHistory();
			// History is emptied on every scene change, so BackMenu has nowhere to return until
			// new menus are opened.
			ClearMenuHistory();

			// 大きいResourceは解放する
			if (nextMenuId == MenuId.TitleScene)
			{
				// Only a change to the title scene forces resources to unload.
				App.SingletonMonoBehaviour<ResourceManager>.Instance.UnLoadResource(ResourceManager.UnLoadFlg.ForceUnLoad);
			}

			// シーンガーベージコレクション
			System.GC.Collect();

			//　シーン遷移実行
			if(nextMenuId == MenuId.TitleScene)
			{
				MenuSceneTrans.GotoTitle();
			}
			else if(nextMenuId == MenuId.HomeScene)
			{
				MenuSceneTrans.GotoHome();
			}
			else if(nextMenuId == MenuId.GameScene)
			{
				MenuSceneTrans.GotoGame();
			}
			else if(nextMenuId == MenuId.GachaScene)
			{
				MenuSceneTrans.GotoGacha();
			}
			else if(nextMenuId == MenuId.OtherUserScene)
			{
				MenuSceneTrans.GotoFriendMap();
			}
			else if(nextMenuId == MenuId.MovieScene)
			{
				MenuSceneTrans.GotoMovie();
			}
			else if(nextMenuId == MenuId.DebugTop)
			{
				// Reaching this branch means IsSceneID accepted DebugTop. It is reopened as a
				// menu, and NextMenu can queue it because the pending id was just reset.
				NextMenu(MenuId.DebugTop);
			}

			if (m_Header != null)
			{
				m_Header.SetActive(false);
			}

			if (m_Footer != null)
			{
				m_Footer.SetActive(false);
			}

			// シーンが別になっているのでここで抜ける
			yield break;
		}

		if (isChangeBgm)
		{
			m_CurrentBgmName = m_NextBgmName;
			m_NextBgmName = string.Empty;
		}

		bool sceneOpen = false;

		// カレントメニュー登録
		m_CurrentMenuId = m_NextMenuId;
		// The parameter becomes visible to GetParameter only now, after the previous menu has
		// ended.
		m_CurrentMenuParameter = m_NextMenuParameter;
		currentMenu = FindMenu(m_CurrentMenuId);

		// Clearing the pending id here lets ChangeMenu accept a new request while this menu is
		// still opening.
		m_NextMenuId = MenuId.None;
		m_NextMenuParameter = null;

		// 履歴更新
		if (m_IsBack)
		{
			// メニュー履歴削除
			m_MenuHistoryList.RemoveRange(m_MenuHistoryList.Count - m_BackCount , m_BackCount);

			// After the RemoveRange above, the target entry is last again. For example, history
			// [A,B] with backCount 1 leaves [A], and A is current.
			foreach(MenuHistory history in m_MenuHistoryList){
				DebugCommon.Log("history = " + history.Id);
			}
		}
		else
		{
			// A forward change always appends, even when it reopens the same menu, so the list can
			// hold an id more than once.
			MenuHistory history = new MenuHistory();
			history.Id = m_CurrentMenuId;
			history.Param = m_CurrentMenuParameter;
			// メニュー履歴登録
			m_MenuHistoryList.Add(history);
		}

		// メニューの開閉設定
		menuBehaviour = currentMenu;

		// 次のメニューの開閉設定
		menuBehaviour.OpenReady();

		// 開始まで待つ
		while (!menuBehaviour.IsOpenStart())
		{
			// Polls each frame until the menu reports it can start. If a change was requested
			// meanwhile, the coroutine exits without opening this menu and the next run handles
			// it.
			yield return 0;
		}

		// Openの途中でもメニュー切り替えが実行される可能性のため
		if (m_NextMenuId != MenuId.None)
		{
			// メニュー表示は次のメニュー読みを優先
			yield break;
		}

		// HeaderとFooterの表示時にTransで表示
		if ((!isPrevHeaderShow && isCurrentHeaderShow) && (m_Header != null))
		{
			// Headerを表示の状態にする
			SetHeaderActive(true);
			
			// Header参照にTransをセット
			MenuTransition.MenuTransitionPlay(m_Header, MenuTransition.AnimePlayType.Open, 0.0f, 1.0f);
		}

		if ((!isPrevFooterShow && isCurrentFooterShow) && (m_Footer != null))
		{
			// Footerを表示の状態にする
			SetFooterActive(true);

			// Footer参照にTransをセット
			MenuTransition.MenuTransitionPlay(m_Footer, MenuTransition.AnimePlayType.Open, 0.0f, 1.0f);
		}

		// 一応、カメラとキャンバスもアクティブに変更
		m_CameraList[(int)CanvasType.Low].gameObject.SetActive(true);
		m_CanvasScalerList[(int)CanvasType.Low].gameObject.SetActive(true);

		// Animation停止
		uianimes = menuBehaviour.GetComponentsInChildren<UIAnimationBase>(true);
		foreach (UIAnimationBase uianime in uianimes)
		{
			// Every animation, including those on inactive objects, is stopped before activation
			// so auto animations can be played after the open transition.
			uianime.StopAndEnd(true);
		}

		// Menu
		menuBehaviour.gameObject.SetActive(true);
		menuBehaviour.Open();

		// 新デザインMenu遷移用のアニメ用処理
		UIStartAnimeSetter[] animeSetters = menuBehaviour.GetComponentsInChildren<UIStartAnimeSetter>();
		foreach (var animeSetter in animeSetters)
		{
			animeSetter.Restart();
		}

		float transitionDelay = 0.0f;

		// 表示のフェード処理
		if (sceneOpen || m_IsFade || (menuBehaviour.m_FadeType != MenuBehaviour.FadeType.None))
		{
			// A color remembered from the fade-out wins. Otherwise the color is white for
			// ScreenFade_White and Current for any other type. Example: the outgoing menu faded to
			// black, so the fade-in is black whatever the new menu's type.
			UIFade.ColorTypes colorType = UIFade.ColorTypes.Black;
			if (m_FadeColorType == UIFade.ColorTypes.Current)
			{
				if (menuBehaviour.m_FadeType == MenuBehaviour.FadeType.ScreenFade_White)
				{
					colorType = UIFade.ColorTypes.White;
				}
				else
				{
					colorType = UIFade.ColorTypes.Current;
				}
			}
			else
			{
				colorType = m_FadeColorType;
			}
			
			// フェード色設定
			App.SingletonMonoBehaviour<MenuSysManager>.Instance.GetFade().SetFadeColor(colorType);
			App.SingletonMonoBehaviour<MenuSysManager>.Instance.GetFade().FadeIn(0.5f);

			// メニューのアニメ処理をフェード後にした
			transitionDelay = 0.2f;
			m_IsFade = true;
		}
		else
		{
			m_IsFade = false;
		}

		// 共通背景
		if (m_DefaultBackground)
		{
			m_DefaultBackground.SetActive(menuBehaviour.IsDefaultBackgrouondShow);
		}

		MenuTransition.MenuTransitionPlay(menuBehaviour.gameObject, MenuTransition.AnimePlayType.Open, transitionDelay, 1.0f);

		// Waits for the open transition, header, footer and fade-in. Auto animations on scaled
		// time are played only afterwards.
		while (	(MenuTransition.IsMenuTransitionPlay(currentMenu.gameObject)) ||
				(MenuTransition.IsMenuTransitionPlay(m_Header)) ||
				(MenuTransition.IsMenuTransitionPlay(m_Footer)) ||
				(App.SingletonMonoBehaviour<MenuSysManager>.Instance.GetFade().IsFade) )
		{
			yield return null;
		}

		menuBehaviour = currentMenu;
		uianimes = menuBehaviour.GetComponentsInChildren<UIAnimationBase>();
		foreach (UIAnimationBase uianime in uianimes)
		{
			if (uianime.IsAuto() && !uianime.IsUnscaledDeltaTime)
			{
				uianime.Play(false);
			}
		}

		// 開始
		menuBehaviour.Begin();
		// Touch comes back only here, after Begin, matching the disable in ChangeMenu.
		MenuSysManager.Instance.SetTouchEnable(true);

		m_IsBegin = true;
		// フェード終了
		if (m_IsFade)
		{
			m_IsFade = false;
		}
	}

	/// <summary>
	/// ヘッダーアクティブ処理
	/// </summary>
	protected void SetHeaderActive(bool isActive)
	{
		// The caller checks m_Header for null before calling this.
		m_Header.SetActive(isActive);
	}

	/// <summary>
	/// フッターアクティブ処理
	/// </summary>
	protected void SetFooterActive(bool isActive)
	{
		m_Footer.SetActive(isActive);
	}

	/// <summary>
	/// サブタイトルバーアクティブ処理
	/// </summary>
	/// <param name="isActive"></param>
	protected void SetSubTitleBarActive(bool isActive)
	{
	}

	/// <summary>
	/// 次の遷移IDの取得
	/// </summary>
	/// <returns></returns>
	public MenuId GetNextMenuId()
	{
		// Returns None when no change is pending or once the coroutine has committed the pending
		// menu.
		return m_NextMenuId;
	}
}
