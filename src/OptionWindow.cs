/*
 * Shows the options panel. On open it reads the BGM, SE and two push-notification flags from the
 * user profile, activates the matching On or Off object of each pair and remembers each value.
 * Each button handler flips one flag in the profile and swaps its pair; the BGM and SE handlers
 * also mute or restore sound, and none of the handlers saves. Close compares the remembered values
 * with the profile and saves once if any of them differs. A separate button signs in to or out of
 * AchievementManager and switches the login, logoff and achievement buttons to match.
 */
using UnityEngine;
using System.Collections;

public class OptionWindow : MenuDialogBase
{
	/// <summary>
	/// Passed as the open argument; SetCustomParam copies its header controller into
	/// m_FullDialogHeader.
	/// </summary>
	public class OpenParameter
	{
		public FullDialogHeaderController FullDialogHeader;
	}

    #region SerializeField
    [SerializeField]
	private GameObject m_BgmOnButton;
	[SerializeField]
	private GameObject m_BgmOffButton;
	[SerializeField]
	private GameObject m_SeOnButton;
	[SerializeField]
	private GameObject m_SeOffButton;
	[SerializeField]
	private GameObject m_DiceFullOnButton;
	[SerializeField]
	private GameObject m_DiceFullOffButton;
	[SerializeField]
	private GameObject m_MultiNoticeOnButton;
	[SerializeField]
	private GameObject m_MultiNoticeOffButton;
	[SerializeField]
	private GameObject m_GoogleButton;
	[SerializeField]
	private GameObject m_LoginButton;
	[SerializeField]
	private GameObject m_LogoffButton;
	[SerializeField]
	private GameObject m_AchievementButton;
	#endregion

    private OpenParameter m_CustomParam = null;
	
	private bool m_IsOpened = false;
	private FullDialogHeaderController m_FullDialogHeader = null;
	/// <summary>
	/// Open captures these profile values and Close reads them back to decide whether SaveData is
	/// needed. A field keeps its previous value (false on first open) when its button pair is
	/// unassigned.
	/// </summary>
	private bool m_SeSettingPrev = false;
	private bool m_BgmSettingPrev = false;
	private bool m_PushDiceSettingPrev = false;
	private bool m_PushMultiSettingPrev = false;
	

	protected override void Initialize()
	{
		base.Initialize();
	}
	
	protected override void SetCustomParam( object arg )
	{
		base.SetCustomParam( arg );
		
		// Any argument that is not an OpenParameter, null included, returns early and keeps the
		// earlier header and parameter.
		OpenParameter param = arg as OpenParameter;
		
		if( param == null )
		{
			return;
		}
		
		m_CustomParam = param;
		m_FullDialogHeader = param.FullDialogHeader;
	}
	
	public override void Open( object arg )
	{
		// 親クラスの呼び出し
		base.Open( arg );

		// BGMがオンかオフか判別
		if (m_BgmOnButton != null && m_BgmOffButton != null)
		{
			// Each pair is touched only when both of its objects are assigned. Exactly one of On
			// and Off is made active, and the profile value is stored for Close.
			if (App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.GetUserDataBgmSetting())
			{
				m_BgmOnButton.SetActive(true);
				m_BgmOffButton.SetActive(false);
				m_BgmSettingPrev = true;
			}
			else
			{
				m_BgmOnButton.SetActive(false);
				m_BgmOffButton.SetActive(true);
				m_BgmSettingPrev = false;
			}
		}
		
		// SEがオンかオフか判別
		if (m_SeOnButton != null && m_SeOffButton != null)
		{
			if (App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.GetUserDataSeSetting())
			{
				m_SeOnButton.SetActive(true);
				m_SeOffButton.SetActive(false);
				m_SeSettingPrev = true;
			}
			else
			{
				m_SeOnButton.SetActive(false);
				m_SeOffButton.SetActive(true);
				m_SeSettingPrev = false;
			}
		}
		
		// プッシュ通知（サイコロ）がオンかオフか判別
		if (m_DiceFullOnButton != null && m_DiceFullOffButton != null)
		{
			if (App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.GetUserDataPushDiceFullSetting())
			{
				m_DiceFullOnButton.SetActive(true);
				m_DiceFullOffButton.SetActive(false);
				m_PushDiceSettingPrev = true;
			}
			else
			{
				m_DiceFullOnButton.SetActive(false);
				m_DiceFullOffButton.SetActive(true);
				m_PushDiceSettingPrev = false;
			}
		}
		
		// プッシュ通知（マルチ挑戦権）がオンかオフか判別
		if (m_MultiNoticeOnButton != null && m_MultiNoticeOffButton != null)
		{
			if (App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.GetUserDataPushMultiNoticeSetting())
			{
				m_MultiNoticeOnButton.SetActive(true);
				m_MultiNoticeOffButton.SetActive(false);
				m_PushMultiSettingPrev = true;
			}
			else
			{
				m_MultiNoticeOnButton.SetActive(false);
				m_MultiNoticeOffButton.SetActive(true);
				m_PushMultiSettingPrev = false;
			}
		}
		
		// Needs all four sign-in objects. The base button is always shown; logoff and achievements
		// show only when AchievementManager has an instance and reports active, otherwise login
		// shows alone.
		if (m_GoogleButton != null && m_LoginButton != null && m_LogoffButton != null && m_AchievementButton != null)
		{
			m_GoogleButton.SetActive(true);
			if(AchievementManager.Instance != null && AchievementManager.IsActive())
			{
				m_LogoffButton.SetActive(true);
				m_LoginButton.SetActive(false);
				m_AchievementButton.SetActive(true);
			}
			else
			{
				m_LogoffButton.SetActive(false);
				m_LoginButton.SetActive(true);
				m_AchievementButton.SetActive(false);
			}
		}
	}
	
