/*
 * Resident status bar. It sets up and refreshes the user info display, shows the user and resource
 * panels, toggles its buttons and opens the profile dialog. OnRenameButton claims the game scene's
 * touch state and starts OpenProfileWindow. That coroutine requests the profile of either the
 * player or the map owner being viewed, then opens the profile dialog with the response.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using MasterData;

public class StatusBar : MenuResideObject 
{
	[SerializeField] private UserInfoDisplay m_UserInfoDisp = null;
	public UserInfoDisplay UserInfoDisp { get { return m_UserInfoDisp; } }
	[SerializeField] private GameObject m_UserStatus = null;
	[SerializeField] private GameObject m_ResourceStatus = null;
	
	[SerializeField] private Button[] m_Buttons = null;

	public override void Initialize()
	{
		base.Initialize();
		m_UserInfoDisp.Setup(true);
	}

	public void UpdateDisplay()
	{
		m_UserInfoDisp.DispDataUpdate(false);
	}
	
	//ボードフェイズ及びビルドフェイズの時のStatus表示（タップ中の表示等から自動で切り替える）
	public void BoardPhaseDisplay(){
		//Statusの表示を戻す
		if(m_ResourceStatus != null) m_ResourceStatus.SetActive(true);
		if(m_UserStatus != null) m_UserStatus.SetActive(true);
	}
	/// <summary>
	/// Identical to BoardPhaseDisplay: both panels are shown again.
	/// </summary>
	public void BuildPhaseDisplay(){
		//Statusの表示を戻す
		if(m_ResourceStatus != null) m_ResourceStatus.SetActive(true);
		if(m_UserStatus != null) m_UserStatus.SetActive(true);
	}
	
	//コインカウンターのアニメーション用処理（コルーチン）
	public IEnumerator CoinCounterAnimation(float animationTime, int endValue)
	{
		yield return null;
	}
	
	public void SetInteractable(bool isActive)
	{
		// Null entries in the array are skipped.
		for (int i = 0; i < m_Buttons.Length; ++i)
		{
			if (m_Buttons[i] != null)
			{
				m_Buttons[i].interactable = isActive;
			}
		}
	}
	
	public IEnumerator OpenProfileWindow()
	{
		// No profile is opened while a tutorial is running.
		if( App.SingletonMonoBehaviour<TutorialManager>.Instance != null && App.SingletonMonoBehaviour<TutorialManager>.Instance.IsNowEnableTutorial() )
		{
			yield break;
		}
		NetworkRequestUserProfileGet.Response resData = new NetworkRequestUserProfileGet.Response();
		string userId									= App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_UserID;
		// Defaults to the player's own id; it is switched below only when another user's map is
		// shown and that user's data can be read.
		bool isMyData									= true;

		//他人の家を見てるならそっちのidで開く
		if( App.SingletonMonoBehaviour<GameSceneController>.Instance.IsNowMyMap == false )
		{
			OtherUserData	data						= App.SingletonMonoBehaviour<GameSceneController>.Instance.GetNowUserData();
			if( data != null )
			{
				userId									= data.Profile.m_UserID;
				isMyData								= false;
			}
		}

		
		//コルーチンではレスポンス形式のデータで保管しているのでそのままデータとして使ってもらうようにする
		int handle = App.SingletonMonoBehaviour<NetworkManager>.Instance.Request(
			new NetworkRequestUserProfileGet(userId)
			);
		// A zero handle skips the wait, and the dialog opens with the empty default response.
		if (handle != 0)
		{
			//通信終わるまでは待機させる
			while (App.SingletonMonoBehaviour<NetworkManager>.Instance.RequestIsDone(handle) == false) { yield return null; }
			
			//通信が完了したデータを取得する
			NetworkRequestUserProfileGet res = App.SingletonMonoBehaviour<NetworkManager>.Instance.GetRequestObj(handle) as NetworkRequestUserProfileGet;
			// The response is copied only when result_code is 0. Any other code leaves the empty
			// default response in place, and the dialog still opens.
			Debug.Log("CordeChange Result:" + res.response.result_code);
			//接続成功時
			if( res.response.result_code == 0 )
			{
				//接続結果のデータだけ抜き取る
				resData									= res.response;
			}
		}

		//オープニング時にユーザーデータ含めて渡す
		ProfileWindow.OpenParameter customParam		= new ProfileWindow.OpenParameter();
		customParam.UserData						= resData;
		customParam.IsMyData						= isMyData;
		DialogParameter.OpenParameter openParam		= new DialogParameter.OpenParameter(string.Empty, string.Empty, null, customParam, TextAnchor.UpperCenter);
		
		App.SingletonMonoBehaviour<MenuDialogManager>.Instance.OpenDialog(MenuDialogId.Profile, null, openParam, true);
		yield return null;
	}

	public void OnRenameButton()
	{
		//ゲーム中ならタッチを有効にして処理させる
		if( App.SingletonMonoBehaviour<GameSceneController>.Instance != null )
		{
			// A touch already in progress blocks the button; otherwise the touch is claimed before
			// the profile coroutine starts. Without a game scene, the coroutine starts straight
			// away.
			if( App.SingletonMonoBehaviour<GameSceneController>.Instance.isTouch == true )
			{
				return;
			}
			
			App.SingletonMonoBehaviour<GameSceneController>.Instance.SetNowTouch();
		}

		//プロフィールウインドウを開く
		StartCoroutine( OpenProfileWindow() );
	}
}
