/*
 * Shows a profile dialog for either the local player or another user, filling its labels from the
 * local profile or from a server profile response passed in an OpenParameter. SetCustomParam
 * stores that parameter, Open then runs Setup to copy response data into m_Profile and fill the
 * text fields, and OnOpenAnimEnd creates the avatar and reports tutorial and mission progress.
 * m_IsMyData is shared state that decides which edit controls, buttons and child dialogs are
 * available. Name edits go through a check request and then a change request, each a coroutine
 * polling NetworkManager, with error dialogs on failure; message edits use a single change
 * request.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class ProfileWindow : MenuDialogBase
{
	/// <summary>
	/// Maximum name length in characters; OnNameEditEnd keeps only the first 12 characters of a
	/// longer name before sending it.
	/// </summary>
	private const int NameTextMax = 12;
	/// <summary>
	/// Maximum message length; OnMessageEditEnd cuts a 40-character message to its first 36
	/// characters before sending it.
	/// </summary>
	private const int MessageTextMax = 36;

	[SerializeField]
	private Text m_WindowTitleText;
	[SerializeField]
	private GameObject m_AvatarPrefab = null;
	[SerializeField]
	private GameObject m_AvatarRoot = null;
	[SerializeField]
	private Text m_UserIdText = null;
	[SerializeField]
	private InputField m_NameField = null;
	[SerializeField]
	private Text m_DegreeText = null;
	[SerializeField]
	private InputField m_MessageField = null;
	[SerializeField]
	private Text m_LevelText = null;
	[SerializeField]
	private Text m_NeedValueToLevelUpText;
	[SerializeField]
	private Text m_GoodCountText;
	[SerializeField]
	private Text m_HappyPointText;
	[SerializeField]
	private ProfileStatusDisplay m_StatusDisplay;
	[SerializeField]
	private GaugeController m_ExpGage;
	/// <summary>
	/// Edit buttons, shown only while viewing your own profile; null entries are skipped when
	/// toggling.
	/// </summary>
	[SerializeField]
	private Button[] m_InputButtonList;
	[SerializeField]
	private Text[] m_MaxInputTextList;
	[SerializeField]
	private Button m_GreedButton = null;
	[SerializeField]
	private Button m_MoveToMapButton = null;
	/// <summary>
	/// Extra objects that SetPartsDisplayFromUserType shows only for your own profile.
	/// </summary>
	[SerializeField]
	private GameObject[] m_MyProfileOnlyList;

	/// <summary>
	/// Created once in OnOpenAnimEnd; child-dialog methods hide its GameObject while their dialog
	/// is open and show it again afterwards.
	/// </summary>
	private AvatarCordeSelector m_Avatar = null;

	/// <summary>
	/// Argument for opening the window: UserData is a profile response from the server, and
	/// IsMyData selects own-profile or other-user behaviour.
	/// </summary>
	public class OpenParameter
	{
		public NetworkRequestUserProfileGet.Response UserData = null;
		public bool IsMyData = true;
	}

	/// <summary>
	/// Stays as it was when the open argument is not an OpenParameter; while null, Setup skips the
	/// status display and SetPartsDisplayFromUserType changes nothing.
	/// </summary>
	private OpenParameter m_CustomParam = null;

	private UserProfileData m_Profile = null;
	/// <summary>
	/// Lazily resolved: the first read calls GetProfile, later reads return the cached object.
	/// </summary>
	private UserProfileData Profile
	{
		get
		{
			if( m_Profile == null )
			{
				m_Profile = GetProfile();
			}
			return m_Profile;
		}
	}

	private bool m_IsMyData = true;
	/// <summary>
	/// Picks the profile source from the scene: on your own map it is the UserDataManager profile,
	/// otherwise the current other user's data. A cached profile is returned as is. If neither
	/// source is available it returns null and leaves m_IsMyData unchanged.
	/// </summary>
	private UserProfileData GetProfile()
	{
		if( m_Profile == null )
		{
			if( App.SingletonMonoBehaviour<GameSceneController>.Instance.IsNowMyMap )
			{
				if( App.SingletonMonoBehaviour<UserDataManager>.Instance != null )
				{
					m_Profile = App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile;
					m_IsMyData = true;
				}
			}
			else
			{
				OtherUserData data = App.SingletonMonoBehaviour<GameSceneController>.Instance.GetNowUserData();
				if( data != null )
				{
					m_Profile = data.Profile;
					m_IsMyData = false;
				}
			}
		}
		return m_Profile;
	}

	public override void Open( object arg )
	{
		// Setup runs right after the base open, so it reads whatever custom parameter is stored at
		// that point.
		base.Open( arg );
		Setup();
	}

	public override void OnOpenAnimEnd()
	{
		base.OnOpenAnimEnd();

		// The avatar is instantiated only once and moved to the root's layer so it draws with the
		// rest of the window.
		if( m_Avatar == null )
		{
			var avtObj = MenuUtility.CreateObject( m_AvatarPrefab, m_AvatarRoot.transform, Vector3.zero );
			MenuUtility.SetLayerChildren( avtObj, m_AvatarRoot.layer );
			m_Avatar = avtObj.GetComponent<AvatarCordeSelector>();
		}
		// An open parameter's IsMyData takes priority over the flag set by GetProfile. Own data
		// initializes from the selected wear set plus default wears; another user's avatar is
		// built from the selected wear set that Setup filled from the response.
		if( m_Avatar != null && ( m_CustomParam != null ? m_CustomParam.IsMyData : m_IsMyData ) )
		{
			UserProfileData profile = App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile;
			m_Avatar.Initialize( Profile.m_Wears[Profile.m_SelectedWear].m_Wears, Profile.m_DefaultWears.m_Wears );
			MenuUtility.SetLayerChildren( m_Avatar.gameObject, m_AvatarRoot.layer );
		}
		else if( m_CustomParam != null && m_CustomParam.UserData != null )
		{
			UserAvatarWearSetData wearSelect = Profile.m_Wears[Profile.m_SelectedWear];
			AvatarCordeSelector.AvatarCustomParam param = new AvatarCordeSelector.AvatarCustomParam( wearSelect );
			m_Avatar.CustomSelector( param );
			MenuUtility.SetLayerChildren( m_Avatar.gameObject, m_AvatarRoot.layer );
		}
		// Outside an active tutorial, viewing another user with this first-info status plays a
		// character message, sets a first-info flag and saves the user data.
		if( App.SingletonMonoBehaviour<TutorialManager>.Instance != null )
		{
			if( !App.SingletonMonoBehaviour<TutorialManager>.Instance.IsNowEnableTutorial() )
			{
				if( m_IsMyData == false )
				{
					if( App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.IsFirstInfoStatus( MenuDefs.FirstInfoType.FriendTap ) )
					{
						StartCoroutine( App.SingletonMonoBehaviour<TalkCharacterManager>.Instance.PlayCharacterMessageContinuous( 600401 ) );
						App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_FirstInfoFlag[4] = true;
						App.SingletonMonoBehaviour<UserDataManager>.Instance.SaveData();
					}
				}
			}
		}
		// Reports a count of 1 to the mission manager under one mission id for your own profile
		// and another for other users.
		if( App.SingletonMonoBehaviour<MissionManager>.Instance != null )
		{
			if( m_IsMyData )
			{
				App.SingletonMonoBehaviour<MissionManager>.Instance.SetCount_Custom( 7000503, 1 );
			}
			else
			{
				App.SingletonMonoBehaviour<MissionManager>.Instance.SetCount_Custom( 7000504, 1 );
			}
		}
	}

	protected override void SetCustomParam( object arg )
	{
		base.SetCustomParam( arg );

		// Any argument that is not an OpenParameter returns early and keeps the previous
		// m_CustomParam.
		OpenParameter param = arg as OpenParameter;

		if( param == null )
		{
			return;
		}

		m_CustomParam = param;
	}

	private void Setup()
	{
		// With a server response, its fields are copied into a profile object: for your own data
		// that is the object from GetProfile, for other users a new UserProfileData, so the local
		// profile is left untouched.
		if( m_CustomParam != null && m_CustomParam.UserData != null )
		{
			if( m_CustomParam.IsMyData )
			{
				m_Profile = GetProfile();
			}
			else
			{
				m_Profile = new UserProfileData();
			}

			m_Profile.m_UserID = m_CustomParam.UserData.user_info.user_id;
			m_Profile.m_UserDisplayID = m_CustomParam.UserData.user_info.display_id;
			m_Profile.m_UserName = m_CustomParam.UserData.user_info.user_name;
			m_Profile.m_UserMessage = m_CustomParam.UserData.user_info.mutter;
			m_Profile.m_GoodPoint = m_CustomParam.UserData.good_count;
			m_Profile.m_HappyPoint[0] = m_CustomParam.UserData.user_info.happy_point;
			m_Profile.m_UserLevel = m_CustomParam.UserData.user_info.user_level;
			// Each response entry's SetId string is parsed as a wear-slot index; for example SetId
			// "2" replaces m_Wears[2].PartsList. int.Parse throws on a non-numeric SetId.
			for( int i = 0; i < m_CustomParam.UserData.corde_info.CordeList.Length; i++ )
			{
				NWUserProfileGet.CordeListInfo user_corde = m_CustomParam.UserData.corde_info.CordeList[i];
				m_Profile.m_Wears[int.Parse( user_corde.SetId )].PartsList = user_corde.CordeSet;
			}
			// Overrides the flag set by GetProfile with the value from the open parameter.
			m_IsMyData = m_CustomParam.IsMyData;
			m_Profile.m_SelectedWear = m_CustomParam.UserData.user_info.corde_set_id;

		}

		if( m_UserIdText != null )
		{
			m_UserIdText.text = Profile.m_UserDisplayID;
		}

		string userName = Profile.m_UserName;
		SetUserName( userName );

		if( m_MessageField != null )
		{
			m_MessageField.text = Profile.m_UserMessage;
		}

		if( m_GoodCountText != null )
		{
			m_GoodCountText.text = Profile.m_GoodPoint.ToString();
		}

		if( m_HappyPointText != null )
		{
			// Prefers the first entry of the response's happy-point list and falls back to the
			// profile's first happy-point value.
			if( m_CustomParam != null && m_CustomParam.UserData != null && m_CustomParam.UserData.HappyPointList != null )
			{
				m_HappyPointText.text = m_CustomParam.UserData.HappyPointList[0].ToString();
			}
			else
			{
				m_HappyPointText.text = Profile.m_HappyPoint[0].ToString();
			}
		}

		int nowLevel = Profile.m_UserLevel;
		SetPlayerLevelData( nowLevel );

		if( m_StatusDisplay != null && m_CustomParam != null )
		{
			// The status display receives SetPartsDisplayFromUserType as a callback so it can
			// re-apply control visibility.
			m_StatusDisplay.Setup( m_IsMyData, m_CustomParam.UserData, this.SetPartsDisplayFromUserType );
		}

		if( m_ExpGage != null )
		{
			m_ExpGage.Initialize( 1 );
		}

		// Visibility is applied last, after m_IsMyData has its final value.
		SetPartsDisplayFromUserType();
	}

	/// <summary>
	/// Writes the name into the window title and into the name field, which is left disabled until
	/// OnRenameButton enables it.
	/// </summary>
	private void SetUserName( string name )
	{
		if( m_WindowTitleText != null )
		{
			string format = "{0}的个人资料";
			m_WindowTitleText.text = string.Format( format, name );
		}

		if( m_NameField != null )
		{
			m_NameField.text = name;
			m_NameField.enabled = false;
		}
	}

	/// <summary>
	/// Needs master rows for nowLevel and nowLevel + 1; when either is missing, only the level text
	/// is set and the need text and gauge stay unchanged. Experience always comes from the local
	/// UserDataManager profile.
	/// </summary>
	private void SetPlayerLevelData( int nowLevel )
	{
		if( m_LevelText != null )
		{
			m_LevelText.text = nowLevel.ToString();
		}

		MasterData.MasterPlayerLevelData masterNowLvData = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterPlayerLevelData( nowLevel );
		MasterData.MasterPlayerLevelData masterNextLvData = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterPlayerLevelData( nowLevel + 1 );

		if( masterNowLvData == null || masterNextLvData == null )
		{
			return;
		}

		int addExp = masterNextLvData.Exp - App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_NowExp;

		if( m_NeedValueToLevelUpText != null )
		{
			string format = "距离升级还需要{0}经验";
			m_NeedValueToLevelUpText.text = string.Format( format, addExp );
		}

		// The float cast avoids integer division; with a current-level row of 100, a next-level
		// row of 300 and m_NowExp 150, the gauge gets 50 / 200 = 0.25 and the need text shows 300
		// - 150 = 150.
		float gauge_val = (float)( App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_NowExp - masterNowLvData.Exp ) / ( masterNextLvData.Exp - masterNowLvData.Exp );

		if( m_ExpGage != null )
		{
			m_ExpGage.DispDataUpdate( gauge_val );
		}
	}

	/// <summary>
	/// Shows your-own-profile controls only when m_IsMyData is true; nothing changes when no open
	/// parameter was given.
	/// </summary>
	private void SetPartsDisplayFromUserType()
	{
		if( m_CustomParam == null )
		{
			return;
		}

		for( int i = 0; i < m_InputButtonList.Length; i++ )
		{
			if( m_InputButtonList[i] != null )
			{
				m_InputButtonList[i].gameObject.SetActive( m_IsMyData );
			}
		}

		for( int i = 0; i < m_MaxInputTextList.Length; i++ )
		{
			if( m_MaxInputTextList[i] != null )
			{
				m_MaxInputTextList[i].gameObject.SetActive( m_IsMyData );
			}
		}

		if( m_ExpGage != null )
		{
			m_ExpGage.gameObject.SetActive( m_IsMyData );
		}

		if( m_GreedButton != null )
		{
			m_GreedButton.gameObject.SetActive( m_IsMyData );
		}

		if( m_MoveToMapButton != null )
		{
			// The map-jump button appears only when viewing another user while the current scene
			// is your own map.
			m_MoveToMapButton.gameObject.SetActive( ( !m_IsMyData && App.SingletonMonoBehaviour<GameSceneController>.Instance.IsNowMyMap ) );
		}

		for( int i = 0; i < m_MyProfileOnlyList.Length; i++ )
		{
			if( m_MyProfileOnlyList[i] != null )
			{
				m_MyProfileOnlyList[i].SetActive( m_IsMyData );
			}
		}

		if( m_CustomParam.UserData == null )
		{
			return;
		}

		// With response data, the button is also shown for another user whose FriendStatus is 1;
		// without response data the earlier own-profile rule stands.
		if( m_GreedButton != null )
		{
			bool activeSelf = ( m_IsMyData || m_CustomParam.UserData.FriendStatus == 1 );

			m_GreedButton.gameObject.SetActive( activeSelf );
		}
	}

	/// <summary>
	/// Only opens for your own profile given through an open parameter; the list comes from the
	/// response when present, otherwise from the local profile.
	/// </summary>
	private void OpenHappyPointWindow()
	{
		if( m_CustomParam == null || !m_CustomParam.IsMyData )
		{
			return;
		}

		HappyPointWindow.OpenParameter paramWindow = new HappyPointWindow.OpenParameter();

		if( m_CustomParam.UserData != null )
		{
			paramWindow.HappyPointList = m_CustomParam.UserData.HappyPointList;
		}
		else
		{
			paramWindow.HappyPointList = App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_HappyPoint;
		}

		DialogParameter.OpenParameter param = new DialogParameter.OpenParameter(
			string.Empty,
			string.Empty,
			null,
			paramWindow,
			TextAnchor.UpperCenter );

		// The avatar is hidden while the happy-point dialog is open and shown again by the close
		// callback.
		MenuDialogManager.OnDialogClose dialogCloseCallback = delegate( object arg )
		{
			m_Avatar.gameObject.SetActive( true );
		};

		m_Avatar.gameObject.SetActive( false );
		App.SingletonMonoBehaviour<MenuDialogManager>.Instance.OpenDialog( MenuDialogId.HappyPoint, dialogCloseCallback, param );
	}

	/// <summary>
	/// Set while the honor dialog is open so OnDegreeButton and OpenHonorWindow cannot open it
	/// twice; the close callback clears it.
	/// </summary>
	private bool m_IsPlaying = false;

	private IEnumerator OpenHonorWindow()
	{
		if( m_IsPlaying )
		{
			yield break;
		}
		m_IsPlaying = true;
		m_Avatar.gameObject.SetActive( false );

		// On close, the degree text is refreshed from the local profile's fame value, since the
		// dialog may have changed it.
		MenuDialogManager.OnDialogClose callback = delegate( object arg )
		{
			m_IsPlaying = false;
			m_Avatar.gameObject.SetActive( true );
			if( m_DegreeText != null )
			{
				m_DegreeText.text = App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_Fame.ToString();
			}
		};

		App.SingletonMonoBehaviour<MenuDialogManager>.Instance.OpenDialog( MenuDialogId.Honor, callback );

		// The coroutine ends one frame after opening; the open state is tracked only through
		// m_IsPlaying.
		yield return null;
	}

	/// <summary>
	/// Needs non-empty hair and face lists; the avatar's current hair comes from defaultSetparts[0]
	/// and its face from defaultSetparts[2], and a linear search turns each into its first matching
	/// list index.
	/// </summary>
	private IEnumerator OpenAvatarSettingWindow()
	{
		int[] hairList = App.SingletonMonoBehaviour<UserDataManager>.Instance.Items.GetAvatarPartsIDs( AvatarDefs.Parts.Hair );
		int[] faceList = App.SingletonMonoBehaviour<UserDataManager>.Instance.Items.GetAvatarPartsIDs( AvatarDefs.Parts.Face );

		if( hairList == null || faceList == null || hairList.Length <= 0 || faceList.Length <= 0 )
		{
			Debug.Log( "no hairList or faceList... can't display avatar setting window" );
			yield break;
		}

		int nowHair = m_Avatar.defaultSetparts[0];
		int nowFace = m_Avatar.defaultSetparts[2];

		AvatarSettingWindow.OpenParameter customParam = new AvatarSettingWindow.OpenParameter();

		customParam.HairCordeList = hairList;
		for( int i = 0; i < hairList.Length; i++ )
		{
			if( hairList[i] == nowHair )
			{
				customParam.HairSelectNow = i;
				break;
			}
		}

		customParam.FaceCordeList = faceList;
		for( int i = 0; i < faceList.Length; i++ )
		{
			if( faceList[i] == nowFace )
			{
				customParam.FaceSelectNow = i;
				break;
			}
		}

		// Aborts when either index is still -1, so the settings dialog never opens with an
		// unmatched part.
		if( customParam.HairSelectNow == -1 || customParam.FaceSelectNow == -1 )
		{
			Debug.Log( "no match hairList or faceList... something wrong" );
			yield break;
		}

		DialogParameter.OpenParameter openParam = new DialogParameter.OpenParameter(
			string.Empty,
			string.Empty,
			null,
			customParam,
			TextAnchor.UpperCenter );

		// Captured by the close callback; the loop polls it each frame, then waits 0.2 seconds
		// before showing the avatar again.
		bool isDialogOpen = true;

		MenuDialogManager.OnDialogClose endCallback = delegate( object arg )
		{
			isDialogOpen = false;
		};

		m_Avatar.gameObject.SetActive( false );
		App.SingletonMonoBehaviour<MenuDialogManager>.Instance.OpenDialog( MenuDialogId.AvatarSetting, endCallback, openParam );

		while( isDialogOpen )
		{
			yield return null;
		}
		yield return new WaitForSeconds( 0.2f );
		m_Avatar.gameObject.SetActive( true );
	}

	/// <summary>
	/// Does not show the indicator itself: RequestUserNameCheckAPI shows it before starting this
	/// coroutine, and this coroutine hides it on every outcome. Handle 0 means the request was not
	/// issued and is treated as a failure.
	/// </summary>
	private IEnumerator RequestUserNameChangeAPI( string setName )
	{
		MenuIndicator indicator = null;
		if( App.SingletonMonoBehaviour<MenuSysManager>.Instance != null )
		{
			indicator = App.SingletonMonoBehaviour<MenuSysManager>.Instance.GetIndicator();
		}

		var request = new NetworkRequestNameChange( setName );

		int handle = App.SingletonMonoBehaviour<NetworkManager>.Instance.Request( request );

		if( handle != 0 )
		{
			while( !App.SingletonMonoBehaviour<NetworkManager>.Instance.RequestIsDone( handle ) )
			{
				yield return null;
			}

			var requestAPI = App.SingletonMonoBehaviour<NetworkManager>.Instance.GetRequestObj( handle ) as NetworkRequestNameChange;

			Debug.Log( "NameChange Result:" + requestAPI.response.result_code );
			// Result code 0 is success; the local profile name is then taken from the field text,
			// and the title and game menu display are refreshed.
			if( requestAPI.response.result_code == 0 )
			{
				if( App.SingletonMonoBehaviour<UserDataManager>.Instance != null )
				{
					App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_UserName = m_NameField.text;
				}

				SetUserName( m_NameField.text );

				if( App.SingletonMonoBehaviour<GameMenuController>.Instance != null )
				{
					App.SingletonMonoBehaviour<GameMenuController>.Instance.UpdateDataDisplay();
				}

				if( indicator != null )
				{
					indicator.Hide( MenuIndicator.Types.Processing );
				}
			}
			else
			{
				if( indicator != null )
				{
					indicator.Hide( MenuIndicator.Types.Processing );
				}

				StartCoroutine( DisplayNameChangeErrorDialog() );
			}
		}
		else
		{
			if( indicator != null )
			{
				indicator.Hide( MenuIndicator.Types.Processing );
			}

			StartCoroutine( DisplayNameChangeErrorDialog() );
		}
		yield return null;
	}

	/// <summary>
	/// Sends the message without a progress indicator; on success the local profile message takes
	/// the field text, and any failure shows the same dialog as a failed name change.
	/// </summary>
	private IEnumerator RequestMutterChangeAPI( string mutter )
	{
		var request = new NetworkRequestMutterChange( mutter );

		int handle = App.SingletonMonoBehaviour<NetworkManager>.Instance.Request( request );

		if( handle != 0 )
		{
			while( !App.SingletonMonoBehaviour<NetworkManager>.Instance.RequestIsDone( handle ) )
			{
				yield return null;
			}

			var requestAPI = App.SingletonMonoBehaviour<NetworkManager>.Instance.GetRequestObj( handle ) as NetworkRequestMutterChange;

			Debug.Log( "MutterChange Result:" + requestAPI.response.result_code );
			if( requestAPI.response.result_code == 0 )
			{
				if( App.SingletonMonoBehaviour<UserDataManager>.Instance != null )
				{
					App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_UserMessage = m_MessageField.text;
				}
			}
			else
			{
				StartCoroutine( DisplayNameChangeErrorDialog() );
			}
		}
		else
		{
			StartCoroutine( DisplayNameChangeErrorDialog() );
		}
		yield return null;
	}

	public void OnNameValueChange()
	{
		string changeText = m_NameField.text;
		// Runs on every edit and removes CR, LF, ASCII spaces and full-width spaces, so "a b\n"
		// becomes "ab".
		changeText = changeText.Replace( "\r", string.Empty ).Replace( "\n", string.Empty );
		changeText = changeText.Replace( " ", string.Empty ).Replace( "　", string.Empty );
		m_NameField.text = changeText;
	}

	/// <summary>
	/// Disables the field again; an empty name sends no request, and a long name is truncated
	/// before the availability check.
	/// </summary>
	public void OnNameEditEnd()
	{
		if( m_NameField == null )
		{
			return;
		}

		if( m_NameField != null )
		{
			m_NameField.enabled = false;
		}

		if( m_NameField.text.Length <= 0 )
		{
			return;
		}

		if( m_NameField.text.Length > NameTextMax )
		{
			m_NameField.text = m_NameField.text.Substring( 0, NameTextMax );
		}
		StartCoroutine( RequestUserNameCheckAPI( m_NameField.text ) );
	}

	/// <summary>
	/// Shows the processing indicator, then on a passing check chains into
	/// RequestUserNameChangeAPI, which hides it; on a failed check or an unissued request it hides
	/// the indicator and shows the name-check error.
	/// </summary>
	private IEnumerator RequestUserNameCheckAPI( string checkName )
	{
		MenuIndicator indicator = null;
		if( App.SingletonMonoBehaviour<MenuSysManager>.Instance != null )
		{
			indicator = App.SingletonMonoBehaviour<MenuSysManager>.Instance.GetIndicator();
			if( indicator != null )
			{
				indicator.Show( MenuIndicator.Types.Processing );
			}
		}

		var request = new NetworkRequestNameCheck( checkName );

		int handle = App.SingletonMonoBehaviour<NetworkManager>.Instance.Request( request );

		if( handle != 0 )
		{
			while( !App.SingletonMonoBehaviour<NetworkManager>.Instance.RequestIsDone( handle ) )
			{
				yield return null;
			}

			var requestAPI = App.SingletonMonoBehaviour<NetworkManager>.Instance.GetRequestObj( handle ) as NetworkRequestNameCheck;

			Debug.Log( "NameCheck Result:" + requestAPI.response.result_code );
			if( requestAPI.response.result_code == 0 )
			{
				StartCoroutine( RequestUserNameChangeAPI( checkName ) );
			}
			else
			{
				if( indicator != null )
				{
					indicator.Hide( MenuIndicator.Types.Processing );
				}

				StartCoroutine( DisplayNameCheckErrorDialog() );
			}
		}
		else
		{
			if( indicator != null )
			{
				indicator.Hide( MenuIndicator.Types.Processing );
			}
			StartCoroutine( DisplayNameCheckErrorDialog() );
		}
		yield return null;
	}

	private IEnumerator DisplayNameCheckErrorDialog()
	{
		// Cleared by the close callback, so the coroutine finishes only once the error dialog is
		// dismissed.
		bool isDisplay = true;

		MenuDialogManager.OnDialogClose displayEndCallback = delegate( object arg )
		{
			isDisplay = false;
		};

		MenuDialogDecide.OpenParameter customParam = new MenuDialogDecide.OpenParameter();

		customParam.ButtonName = "OK";
		DialogParameter.OpenParameter openParam = new DialogParameter.OpenParameter(
			"错误",
			"无法使用的名称。",
			null,
			customParam,
			TextAnchor.UpperCenter );

		App.SingletonMonoBehaviour<MenuDialogManager>.Instance.OpenDialog( MenuDialogId.SysDialogStart, displayEndCallback, openParam );

		while( isDisplay )
		{
			yield return null;
		}
	}

	private IEnumerator DisplayNameChangeErrorDialog()
	{
		// Cleared by the close callback; the coroutine waits each frame until the dialog closes.
		bool isDisplay = true;

		MenuDialogManager.OnDialogClose displayEndCallback = delegate( object arg )
		{
			isDisplay = false;
		};

		MenuDialogDecide.OpenParameter customParam = new MenuDialogDecide.OpenParameter();

		customParam.ButtonName = "OK";
		DialogParameter.OpenParameter openParam = new DialogParameter.OpenParameter(
			"错误",
			"昵称更换失败。",
			null,
			customParam,
			TextAnchor.UpperCenter );

		App.SingletonMonoBehaviour<MenuDialogManager>.Instance.OpenDialog( MenuDialogId.SysDialogStart, displayEndCallback, openParam );
		while( isDisplay )
		{
			yield return null;
		}
	}

	public void OnDegreeButton()
	{
		// Ignores taps while the honor dialog is already open.
		if( m_IsPlaying )
		{
			return;
		}
		StartCoroutine( OpenHonorWindow() );
	}

	public void OnMessageValueChange()
	{
		// Applies the same character filtering as the name field.
		string changeText = m_MessageField.text;
		changeText = changeText.Replace( "\r", string.Empty ).Replace( "\n", string.Empty );
		changeText = changeText.Replace( " ", string.Empty ).Replace( "　", string.Empty );
		m_MessageField.text = changeText;
	}

	public void OnMessageEditEnd()
	{
		if( m_MessageField == null )
		{
			return;
		}

		if( m_MessageField != null )
		{
			m_MessageField.enabled = false;
		}

		// Unlike the name, an empty message is still sent to the server.
		if( m_MessageField.text.Length > MessageTextMax )
		{
			m_MessageField.text = m_MessageField.text.Substring( 0, MessageTextMax );
		}
		StartCoroutine( RequestMutterChangeAPI( m_MessageField.text ) );
	}

	public void OnHappyPointButton()
	{
		// Happy-point details only open for your own profile.
		if( m_IsMyData )
		{
			OpenHappyPointWindow();
		}
	}

	public void OnAvatarTap()
	{
		// Avatar editing is only available for your own profile.
		if( m_IsMyData )
		{
			StartCoroutine( OpenAvatarSettingWindow() );
		}
	}

	public void OnCloseButton()
	{
		App.SingletonMonoBehaviour<MenuDialogManager>.Instance.CloseDialog( this );
	}

	public void OnMoveToMapButton()
	{
		if( m_MoveToMapButton != null )
		{
			// Disabled to block repeated taps; nothing in this window enables it again.
			m_MoveToMapButton.enabled = false;
		}

		if( m_CustomParam != null )
		{
			StartCoroutine( OtherUserMapJump() );
		}
	}

	/// <summary>
	/// Flushes the queue, then loads the other user's data. When LoadUserData returns true it waits
	/// each frame until that user is loaded. Once loaded it sets a black fade and asks for the
	/// other map. If the user never loads, the coroutine ends and the button stays disabled.
	/// </summary>
	private IEnumerator OtherUserMapJump()
	{
		App.SingletonMonoBehaviour<DecoHarvestCastManager>.Instance.FlushQueue();

		if( App.SingletonMonoBehaviour<OtherUserDataManager>.Instance.LoadUserData( m_CustomParam.UserData, false ) == true )
		{
			while( !( App.SingletonMonoBehaviour<OtherUserDataManager>.Instance.IsLoadedUserData( m_CustomParam.UserData.user_info.user_id ) ) )
			{
				yield return null;
			}
		}

		if( App.SingletonMonoBehaviour<OtherUserDataManager>.Instance.IsLoadedUserData( m_CustomParam.UserData.user_info.user_id ) )
		{
			App.SingletonMonoBehaviour<MenuSysManager>.Instance.GetFade().SetFadeColor( UIFade.ColorTypes.Black );

			App.SingletonMonoBehaviour<GameSceneController>.Instance.GoToOtherMap();

			// Idles every frame indefinitely after requesting the map change, so this coroutine
			// never completes.
			while( true )
			{
				yield return null;
			}
		}
	}

	public void OnRenameButton()
	{
		// Enables and focuses the field; OnNameEditEnd disables it again.
		if( m_NameField != null )
		{
			m_NameField.enabled = true;
			m_NameField.ActivateInputField();
		}
	}

	public void OnMutterChangeButton()
	{
		// Enables and focuses the message field; OnMessageEditEnd disables it again.
		if( m_MessageField != null )
		{
			m_MessageField.enabled = true;
			m_MessageField.ActivateInputField();
		}
	}
}