	public override object Close()
	{
		// 親クラスの呼び出し
		base.Close();
		
		// Saves once, and only if at least one of the four flags differs from its value at Open.
		// For example, BGM on at open, toggled off and then on again compares true with true and
		// does not save. Returns null either way.
		if( m_BgmSettingPrev != App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.GetUserDataBgmSetting()
            || m_SeSettingPrev != App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.GetUserDataSeSetting()
            || m_PushDiceSettingPrev != App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.GetUserDataPushDiceFullSetting()
            || m_PushMultiSettingPrev != App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.GetUserDataPushMultiNoticeSetting()
           )
		{
			// 設定の保存
			App.SingletonMonoBehaviour<UserDataManager>.Instance.SaveData();
		}
		
		return null;
	}
	
	public override void OnOpenAnimEnd()
	{
		base.OnOpenAnimEnd();
	}

	public override void OnForeground()
	{
		base.OnForeground();
	}
	
	/// <summary>
	/// Reads the current profile flag and inverts it. The profile is changed here but not saved;
	/// saving happens in Close.
	/// </summary>
	public void OnClickBgmButton()
	{
		if (m_BgmOnButton == null || m_BgmOffButton == null)
		{
			return;
		}
		
		// オンだったらオフに
		if(App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.GetUserDataBgmSetting())
		{
			// ゼロにした後にオブジェクト設置を切り替えてオートコール停止が終わるまで全音停止をかけられないようにしている
			App.SingletonMonoBehaviour<SoundControl.SoundManager>.Instance.BgmVolume = 0.0f;
			m_BgmOnButton.SetActive(false);
			m_BgmOffButton.SetActive(true);
			App.SingletonMonoBehaviour<SoundControl.SoundManager>.Instance.BgmStop();
			
			// Jingle and voice playback are stopped too, so turning BGM off silences those as
			// well.
			App.SingletonMonoBehaviour<SoundControl.SoundManager>.Instance.JingleStop();
			App.SingletonMonoBehaviour<SoundControl.SoundManager>.Instance.VoiceStop();
			
			// セーブデータに設定反映
			App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.SetUserDataBgmSetting(false);
		}
		// オフだったらオンに
		else
		{
			// Turning on restores the volume from setting data before swapping the objects. The
			// profile flag is set to true before ChangetoDefaultBGM is called, so the setting
			// already reads as on during that call.
			App.SingletonMonoBehaviour<SoundControl.SoundManager>.Instance.LoadBgmVolumeFromSettingData();
			m_BgmOnButton.SetActive(true);
			m_BgmOffButton.SetActive(false);

			// セーブデータに設定反映
			App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.SetUserDataBgmSetting(true);
			App.SingletonMonoBehaviour<GameSceneController>.Instance.ChangetoDefaultBGM();
		}
	}
	
	/// <summary>
	/// Follows the BGM toggle pattern, using SE volume and SeStop; nothing is saved until Close.
	/// </summary>
	public void OnClickSeButton()
	{
		if (m_SeOnButton == null || m_SeOffButton == null)
		{
			return;
		}
		
		// オンだったらオフに
		if (App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.GetUserDataSeSetting())
		{
			// ゼロにした後にオブジェクト設置を切り替えてオートコール停止が終わるまで全音停止をかけられないようにしている
			App.SingletonMonoBehaviour<SoundControl.SoundManager>.Instance.SeVolume = 0.0f;
			m_SeOnButton.SetActive(false);
			m_SeOffButton.SetActive(true);
			App.SingletonMonoBehaviour<SoundControl.SoundManager>.Instance.SeStop();
			// セーブデータに設定反映
			App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.SetUserDataSeSetting(false);
		}
		// オフだったらオンに
		else
		{
			App.SingletonMonoBehaviour<SoundControl.SoundManager>.Instance.LoadSeVolumeFromSettingData();
			m_SeOnButton.SetActive(true);
			m_SeOffButton.SetActive(false);
			// セーブデータに設定反映
			App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.SetUserDataSeSetting(true);
			// Played after the volume is reloaded and the flag is set, so the tap sound plays at
			// the restored SE volume.
			App.SingletonMonoBehaviour<SoundControl.SoundManager>.Instance.SePlay( "SE_sys_tap",false);
		}
	}
	
