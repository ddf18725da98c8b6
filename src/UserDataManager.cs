/*
 * Keeps the player's profile, board, item and mission data in one persistent singleton, restores
 * it from PlayerPrefs at start-up and writes it back on request. Initialize builds fresh data
 * objects, fills them with default data and then lets any saved copies replace or update them.
 * Server loading runs in two steps: LoadFromAPIPreMaster starts a login coroutine, and
 * LoadFromAPIPostMaster, once login has succeeded, starts one coroutine per remaining endpoint.
 * Each coroutine records its progress in its own UserDataAPIState field, and CheckUserDataAPIState
 * folds all twenty fields into a single result the caller can poll. RestartLoadProfileData and
 * ReloadWorldData put those fields back to INITIAL so that the next post-master load requests them
 * again.
 */
using UnityEngine;
using System;
using System.Text;
using System.Security.Cryptography;
using System.Collections;
using System.Collections.Generic;

using SoundControl;

//=============================================================================
/**
 *	@file		ServerDataManager.cs
 *	@brief		サーバーデータ管理クラス
 */
//=============================================================================
public class UserDataManager : App.SingletonMonoBehaviour<UserDataManager>
{
	/// <summary>
	/// Progress of one server request: INITIAL means not requested since the last reset, WAITING
	/// means the request was accepted and is in flight, and SUCCESS or ERROR is the final outcome.
	/// INITIAL is 0, so it is also the default value of the type.
	/// </summary>
	public enum UserDataAPIState
	{
		INITIAL = 0,
		WAITING,
		SUCCESS,
		ERROR
	}

	/// <summary>
	/// Holder for the cached dice values, so the array can be stored and read back as one object
	/// under the "throwValues" key.
	/// </summary>
	private class DiceValuesSeliarize
	{
		public int[] values;
	}

	// Playerのデータ
	[SerializeField]
	private UserProfileData m_Profile;
	/// <summary>
	/// The setter is private, so only this class replaces the profile object, which happens in
	/// Initialize and in LoadData when a saved profile exists. Other code changes the contents of
	/// the object it gets here.
	/// </summary>
	public UserProfileData Profile
	{
		get { return m_Profile; }
		private set { m_Profile = value; }
	}

	// ボードのデータ
	[SerializeField]
	private UserBoardData m_Board;
	/// <summary>
	/// Replaced in Initialize, in LoadData when a saved board exists, and in ReloadWorldData when
	/// the world changes. Code that keeps a reference to the old board will not see the new one.
	/// </summary>
	public UserBoardData Board
	{
		get { return m_Board; }
		private set { m_Board = value; }
	}

	// アイテムのデータ
	[SerializeField]
	private UserItemData m_Items;
	/// <summary>
	/// Created only in Initialize. Later loads update this same object through Items.LoadData
	/// instead of replacing it.
	/// </summary>
	public UserItemData Items
	{
		get { return m_Items; }
		private set { m_Items = value; }
	}

	// ミッションのデータ
	[SerializeField]
	private UserMissionData m_Mission;
	/// <summary>
	/// Replaced in Initialize and in ReloadWorldData. After a restore, LoadData fills it in place
	/// through Mission.LoadData.
	/// </summary>
	public UserMissionData Mission
	{
		get { return m_Mission; }
		private set { m_Mission = value; }
	}

	// 初期化主張
	private bool m_IsInitialize = false;

	// APIから初期化主張
	private bool m_IsInitializeFromAPI = false;

	// ワールド入れ替え中フラグ
	private bool m_IsWorldReloading = false;

	/// <summary>
	/// One state per server endpoint, written only by its loader coroutine and by the two reset
	/// methods. LoadUserDataFromAPIAfterLogin reads most of them to decide which requests to skip,
	/// and CheckUserDataAPIState combines all of them.
	/// </summary>
	private UserDataAPIState m_ProfileDataAPIState = UserDataAPIState.INITIAL;
	private UserDataAPIState m_GameDataAPIState = UserDataAPIState.INITIAL;
	private UserDataAPIState m_BoardDataAPIState = UserDataAPIState.INITIAL;
	private UserDataAPIState m_BoardItemDataAPIState = UserDataAPIState.INITIAL;
	private UserDataAPIState m_CrystalDataAPIState = UserDataAPIState.INITIAL;
	private UserDataAPIState m_DecoPartsDataAPIState = UserDataAPIState.INITIAL;
	private UserDataAPIState m_AreaOpenDataAPIState = UserDataAPIState.INITIAL;
	private UserDataAPIState m_BoardItemEffectAPIState = UserDataAPIState.INITIAL;
	private UserDataAPIState m_FriendListDataAPIState = UserDataAPIState.INITIAL;
	private UserDataAPIState m_MissionDataAPIState = UserDataAPIState.INITIAL;
	private UserDataAPIState m_CordeListDataAPIState = UserDataAPIState.INITIAL;
	private UserDataAPIState m_CordeSetDataAPIState = UserDataAPIState.INITIAL;
	private UserDataAPIState m_MultiGoalDataAPIState = UserDataAPIState.INITIAL;
	private UserDataAPIState m_BirthdayDataAPIState = UserDataAPIState.INITIAL;
	private UserDataAPIState m_LoginBonusCheckAPIState = UserDataAPIState.INITIAL;
	private UserDataAPIState m_AdCheckAPIState = UserDataAPIState.INITIAL;
	private UserDataAPIState m_MultiGoalScheduleAPIState = UserDataAPIState.INITIAL;
	private UserDataAPIState m_EventDetailAPIState = UserDataAPIState.INITIAL;
	private UserDataAPIState m_RecommendShopAPIState = UserDataAPIState.INITIAL;
	private UserDataAPIState m_RotationBannerAPIState = UserDataAPIState.INITIAL;

	/// <summary>
	/// Read from PlayerPrefs under "uiid" by GetUIID and written by GetUIID or SetUIID. A new value
	/// is generated when none is stored.
	/// </summary>
	public string UIID = string.Empty;                  // デバイスID
	public string AccessPassword = string.Empty;        // アクセスパスワード
	/// <summary>
	/// Restored from "assetBundleVersion" in Initialize and changed only through
	/// SetLocalAssetBundleVersion. ServerAssetBundleVersion on the next line is not stored here; it
	/// is compared against this value in IsAssetBundleUpdate.
	/// </summary>
	public int LocalAssetBundleVersion;                 // AssetBundleバージョン
	public int ServerAssetBundleVersion;                // ServerAssetBundleバージョン
	/// <summary>
	/// Restored from the "registed" int key, where a stored 1 means true. Once SetRegist has set
	/// it, nothing in this class clears it again short of deleting all prefs.
	/// </summary>
	public bool IsRegisted;								// データ登録の通知を行うかの判定
	public bool IsMovieDisplayed;						// OPムービー再生済みかの判定
	public long AccessPasswordUpdateTime;				// アクセスパスワードの最終更新時刻
	/// <summary>
	/// The array is restored from "throwValues" in Initialize only when a saved holder exists;
	/// otherwise it stays as it was, possibly null. GetDiceValues hides the null case from callers.
	/// </summary>
	public int[] DiceValues; // サイコロを振った目(キャッシュ用)

	protected override void OnAwake()
	{
		// Keeps this object alive across scene loads, so the loaded data and the running
		// coroutines survive scene changes.
		DontDestroyOnLoad(this);
	}

	public void Update()
	{
		// 回復関係のデータを更新
		if (Profile != null)
		{
			// Runs every frame so that recovery over time keeps advancing while the game runs. It
			// is skipped while Profile is still null before Initialize.
			Profile.UpdateSpontaneousRecovery();
		}
	}

