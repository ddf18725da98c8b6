/*
 * Watches for the Escape key, which Unity maps to the Android back button, and while quitting is
 * enabled and no dialog is open, shows a yes/no quit dialog through the scene's DialogManager and
 * quits the application on a true result. The m_nowOpen flag ties the pieces together:
 * OnOpenDialog sets it and fires registered open handlers, and OnCloseDialog clears it and fires
 * close handlers, whether the dialog ended through OnResult or was closed some other way as
 * noticed in Update. The static members act on the singleton instance and do nothing, or return
 * false, when there is none.
 */
using UnityEngine;
using App;

public class AndroidBackKeyChecker : App.SingletonMonoBehaviour<AndroidBackKeyChecker> {
	[SerializeField]
	private DialogManager m_dialogManager;

	public delegate void EventHandlerClose(bool result);
	public delegate void EventHandlerOpen();
	private bool m_enableQuit;
	private bool m_nowOpen;
	private EventHandlerOpen m_openHandler;
	private EventHandlerClose m_closeHandler;

	void Start() {
		// UIの Canvas内の DialogManager
		m_dialogManager = GameObjectUtil.FindGameObjectComponent<DialogManager>("DialogManager");

		// Kept across scene loads so the back key stays handled after scene changes.
		DontDestroyOnLoad (this.gameObject);

		Debug.Log("AndroidBackKeyChecker enabled");

		if (m_dialogManager == null)
		{
			Debug.Log("AndroidDialogManager not Found.");
		}

		// Goes through the static property, which writes to the singleton instance, so quitting
		// starts enabled.
		EnableQuit = true;
	}
	
	void Update()
	{
		if (m_dialogManager == null) return;

		// Catches a dialog that closed without OnResult, so m_nowOpen and the close handlers stay
		// in step with the DialogManager.
		if (m_nowOpen && !m_dialogManager.IsNowOpen())
		{
			OnCloseDialog(false);
		}

		// GetKeyDown is true only on the frame the key is pressed, and the dialog is opened only
		// when it is not already open.
		if ( Input.GetKeyDown(KeyCode.Escape) && EnableQuit == true && !m_nowOpen )
		{
			OnOpenDialog();
			m_dialogManager.ShowSelectDialog("是否要退出游戏？", OnResult);
		}
	}
	void OnResult(bool result)
	{
		Debug.Log("BackKey : Dialog Result " + (result ? "true" : "false"));
		OnCloseDialog(result);
		if(result)
		{
            //アプリケーションを終了する
            Application.Quit ();
		}
	}

	/// <summary>
	/// ダイアログが開かれた
	/// </summary>
	void OnOpenDialog()
	{
		m_nowOpen = true;
		if (m_openHandler != null)
		{
			Debug.Log("AndroidBackKeyChecker CallOpenHandler");
			m_openHandler();
		}
	}
	void OnCloseDialog(bool result)
	{
		m_nowOpen = false;
		if (m_closeHandler != null)
		{
			Debug.Log("AndroidBackKeyChecker CallCloseHandler");
			m_closeHandler(false);
		}
	}

	public static bool EnableQuit
	{ 
		get 
		{
			if (SingletonMonoBehaviour<AndroidBackKeyChecker>.Instance == null)
			{
				return false;
			}
			return SingletonMonoBehaviour<AndroidBackKeyChecker>.Instance.m_enableQuit;
		}
		set
		{
			if (SingletonMonoBehaviour<AndroidBackKeyChecker>.Instance == null)
			{
				return;
			}
			SingletonMonoBehaviour<AndroidBackKeyChecker>.Instance.m_enableQuit = value;
			Debug.Log("BackKey : EnableQuit : " + (value ? "true" : "false"));
		}
	}
	/// <summary>
	/// 開かれた時と閉じられた時に呼ぶハンドラを登録する
	/// </summary>
	public static void AddHandler(EventHandlerOpen openHandler, EventHandlerClose closeHandler)
	{
		if (SingletonMonoBehaviour<AndroidBackKeyChecker>.Instance == null)
		{
			return;
		}

		SingletonMonoBehaviour<AndroidBackKeyChecker>.Instance.m_openHandler += openHandler;
		SingletonMonoBehaviour<AndroidBackKeyChecker>.Instance.m_closeHandler += closeHandler;
	}
	public static void DeleteHandler(EventHandlerOpen openHandler, EventHandlerClose closeHandler)
	{
		if (SingletonMonoBehaviour<AndroidBackKeyChecker>.Instance == null)
		{
			return;
		}
		SingletonMonoBehaviour<AndroidBackKeyChecker>.Instance.m_openHandler -= openHandler;
		SingletonMonoBehaviour<AndroidBackKeyChecker>.Instance.m_closeHandler -= closeHandler;
	}
}