	/// <summary>
	/// Only flips the stored flag and swaps the object pair; no sound call is made.
	/// </summary>
	public void OnClickDiceFullButton()
	{
		if (m_DiceFullOnButton == null || m_DiceFullOffButton == null)
		{
			return;
		}
		
		// オンだったらオフに
		if (App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.GetUserDataPushDiceFullSetting())
		{
			m_DiceFullOnButton.SetActive(false);
			m_DiceFullOffButton.SetActive(true);
			// セーブデータに設定反映
			App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.SetUserDataPushDiceFullSetting(false);
		}
		// オフだったらオンに
		else
		{
			m_DiceFullOnButton.SetActive(true);
			m_DiceFullOffButton.SetActive(false);
			// セーブデータに設定反映
			App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.SetUserDataPushDiceFullSetting(true);
		}
	}
	
	/// <summary>
	/// Works the same as the dice toggle, for the multi notice flag.
	/// </summary>
	public void OnClickMultiNoticeButton()
	{
		if (m_MultiNoticeOnButton == null || m_MultiNoticeOffButton == null)
		{
			return;
		}
		
		// オンだったらオフに
		if (App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.GetUserDataPushMultiNoticeSetting())
		{
			m_MultiNoticeOnButton.SetActive(false);
			m_MultiNoticeOffButton.SetActive(true);
			// セーブデータに設定反映
			App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.SetUserDataPushMultiNoticeSetting(false);
		}
		// オフだったらオンに
		else
		{
			m_MultiNoticeOnButton.SetActive(true);
			m_MultiNoticeOffButton.SetActive(false);
			// セーブデータに設定反映
			App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.SetUserDataPushMultiNoticeSetting(true);
		}
	}

	/// <summary>
	/// When signed in, this signs out at once and shows login only. Otherwise sign-in runs as a
	/// coroutine, because its result arrives through a callback.
	/// </summary>
	public void OnClickGooglePlayButton()
	{
		if(AchievementManager.IsActive())
		{
			AchievementManager.SingOut();
			if (m_LoginButton != null && m_LogoffButton != null && m_AchievementButton != null)
			{
				m_LogoffButton.SetActive(false);
				m_LoginButton.SetActive(true);
				m_AchievementButton.SetActive(false);
			}
		}
		else
		{
			StartCoroutine(AchievementSignIn());
		}
	}

	/// <summary>
	/// Starts sign-in and shows the processing indicator if the menu system supplies one. It then
	/// yields one frame at a time until the callback clears waitAchievementSignIn.
	/// </summary>
	IEnumerator AchievementSignIn()
	{
		bool waitAchievementSignIn = true;
		bool signInSucceed = false;
		
		System.Action<bool> googleendCallback = 
		(signin) => 
		{
			waitAchievementSignIn = false;
			signInSucceed = signin;
			Debug.Log("AchievementManager sign in is " + signin);
		};
		// If the callback runs inside SignIn itself, the wait loop below is skipped and the
		// indicator is shown and hidden in the same frame.
		AchievementManager.SignIn(googleendCallback);
		
		MenuIndicator indicator = null;
		if(MenuSysManager.Instance != null)
		{
			indicator = MenuSysManager.Instance.GetIndicator();
			if(indicator != null)
			{
				indicator.Show(MenuIndicator.Types.Processing);
			}
		}
		
		while(waitAchievementSignIn)
		{
			yield return null;
		}
		
		if(indicator != null)
		{
			indicator.Hide(MenuIndicator.Types.Processing);
		}

		// The buttons switch only when AchievementManager reports active afterwards; after a
		// failed sign-in the login button stays shown.
		if(AchievementManager.IsActive())
		{
			if (m_LoginButton != null && m_LogoffButton != null && m_AchievementButton != null)
			{
				m_LogoffButton.SetActive(true);
				m_LoginButton.SetActive(false);
				m_AchievementButton.SetActive(true);
			}
		}
		
		yield break;
	}
	
	/// <summary>
	/// Calls AchievementManager directly, without a sign-in check here.
	/// </summary>
	public void OnClickShowAchievementButton()
	{
		AchievementManager.ShowAchievements();
	}
}