	public void Initialize()
	{
		Debug.Log(" UserDataManager Initialize : " + m_IsInitialize);
		// Repeated calls do nothing once initialization has finished. RestartLoadProfileData and
		// AllClearSaveData clear the flag first so that they can force a full rebuild.
		if (m_IsInitialize)
		{
			return;
		}

		// Playerのデータ初期化
		m_Profile = new UserProfileData();

		// ボードのデータ初期化
		m_Board = new UserBoardData();

		// アイテムのデータ初期化
		Items = new UserItemData();
		// The three item categories are set up right after construction and before CreateDummyData
		// and LoadData, which add to or load into these same structures.
		Items.Initialize_BoardItem();
		Items.Initialize_Crystal();
		Items.Initialize_EventPoint();

		// ミッションデータの初期化
		Mission = new UserMissionData();

		// 通信テスト用のダミーデータを登録
		CreateDummyData();

		// 初回起動かどうか
		IsRegisted = PlayerPrefs.GetInt("registed", 0) == 1 ? true : false;

		// OPムービー再生済みかどうか
		IsMovieDisplayed = PlayerPrefs.GetInt("movieDisplay", 0) == 1 ? true : false;

		// AssetBundle取得
		LocalAssetBundleVersion = PlayerPrefs.GetInt("assetBundleVersion", 0);

		// サイコロ
		var dice = PlayerPrefsUtils.GetObject<DiceValuesSeliarize>("throwValues");
		// Without a saved holder, DiceValues keeps its previous contents.
		if (dice != null)
		{
			DiceValues = dice.values;
		}

		// UDID取得
		GetUIID();

		// JSON形式で保存されたデータをロード
		LoadData();

		// Set only at the very end, so an exception partway through leaves the flag false and a
		// later call starts again from the top.
		m_IsInitialize = true;
	}

	/// <summary>
	/// Fills the newly built objects with default values before LoadData runs. When no save exists
	/// these defaults remain; when a save exists, LoadData replaces Profile and Board, while Items
	/// and Mission load on top of them. The method must run after all four objects are constructed,
	/// because it calls into each of them.
	/// </summary>
	private void CreateDummyData()
	{
		// Player機能テスト用
		Profile.CreateDummyData();

		// コインの初期値はサーバ依存なので初回起動時は0で
		Profile.AddCoin(0);
		Profile.AddGem(15);

		// アイテム機能テスト用
		Items.CreateDummyDataDecoparts();
		Items.CreateDummyDataAvatarParts();

		// ボード機能テスト
		Board.CreateDummyData();

		// ミッション機能テスト用
		Mission.CreateDummyData();
	}

	/// <summary>
	/// The profile and board are serialized as whole objects under "profileData" and "boardData".
	/// Board, Items and Mission then also write their own additional data. HasSaveData later checks
	/// only the "profileData" key.
	/// </summary>
	public void SaveData()
	{
		PlayerPrefsUtils.SetObject<UserProfileData>("profileData", Profile);
		PlayerPrefsUtils.SetObject<UserBoardData>("boardData", Board);
		Board.SaveData();
		Items.SaveData();
		Mission.SaveData();
		// A single flush after all the writes, so the four kinds of data reach disk together
		// rather than one by one.
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Reverses SaveData. A missing key leaves the default object from Initialize in place, so a
	/// first launch keeps the dummy data. Items and Mission always run their own LoadData whether
	/// or not a profile or board was found.
	/// </summary>
	public void LoadData()
	{
		// UserProfileDataのセーブデータがあったら上書き
		UserProfileData TempUserData = PlayerPrefsUtils.GetObject<UserProfileData>("profileData");

		if (TempUserData != null)
		{
			Profile = TempUserData;
		}

		// UserBoardDataのセーブデータがあったら上書き
		UserBoardData TempUserBoardData = PlayerPrefsUtils.GetObject<UserBoardData>("boardData");
		if (TempUserBoardData != null)
		{
			this.Board = TempUserBoardData;
			// The deserialized board becomes Board and is then passed to its own SetupLoadData
			// before LoadData restores the parts kept under separate keys.
			Board.SetupLoadData(TempUserBoardData);
			Board.LoadData();
		}

		// Items and Mission are not replaced here; they read their saved data into the objects
		// created in Initialize.
		Items.LoadData();
		Mission.LoadData();

		//SoundManager
		if (SoundManager.Instance != null) {
			// Applies the saved sound switches. When a switch is on, the manager loads its stored
			// volume; when it is off, the volume is forced to 0. Nothing is applied if the
			// SoundManager does not exist yet.
			if (Profile.GetUserDataBgmSetting() == true) {
				SoundManager.Instance.LoadBgmVolumeFromSettingData ();
			} else {
				SoundManager.Instance.BgmVolume = 0.0f;
			}
			if (Profile.GetUserDataSeSetting() == true) {
				SoundManager.Instance.LoadSeVolumeFromSettingData ();
			} else {
				SoundManager.Instance.SeVolume = 0.0f;
			}
		}

		// The saved list of home banners is emptied on every load, so it never carries over from a
		// previous session.
		Profile.m_BannerHomeSavedList.Clear();
	}

	/// <summary>
	/// Step one of the server load. On a repeat call after a successful login, every state and
	/// local object is reset and rebuilt first, so the sequence starts again from INITIAL. On the
	/// first call it only starts the login.
	/// </summary>
	public void LoadFromAPIPreMaster()
	{
		if( m_IsInitializeFromAPI )
		{
			// start確認通って再表示くるたびにステータスを進める
			RestartLoadProfileData();
		}

		// Login with infoView set to true. LoadFromAPIPostMaster uses false when it has to log in
		// itself.
		StartCoroutine(LoadProfileDataFromAPILoginOnly(true));
	}

	/// <summary>
	/// Reports the login state only; the other endpoints are covered by CheckUserDataAPIState.
	/// </summary>
	public UserDataAPIState GetStateFromAPIPreMaster()
	{
		return m_ProfileDataAPIState;
	}

	/// <summary>
	/// Step two. If login has not yet succeeded, it logs in and then loads everything else.
	/// Otherwise it starts the remaining requests directly, and any already marked as done are
	/// skipped.
	/// </summary>
	public void LoadFromAPIPostMaster()
	{
		// master後のデータが必要
		if(!m_IsInitializeFromAPI)
		{
			StartCoroutine(LoadProfileDataFromAPIALL());
		}
		else
		{
			LoadUserDataFromAPIAfterLogin();
		}
	}

	/// <summary>
	/// Sends the login request and sets m_ProfileDataAPIState. m_IsInitializeFromAPI turns true
	/// only when the result code is SUCCESS. No other data is requested from here.
	/// </summary>
	private IEnumerator LoadProfileDataFromAPILoginOnly(bool infoView = false)
	{
		int handle = NetworkManager.Instance.Request(new NetworkRequestLogin(infoView));

		// A handle of 0 means the request was not accepted. The state goes straight to ERROR
		// without passing through WAITING.
		if (handle != 0)
		{
			m_ProfileDataAPIState = UserDataAPIState.WAITING;

			// Yields one frame at a time until the network manager reports the request finished,
			// so the main thread is never blocked.
			while (!NetworkManager.Instance.RequestIsDone(handle))
			{
				yield return null;
			}

			NetworkRequestLogin NetDataLogin = NetworkManager.Instance.GetRequestObj(handle) as NetworkRequestLogin;
			if (NetDataLogin != null)
			{
				Debug.Log("Login Result:" + NetDataLogin.response.result_code);
			}

			// A missing or wrongly typed request object and a non-success result code both lead to
			// ERROR.
			if (NetDataLogin != null && NetDataLogin.response.result_code == NetworkDefine.ResultCode.SUCCESS)
			{
				m_ProfileDataAPIState = UserDataAPIState.SUCCESS;
				m_IsInitializeFromAPI = true;
			}
			else
			{
				m_ProfileDataAPIState = UserDataAPIState.ERROR;
			}
		}
		else
		{
			m_ProfileDataAPIState = UserDataAPIState.ERROR;
		}

		yield return null;
	}

	/// <summary>
	/// Same login as LoadProfileDataFromAPILoginOnly, except that infoView is false and it goes on
	/// to request the other data.
	/// </summary>
	private IEnumerator LoadProfileDataFromAPIALL()
	{
		int handle = NetworkManager.Instance.Request(new NetworkRequestLogin(false));

		if (handle != 0)
		{
			m_ProfileDataAPIState = UserDataAPIState.WAITING;

			while (!NetworkManager.Instance.RequestIsDone(handle))
			{
				yield return null;
			}

			NetworkRequestLogin NetDataLogin = NetworkManager.Instance.GetRequestObj(handle) as NetworkRequestLogin;
			if (NetDataLogin != null)
			{
				Debug.Log("Login Result:" + NetDataLogin.response.result_code);
			}

			if (NetDataLogin != null && NetDataLogin.response.result_code == NetworkDefine.ResultCode.SUCCESS)
			{
				m_ProfileDataAPIState = UserDataAPIState.SUCCESS;
				m_IsInitializeFromAPI = true;
			}
			else
			{
				m_ProfileDataAPIState = UserDataAPIState.ERROR;
			}
		}
		else
		{
			m_ProfileDataAPIState = UserDataAPIState.ERROR;
		}

		// Called whatever the login outcome. LoadUserDataFromAPIAfterLogin checks for SUCCESS
		// itself and starts nothing when login failed.
		LoadUserDataFromAPIAfterLogin();

		yield return null;
	}

	/// <summary>
	/// Starts one coroutine per endpoint, and they all run at the same time; the order they are
	/// started in does not decide the order they finish. When login did not succeed, nothing is
	/// started, and CheckUserDataAPIState then reports ERROR through the login state.
	/// </summary>
	private void LoadUserDataFromAPIAfterLogin()
	{
		// loginが成功なら続ける
		if (m_ProfileDataAPIState == UserDataAPIState.SUCCESS)
		{
			// プロフィール情報取得以外しないデータ
			StartCoroutine(LoadDecoPartsDataFromAPI());

			// プロフィール情報取得以外する場合
			StartCoroutine(LoadGameDataFromAPI());
			// Most endpoints are requested only while their state is INITIAL, so data already
			// loaded or in flight is not fetched twice. A state at ERROR is also skipped until
			// RestartLoadProfileData or ReloadWorldData puts it back to INITIAL.
			if(m_BoardDataAPIState == UserDataAPIState.INITIAL)
			{
				StartCoroutine(LoadBoardDataFromAPI());
			}
			StartCoroutine(LoadBoardItemDataFromAPI());
			StartCoroutine(LoadCrystalDataFromAPI());
			if(m_AreaOpenDataAPIState == UserDataAPIState.INITIAL)
			{
				StartCoroutine(LoadAreaOpenListDataFromAPI());
			}
			if(m_BoardItemEffectAPIState == UserDataAPIState.INITIAL)
			{
				StartCoroutine(LoadBoardItemEffectFromAPI());
			}
			if(m_FriendListDataAPIState == UserDataAPIState.INITIAL)
			{
				StartCoroutine(LoadFriendListDataFromAPI());
			}
			if(m_MissionDataAPIState == UserDataAPIState.INITIAL)
			{
				StartCoroutine(LoadMissionListDataFromAPI());
			}
			if(m_CordeListDataAPIState == UserDataAPIState.INITIAL)
			{
				StartCoroutine(LoadCordeListDataFromAPI());
			}
			if(m_CordeSetDataAPIState == UserDataAPIState.INITIAL)
			{
				StartCoroutine(LoadCordeSetDataFromAPI());
			}
			if(m_MultiGoalDataAPIState == UserDataAPIState.INITIAL)
			{
				StartCoroutine(LoadMultiGoalFromAPI());
			}
			if(m_BirthdayDataAPIState == UserDataAPIState.INITIAL)
			{
				StartCoroutine(LoadBirthdayFromAPI());
			}
			if(m_LoginBonusCheckAPIState == UserDataAPIState.INITIAL)
			{
				StartCoroutine(LoadLoginBonusCheckFromAPI());
			}
			// Ad check and multi-goal schedule, like deco parts, game data, board items and
			// crystals above, are requested on every call with no state check.
			StartCoroutine(LoadAdCheckFromAPI());
			StartCoroutine(LoadMultiGoalScheduleFromAPI());
			if(m_EventDetailAPIState == UserDataAPIState.INITIAL)
			{
				StartCoroutine(LoadEventDetailDataFromAPI());
			}
			if(m_RecommendShopAPIState == UserDataAPIState.INITIAL)
			{
				StartCoroutine(LoadRecommendShopDataFromAPI());
			}
			if(m_RotationBannerAPIState == UserDataAPIState.INITIAL)
			{
				StartCoroutine(LoadRotationBannerDataFromAPI());
			}
		}
		else
		{
		}
	}

	/// <summary>
	/// Requests game data for the world stored in Profile.m_PlayWorld and tracks it in
	/// m_GameDataAPIState. The coroutine reads no response fields beyond the result code.
	/// </summary>
	private IEnumerator LoadGameDataFromAPI()
	{
		// The world id is read when the request is built. ReloadWorldData therefore has to set
		// m_PlayWorld before this runs.
		int handle = NetworkManager.Instance.Request(new NetworkRequestGameDataLoad(Profile.m_PlayWorld));

		if (handle != 0)
		{
			m_GameDataAPIState = UserDataAPIState.WAITING;

			while (!NetworkManager.Instance.RequestIsDone(handle))
			{
				yield return null;
			}

			NetworkRequestGameDataLoad NetDataGameDataLoad = NetworkManager.Instance.GetRequestObj(handle) as NetworkRequestGameDataLoad;
			if (NetDataGameDataLoad != null)
			{
				Debug.Log("GameData Result:" + NetDataGameDataLoad.response.result_code);
			}

			if (NetDataGameDataLoad != null && NetDataGameDataLoad.response.result_code == NetworkDefine.ResultCode.SUCCESS)
			{
				m_GameDataAPIState = UserDataAPIState.SUCCESS;
				Debug.Log("GameData SUCCESS");
			}
			else
			{
				m_GameDataAPIState = UserDataAPIState.ERROR;
				Debug.Log("GameData ERROR");
			}
		}
		else
		{
			m_GameDataAPIState = UserDataAPIState.ERROR;
		}

		yield return null;
	}

	/// <summary>
	/// Field list for the current world, tracked in m_BoardDataAPIState. ReloadWorldData resets
	/// this state so that a world change fetches it again.
	/// </summary>
	private IEnumerator LoadBoardDataFromAPI()
	{
		int handle = NetworkManager.Instance.Request(new NetworkRequestFieldListGet(Profile.m_PlayWorld));

		if (handle != 0)
		{
			m_BoardDataAPIState = UserDataAPIState.WAITING;

			while (!NetworkManager.Instance.RequestIsDone(handle))
			{
				yield return null;
			}

			NetworkRequestFieldListGet NetDataFieldListGet = NetworkManager.Instance.GetRequestObj(handle) as NetworkRequestFieldListGet;
			if (NetDataFieldListGet != null)
			{
				Debug.Log("FieldList Result:" + NetDataFieldListGet.response.result_code);
			}

			if (NetDataFieldListGet != null && NetDataFieldListGet.response.result_code == NetworkDefine.ResultCode.SUCCESS)
			{
				m_BoardDataAPIState = UserDataAPIState.SUCCESS;
				Debug.Log("FieldList SUCCESS");
			}
			else
			{
				m_BoardDataAPIState = UserDataAPIState.ERROR;
				Debug.Log("FieldList ERROR");
			}
		}
		else
		{
			m_BoardDataAPIState = UserDataAPIState.ERROR;
		}

		yield return null;
	}

	/// <summary>
	/// Public, unlike its siblings, so other code can start it directly. It tracks
	/// m_DecoPartsDataAPIState, which ReloadWorldData does not reset.
	/// </summary>
	public IEnumerator LoadDecoPartsDataFromAPI()
	{
		int handle = NetworkManager.Instance.Request(new NetworkRequestDecoListGet());

		if (handle != 0)
		{
			m_DecoPartsDataAPIState = UserDataAPIState.WAITING;

			while (!NetworkManager.Instance.RequestIsDone(handle))
			{
				yield return null;
			}

			NetworkRequestDecoListGet NetDataDecoListGet = NetworkManager.Instance.GetRequestObj(handle) as NetworkRequestDecoListGet;
			if (NetDataDecoListGet != null)
			{
				Debug.Log("DecoParts Result:" + NetDataDecoListGet.response.result_code);
			}

			if (NetDataDecoListGet != null && NetDataDecoListGet.response.result_code == NetworkDefine.ResultCode.SUCCESS)
			{
				m_DecoPartsDataAPIState = UserDataAPIState.SUCCESS;
				Debug.Log("DecoPartsGet SUCCESS");
			}
			else
			{
				m_DecoPartsDataAPIState = UserDataAPIState.ERROR;
				Debug.Log("DecoPartsGet ERROR");
			}
		}
		else
		{
			m_DecoPartsDataAPIState = UserDataAPIState.ERROR;
		}

		yield return null;
	}

	/// <summary>
	/// Board item request with no world parameter, tracked in m_BoardItemDataAPIState. It follows
	/// the same handle, poll and result-code pattern as the other loaders.
	/// </summary>
	private IEnumerator LoadBoardItemDataFromAPI()
	{
		int handle = NetworkManager.Instance.Request(new NetworkRequestBoardItemGet());

		if (handle != 0)
		{
			m_BoardItemDataAPIState = UserDataAPIState.WAITING;

			while (!NetworkManager.Instance.RequestIsDone(handle))
			{
				yield return null;
			}

			NetworkRequestBoardItemGet NetDataBoardItemGet = NetworkManager.Instance.GetRequestObj(handle) as NetworkRequestBoardItemGet;
			if (NetDataBoardItemGet != null)
			{
				Debug.Log("BoardItemGet Result:" + NetDataBoardItemGet.response.result_code);
			}

			if (NetDataBoardItemGet != null && NetDataBoardItemGet.response.result_code == NetworkDefine.ResultCode.SUCCESS)
			{
				m_BoardItemDataAPIState = UserDataAPIState.SUCCESS;
				Debug.Log("BoardItemGet SUCCESS");
			}
			else
			{
				m_BoardItemDataAPIState = UserDataAPIState.ERROR;
				Debug.Log("BoardItemGet ERROR");
			}
		}
		else
		{
			m_BoardItemDataAPIState = UserDataAPIState.ERROR;
		}

		yield return null;
	}

	/// <summary>
	/// Crystal request, tracked in m_CrystalDataAPIState. Like the board item request, it is
	/// started on every post-login call.
	/// </summary>
	private IEnumerator LoadCrystalDataFromAPI()
	{
		int handle = NetworkManager.Instance.Request(new NetworkRequestCrystalGet());

		if (handle != 0)
		{
			m_CrystalDataAPIState = UserDataAPIState.WAITING;

			while (!NetworkManager.Instance.RequestIsDone(handle))
			{
				yield return null;
			}

			NetworkRequestCrystalGet NetDataCrystalGet = NetworkManager.Instance.GetRequestObj(handle) as NetworkRequestCrystalGet;
			if (NetDataCrystalGet != null)
			{
				Debug.Log("CrystalGet Result:" + NetDataCrystalGet.response.result_code);
			}

			if (NetDataCrystalGet != null && NetDataCrystalGet.response.result_code == NetworkDefine.ResultCode.SUCCESS)
			{
				m_CrystalDataAPIState = UserDataAPIState.SUCCESS;
				Debug.Log("CrystalGet SUCCESS");
			}
			else
			{
				m_CrystalDataAPIState = UserDataAPIState.ERROR;
				Debug.Log("CrystalGet ERROR");
			}
		}
		else
		{
			m_CrystalDataAPIState = UserDataAPIState.ERROR;
		}

		yield return null;
	}

	/// <summary>
	/// Opened-area list for the current world, tracked in m_AreaOpenDataAPIState and reset by
	/// ReloadWorldData.
	/// </summary>
	private IEnumerator LoadAreaOpenListDataFromAPI()
	{
		int handle = NetworkManager.Instance.Request(new NetworkRequestAreaOpenList(Profile.m_PlayWorld));

		if (handle != 0)
		{
			m_AreaOpenDataAPIState = UserDataAPIState.WAITING;

			while (!NetworkManager.Instance.RequestIsDone(handle))
			{
				yield return null;
			}

			NetworkRequestAreaOpenList NetDataAreaOpenListGet = NetworkManager.Instance.GetRequestObj(handle) as NetworkRequestAreaOpenList;
			if (NetDataAreaOpenListGet != null)
			{
				Debug.Log("AreaOpenList Result:" + NetDataAreaOpenListGet.response.result_code);
			}

			if (NetDataAreaOpenListGet != null && NetDataAreaOpenListGet.response.result_code == NetworkDefine.ResultCode.SUCCESS)
			{
				m_AreaOpenDataAPIState = UserDataAPIState.SUCCESS;
				Debug.Log("AreaOpenList SUCCESS");
			}
			else
			{
				m_AreaOpenDataAPIState = UserDataAPIState.ERROR;
				Debug.Log("AreaOpenList ERROR");
			}
		}
		else
		{
			m_AreaOpenDataAPIState = UserDataAPIState.ERROR;
		}

		yield return null;
	}

	/// <summary>
	/// Board item effects for the current world, tracked in m_BoardItemEffectAPIState and reset on
	/// a world change.
	/// </summary>
	private IEnumerator LoadBoardItemEffectFromAPI()
	{
		int handle = NetworkManager.Instance.Request(new NetworkRequestBoardItemEffect(Profile.m_PlayWorld));

		if (handle != 0)
		{
			m_BoardItemEffectAPIState = UserDataAPIState.WAITING;

			while (!NetworkManager.Instance.RequestIsDone(handle))
			{
				yield return null;
			}

			NetworkRequestBoardItemEffect NetDataBoardItemEffect = NetworkManager.Instance.GetRequestObj(handle) as NetworkRequestBoardItemEffect;
			if (NetDataBoardItemEffect != null)
			{
				Debug.Log("BoardItemEffect Result:" + NetDataBoardItemEffect.response.result_code);
			}

			if (NetDataBoardItemEffect != null && NetDataBoardItemEffect.response.result_code == NetworkDefine.ResultCode.SUCCESS)
			{
				m_BoardItemEffectAPIState = UserDataAPIState.SUCCESS;
				Debug.Log("BoardItemEffect SUCCESS");
			}
			else
			{
				m_BoardItemEffectAPIState = UserDataAPIState.ERROR;
				Debug.Log("BoardItemEffect ERROR");
			}
		}
		else
		{
			m_BoardItemEffectAPIState = UserDataAPIState.ERROR;
		}

		yield return null;
	}

	/// <summary>
	/// Friend list for the current world, tracked in m_FriendListDataAPIState and reset on a world
	/// change.
	/// </summary>
	private IEnumerator LoadFriendListDataFromAPI()
	{
		int handle = NetworkManager.Instance.Request(new NetworkRequestFriendListGet(Profile.m_PlayWorld));

		if (handle != 0)
		{
			m_FriendListDataAPIState = UserDataAPIState.WAITING;

			while (!NetworkManager.Instance.RequestIsDone(handle))
			{
				yield return null;
			}

			NetworkRequestFriendListGet NetDataFriendListGet = NetworkManager.Instance.GetRequestObj(handle) as NetworkRequestFriendListGet;
			if (NetDataFriendListGet != null)
			{
				Debug.Log("FriendListGet Result:" + NetDataFriendListGet.response.result_code);
			}

			if (NetDataFriendListGet != null && NetDataFriendListGet.response.result_code == NetworkDefine.ResultCode.SUCCESS)
			{
				m_FriendListDataAPIState = UserDataAPIState.SUCCESS;
				Debug.Log("FriendListGet SUCCESS");
			}
			else
			{
				m_FriendListDataAPIState = UserDataAPIState.ERROR;
				Debug.Log("FriendListGet ERROR");
			}
		}
		else
		{
			m_FriendListDataAPIState = UserDataAPIState.ERROR;
		}

		yield return null;
	}

	/// <summary>
	/// Mission list, sent without a world id but still reset by ReloadWorldData, which also
	/// replaces Mission with a fresh object.
	/// </summary>
	private IEnumerator LoadMissionListDataFromAPI()
	{
		int handle = NetworkManager.Instance.Request(new NetworkRequestMissionListGet());

		if (handle != 0)
		{
			m_MissionDataAPIState = UserDataAPIState.WAITING;

			while (!NetworkManager.Instance.RequestIsDone(handle))
			{
				yield return null;
			}

			NetworkRequestMissionListGet NetDataMissionListGet = NetworkManager.Instance.GetRequestObj(handle) as NetworkRequestMissionListGet;
			if (NetDataMissionListGet != null)
			{
				Debug.Log("MissionList Result:" + NetDataMissionListGet.response.result_code);
			}

			if (NetDataMissionListGet != null && NetDataMissionListGet.response.result_code == NetworkDefine.ResultCode.SUCCESS)
			{
				m_MissionDataAPIState = UserDataAPIState.SUCCESS;
				Debug.Log("MissionListGet SUCCESS");
			}
			else
			{
				m_MissionDataAPIState = UserDataAPIState.ERROR;
				Debug.Log("MissionListGet ERROR");
			}
		}
		else
		{
			m_MissionDataAPIState = UserDataAPIState.ERROR;
		}

		yield return null;
	}

	/// <summary>
	/// Corde list request, tracked in m_CordeListDataAPIState. Only RestartLoadProfileData resets
	/// this state.
	/// </summary>
	private IEnumerator LoadCordeListDataFromAPI()
	{
		int handle = NetworkManager.Instance.Request(new NetworkRequestCordeListGet());

		if (handle != 0)
		{
			m_CordeListDataAPIState = UserDataAPIState.WAITING;

			while (!NetworkManager.Instance.RequestIsDone(handle))
			{
				yield return null;
			}

			NetworkRequestCordeListGet NetDataCordeListGet = NetworkManager.Instance.GetRequestObj(handle) as NetworkRequestCordeListGet;
			if (NetDataCordeListGet != null)
			{
				Debug.Log("CordeListGet Result:" + NetDataCordeListGet.response.result_code);
			}

			if (NetDataCordeListGet != null && NetDataCordeListGet.response.result_code == NetworkDefine.ResultCode.SUCCESS)
			{
				m_CordeListDataAPIState = UserDataAPIState.SUCCESS;
				Debug.Log("CordeListGet SUCCESS");
			}
			else
			{
				m_CordeListDataAPIState = UserDataAPIState.ERROR;
				Debug.Log("CordeListGet ERROR");
			}
		}
		else
		{
			m_CordeListDataAPIState = UserDataAPIState.ERROR;
		}

		yield return null;
	}

	/// <summary>
	/// Corde set request, tracked in m_CordeSetDataAPIState. Like the corde list, it is reset only
	/// by a full restart.
	/// </summary>
	private IEnumerator LoadCordeSetDataFromAPI()
	{
		int handle = NetworkManager.Instance.Request(new NetworkRequestCordeSetGet());

		if (handle != 0)
		{
			m_CordeSetDataAPIState = UserDataAPIState.WAITING;

			while (!NetworkManager.Instance.RequestIsDone(handle))
			{
				yield return null;
			}

			NetworkRequestCordeSetGet NetDataCordeSetGet = NetworkManager.Instance.GetRequestObj(handle) as NetworkRequestCordeSetGet;
			if (NetDataCordeSetGet != null)
			{
				Debug.Log("CordeSetGet Result:" + NetDataCordeSetGet.response.result_code);
			}

			if (NetDataCordeSetGet != null && NetDataCordeSetGet.response.result_code == NetworkDefine.ResultCode.SUCCESS)
			{
				m_CordeSetDataAPIState = UserDataAPIState.SUCCESS;
				Debug.Log("CordeSetGet SUCCESS");
			}
			else
			{
				m_CordeSetDataAPIState = UserDataAPIState.ERROR;
				Debug.Log("CordeSetGet ERROR");
			}
		}
		else
		{
			m_CordeSetDataAPIState = UserDataAPIState.ERROR;
		}

		yield return null;
	}

	/// <summary>
	/// Current multi-goal information for the world, tracked in m_MultiGoalDataAPIState and reset
	/// on a world change.
	/// </summary>
	private IEnumerator LoadMultiGoalFromAPI()
	{
		int handle = NetworkManager.Instance.Request(new NetworkRequestMultiGoalNowInformation(Profile.m_PlayWorld));

		if (handle != 0)
		{
			m_MultiGoalDataAPIState = UserDataAPIState.WAITING;

			while (!NetworkManager.Instance.RequestIsDone(handle))
			{
				yield return null;
			}

			NetworkRequestMultiGoalNowInformation NetDataMultiGoalInfo = NetworkManager.Instance.GetRequestObj(handle) as NetworkRequestMultiGoalNowInformation;
			if (NetDataMultiGoalInfo != null)
			{
				Debug.Log("MultiGoal Result:" + NetDataMultiGoalInfo.response.result_code);
			}

			if (NetDataMultiGoalInfo != null && NetDataMultiGoalInfo.response.result_code == NetworkDefine.ResultCode.SUCCESS)
			{
				m_MultiGoalDataAPIState = UserDataAPIState.SUCCESS;
				Debug.Log("MultiGoal SUCCESS");
			}
			else
			{
				m_MultiGoalDataAPIState = UserDataAPIState.ERROR;
				Debug.Log("MultiGoal ERROR");
			}
		}
		else
		{
			m_MultiGoalDataAPIState = UserDataAPIState.ERROR;
		}

		yield return null;
	}

	/// <summary>
	/// Birthday check, tracked in m_BirthdayDataAPIState. It is requested only while that state is
	/// INITIAL.
	/// </summary>
	private IEnumerator LoadBirthdayFromAPI()
	{
		int handle = NetworkManager.Instance.Request(new NetworkRequestBirthdayCheck());

		if (handle != 0)
		{
			m_BirthdayDataAPIState = UserDataAPIState.WAITING;

			while (!NetworkManager.Instance.RequestIsDone(handle))
			{
				yield return null;
			}

			NetworkRequestBirthdayCheck NetDataBirthday = NetworkManager.Instance.GetRequestObj(handle) as NetworkRequestBirthdayCheck;
			if (NetDataBirthday != null)
			{
				Debug.Log("BirthdayCheck Result:" + NetDataBirthday.response.result_code);
			}

			if (NetDataBirthday != null && NetDataBirthday.response.result_code == NetworkDefine.ResultCode.SUCCESS)
			{
				m_BirthdayDataAPIState = UserDataAPIState.SUCCESS;
				Debug.Log("BirthdayCheck SUCCESS");
			}
			else
			{
				m_BirthdayDataAPIState = UserDataAPIState.ERROR;
				Debug.Log("BirthdayCheck ERROR");
			}
		}
		else
		{
			m_BirthdayDataAPIState = UserDataAPIState.ERROR;
		}

		yield return null;
	}

	/// <summary>
	/// Login bonus check, tracked in m_LoginBonusCheckAPIState. It is requested only while that
	/// state is INITIAL.
	/// </summary>
	private IEnumerator LoadLoginBonusCheckFromAPI()
	{
		int handle = NetworkManager.Instance.Request(new NetworkRequestLoginBonusCheck());

		if (handle != 0)
		{
			m_LoginBonusCheckAPIState = UserDataAPIState.WAITING;

			while (!NetworkManager.Instance.RequestIsDone(handle))
			{
				yield return null;
			}

			NetworkRequestLoginBonusCheck NetDataLoginBonusCheck = NetworkManager.Instance.GetRequestObj(handle) as NetworkRequestLoginBonusCheck;
			if (NetDataLoginBonusCheck != null)
			{
				Debug.Log("LoginBonusCheck Result:" + NetDataLoginBonusCheck.response.result_code);
			}

			if (NetDataLoginBonusCheck != null && NetDataLoginBonusCheck.response.result_code == NetworkDefine.ResultCode.SUCCESS)
			{
				m_LoginBonusCheckAPIState = UserDataAPIState.SUCCESS;
				Debug.Log("LoginBonusCheck SUCCESS");
			}
			else
			{
				m_LoginBonusCheckAPIState = UserDataAPIState.ERROR;
				Debug.Log("LoginBonusCheck ERROR");
			}
		}
		else
		{
			m_LoginBonusCheckAPIState = UserDataAPIState.ERROR;
		}

		yield return null;
	}

	/// <summary>
	/// Ad check, tracked in m_AdCheckAPIState. The caller starts it without checking the state, so
	/// it is sent again on each post-login call.
	/// </summary>
	private IEnumerator LoadAdCheckFromAPI()
	{
		int handle = NetworkManager.Instance.Request(new NetworkRequestAdCheck());

		if (handle != 0)
		{
			m_AdCheckAPIState = UserDataAPIState.WAITING;

			while (!NetworkManager.Instance.RequestIsDone(handle))
			{
				yield return null;
			}

			NetworkRequestAdCheck NetDataAdCheck = NetworkManager.Instance.GetRequestObj(handle) as NetworkRequestAdCheck;
			if (NetDataAdCheck != null)
			{
				Debug.Log("AdCheck Result:" + NetDataAdCheck.response.result_code);
			}

			if (NetDataAdCheck != null && NetDataAdCheck.response.result_code == NetworkDefine.ResultCode.SUCCESS)
			{
				m_AdCheckAPIState = UserDataAPIState.SUCCESS;
				Debug.Log("AdCheck SUCCESS");
			}
			else
			{
				m_AdCheckAPIState = UserDataAPIState.ERROR;
				Debug.Log("AdCheck ERROR");
			}
		}
		else
		{
			m_AdCheckAPIState = UserDataAPIState.ERROR;
		}

		yield return null;
	}

	/// <summary>
	/// Today's multi-goal schedule for the current world. It is started on every post-login call
	/// and its state is also reset by ReloadWorldData.
	/// </summary>
	private IEnumerator LoadMultiGoalScheduleFromAPI()
	{
		int handle = NetworkManager.Instance.Request(new NetworkRequestMultiGoalTodaySchedule(Profile.m_PlayWorld));
		if (handle != 0)
		{
			m_MultiGoalScheduleAPIState = UserDataAPIState.WAITING;

			while (NetworkManager.Instance.RequestIsDone(handle) == false)
			{
				yield return null;
			}

			NetworkRequestMultiGoalTodaySchedule result = NetworkManager.Instance.GetRequestObj(handle) as NetworkRequestMultiGoalTodaySchedule;
			if (result != null)
			{
				Debug.Log("MultiGoalSchedule Result:" + result.response.result_code);
			}

			if (result != null && result.response.result_code == NetworkDefine.ResultCode.SUCCESS)
			{
				m_MultiGoalScheduleAPIState = UserDataAPIState.SUCCESS;
				Debug.Log("MultiGoalSchedule SUCCESS");
			}
			else
			{
				m_MultiGoalScheduleAPIState = UserDataAPIState.ERROR;
				Debug.Log("MultiGoalSchedule ERROR");
			}
			// The handle is released only after the result object has been read through it.
			// Released on both success and error.
			NetworkManager.Instance.Destroy(handle);
		}
		else
		{
			m_MultiGoalScheduleAPIState = UserDataAPIState.ERROR;
		}
		yield return null;
	}

	/// <summary>
	/// Limited-event data, tracked in m_EventDetailAPIState. It is requested only while that state
	/// is INITIAL.
	/// </summary>
	private IEnumerator LoadEventDetailDataFromAPI()
	{
		int handle = NetworkManager.Instance.Request(new NetworkRequestLimitedEventGet(0));
		if (handle != 0)
		{
			m_EventDetailAPIState = UserDataAPIState.WAITING;

			while (NetworkManager.Instance.RequestIsDone(handle) == false)
			{
				yield return null;
			}

			NetworkRequestLimitedEventGet result = NetworkManager.Instance.GetRequestObj(handle) as NetworkRequestLimitedEventGet;
			if (result != null)
			{
				Debug.Log("EventDetail Result:" + result.response.result_code);
			}

			if (result != null && result.response.result_code == NetworkDefine.ResultCode.SUCCESS)
			{
				m_EventDetailAPIState = UserDataAPIState.SUCCESS;
				Debug.Log("EventDetail SUCCESS");
			}
			else
			{
				m_EventDetailAPIState = UserDataAPIState.ERROR;
				Debug.Log("EventDetail ERROR");
			}
		}
		else
		{
			m_EventDetailAPIState = UserDataAPIState.ERROR;
		}
		yield return null;
	}

	/// <summary>
	/// Recommended shop lineup. On success it also copies one value from the response into the
	/// profile's notification flags before the handle is released.
	/// </summary>
	private IEnumerator LoadRecommendShopDataFromAPI()
	{
		int handle = NetworkManager.Instance.Request(new NetworkRequestRecommendShopLineup());
		if (handle != 0)
		{
			m_RecommendShopAPIState = UserDataAPIState.WAITING;

			while (NetworkManager.Instance.RequestIsDone(handle) == false)
			{
				yield return null;
			}

			NetworkRequestRecommendShopLineup result = NetworkManager.Instance.GetRequestObj(handle) as NetworkRequestRecommendShopLineup;
			if (result != null)
			{
				Debug.Log("RecommendShop Result:" + result.response.result_code);
			}

			if (result != null && result.response.result_code == NetworkDefine.ResultCode.SUCCESS)
			{
				m_RecommendShopAPIState = UserDataAPIState.SUCCESS;
				if (UserDataManager.Instance != null)
				{
					// Sale tabs come first and limited tabs after them, so the first non-zero
					// value across both lists wins. Example: tab_sale {0,0} and tab_limit {5,7}
					// give the list {0,0,5,7}, and 5 is stored.
					List<int> checkList = new List<int>();
					checkList.AddRange(result.response.tab_sale);
					checkList.AddRange(result.response.tab_limit);

					for (int i = 0; i < checkList.Count; i++)
					{
						if (checkList[i] != 0)
						{
							// When every entry is 0, or both lists are empty,
							// m_NotificationFlag[3] is left as it was instead of being cleared.
							UserDataManager.Instance.Profile.m_NotificationFlag[3] = checkList[i];
							break;
						}
					}
				}
				Debug.Log("RecommendShop SUCCESS");
			}
			else
			{
				m_RecommendShopAPIState = UserDataAPIState.ERROR;
				Debug.Log("RecommendShop ERROR");
			}
			NetworkManager.Instance.Destroy(handle);
		}
		else
		{
			m_RecommendShopAPIState = UserDataAPIState.ERROR;
		}
		yield return null;
	}

	/// <summary>
	/// Rotation banner request. On success the banner array from the response is handed to the
	/// profile as a new list.
	/// </summary>
	private IEnumerator LoadRotationBannerDataFromAPI()
	{
		int handle = NetworkManager.Instance.Request(new NetworkRequestBannerGet((int)NWBannerGet.BANNER_ID.Rotation));
		if (handle != 0)
		{
			m_RotationBannerAPIState = UserDataAPIState.WAITING;

			while (NetworkManager.Instance.RequestIsDone(handle) == false)
			{
				yield return null;
			}

			NetworkRequestBannerGet result = NetworkManager.Instance.GetRequestObj(handle) as NetworkRequestBannerGet;
			if (result != null)
			{
				Debug.Log("RotationBanner Result:" + result.response.result_code);
			}

			if (result != null && result.response.result_code == NetworkDefine.ResultCode.SUCCESS)
			{
				m_RotationBannerAPIState = UserDataAPIState.SUCCESS;
				if (UserDataManager.Instance != null)
				{
					List<NWBannerGet.BannerInfo> bannerList = new List<NWBannerGet.BannerInfo>();
					bannerList.AddRange(result.response.banner);
					// A new list is built from the response array, so the profile receives a list
					// object of its own.
					UserDataManager.Instance.Profile.SetupRotationBannerList(bannerList);
				}
				Debug.Log("RotationBanner SUCCESS");
			}
			else
			{
				m_RotationBannerAPIState = UserDataAPIState.ERROR;
				Debug.Log("RotationBanner ERROR");
			}
			NetworkManager.Instance.Destroy(handle);
		}
		else
		{
			m_RotationBannerAPIState = UserDataAPIState.ERROR;
		}
		yield return null;
	}

	/// <summary>
	/// Full reset. All twenty states go back to INITIAL and all three flags are cleared, so
	/// Initialize rebuilds every data object, reapplies the defaults and reloads PlayerPrefs.
	/// LoadFromAPIPreMaster calls this on each repeat after a successful login.
	/// </summary>
	public void RestartLoadProfileData()
	{
		// データの状態を初期化
		m_ProfileDataAPIState = UserDataAPIState.INITIAL;
		m_GameDataAPIState = UserDataAPIState.INITIAL;
		m_BoardDataAPIState = UserDataAPIState.INITIAL;
		m_BoardItemDataAPIState = UserDataAPIState.INITIAL;
		m_CrystalDataAPIState = UserDataAPIState.INITIAL;
		m_DecoPartsDataAPIState = UserDataAPIState.INITIAL;
		m_AreaOpenDataAPIState = UserDataAPIState.INITIAL;
		m_BoardItemEffectAPIState = UserDataAPIState.INITIAL;
		m_FriendListDataAPIState = UserDataAPIState.INITIAL;
		m_MissionDataAPIState = UserDataAPIState.INITIAL;
		m_CordeListDataAPIState = UserDataAPIState.INITIAL;
		m_CordeSetDataAPIState = UserDataAPIState.INITIAL;
		m_MultiGoalDataAPIState = UserDataAPIState.INITIAL;
		m_BirthdayDataAPIState = UserDataAPIState.INITIAL;
		m_LoginBonusCheckAPIState = UserDataAPIState.INITIAL;
		m_AdCheckAPIState = UserDataAPIState.INITIAL;
		m_MultiGoalScheduleAPIState = UserDataAPIState.INITIAL;
		m_EventDetailAPIState = UserDataAPIState.INITIAL;
		m_RecommendShopAPIState = UserDataAPIState.INITIAL;
		m_RotationBannerAPIState = UserDataAPIState.INITIAL;

		m_IsInitialize = false;
		m_IsInitializeFromAPI = false;
		m_IsWorldReloading = false;

		// Must come after m_IsInitialize is cleared, otherwise Initialize would return at its
		// guard and nothing would be rebuilt.
		Initialize();
	}

	/// <summary>
	/// Switches to another world without logging in again. It does nothing unless login has
	/// succeeded. Afterwards, a LoadFromAPIPostMaster call refetches the eight reset endpoints,
	/// along with the ones that are always requested.
	/// </summary>
	public void ReloadWorldData(int worldId)
	{
		// ログインから取得したものは読み込み直しを行わないので、ワールドで更新される可能性のあるものは直接破棄する
		if (m_ProfileDataAPIState == UserDataAPIState.SUCCESS)
		{
			// Only endpoints whose data depends on the world, plus missions, are reset. Corde,
			// birthday, login bonus, event, shop and banner states keep their values and are not
			// requested again.
			m_GameDataAPIState = UserDataAPIState.INITIAL;
			m_BoardDataAPIState = UserDataAPIState.INITIAL;
			m_AreaOpenDataAPIState = UserDataAPIState.INITIAL;
			m_BoardItemEffectAPIState = UserDataAPIState.INITIAL;
			m_FriendListDataAPIState = UserDataAPIState.INITIAL;
			m_MissionDataAPIState = UserDataAPIState.INITIAL;
			m_MultiGoalDataAPIState = UserDataAPIState.INITIAL;
			m_MultiGoalScheduleAPIState = UserDataAPIState.INITIAL;

			// The world ID must be set before the states are fetched again, because the game data,
			// field list, area, effect, friend list, multi goal and schedule requests all read
			// Profile.m_PlayWorld when they are made.
			Profile.m_PlayWorld = worldId;
			// Replaced with nine zeroes for the new world.
			Profile.m_HappyPoint = new int[9];
			Board = new UserBoardData();
			Mission = new UserMissionData();
			// The new board and mission get the same defaults as in CreateDummyData until the
			// server data arrives.
			Board.CreateDummyData();
			Mission.CreateDummyData();

			// ワールドの入れ替え
			m_IsWorldReloading = true;
		}
	}

	/// <summary>
	/// True from ReloadWorldData until EndWorldReloading or a full restart clears it.
	/// </summary>
	public bool IsWorldReloading()
	{
		return m_IsWorldReloading;
	}

	/// <summary>
	/// Only clears the flag; the states and data set by ReloadWorldData stay as they are.
	/// </summary>
	public void EndWorldReloading()
	{
		m_IsWorldReloading = false;
	}

	// 通信結果による状態の反映
	public UserDataAPIState CheckUserDataAPIState()
	{
		// Priority is all SUCCESS, then any ERROR, then any WAITING, else INITIAL. Example:
		// nineteen at SUCCESS and one at WAITING gives WAITING; one ERROR anywhere gives ERROR
		// even while others are still waiting.
		if (m_ProfileDataAPIState == UserDataAPIState.SUCCESS &&
		   m_GameDataAPIState == UserDataAPIState.SUCCESS &&
		   m_BoardDataAPIState == UserDataAPIState.SUCCESS &&
		   m_BoardItemDataAPIState == UserDataAPIState.SUCCESS &&
		   m_CrystalDataAPIState == UserDataAPIState.SUCCESS &&
		   m_DecoPartsDataAPIState == UserDataAPIState.SUCCESS &&
		   m_AreaOpenDataAPIState == UserDataAPIState.SUCCESS &&
		   m_BoardItemEffectAPIState == UserDataAPIState.SUCCESS &&
		   m_FriendListDataAPIState == UserDataAPIState.SUCCESS &&
		   m_MissionDataAPIState == UserDataAPIState.SUCCESS &&
		   m_CordeListDataAPIState == UserDataAPIState.SUCCESS &&
		   m_CordeSetDataAPIState == UserDataAPIState.SUCCESS &&
		   m_MultiGoalDataAPIState == UserDataAPIState.SUCCESS &&
		   m_BirthdayDataAPIState == UserDataAPIState.SUCCESS &&
		   m_LoginBonusCheckAPIState == UserDataAPIState.SUCCESS &&
		   m_AdCheckAPIState == UserDataAPIState.SUCCESS &&
		   m_MultiGoalScheduleAPIState == UserDataAPIState.SUCCESS &&
		   m_EventDetailAPIState == UserDataAPIState.SUCCESS &&
		   m_RecommendShopAPIState == UserDataAPIState.SUCCESS &&
		   m_RotationBannerAPIState == UserDataAPIState.SUCCESS)
		{
			// 取得に成功しているなら
			return UserDataAPIState.SUCCESS;
		}
		else if (m_ProfileDataAPIState == UserDataAPIState.ERROR ||
				 m_GameDataAPIState == UserDataAPIState.ERROR ||
		   m_BoardDataAPIState == UserDataAPIState.ERROR ||
		   m_BoardItemDataAPIState == UserDataAPIState.ERROR ||
		   m_CrystalDataAPIState == UserDataAPIState.ERROR ||
		   m_DecoPartsDataAPIState == UserDataAPIState.ERROR ||
		   m_AreaOpenDataAPIState == UserDataAPIState.ERROR ||
		   m_BoardItemEffectAPIState == UserDataAPIState.ERROR ||
		   m_FriendListDataAPIState == UserDataAPIState.ERROR ||
		   m_MissionDataAPIState == UserDataAPIState.ERROR ||
		   m_CordeListDataAPIState == UserDataAPIState.ERROR ||
		   m_CordeSetDataAPIState == UserDataAPIState.ERROR ||
		   m_MultiGoalDataAPIState == UserDataAPIState.ERROR ||
		   m_BirthdayDataAPIState == UserDataAPIState.ERROR ||
		   m_LoginBonusCheckAPIState == UserDataAPIState.ERROR ||
		   m_AdCheckAPIState == UserDataAPIState.ERROR ||
		   m_MultiGoalScheduleAPIState == UserDataAPIState.ERROR ||
		   m_EventDetailAPIState == UserDataAPIState.ERROR ||
		   m_RecommendShopAPIState == UserDataAPIState.ERROR ||
		   m_RotationBannerAPIState == UserDataAPIState.ERROR)
		{
			// 取得に失敗しているものがあるなら
			return UserDataAPIState.ERROR;
		}
		else if (m_ProfileDataAPIState == UserDataAPIState.WAITING ||
				 m_GameDataAPIState == UserDataAPIState.WAITING ||
		   m_BoardDataAPIState == UserDataAPIState.WAITING ||
		   m_BoardItemDataAPIState == UserDataAPIState.WAITING ||
		   m_CrystalDataAPIState == UserDataAPIState.WAITING ||
		   m_DecoPartsDataAPIState == UserDataAPIState.WAITING ||
		   m_AreaOpenDataAPIState == UserDataAPIState.WAITING ||
		   m_BoardItemEffectAPIState == UserDataAPIState.WAITING ||
		   m_FriendListDataAPIState == UserDataAPIState.WAITING ||
		   m_MissionDataAPIState == UserDataAPIState.WAITING ||
		   m_CordeListDataAPIState == UserDataAPIState.WAITING ||
		   m_CordeSetDataAPIState == UserDataAPIState.WAITING ||
		   m_MultiGoalDataAPIState == UserDataAPIState.WAITING ||
		   m_BirthdayDataAPIState == UserDataAPIState.WAITING ||
		   m_LoginBonusCheckAPIState == UserDataAPIState.WAITING ||
		   m_AdCheckAPIState == UserDataAPIState.WAITING ||
		   m_MultiGoalScheduleAPIState == UserDataAPIState.WAITING ||
		   m_EventDetailAPIState == UserDataAPIState.WAITING ||
		   m_RecommendShopAPIState == UserDataAPIState.WAITING ||
		   m_RotationBannerAPIState == UserDataAPIState.WAITING)
		{
			// 取得中のものがあるなら取得中
			return UserDataAPIState.WAITING;
		}
		else
		{
			// Reached when no state is ERROR or WAITING and not all are SUCCESS. A mix of SUCCESS
			// and INITIAL, such as after ReloadWorldData and before the next post-master load,
			// lands here.
			return UserDataAPIState.INITIAL;
		}
	}

	/// <summary>
	/// Static, so it can be checked before the singleton exists. Only the profile key written by
	/// SaveData is tested.
	/// </summary>
	public static bool HasSaveData()
	{
		return PlayerPrefsUtils.HasObject("profileData");
	}

	// for test
	public void AllClearSaveData()
	{
		// Deletes every PlayerPrefs key, including the device id, flags, version and dice cache.
		// Because UIID is also emptied, the Initialize below creates and stores a new id.
		PlayerPrefs.DeleteAll();
		PlayerPrefs.Save();

		m_IsInitialize = false;
		m_IsInitializeFromAPI = false;
		UIID = string.Empty;

		Initialize();
	}

	// UIIDを取得する
	public string GetUIID()
	{
		// A value already in memory, for example one set by SetUIID, is kept.
		// PlayerPrefs.GetString returns an empty string for a missing key, so the second check
		// catches a first launch.
		if (UIID == string.Empty)
		{
			// アカウント引き継ぎで取得したIDをaccessTokenのみ先に付与されている場合に反応しない
			UIID = PlayerPrefs.GetString("uiid");
			Debug.Log("UIID: " + UIID);
		}
		if (UIID == string.Empty)
		{
			// 保存されていないなら新規作成
			Guid uniqid = Guid.NewGuid();
			// Guid.ToString gives the 36-character hyphenated form. It is saved right away so that
			// later launches reuse the same id.
			UIID = uniqid.ToString();
			PlayerPrefs.SetString("uiid", UIID);
			PlayerPrefs.Save();
			Debug.Log("UIID: " + UIID);
		}
		return UIID;
	}

	// UIIDをセットする
	public void SetUIID(string uid)
	{
		// Replaces both the in-memory id and the stored one and flushes at once. The value is not
		// checked for being empty.
		UIID = uid;
		PlayerPrefs.SetString("uiid", uid);
		PlayerPrefs.Save();
	}

	// データ登録済みとしてマーキング
	public void SetRegist()
	{
		// The change is one-way and runs only once. The pref is set but not flushed here; it
		// reaches disk with the next PlayerPrefs.Save, such as the one in SaveData.
		if (IsRegisted)
		{
			return;
		}
		IsRegisted = true;
		PlayerPrefs.SetInt("registed", 1);
	}

	// ムービー再生済みの設定
	public void SetMovieDisplayed()
	{
		// Same one-way pattern as SetRegist, using the "movieDisplay" key, and likewise without
		// its own flush.
		if (IsMovieDisplayed)
		{
			return;
		}

		IsMovieDisplayed = true;
		PlayerPrefs.SetInt("movieDisplay", 1);
	}
	// ダウンロード終了
	public void SetLocalAssetBundleVersion(int version)
	{
		// Called once a download has finished. Clearing ServerAssetBundleVersion makes
		// IsAssetBundleUpdate false until a new server version is set.
		LocalAssetBundleVersion = version;
		ServerAssetBundleVersion = 0;

		PlayerPrefs.SetInt("assetBundleVersion", version);
		PlayerPrefs.Save();
	}

	/// <summary>
	/// True only when a server version is known, meaning non-zero, and is newer than the local one.
	/// </summary>
	public bool IsAssetBundleUpdate
	{
		get
		{
			// Example: server 12 and local 10 give true; server 10 and local 12 give false; server
			// 0 gives false whatever the local value is.
			return (ServerAssetBundleVersion != 0) && (ServerAssetBundleVersion > LocalAssetBundleVersion);
		}
	}

	/// <summary>
	/// 次から使うサイコロの値を登録
	/// </summary>
	public void CacheDiceValues(int[] values)
	{
		// The array itself is kept in memory, without a copy, and is written to PlayerPrefs inside
		// the holder type that Initialize reads back.
		this.DiceValues = values;

		var diceValues = new DiceValuesSeliarize();
		diceValues.values = values;
		PlayerPrefsUtils.SetObject<DiceValuesSeliarize>("throwValues", diceValues);
		PlayerPrefs.Save();
	}

	// サイコロの目を取得する
	public int[] GetDiceValues()
	{
		// Null and empty both return a new empty array, so callers can loop without a null check.
		// Otherwise the cached array itself is returned, and changes made to it affect the cache.
		if (DiceValues == null || DiceValues.Length == 0)
		{
			return new int[0];
		}

		return DiceValues;
	}

	/// <summary>
	/// 報酬を獲得処理
	/// </summary>
	public void AddRewardItem(GameDefs.RewardItemType type, int itemId, int addNum)
	{
		// Profile currencies use only addNum and ignore itemId. Crystals and board items go to
		// Items with both values. Types without a matching case leave the data unchanged.
		switch (type)
		{
			case GameDefs.RewardItemType.Apple: m_Profile.AddApple(addNum); break; // リンゴ
			case GameDefs.RewardItemType.Coin: m_Profile.AddCoin(addNum); break; // コイン
			case GameDefs.RewardItemType.Diamond: m_Profile.AddGem(addNum); break; // ダイヤ
			case GameDefs.RewardItemType.FriendPoint: m_Profile.AddFriendPoint(addNum); break; // フレンドポイント
			case GameDefs.RewardItemType.GachaTicket: m_Profile.AddTicket(addNum); break; // ガチャチケット
			case GameDefs.RewardItemType.Dice: m_Profile.AddMoveNum(addNum); break; // サイコロ
			case GameDefs.RewardItemType.RecoveryTicket: m_Profile.AddRecoveryTicket(addNum); break; // 回復チケット
			case GameDefs.RewardItemType.Crystal: m_Items.AddCrystalData(itemId, addNum); break; // クリスタル
			case GameDefs.RewardItemType.Board: m_Items.AddBoardItem(itemId, addNum); break; // ボード
            // A corde reward passes itemId and true; addNum is not used.
            case GameDefs.RewardItemType.CharaCorde: m_Items.AddAvatarPartsData(itemId, true); break; //なかよしコルデ
			case GameDefs.RewardItemType.DecoParts: break; // デコパーツ
			default:
				break;
		}
	}
}
