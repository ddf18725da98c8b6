/*
 * Loads the game's master tables in groups and serves lookups over them for the rest of the app's
 * run. A caller passes a DataCategory to Initialize, which starts that category's coroutine. The
 * coroutine queues named resources on a ResourceLoader and yields each frame until all have
 * loaded. It then converts each resource entry into an int-keyed dictionary held in a field, and
 * only after that marks the category initialized. Reset flags a category as resetting and starts
 * LoadReset, which unloads the matching resource category and clears the flags so the category can
 * load again. Lookups read the dictionaries directly; most return null for an unloaded table or a
 * missing id, while text lookups fall back to an empty placeholder entry.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Singleton MonoBehaviour whose flag arrays and text-table array are created in OnAwake.
/// IsInitialize, IsReset, Initialize and the text getters all index those arrays, so OnAwake must
/// run before any of them is called, or they dereference a null array.
/// </summary>
public class MasterDataManager : App.SingletonMonoBehaviour<MasterDataManager>
{
	// データ読み込みカテゴリ.
	public enum DataCategory
	{
		/// <summary>
		/// Each DataCategory value is used as an index into the three per-category flag arrays, so
		/// the values must stay contiguous and start at 0.
		/// </summary>
		Preset = 0,			// プリセット.
		Common,				// メニューとゲーム共通で使われるもの.
		Menu,				// メニューでのみ使われるもの.
		Game,				// ゲームでのみ使われるもの.
		InitCordeSetting,	// ガチャを初回で引いた時に使われるコーデ
		/// <summary>
		/// Num counts the categories and sizes the flag arrays. A new category belongs above it. It
		/// also needs a case in Initialize; without one, its start flag is set but no coroutine
		/// runs, so IsInitialize stays false for good.
		/// </summary>
		Num,
	}

	// 文字データカテゴリ.
	public enum TextCategory
	{
		/// <summary>
		/// Each TextCategory value indexes m_TextDataDictonary. The Preset load fills Global, Title
		/// and NetworkError, and the Common load fills Tips. The Game load fills every other slot,
		/// and InitCordeSetting also refills the four Corde text slots.
		/// </summary>
		Global = 0,			// ローカライズ用マスタ.
		NetworkError,		// ネット通信エラー用マスタ.
		Title,				// タイトル用マスタ.
		Tips,				// Tips用マスタ.
		CityName,			// 街名
		CityDescription,	// 街の説明
		DecoName,			// デコパーツ名
		DecoDescription,	// デコパーツの説明
		CrystalName,		// ご当地名
		CrystalDescription,	// ご当地の説明
		BoarditemName,		// いたものの名前
		BoarditemDescription,	// いたものの説明
		Home,				// ホーム画面用
		CordeName,			// コーデ名
		CordeDescription,	// コーデの説明
		CordeBonus,			// コーデのボーナス説明文

		CordeSeries,			// コーデシリーズ
		CharacterName,			// キャラクター名
		MissionDescription,		// ミッションの説明

		MissionTarget,			// ミッションのターゲット
		MissionStory,			// ミッションのストーリー
		Tutorial,				// チュートリアル
		GameMoneyShopItemName,			// 課金ゲームマネーの名前
		GameMoneyShopItemDescription,	// 課金ゲームマネーの説明
		GameMoneyShopRecommendName,			// 推し活の名前
		GameMoneyShopRecommendDescription,	// 推し活の説明
		GameMoneyShopBenriitemName,			// 便利アイテムの名前
		GameMoneyShopBenriitemDescription,	// 便利アイテムの説明
		AreaName,				// 商店街名
		ArrivalMessage,			// 到着メッセージ
		LilizabethMessage,		// リリザベスのメッセージ
		HintCrystal,			// ご当地ヒントの家の説明
		LimitedEventName,		// イベント名
		LimitedEventUrl,		// イベントURL
		CheckPointName,         // チェックポイント名
		LoginBonusTitle,        // ログインボーナス画面のタイトル
		Present,        		// プレゼント
		FirstInfo,        		// 初回アクセス情報
		WorldName,			 	// カタログ週名
		EkidenSpan,			 	// 駅伝期間
		Event,			 		// イベントのストーリー

		/// <summary>
		/// Num sizes the text-table array. A slot stays null until the coroutine that owns it has
		/// run, and the text getters treat a null slot as "no data".
		/// </summary>
		Num,
	}


	// マスタのテーブル.
	Dictionary<int, MasterData.MasterWorldData> m_WorldDataDictionary;
	/// <summary>
	/// Each table below is null until a loading coroutine assigns it. The Game load fills every one
	/// of these fields except m_CordePresetDataDictionary, which comes from Preset, and
	/// m_UserNameDataDictionary, which comes from Menu.
	/// </summary>
	Dictionary<int, MasterData.MasterPlayerLevelData> m_PlayerLevelDictionary;
	Dictionary<int, MasterData.MasterDecopartsData> m_DecopartsDataDictonary;
	Dictionary<int, MasterData.MasterDecopartsHappyPointRateData> m_DecopartsHappyPointRateDataDictonary;
	Dictionary<int, MasterData.MasterCrystalData> m_CrystalDataDictonary;
	Dictionary<int, MasterData.MasterHintCrystalData> m_HintCrystalDataDictionary;
	Dictionary<int, MasterData.MasterGameMoneyShopItemsData> m_GameMoneyShopItemDictionary;
	Dictionary<int, MasterData.MasterShopItemsData> m_ShopItemsDictionary;
	Dictionary<int, MasterData.MasterLuckeyEventData> m_LuckeyEventDataDictonary;
	Dictionary<int, MasterData.MasterBoardItemData> m_BoardItemsDictionary;

	Dictionary<int, MasterData.MasterCityData> m_CityDictionary;
	Dictionary<int, MasterData.MasterCityBonusData> m_CityBonusDictionary;
	Dictionary<int, MasterData.MasterCityMultiBonusData> m_CityMultiBonusDictionary;
	/// <summary>
	/// The field rank and field development tables are built with their entries' own converters,
	/// ToDictionaryRankData and ToDictionaryDevelopmentData, rather than ToDictionary.
	/// </summary>
	Dictionary<int, MasterData.MasterFieldRankData> m_FieldRank;
	Dictionary<int, MasterData.MasterFieldDevelopmentData> m_FieldDevelopment;
	/// <summary>
	/// The blue and red roulettes share the MasterRouletteData record type but come from two
	/// separate resources, so an id can mean different rows in each.
	/// </summary>
	Dictionary<int, MasterData.MasterRouletteData> m_BlueRouletteDictionary;
	Dictionary<int, MasterData.MasterRouletteData> m_RedRouletteDictionary;
	Dictionary<int, MasterData.MasterRouletteLilizabethData> m_LilizabethRouletteDictionary;

	/// <summary>
	/// The corde, corde series, dress point and corde shop tables, plus the four Corde text slots,
	/// are written by both the Game load and the InitCordeSetting load; whichever coroutine
	/// finishes last leaves its dictionaries in these fields.
	/// </summary>
	Dictionary<int, MasterData.MasterCordeData> m_CordeDataDictionary;
	Dictionary<int, MasterData.MasterCordeSerieseData> m_CordeSerieseDataDictionary;
	Dictionary<int, MasterData.MasterCordeDressPointData> m_CordeDressPointDataDictionary;
	Dictionary<int, MasterData.MasterCordeEventBonusData> m_CordeEventBonusDataDictionary;
	Dictionary<int, MasterData.MasterCordePresetData> m_CordePresetDataDictionary;
	Dictionary<int, MasterData.MasterCordeShopItemsData> m_CordeShopItemsDataDictionary;
	Dictionary<int, MasterData.MasterMissionData> m_MissionDataDictionary;
	Dictionary<int, MasterData.MasterCharacterMessageData> m_CharacterMessageDictionary;
	Dictionary<int, MasterData.MasterTutorialData> m_TutorialDictionary;
	Dictionary<int, MasterData.MasterTutorialTapData> m_TutorialTapDataDictionary;
	Dictionary<int, MasterData.MasterGachaData> m_GachaDataDictionary;
	Dictionary<int, MasterData.MasterHappyPointData> m_HappyPointDataDictionary;

	Dictionary<int, MasterData.MasterLimitedEventData> m_LimitedEventDataDictionary;
	Dictionary<int, MasterData.MasterLimitedEventDetailData> m_LimitedEventDetailDataDictionary;
	Dictionary<int, MasterData.MasterLimitedEventColorData> m_LimitedEventColorDataDictionary;
	Dictionary<int, MasterData.MasterCheckPointData> m_CheckPointDataDictionary;
	Dictionary<int, MasterData.MasterCheckPointContentsData> m_CheckPointContentsDataDictionary;
	Dictionary<int, MasterData.MasterLoginBonusColorData> m_LoginBonusColorDataDictionary;
	Dictionary<int, MasterData.MasterGameControlParametersData> m_GameControlParametersDictionary;
	Dictionary<int, MasterData.MasterGoogleRewardData> m_GoogleRewardDictionary;
	Dictionary<int, MasterData.MasterEkidenData> m_EkidenDataDictionary;
	Dictionary<int, MasterData.MasterEkidenRouteData> m_EkidenRouteDataDictionary;
	Dictionary<int, MasterData.MasterEkidenCharacterData> m_EkidenCharacterDataDictionary;
	Dictionary<int, MasterData.MasterUserNameData> m_UserNameDataDictionary;

	/// <summary>
	/// Array of text tables indexed by (int)TextCategory. It is allocated in OnAwake with every
	/// slot null, and the slots are filled one by one by the loading coroutines.
	/// </summary>
	Dictionary<int, MasterData.MasterTextData>[] m_TextDataDictonary;

	/// <summary>
	/// Per category, true once its coroutine has assigned every table it loads; cleared again by
	/// Initialize at the start of a load and by LoadReset.
	/// </summary>
	protected bool[] m_IsInitialize;
	/// <summary>
	/// Per category, set when Initialize starts a load. It stays true after the load completes and
	/// is cleared only by LoadReset, so it blocks a second non-forced load both while one is
	/// running and after it has finished.
	/// </summary>
	protected bool[] m_IsInitializeStart;
	/// <summary>
	/// Per category, true from the moment Reset is accepted until LoadReset has finished unloading
	/// and cleared the flags.
	/// </summary>
	protected bool[] m_IsReset;

	// 初期化(カテゴリ毎.
	public bool IsInitialize(DataCategory dataCategory)
	{
		// Reads the flag array directly; a DataCategory at or beyond Num would fall outside the
		// array.
		return m_IsInitialize[(int)dataCategory];
	}

	public bool IsReset(DataCategory dataCategory)
	{
		// Reports true only while an accepted Reset is still waiting for its unload to finish.
		return m_IsReset[(int)dataCategory];
	}

	protected override void OnAwake()
	{
		// Keeps this object and every loaded table alive across scene loads, so a category loaded
		// in one scene can be used in the next without reloading.
		DontDestroyOnLoad(this);
		// All three flag arrays are sized by DataCategory.Num, so every category value has exactly
		// one slot in each.
		m_IsInitialize = new bool[(int)DataCategory.Num];
		m_IsInitializeStart = new bool[(int)DataCategory.Num];
		m_IsReset = new bool[(int)DataCategory.Num];
		for (int i = 0; i < (int)DataCategory.Num; i++){
			m_IsInitialize[i] = false;
			m_IsInitializeStart[i] = false;
			m_IsReset[i] = false;
		}

		// Only the array is created here; each text slot stays null until a coroutine assigns it,
		// which GetMasterTextData and GetTextExist check for.
		m_TextDataDictonary = new Dictionary<int, MasterData.MasterTextData>[(int)TextCategory.Num];

	}
	

	// 初期化(カテゴリ毎.
	public void Initialize(DataCategory dataCategory, bool force = false)
	{
		// A category that is already loaded, or whose load has started, is skipped unless force is
		// set. For example, calling Initialize(Game) twice in one frame starts one coroutine,
		// because the first call has already set the start flag.
		if (IsInitialize(dataCategory) || m_IsInitializeStart[(int)dataCategory])
		{
			// With force set, a new coroutine starts even if one is still running for the same
			// category, and both assign the same fields in turn.
			if (!force) return;
		}
		// Start is set and initialized is cleared before the coroutine runs. A forced reload
		// therefore reports IsInitialize false until the new coroutine has assigned its tables,
		// even though the old tables remain readable meanwhile.
		m_IsInitializeStart[(int)dataCategory] = true;
		m_IsInitialize[(int)dataCategory] = false;
		m_IsReset[(int)dataCategory] = false;

		// Each category has its own coroutine. The default branch starts nothing, which leaves the
		// start flag set with no load behind it.
		switch (dataCategory)
		{
		case DataCategory.Preset:
			StartCoroutine(LoadPresetCoroutine());
			break;
		case DataCategory.Common:
			StartCoroutine(LoadCommonCoroutine());
			break;
		case DataCategory.Menu:
			StartCoroutine(LoadMenuCoroutine());
			break;
		case DataCategory.Game:
			StartCoroutine(LoadGameCoroutine());
			break;
		case DataCategory.InitCordeSetting:
			StartCoroutine(LoadInitCordeSettingCoroutine());
			break;
		default:
			break;
		}
	}

	// 解放(カテゴリ毎.
	public void Reset(DataCategory dataCategory)
	{
		// Only an initialized category can be reset. A call made while a load is still in progress
		// (started but not initialized) does nothing, and that load goes on to completion.
		if (m_IsInitialize[(int)dataCategory])
		{
			// The reset flag is set before the coroutine starts, so IsReset turns true on the same
			// frame as the call.
			m_IsReset[(int)dataCategory] = true;
			// For Preset, Common and InitCordeSetting, LoadReset only clears the flags; only Menu
			// and Game have their resource category unloaded.
			StartCoroutine(LoadReset(dataCategory));
		}
	}

	// プリセット読み込み.
	protected IEnumerator LoadPresetCoroutine()
	{
		// A fresh loader per coroutine gathers just the requests queued here, so its IsLoaded
		// reflects only this category's resources.
		ResourceManager.ResourceLoader loader = new ResourceManager.ResourceLoader();
		ResourceCategory resCategory = ResourceCategory.MasterData;

		// Preset tables are requested from the "PresetData" directory through LoadBuildInResouce,
		// whereas every other category uses LoadResource.
		string dirName = "PresetData";
		// プリセット.
		loader.Add(ResourceManager.Instance.LoadBuildInResouce(resCategory, dirName, "master_text_global"));
		loader.Add(ResourceManager.Instance.LoadBuildInResouce(resCategory, dirName, "master_text_title"));
		loader.Add(ResourceManager.Instance.LoadBuildInResouce(resCategory, dirName, "master_text_network_error"));
		loader.Add(ResourceManager.Instance.LoadBuildInResouce(resCategory, dirName, "master_cordepreset"));

		// Polls once per frame with no time limit; a resource that never finishes loading leaves
		// the category started but never initialized.
		while (!loader.IsLoaded)
		{	// ロード出来るまで待つ.
			yield return null;
		}

		// 文字データ(グローバル).
		MasterTextDataEntry textGlobalDataEntry = ResourceManager.Instance.GetResource(resCategory,"master_text_global") as MasterTextDataEntry;
		m_TextDataDictonary[(int)TextCategory.Global] = textGlobalDataEntry.ToDictionary();

		// 文字データ(タイトル).
		MasterTextDataEntry textTitleDataEntry = ResourceManager.Instance.GetResource(resCategory,"master_text_title") as MasterTextDataEntry;
		m_TextDataDictonary[(int)TextCategory.Title] = textTitleDataEntry.ToDictionary();

		// 文字データ(ネットワークエラー).
		MasterTextDataEntry textNetworkErrorDataEntry = ResourceManager.Instance.GetResource(resCategory,"master_text_network_error") as MasterTextDataEntry;
		m_TextDataDictonary[(int)TextCategory.NetworkError] = textNetworkErrorDataEntry.ToDictionary();

		// 装着コーデプリセット表
		MasterCordePresetDataEntry cordePresetDataEntry = ResourceManager.Instance.GetResource(resCategory,"master_cordepreset") as MasterCordePresetDataEntry;
		m_CordePresetDataDictionary = cordePresetDataEntry.ToDictionary();

		// Set only after all four tables are assigned, so IsInitialize(Preset) being true means
		// every preset table and all three preset text slots are usable.
		m_IsInitialize[(int)DataCategory.Preset] = true;
		yield break;
	}

	// 共通読み込み.
	protected IEnumerator LoadCommonCoroutine()
	{
		ResourceManager.ResourceLoader loader = new ResourceManager.ResourceLoader();
		ResourceCategory resCategory = ResourceCategory.MasterData;

		// Tips用マスタ、これだけは外部配信.
		string path = AssetBundleAddress.GetInstallAssetBundleRootURL() + "/object/resource/master_text_tips";
		// The tips text is the only resource requested in the Common category, under the
		// MasterData resource category.
		loader.Add(ResourceManager.Instance.LoadResource(resCategory, "master_text_tips"));

		while (!loader.IsLoaded)
		{	// ロード出来るまで待つ.
			yield return null;
		}

		// 文字データ(Tips).
		MasterTextDataEntry textTipsDataEntry = ResourceManager.Instance.GetResource(resCategory, "master_text_tips") as MasterTextDataEntry;
		// Tips is the one load here that tolerates a missing entry. If the cast yields null, the
		// Tips slot keeps its previous value (null on a first load), and GetRandomTipsText then
		// returns null.
		if (textTipsDataEntry != null)
		{
			m_TextDataDictonary[(int)TextCategory.Tips] = textTipsDataEntry.ToDictionary();
		}

		// Common is flagged initialized whether or not the tips table was found.
		m_IsInitialize[(int)DataCategory.Common] = true;
		yield break;
	}

	// メニュー読み込み.
	protected IEnumerator LoadMenuCoroutine()
	{
		ResourceManager.ResourceLoader loader = new ResourceManager.ResourceLoader();
		// Menu uses the MasterDataInMenu resource category, which is the category LoadReset
		// unloads when Menu is reset.
		ResourceCategory resCategory = ResourceCategory.MasterDataInMenu;

		loader.Add(ResourceManager.Instance.LoadResource(resCategory,"master_username"));

		while (!loader.IsLoaded)
		{	// ロード出来るまで待つ.
			yield return null;
		}

		MasterUserNameDataEntry userNameEntry = ResourceManager.Instance.GetResource(resCategory,"master_username") as MasterUserNameDataEntry;
		// The user name table is the only table the Menu category provides; GetMasterUserNameData
		// reads it.
		m_UserNameDataDictionary = userNameEntry.ToDictionary();
	
		m_IsInitialize[(int)DataCategory.Menu] = true;
		yield break;
	}

	// ゲーム読み込み.
	protected IEnumerator LoadGameCoroutine()
	{
		ResourceManager.ResourceLoader loader = new ResourceManager.ResourceLoader();
		// Game and InitCordeSetting both load from MasterDataInGame, so LoadReset(Game) unloads
		// the resources both of them read.
		ResourceCategory resCategory = ResourceCategory.MasterDataInGame;
		// 共通.
		{
			// Every request is queued before the wait loop, so all resources load together, and no
			// conversion below starts until every one of them has loaded.
			loader.Add(ResourceManager.Instance.LoadResource(resCategory,"master_world"));
			loader.Add(ResourceManager.Instance.LoadResource(resCategory,"master_player_level"));
			loader.Add(ResourceManager.Instance.LoadResource(resCategory, "master_decoparts"));
			loader.Add(ResourceManager.Instance.LoadResource(resCategory, "master_decoparts_happy_point_rate"));
			loader.Add(ResourceManager.Instance.LoadResource(resCategory, "master_crystal"));
			loader.Add(ResourceManager.Instance.LoadResource(resCategory, "master_boarditems"));
			loader.Add(ResourceManager.Instance.LoadResource(resCategory, "master_corde"));
			loader.Add(ResourceManager.Instance.LoadResource(resCategory, "master_cordeseriese"));
			loader.Add(ResourceManager.Instance.LoadResource(resCategory, "master_cordeshopitems"));
			loader.Add(ResourceManager.Instance.LoadResource(resCategory, "master_cordedresspoint"));
			loader.Add(ResourceManager.Instance.LoadResource(resCategory, "master_code_event_bonus"));
			loader.Add(ResourceManager.Instance.LoadResource(resCategory, "master_mission"));
			loader.Add(ResourceManager.Instance.LoadResource(resCategory, "master_luckeyevent"));
			loader.Add(ResourceManager.Instance.LoadResource(resCategory, "master_gamemoneyshopitems"));
			loader.Add(ResourceManager.Instance.LoadResource(resCategory, "master_hint_crystal"));
			loader.Add(ResourceManager.Instance.LoadResource(resCategory, "master_shopitems"));

			loader.Add(ResourceManager.Instance.LoadResource(resCategory,"master_city"));
			loader.Add(ResourceManager.Instance.LoadResource(resCategory,"master_citybonus"));
			loader.Add(ResourceManager.Instance.LoadResource(resCategory,"master_city_multibonus"));
			loader.Add(ResourceManager.Instance.LoadResource(resCategory,"master_fieldrank"));
			loader.Add(ResourceManager.Instance.LoadResource(resCategory,"master_fielddevelopment"));

			loader.Add(ResourceManager.Instance.LoadResource(resCategory,"master_roulette_blue"));
			loader.Add(ResourceManager.Instance.LoadResource(resCategory,"master_roulette_red"));
			loader.Add(ResourceManager.Instance.LoadResource(resCategory,"master_roulette_lilizabeth"));

			loader.Add(ResourceManager.Instance.LoadResource(resCategory,"master_character_message"));

			loader.Add(ResourceManager.Instance.LoadResource(resCategory,"master_tutorial"));
			loader.Add(ResourceManager.Instance.LoadResource(resCategory, "master_tutorial_tap"));
			loader.Add(ResourceManager.Instance.LoadResource(resCategory,"master_gacha"));
			loader.Add(ResourceManager.Instance.LoadResource(resCategory,"master_happypoint"));

			loader.Add(ResourceManager.Instance.LoadResource(resCategory,"master_limited_event"));
			loader.Add(ResourceManager.Instance.LoadResource(resCategory,"master_limited_event_detail"));
			loader.Add(ResourceManager.Instance.LoadResource(resCategory,"master_limited_event_color"));

			loader.Add(ResourceManager.Instance.LoadResource(resCategory,"master_check_point"));
			loader.Add(ResourceManager.Instance.LoadResource(resCategory,"master_check_point_contents"));
			loader.Add(ResourceManager.Instance.LoadResource(resCategory,"master_login_bonus_color"));
			loader.Add(ResourceManager.Instance.LoadResource(resCategory,"master_game_control_parameters"));

			loader.Add(ResourceManager.Instance.LoadResource(resCategory, "master_ekiden"));
			loader.Add(ResourceManager.Instance.LoadResource(resCategory, "master_ekiden_route"));
			loader.Add(ResourceManager.Instance.LoadResource(resCategory, "master_ekiden_character"));

			loader.Add(ResourceManager.Instance.LoadResource(resCategory, "master_text_home"));
			loader.Add(ResourceManager.Instance.LoadResource(resCategory, "master_text_deconame"));
			loader.Add(ResourceManager.Instance.LoadResource(resCategory, "master_text_decodescription"));
			loader.Add(ResourceManager.Instance.LoadResource(resCategory, "master_text_crystalname"));
			loader.Add(ResourceManager.Instance.LoadResource(resCategory, "master_text_crystaldescription"));
			loader.Add(ResourceManager.Instance.LoadResource(resCategory, "master_text_cityname"));
			loader.Add(ResourceManager.Instance.LoadResource(resCategory, "master_text_citydescription"));
			loader.Add(ResourceManager.Instance.LoadResource(resCategory, "master_text_boarditemname"));
			loader.Add(ResourceManager.Instance.LoadResource(resCategory, "master_text_boarditemdescription"));

			loader.Add(ResourceManager.Instance.LoadResource(resCategory, "master_text_cordename"));
			loader.Add(ResourceManager.Instance.LoadResource(resCategory, "master_text_cordedescription"));
			loader.Add(ResourceManager.Instance.LoadResource(resCategory, "master_text_cordebonus"));
			loader.Add(ResourceManager.Instance.LoadResource(resCategory, "master_text_cordeseries"));

			loader.Add(ResourceManager.Instance.LoadResource(resCategory, "master_text_mission_description"));
			loader.Add(ResourceManager.Instance.LoadResource(resCategory, "master_text_mission_target"));
			loader.Add(ResourceManager.Instance.LoadResource(resCategory, "master_text_mission_story"));

			loader.Add(ResourceManager.Instance.LoadResource(resCategory, "master_text_character_name"));
			loader.Add(ResourceManager.Instance.LoadResource(resCategory, "master_text_tutorial"));

			loader.Add(ResourceManager.Instance.LoadResource(resCategory, "master_text_gamemoneyshopitems"));
			loader.Add(ResourceManager.Instance.LoadResource(resCategory, "master_text_gamemoneyshopitems_description"));
			loader.Add(ResourceManager.Instance.LoadResource(resCategory, "master_text_shop_recommend_name"));
			loader.Add(ResourceManager.Instance.LoadResource(resCategory, "master_text_shop_recommend_description"));
			loader.Add(ResourceManager.Instance.LoadResource(resCategory, "master_text_shop_contents_name"));
			loader.Add(ResourceManager.Instance.LoadResource(resCategory, "master_text_shop_contents_description"));
			loader.Add(ResourceManager.Instance.LoadResource(resCategory, "master_text_areaname"));
			loader.Add(ResourceManager.Instance.LoadResource(resCategory, "master_text_arrival_message"));
			loader.Add(ResourceManager.Instance.LoadResource(resCategory, "master_text_lilizabeth_message"));
			loader.Add(ResourceManager.Instance.LoadResource(resCategory, "master_text_hint_crystal"));
			loader.Add(ResourceManager.Instance.LoadResource(resCategory, "master_text_limited_event_name"));
			loader.Add(ResourceManager.Instance.LoadResource(resCategory, "master_text_limited_event_url"));
			loader.Add(ResourceManager.Instance.LoadResource(resCategory, "master_text_check_point_name"));
			loader.Add(ResourceManager.Instance.LoadResource(resCategory, "master_text_loginbonus_title"));
			loader.Add(ResourceManager.Instance.LoadResource(resCategory, "master_text_firstinfo"));
			loader.Add(ResourceManager.Instance.LoadResource(resCategory, "master_text_present"));
			loader.Add(ResourceManager.Instance.LoadResource(resCategory, "master_text_world_name"));
			loader.Add(ResourceManager.Instance.LoadResource(resCategory, "master_googlereward"));
			loader.Add(ResourceManager.Instance.LoadResource(resCategory,"master_text_ekiden_span"));
			loader.Add(ResourceManager.Instance.LoadResource(resCategory,"master_text_event_story"));
		}

		// A single wait covers all queued Game resources; one resource that never loads keeps the
		// whole category from initializing.
		while (!loader.IsLoaded)
		{	// ロード出来るまで待つ.
			yield return null;
		}
		// 世界
		{
			// 世界
			MasterWorldDataEntry worldEntry = ResourceManager.Instance.GetResource(resCategory,"master_world") as MasterWorldDataEntry;
			// Each table below is fetched by the exact name it was requested under; a name that
			// differs between the request and the fetch would give a null entry and throw on
			// conversion.
			m_WorldDataDictionary = worldEntry.ToDictionary();
		}

		// ゲーム中.
		{
			// プレイヤーレベル表
			MasterPlayerLevelDataEntry playerExpDataEntry = ResourceManager.Instance.GetResource(resCategory, "master_player_level") as MasterPlayerLevelDataEntry;
			m_PlayerLevelDictionary = playerExpDataEntry.ToDictionary();
			
			// デコパーツ表
			MasterDecopartsDataEntry decopartsDataEntry = ResourceManager.Instance.GetResource(resCategory, "master_decoparts") as MasterDecopartsDataEntry;
			m_DecopartsDataDictonary = decopartsDataEntry.ToDictionary();

			// デコパーツのレア度
			MasterDecopartsHappyPointRateDataEntry decopartsHappyDataEntry = ResourceManager.Instance.GetResource(resCategory, "master_decoparts_happy_point_rate") as MasterDecopartsHappyPointRateDataEntry;
			m_DecopartsHappyPointRateDataDictonary = decopartsHappyDataEntry.ToDictionary();

			// ご当地表
			MasterCrystalDataEntry crystalDataEntry = ResourceManager.Instance.GetResource(resCategory, "master_crystal") as MasterCrystalDataEntry;
			m_CrystalDataDictonary = crystalDataEntry.ToDictionary();

			// ご当地ヒント表
			MasterHintCrystalDataEntry hintCrystalDataEntry = ResourceManager.Instance.GetResource(resCategory, "master_hint_crystal") as MasterHintCrystalDataEntry;
			m_HintCrystalDataDictionary = hintCrystalDataEntry.ToDictionary();

			// いたもの表
			MasterBoardItemDataEntry boarditemsDataEntry = ResourceManager.Instance.GetResource(resCategory, "master_boarditems") as MasterBoardItemDataEntry;
			m_BoardItemsDictionary = boarditemsDataEntry.ToDictionary();

			// コーデ
			MasterCordeDataEntry cordeDataEntry = ResourceManager.Instance.GetResource(resCategory, "master_corde") as MasterCordeDataEntry;
			m_CordeDataDictionary = cordeDataEntry.ToDictionary();

			// コーデシリーズ
			MasterCordeSerieseDataEntry cordeserieseDataEntry = ResourceManager.Instance.GetResource(resCategory, "master_cordeseriese") as MasterCordeSerieseDataEntry;
			m_CordeSerieseDataDictionary = cordeserieseDataEntry.ToDictionary();

			// コーデドレスポイント
			MasterCordeDressPointDataEntry cordedresspointDataEntry = ResourceManager.Instance.GetResource(resCategory, "master_cordedresspoint") as MasterCordeDressPointDataEntry;
			m_CordeDressPointDataDictionary = cordedresspointDataEntry.ToDictionary();

			// コーデイベントボーナスデータ
			MasterCordeEventBonusDataEntry cordeeventbonusDataEntry = ResourceManager.Instance.GetResource(resCategory, "master_code_event_bonus") as MasterCordeEventBonusDataEntry;
			m_CordeEventBonusDataDictionary = cordeeventbonusDataEntry.ToDictionary();

			// コーデ発見ショップ情報
			MasterCordeShopItemsDataEntry cordeShopItemDataEntry = ResourceManager.Instance.GetResource(resCategory, "master_cordeshopitems") as MasterCordeShopItemsDataEntry;
			m_CordeShopItemsDataDictionary = cordeShopItemDataEntry.ToDictionary();

			// ミッション
			MasterMissionDataEntry missionDataEntry = ResourceManager.Instance.GetResource(resCategory, "master_mission") as MasterMissionDataEntry;
			m_MissionDataDictionary = missionDataEntry.ToDictionary();

			//ラッキーイベントデータ
			MasterLuckeyEventDataEntry luckeyeventDataEntry = ResourceManager.Instance.GetResource(resCategory, "master_luckeyevent") as MasterLuckeyEventDataEntry;
			m_LuckeyEventDataDictonary = luckeyeventDataEntry.ToDictionary();
			// 街表
			MasterCityDataEntry cityDataEntry = ResourceManager.Instance.GetResource(resCategory,"master_city") as MasterCityDataEntry;
			m_CityDictionary = cityDataEntry.ToDictionary();
			// 街ボーナス表
			MasterCityBonusDataEntry cityBonusDataEntry = ResourceManager.Instance.GetResource(resCategory,"master_citybonus") as MasterCityBonusDataEntry;
			m_CityBonusDictionary = cityBonusDataEntry.ToDictionary();

			// 街のマルチボーナス表.
			MasterCityMultiBonusDataEntry cityMultiBonusDataEntry = ResourceManager.Instance.GetResource(resCategory,"master_city_multibonus") as MasterCityMultiBonusDataEntry;
			m_CityMultiBonusDictionary = cityMultiBonusDataEntry.ToDictionary();

			//ゲートルショップ情報
			MasterGameMoneyShopItemsDataEntry gameMoneyShopListDataEntry = ResourceManager.Instance.GetResource(resCategory, "master_gamemoneyshopitems") as MasterGameMoneyShopItemsDataEntry;
			m_GameMoneyShopItemDictionary = gameMoneyShopListDataEntry.ToDictionary();
			// ラッピングショップ情報
			MasterShopItemsDataEntry shopDataEntry = ResourceManager.Instance.GetResource(resCategory, "master_shopitems") as MasterShopItemsDataEntry;
			m_ShopItemsDictionary = shopDataEntry.ToDictionary();

			// フィールド情報
			MasterFieldRankDataEntry fieldRankEntry = ResourceManager.Instance.GetResource(resCategory,"master_fieldrank") as MasterFieldRankDataEntry;
			// The field tables use dedicated converters, so their keys come from those converters
			// and not from the plain ToDictionary used elsewhere.
			m_FieldRank = fieldRankEntry.ToDictionaryRankData();
			MasterFieldDevelopmentDataEntry fieldDevelopmentEntry = ResourceManager.Instance.GetResource(resCategory, "master_fielddevelopment") as MasterFieldDevelopmentDataEntry;
			m_FieldDevelopment = fieldDevelopmentEntry.ToDictionaryDevelopmentData();


			// ルーレット情報
			MasterRouletteDataEntry blueRouletteEntry = ResourceManager.Instance.GetResource(resCategory,"master_roulette_blue") as MasterRouletteDataEntry;
			m_BlueRouletteDictionary = blueRouletteEntry.ToDictionary();
			MasterRouletteDataEntry redRouletteEntry = ResourceManager.Instance.GetResource(resCategory,"master_roulette_red") as MasterRouletteDataEntry;
			m_RedRouletteDictionary = redRouletteEntry.ToDictionary();
			MasterRouletteLilizabethDataEntry lilizabethRouletteEntry = ResourceManager.Instance.GetResource(resCategory,"master_roulette_lilizabeth") as MasterRouletteLilizabethDataEntry;
			// The Lilizabeth roulette has its own record type and resource, separate from the blue
			// and red roulettes.
			m_LilizabethRouletteDictionary = lilizabethRouletteEntry.ToDictionary();
			// Rouletteシートより、リリザベスRouletteは別のものとする

			// キャラクターメッセージ
			MasterCharacterMessageDataEntry characterMessageEntry = ResourceManager.Instance.GetResource(resCategory,"master_character_message") as MasterCharacterMessageDataEntry;
			m_CharacterMessageDictionary = characterMessageEntry.ToDictionary();

			// チュートリアル
			MasterTutorialDataEntry tutorialEntry = ResourceManager.Instance.GetResource(resCategory,"master_tutorial") as MasterTutorialDataEntry;
			m_TutorialDictionary = tutorialEntry.ToDictionary();
			MasterTutorialTapDataEntry tutorialTapEntry = ResourceManager.Instance.GetResource(resCategory, "master_tutorial_tap") as MasterTutorialTapDataEntry;
			m_TutorialTapDataDictionary = tutorialTapEntry.ToDictionary();

			// ガチャ
			MasterGachaDataEntry gachaEntry = ResourceManager.Instance.GetResource(resCategory,"master_gacha") as MasterGachaDataEntry;
			m_GachaDataDictionary = gachaEntry.ToDictionary();

			// 幸福度
			MasterHappyPointDataEntry happyEntry = ResourceManager.Instance.GetResource(resCategory,"master_happypoint") as MasterHappyPointDataEntry;
			m_HappyPointDataDictionary = happyEntry.ToDictionary();

			// 限定イベント
			MasterLimitedEventDataEntry  limitedEventEntry = ResourceManager.Instance.GetResource(resCategory,"master_limited_event") as MasterLimitedEventDataEntry;
			m_LimitedEventDataDictionary = limitedEventEntry.ToDictionary();
			MasterLimitedEventDetailDataEntry  limitedEventDetailEntry = ResourceManager.Instance.GetResource(resCategory,"master_limited_event_detail") as MasterLimitedEventDetailDataEntry;
			m_LimitedEventDetailDataDictionary = limitedEventDetailEntry.ToDictionary();
			MasterLimitedEventColorDataEntry  limitedEventColorDetailEntry = ResourceManager.Instance.GetResource(resCategory,"master_limited_event_color") as MasterLimitedEventColorDataEntry;
			m_LimitedEventColorDataDictionary = limitedEventColorDetailEntry.ToDictionary();

			// チェックポイント.
			MasterCheckPointDataEntry  checkPointEntry = ResourceManager.Instance.GetResource(resCategory,"master_check_point") as MasterCheckPointDataEntry;
			m_CheckPointDataDictionary = checkPointEntry.ToDictionary();
			MasterCheckPointContentsDataEntry  checkPointContentsEntry = ResourceManager.Instance.GetResource(resCategory,"master_check_point_contents") as MasterCheckPointContentsDataEntry;
			m_CheckPointContentsDataDictionary = checkPointContentsEntry.ToDictionary();

			// ログインボーナス
			MasterLoginBonusColorDataEntry  loginBonusColorDetailEntry = ResourceManager.Instance.GetResource(resCategory,"master_login_bonus_color") as MasterLoginBonusColorDataEntry;
			m_LoginBonusColorDataDictionary = loginBonusColorDetailEntry.ToDictionary();

			// ゲームコントロールパラメータ
			MasterGameControlParametersDataEntry gameparamEntry = ResourceManager.Instance.GetResource(resCategory,"master_game_control_parameters") as MasterGameControlParametersDataEntry;
			m_GameControlParametersDictionary = gameparamEntry.ToDictionary();

			// グーグルリワードタイトル
			MasterGoogleRewardDataEntry googleRewardEntry = ResourceManager.Instance.GetResource(resCategory, "master_googlereward") as MasterGoogleRewardDataEntry;
			m_GoogleRewardDictionary = googleRewardEntry.ToDictionary();

			// 駅伝
			MasterEkidenDataEntry ekidenEntry = ResourceManager.Instance.GetResource(resCategory, "master_ekiden") as MasterEkidenDataEntry;
			m_EkidenDataDictionary = ekidenEntry.ToDictionary();
			MasterEkidenRouteDataEntry ekidenRouteEntry = ResourceManager.Instance.GetResource(resCategory, "master_ekiden_route") as MasterEkidenRouteDataEntry;
			m_EkidenRouteDataDictionary = ekidenRouteEntry.ToDictionary();
			MasterEkidenCharacterDataEntry ekidenCharacterEntry = ResourceManager.Instance.GetResource(resCategory, "master_ekiden_character") as MasterEkidenCharacterDataEntry;
			m_EkidenCharacterDataDictionary = ekidenCharacterEntry.ToDictionary();

			// 文字データ(街名).
			MasterTextDataEntry textCityNameDataEntry = ResourceManager.Instance.GetResource(resCategory,"master_text_cityname") as MasterTextDataEntry;
			// From here on each text resource is converted into the TextCategory slot named beside
			// it, and each resource name maps to exactly one slot.
			m_TextDataDictonary[(int)TextCategory.CityName] = textCityNameDataEntry.ToDictionary();

			// 文字データ(街説明).
			MasterTextDataEntry textCityDescriptionDataEntry = ResourceManager.Instance.GetResource(resCategory,"master_text_citydescription") as MasterTextDataEntry;
			m_TextDataDictonary[(int)TextCategory.CityDescription] = textCityDescriptionDataEntry.ToDictionary();
				
			// 文字データ(デコパーツ名).
			MasterTextDataEntry textDecoNameDataEntry = ResourceManager.Instance.GetResource(resCategory,"master_text_deconame") as MasterTextDataEntry;
			m_TextDataDictonary[(int)TextCategory.DecoName] = textDecoNameDataEntry.ToDictionary();

			// 文字データ(デコパーツ説明).
			MasterTextDataEntry textDecoDescriptionDataEntry = ResourceManager.Instance.GetResource(resCategory,"master_text_decodescription") as MasterTextDataEntry;
			m_TextDataDictonary[(int)TextCategory.DecoDescription] = textDecoDescriptionDataEntry.ToDictionary();

			// 文字データ(ご当地名).
			MasterTextDataEntry textCrystalNameDataEntry = ResourceManager.Instance.GetResource(resCategory,"master_text_crystalname") as MasterTextDataEntry;
			m_TextDataDictonary[(int)TextCategory.CrystalName] = textCrystalNameDataEntry.ToDictionary();

			// 文字データ(ご当地説明).
			MasterTextDataEntry textCrystalDescriptionDataEntry = ResourceManager.Instance.GetResource(resCategory,"master_text_crystaldescription") as MasterTextDataEntry;
			m_TextDataDictonary[(int)TextCategory.CrystalDescription] = textCrystalDescriptionDataEntry.ToDictionary();

			// 文字データ(いたものの名前).
			MasterTextDataEntry textBoarditemNameDataEntry = ResourceManager.Instance.GetResource(resCategory,"master_text_boarditemname") as MasterTextDataEntry;
			m_TextDataDictonary[(int)TextCategory.BoarditemName] = textBoarditemNameDataEntry.ToDictionary();

			// 文字データ(いたものの説明).
			MasterTextDataEntry textBoarditemDescriptionDataEntry = ResourceManager.Instance.GetResource(resCategory,"master_text_boarditemdescription") as MasterTextDataEntry;
			m_TextDataDictonary[(int)TextCategory.BoarditemDescription] = textBoarditemDescriptionDataEntry.ToDictionary();

			// 文字データ(ホーム用).
			MasterTextDataEntry textHomeDataEntry = ResourceManager.Instance.GetResource(resCategory,"master_text_home") as MasterTextDataEntry;
			m_TextDataDictonary[(int)TextCategory.Home] = textHomeDataEntry.ToDictionary();

			// 文字データ(コーデ名).
			MasterTextDataEntry textCordeNameDataEntry = ResourceManager.Instance.GetResource(resCategory,"master_text_cordename") as MasterTextDataEntry;
			m_TextDataDictonary[(int)TextCategory.CordeName] = textCordeNameDataEntry.ToDictionary();

			// 文字データ(コーデ)
			MasterTextDataEntry textCordeDescriptionDataEntry = ResourceManager.Instance.GetResource(resCategory,"master_text_cordedescription") as MasterTextDataEntry;
			m_TextDataDictonary[(int)TextCategory.CordeDescription] = textCordeDescriptionDataEntry.ToDictionary();

			// 文字データ(ボーナス文)
			MasterTextDataEntry textCordeBonusDataEntry = ResourceManager.Instance.GetResource(resCategory,"master_text_cordebonus") as MasterTextDataEntry;
			m_TextDataDictonary[(int)TextCategory.CordeBonus] = textCordeBonusDataEntry.ToDictionary();

			// 文字データ(シリーズ)
			MasterTextDataEntry textCordeSeriesDataEntry = ResourceManager.Instance.GetResource(resCategory,"master_text_cordeseries") as MasterTextDataEntry;
			m_TextDataDictonary[(int)TextCategory.CordeSeries] = textCordeSeriesDataEntry.ToDictionary();

			// 文字データ(ミッションの説明).
			MasterTextDataEntry textMissionDescriptionDataEntry = ResourceManager.Instance.GetResource(resCategory,"master_text_mission_description") as MasterTextDataEntry;
			m_TextDataDictonary[(int)TextCategory.MissionDescription] = textMissionDescriptionDataEntry.ToDictionary();

			// 文字データ(ミッションのターゲット).
			MasterTextDataEntry textMissionTargetDataEntry = ResourceManager.Instance.GetResource(resCategory,"master_text_mission_target") as MasterTextDataEntry;
			m_TextDataDictonary[(int)TextCategory.MissionTarget] = textMissionTargetDataEntry.ToDictionary();

			// 文字データ(ミッションのストーリー).
			MasterTextDataEntry textMissionStoryDataEntry = ResourceManager.Instance.GetResource(resCategory,"master_text_mission_story") as MasterTextDataEntry;
			m_TextDataDictonary[(int)TextCategory.MissionStory] = textMissionStoryDataEntry.ToDictionary();

			// 文字データ(商店街名).
			MasterTextDataEntry textAreaNameDataEntry = ResourceManager.Instance.GetResource(resCategory,"master_text_areaname") as MasterTextDataEntry;
			m_TextDataDictonary[(int)TextCategory.AreaName] = textAreaNameDataEntry.ToDictionary();

			// キャラクター名
			MasterTextDataEntry textCharacterNameDataEntry = ResourceManager.Instance.GetResource(resCategory,"master_text_character_name") as MasterTextDataEntry;
			m_TextDataDictonary[(int)TextCategory.CharacterName] = textCharacterNameDataEntry.ToDictionary();

			// チュートリアル
			MasterTextDataEntry textTutorialDataEntry = ResourceManager.Instance.GetResource(resCategory,"master_text_tutorial") as MasterTextDataEntry;
			m_TextDataDictonary[(int)TextCategory.Tutorial] = textTutorialDataEntry.ToDictionary();

			// 文字データ(課金ゲームマネーの名前).
			MasterTextDataEntry textGameMoneyShopItemsDataEntry = ResourceManager.Instance.GetResource(resCategory,"master_text_gamemoneyshopitems") as MasterTextDataEntry;
			m_TextDataDictonary[(int)TextCategory.GameMoneyShopItemName] = textGameMoneyShopItemsDataEntry.ToDictionary();

			// 文字データ(課金ゲームマネーの説明).
			MasterTextDataEntry textGameMoneyShopItemsDescriptionDataEntry = ResourceManager.Instance.GetResource(resCategory,"master_text_gamemoneyshopitems_description") as MasterTextDataEntry;
			m_TextDataDictonary[(int)TextCategory.GameMoneyShopItemDescription] = textGameMoneyShopItemsDescriptionDataEntry.ToDictionary();

			// 文字データ(推し活の名前).
			MasterTextDataEntry textGameMoneyShopRecommendNameDataEntry = ResourceManager.Instance.GetResource(resCategory, "master_text_shop_recommend_name") as MasterTextDataEntry;
			m_TextDataDictonary[(int)TextCategory.GameMoneyShopRecommendName] = textGameMoneyShopRecommendNameDataEntry.ToDictionary();

			// 文字データ(推し活の説明).
			MasterTextDataEntry textGameMoneyShopRecommendDescriptionDataEntry = ResourceManager.Instance.GetResource(resCategory, "master_text_shop_recommend_description") as MasterTextDataEntry;
			m_TextDataDictonary[(int)TextCategory.GameMoneyShopRecommendDescription] = textGameMoneyShopRecommendDescriptionDataEntry.ToDictionary();

			// 文字データ(便利アイテムの名前).
			MasterTextDataEntry textGameMoneyShopBenriitemNameDataEntry = ResourceManager.Instance.GetResource(resCategory, "master_text_shop_contents_name") as MasterTextDataEntry;
			m_TextDataDictonary[(int)TextCategory.GameMoneyShopBenriitemName] = textGameMoneyShopBenriitemNameDataEntry.ToDictionary();

			// 文字データ(便利アイテムの説明).
			MasterTextDataEntry textGameMoneyShopBenriitemDescriptionDataEntry = ResourceManager.Instance.GetResource(resCategory, "master_text_shop_contents_description") as MasterTextDataEntry;
			m_TextDataDictonary[(int)TextCategory.GameMoneyShopBenriitemDescription] = textGameMoneyShopBenriitemDescriptionDataEntry.ToDictionary();

			// 文字データ(到着メッセージ).
			MasterTextDataEntry textArrivalMessageDataEntry = ResourceManager.Instance.GetResource(resCategory,"master_text_arrival_message") as MasterTextDataEntry;
			m_TextDataDictonary[(int)TextCategory.ArrivalMessage] = textArrivalMessageDataEntry.ToDictionary();

			// 文字データ(リリザベスのメッセージ).
			MasterTextDataEntry textLilizabethMessageDataEntry = ResourceManager.Instance.GetResource(resCategory,"master_text_lilizabeth_message") as MasterTextDataEntry;
			m_TextDataDictonary[(int)TextCategory.LilizabethMessage] = textLilizabethMessageDataEntry.ToDictionary();

			// 文字データ(ご当地ヒントの家のメッセージ).
			MasterTextDataEntry textHintCrystalDataEntry = ResourceManager.Instance.GetResource(resCategory,"master_text_hint_crystal") as MasterTextDataEntry;
			m_TextDataDictonary[(int)TextCategory.HintCrystal] = textHintCrystalDataEntry.ToDictionary();

			// 文字データ(イベント名).
			MasterTextDataEntry textLimitedEventNameDataEntry = ResourceManager.Instance.GetResource(resCategory, "master_text_limited_event_name") as MasterTextDataEntry;
			m_TextDataDictonary[(int)TextCategory.LimitedEventName] = textLimitedEventNameDataEntry.ToDictionary();

			// 文字データ(イベントURL).
			MasterTextDataEntry textLimitedEventUrlDataEntry = ResourceManager.Instance.GetResource(resCategory, "master_text_limited_event_url") as MasterTextDataEntry;
			m_TextDataDictonary[(int)TextCategory.LimitedEventUrl] = textLimitedEventUrlDataEntry.ToDictionary();

			// 文字データ(チェックポイント名).
			MasterTextDataEntry textCheckPointNameDataEntry = ResourceManager.Instance.GetResource(resCategory,"master_text_check_point_name") as MasterTextDataEntry;
			m_TextDataDictonary[(int)TextCategory.CheckPointName] = textCheckPointNameDataEntry.ToDictionary();

			// 文字データ(ログインボーナス画面のタイトル).
			MasterTextDataEntry textLoginBonusTitleEntry = ResourceManager.Instance.GetResource(resCategory,"master_text_loginbonus_title") as MasterTextDataEntry;
			m_TextDataDictonary[(int)TextCategory.LoginBonusTitle] = textLoginBonusTitleEntry.ToDictionary();

			// 文字データ(プレゼント).
			MasterTextDataEntry textPresentEntry = ResourceManager.Instance.GetResource(resCategory,"master_text_present") as MasterTextDataEntry;
			m_TextDataDictonary[(int)TextCategory.Present] = textPresentEntry.ToDictionary();

			// 文字データ(初回アクセス情報).
			MasterTextDataEntry textFirstInfoEntry = ResourceManager.Instance.GetResource(resCategory,"master_text_firstinfo") as MasterTextDataEntry;
			m_TextDataDictonary[(int)TextCategory.FirstInfo] = textFirstInfoEntry.ToDictionary();

			// 文字データ(カタログ画面の第◯週).
			MasterTextDataEntry textWorldNameEntry = ResourceManager.Instance.GetResource(resCategory,"master_text_world_name") as MasterTextDataEntry;
			m_TextDataDictonary[(int)TextCategory.WorldName] = textWorldNameEntry.ToDictionary();

			// 文字データ(駅伝期間).
			MasterTextDataEntry textEkidenSpanEntry = ResourceManager.Instance.GetResource(resCategory, "master_text_ekiden_span") as MasterTextDataEntry;
			m_TextDataDictonary[(int)TextCategory.EkidenSpan] = textEkidenSpanEntry.ToDictionary();

			// 文字データ(イベントストーリー).
			MasterTextDataEntry textEventStoryEntry = ResourceManager.Instance.GetResource(resCategory, "master_text_event_story") as MasterTextDataEntry;
			m_TextDataDictonary[(int)TextCategory.Event] = textEventStoryEntry.ToDictionary();
		}

		// Set only after every table and text slot above has been assigned, so a true flag means
		// all Game lookups have their tables.
		m_IsInitialize[(int)DataCategory.Game] = true;
		yield break;
	}
	// 初期コーデ読み込み.
	protected IEnumerator LoadInitCordeSettingCoroutine()
	{
		ResourceManager.ResourceLoader loader = new ResourceManager.ResourceLoader();
		// Loads only the corde subset of the Game tables, from the same MasterDataInGame resource
		// category, so corde data can be used without the full Game load.
		ResourceCategory resCategory = ResourceCategory.MasterDataInGame;
		// 共通.
		{
			loader.Add(ResourceManager.Instance.LoadResource(resCategory, "master_corde"));
			loader.Add(ResourceManager.Instance.LoadResource(resCategory, "master_cordeseriese"));
			loader.Add(ResourceManager.Instance.LoadResource(resCategory, "master_cordeshopitems"));
			loader.Add(ResourceManager.Instance.LoadResource(resCategory, "master_cordedresspoint"));

			loader.Add(ResourceManager.Instance.LoadResource(resCategory, "master_text_cordename"));
			loader.Add(ResourceManager.Instance.LoadResource(resCategory, "master_text_cordedescription"));
			loader.Add(ResourceManager.Instance.LoadResource(resCategory, "master_text_cordebonus"));
			loader.Add(ResourceManager.Instance.LoadResource(resCategory, "master_text_cordeseries"));
		}

		while (!loader.IsLoaded)
		{	// ロード出来るまで待つ.
			yield return null;
		}

		// コーデ
		{
			// コーデ
			MasterCordeDataEntry cordeDataEntry = ResourceManager.Instance.GetResource(resCategory, "master_corde") as MasterCordeDataEntry;
			// These assignments overwrite the same fields the Game load uses. If Game has already
			// loaded, its corde dictionaries are replaced by these fresh conversions.
			m_CordeDataDictionary = cordeDataEntry.ToDictionary();

			// コーデシリーズ
			MasterCordeSerieseDataEntry cordeserieseDataEntry = ResourceManager.Instance.GetResource(resCategory, "master_cordeseriese") as MasterCordeSerieseDataEntry;
			m_CordeSerieseDataDictionary = cordeserieseDataEntry.ToDictionary();

			// コーデドレスポイント
			MasterCordeDressPointDataEntry cordedresspointDataEntry = ResourceManager.Instance.GetResource(resCategory, "master_cordedresspoint") as MasterCordeDressPointDataEntry;
			m_CordeDressPointDataDictionary = cordedresspointDataEntry.ToDictionary();

			// コーデ発見ショップ情報
			MasterCordeShopItemsDataEntry cordeShopItemDataEntry = ResourceManager.Instance.GetResource(resCategory, "master_cordeshopitems") as MasterCordeShopItemsDataEntry;
			m_CordeShopItemsDataDictionary = cordeShopItemDataEntry.ToDictionary();

			// 文字データ(コーデ名).
			MasterTextDataEntry textCordeNameDataEntry = ResourceManager.Instance.GetResource(resCategory, "master_text_cordename") as MasterTextDataEntry;
			m_TextDataDictonary[(int)TextCategory.CordeName] = textCordeNameDataEntry.ToDictionary();

			// 文字データ(コーデ)
			MasterTextDataEntry textCordeDescriptionDataEntry = ResourceManager.Instance.GetResource(resCategory, "master_text_cordedescription") as MasterTextDataEntry;
			m_TextDataDictonary[(int)TextCategory.CordeDescription] = textCordeDescriptionDataEntry.ToDictionary();

			// 文字データ(影響文)
			MasterTextDataEntry textCordeBonusDataEntry = ResourceManager.Instance.GetResource(resCategory, "master_text_cordebonus") as MasterTextDataEntry;
			m_TextDataDictonary[(int)TextCategory.CordeBonus] = textCordeBonusDataEntry.ToDictionary();

			// 文字データ(シリーズ)
			MasterTextDataEntry textCordeSeriesDataEntry = ResourceManager.Instance.GetResource(resCategory, "master_text_cordeseries") as MasterTextDataEntry;
			m_TextDataDictonary[(int)TextCategory.CordeSeries] = textCordeSeriesDataEntry.ToDictionary();

		}

		// Only the InitCordeSetting flag is set; IsInitialize(Game) is not affected even though
		// the corde fields now hold data.
		m_IsInitialize[(int)DataCategory.InitCordeSetting] = true;
		yield break;
	}

	// 解放処理.
	protected IEnumerator LoadReset(DataCategory dataCategory)
	{
		// Only categories with a resource category of their own (Menu and Game) are unloaded; the
		// other categories just have their flags cleared below.
		bool isUnload = true;
		ResourceCategory resCategory = ResourceCategory.Unknown;
		switch (dataCategory)
		{
		case DataCategory.Menu: resCategory = ResourceCategory.MasterDataInMenu; break;
		case DataCategory.Game:
			resCategory = ResourceCategory.MasterDataInGame;
			// A Game reset clears and drops the deco parts table, so GetMasterDecopartsData
			// returns null afterwards; the other Game tables keep their current dictionaries until
			// a new load replaces them.
			m_DecopartsDataDictonary.Clear();
			m_DecopartsDataDictonary = null;
			break;
		default:
			isUnload = false;
			break;
		}
		if (isUnload)
		{
			// Waits each frame on the returned AsyncOperation until isDone, so the flags are
			// cleared only after the unload has finished.
			AsyncOperation asynOp = ResourceManager.Instance.UnLoadResource(resCategory, ResourceManager.UnLoadFlg.UnLoad);
			while (!asynOp.isDone)
			{
				yield return null;
			}
		}
		// Until this point the category still reads as initialized and started, so a non-forced
		// Initialize made during the unload is ignored; once all three flags are cleared, the next
		// Initialize starts a new load.
		m_IsInitializeStart[(int)dataCategory] = false;
		m_IsInitialize[(int)dataCategory] = false;
		m_IsReset[(int)dataCategory] = false;
		yield break;
	}

	public float GetMasterGameControlParameters(int id)
	{
		// Returns 0.0f while the Game table is not loaded. An id absent from a loaded table is not
		// checked, so the dictionary indexer throws KeyNotFoundException.
		if (m_GameControlParametersDictionary == null){ return 0.0f; }
		return m_GameControlParametersDictionary[id].Value;
	}

	//--------------------------------------------------------
	// ゲーム中.

	// プレイヤーレベルデータ(プレイヤーのレベル).
	public MasterData.MasterPlayerLevelData GetMasterPlayerLevelData(int playerLevel)
	{
		// Same guard pattern as most getters: null both when the table is not loaded and when the
		// key is absent, so callers cannot tell the two cases apart.
		if (m_PlayerLevelDictionary == null || !m_PlayerLevelDictionary.ContainsKey(playerLevel))
		{
			return null;
		}
		return m_PlayerLevelDictionary[playerLevel];
	}

	// デコパーツデータ(デコパーツID).
	public MasterData.MasterDecopartsData GetMasterDecopartsData(int id)
	{
		// After a Game reset this table is set to null, so this check returns null even though the
		// other Game tables are still held.
		if (m_DecopartsDataDictonary == null)
		{
			return null;
		}
		if(m_DecopartsDataDictonary.ContainsKey(id) == false){ return null; }
		return m_DecopartsDataDictonary[id];
	}

	// デコパーツのレア度データ(ID).
	public MasterData.MasterDecopartsHappyPointRateData GetMasterDecopartsHappyPointRateList(int id)
	{
		// Also returns null for a loaded but empty table, before the key check.
		if (m_DecopartsHappyPointRateDataDictonary == null || m_DecopartsHappyPointRateDataDictonary.Count == 0)
		{
			return null;
		}
		if(m_DecopartsHappyPointRateDataDictonary.ContainsKey(id) == false){ return null; }
		return m_DecopartsHappyPointRateDataDictonary[id];
	}

	// デコパーツのIDリストを取得.
	public int[] GetMasterDecopartsIdList()
	{
		return null;
	}
	// ご当地データ(ご当地ID).
	public MasterData.MasterCrystalData GetMasterCrystalData(int id)
	{
		if (m_CrystalDataDictonary == null || !m_CrystalDataDictonary.ContainsKey(id))
		{
			return null;
		}
		return m_CrystalDataDictonary[id];
	}

	// ご当地ヒントの家のデータ(ご当地ID).
	public string GetMasterCrystalHintDescription(AreaDefs.Region region,int crystalId)
	{
		if (m_HintCrystalDataDictionary == null)
		{
			return null;
		}

		// Linear scan over every hint record for the first one matching both region and crystal
		// id; with duplicate matches, the dictionary's enumeration order decides which one wins.
		var hintData = m_HintCrystalDataDictionary.Values.Where(item => item.RegionId == region && item.ItemId == crystalId).FirstOrDefault();

		// Returns distinguish the cases: null when the table is not loaded, an empty string when
		// no record matches, and otherwise the looked-up text.
		if (hintData == null)
		{
			return string.Empty;
		}

		// The record's DescriptionId is resolved in the HintCrystal text slot; a missing text id
		// yields the placeholder's empty text, with a warning logged.
		return GetText(TextCategory.HintCrystal,hintData.DescriptionId);
	}

	// いたものデータ(いたもののID).
	public MasterData.MasterBoardItemData GetMasterBoarditemData(int id)
	{
		// No null check on the table, so calling this before the Game load has assigned it throws
		// NullReferenceException instead of returning null.
		if (!m_BoardItemsDictionary.ContainsKey(id))
		{
			return null;
		}
		return m_BoardItemsDictionary[id];
	}

	// コーデデータ(コーデのID).
	public MasterData.MasterCordeData GetMasterCordeData(int id)
	{
		// Unguarded as well; the corde table is assigned by either the Game load or the
		// InitCordeSetting load, and one of them must have run first.
		if (!m_CordeDataDictionary.ContainsKey(id))
		{
			return null;
		}
		return m_CordeDataDictionary[id];
	}

	// コーデのIDリストを取得.
	public int[] GetMasterCordeIdList()
	{
		if (m_CordeDataDictionary == null)
		{
			return null;
		}
		// Keys are copied into a new array in the dictionary's enumeration order, so the caller
		// can change the array without affecting the table.
		return m_CordeDataDictionary.Keys.ToArray();
	}

	// コーデシリーズデータ(シリーズのID).
	public MasterData.MasterCordeSerieseData GetMasterCordeSerieseData(int id)
	{
		// Requires the corde series table to be loaded; there is no null guard.
		if (!m_CordeSerieseDataDictionary.ContainsKey(id))
		{
			return null;
		}
		return m_CordeSerieseDataDictionary[id];
	}

	// コーデドレスポイントデータ(ID).
	public MasterData.MasterCordeDressPointData GetMasterCordeDressPointData(int id)
	{
		// Requires the dress point table to be loaded; GetMasterCordeDressPointRangeData also
		// relies on this lookup.
		if (!m_CordeDressPointDataDictionary.ContainsKey(id))
		{
			return null;
		}
		return m_CordeDressPointDataDictionary[id];
	}

	// ポイントよりドレスのマスターデータを取得(ポイント).
	public MasterData.MasterCordeDressPointData GetMasterCordeDressPointRangeData(int point)
	{
		// Walks the dress point entries in enumeration order and assumes they rise in BorderValue.
		// For example, with borders 0, 50 and 120 and a point of 80: entry 50 becomes the
		// candidate, entry 120 exceeds 80, so the 50 entry is returned.
		int[] ids = m_CordeDressPointDataDictionary.Keys.ToArray();
		// The first entry is the fallback even when the point is below its own border. The table
		// must be loaded and non-empty, because ids[0] is read without a check.
		MasterData.MasterCordeDressPointData returnData = GetMasterCordeDressPointData(ids[0]);
		for (int i = 1; i < m_CordeDressPointDataDictionary.Count; i++){
			MasterData.MasterCordeDressPointData data = GetMasterCordeDressPointData(ids[i]);
			if(data.BorderValue > point){ return returnData; }
			returnData = data;
		}
		return returnData;
	}

	// コーデプリセットデータ(プリセットのID).
	public MasterData.MasterCordePresetData GetMasterCordePresetData(int type)
	{
		// Reads the preset table filled by the Preset load, with no null guard.
		if (!m_CordePresetDataDictionary.ContainsKey(type))
		{
			return null;
		}
		return m_CordePresetDataDictionary[type];
	}

	// けもりん着せ替え私服リストのIDリストを取得.
	public int[] GetMasterCordeUseInitRegIdList(AvatarDefs.Parts category)
	{
		if (m_CordeDataDictionary == null)
		{
			return null;
		}
		MasterData.MasterCordeData[] list = m_CordeDataDictionary.Values.ToArray();
		if(list != null ) { 
			// Keeps records of the given parts category whose UseInitReg is 1 and collects their
			// ids. If nothing matches, the result is an empty array; null is returned only when
			// the corde table is not loaded.
			MasterData.MasterCordeData[] tmpList = list.Where(item => item.CategoryId == category && item.UseInitReg ==1).ToArray();
			List<int> getCordeIdList = new List<int>();
			foreach (MasterData.MasterCordeData val in tmpList){
				getCordeIdList.Add(val.Id);
			}

			return getCordeIdList.ToArray();
		}
		return null;
	}
	// けもりん着せ替え私服リストのIDリストを取得.
	public int[] GetMasterCordeUseInitRegIdListAll()
	{
		if (m_CordeDataDictionary == null)
		{
			return null;
		}
		MasterData.MasterCordeData[] list = m_CordeDataDictionary.Values.ToArray();
		if(list != null ) { 
			// Same selection as above but across every parts category, so the result is the union
			// of every per-category list.
			MasterData.MasterCordeData[] tmpList = list.Where(item => item.UseInitReg ==1).ToArray();
			List<int> getCordeIdList = new List<int>();
			foreach (MasterData.MasterCordeData val in tmpList){
				getCordeIdList.Add(val.Id);
			}

			return getCordeIdList.ToArray();
		}
		return null;
	}

	// コーデプリセットのIDリストを取得.
	public int[] GetMasterCordePresetIdList()
	{
		if (m_CordePresetDataDictionary == null)
		{
			return null;
		}
		// Returns a new array of preset ids in enumeration order, or null before the Preset load.
		return m_CordePresetDataDictionary.Keys.ToArray();
	}

	// コーデプリセットのIDリストの中からランダムで１つを取得.
	public int GetMasterCordePresetIdRandom()
	{
		if (m_CordePresetDataDictionary == null)
		{
			return 0;
		}
		int[] ids = m_CordePresetDataDictionary.Keys.ToArray();
		if(ids.Length >0){
			// Unity's integer Random.Range excludes its upper bound. With 4 ids the index falls in
			// 0 to 3, so every preset can be picked with equal chance.
			return ids[UnityEngine.Random.Range(0, ids.Length)];
		}
		// 0 is returned both for an empty table and for an unloaded one, so callers cannot tell a
		// preset id of 0 from "no preset".
		return 0;
	}

	// イベントボーナスデータ(イベントの) データが無い場合は nullを返す
	public MasterData.MasterCordeEventBonusData GetMasterCordeEventBonusData(int id)
	{
		// No null guard on the event bonus table; the Game load must have run first.
		if (!m_CordeEventBonusDataDictionary.ContainsKey(id))
		{
			return null;
		}
		return m_CordeEventBonusDataDictionary[id];
	}

	// 発見ショップ用のデータ.
	public MasterData.MasterCordeShopItemsData[] GetMasterCordeShopItemsList()
	{
		if (m_CordeShopItemsDataDictionary == null)
		{
			return null;
		}
		// Returns every corde shop record as a new array, in the dictionary's enumeration order.
		return m_CordeShopItemsDataDictionary.Values.ToArray();
	}
	// ミッションデータ(ミッションのID).
	public MasterData.MasterMissionData GetMasterMissionData(int id)
	{
		if (m_MissionDataDictionary == null)
		{
			return null;
		}
		// Null for an unloaded table or a missing id, like the other guarded getters.
		if(m_MissionDataDictionary.ContainsKey(id) == false){ return null; }
		return m_MissionDataDictionary[id];
	}

	//　　カテゴリ別のミッションマスターデータ取得
	public MasterData.MasterMissionData[] GetMasterMissionDataListInCategory(MissionDefs.Category category)
	{
		// The mission table is read without a null guard, and every record is scanned on each call
		// to filter by category.
		MasterData.MasterMissionData[] list = m_MissionDataDictionary.Values.ToArray();
		return list.Where(item => item.Category==category).ToArray();
	}

	//　　カテゴリ別のミッションマスターデータ取得
	public MasterData.MasterMissionData[] GetMasterMissionDataListInCategory(MissionDefs.Category category,MissionDefs.SubCategory subCategory)
	{
		MasterData.MasterMissionData[] list = m_MissionDataDictionary.Values.ToArray();
		// Narrows the category filter with an exact subcategory match as well.
		return list.Where(item => item.Category==category && item.SubCategory == subCategory).ToArray();
	}

	//　　カテゴリ別のミッションマスター期間定義付きデータ取得
	public MasterData.MasterMissionData[] GetMasterMissionDataListInCategoryTimeUsed(MissionDefs.Category category,MissionDefs.SubCategory subCategory)
	{
		// Keeps only records whose UnlockTimeUsed is set and whose window includes the current
		// in-game time, with both ends inclusive. For example, a window of 10:00 to 12:00 includes
		// a now of exactly 12:00.
		DateTime nowTime = InGameDateTime.Instance.now;
		MasterData.MasterMissionData[] list = m_MissionDataDictionary.Values.ToArray();
		return list.Where(item => item.Category==category && item.SubCategory == subCategory 
			&& item.UnlockTimeUsed && (nowTime >= item.UnlockStartTime && nowTime <= item.UnlockEndTime)
		).ToArray();
	}

	//　　カテゴリ別のミッションマスター周期付期間定義付きデータ取得
	public MasterData.MasterMissionData[] GetMasterMissionDataListInCategorySpanKind(MissionDefs.Category category,MissionDefs.SubCategory subCategory,int spanKind)
	{
		// Same time-window filter as above, plus an exact SpanKind match, so each span kind gets
		// its own list.
		DateTime nowTime = InGameDateTime.Instance.now;
		MasterData.MasterMissionData[] list = m_MissionDataDictionary.Values.ToArray();
		return list.Where(item => item.Category==category && item.SubCategory == subCategory
			&& item.UnlockTimeUsed && (nowTime >= item.UnlockStartTime && nowTime <= item.UnlockEndTime)
			&& item.SpanKind ==  spanKind
		).ToArray();
	}

	//　　カテゴリ別のミッションマスターデータ取得
	public MasterData.MasterMissionData[] GetMasterMissionDataListInCategory(MissionDefs.Category category,MissionDefs.SubCategory subCategory,int characterId)
	{
		MasterData.MasterMissionData[] list = m_MissionDataDictionary.Values.ToArray();
		// The conditions short-circuit, so UnlockDataList[0] is read only for records matching
		// category, subcategory and character id. Those records need at least one unlock entry,
		// and records whose first unlock entry has the fixed TableId shown are left out.
		return list.Where(item => item.Category==category && item.SubCategory == subCategory && item.CaractorId == characterId && item.UnlockDataList[0].TableId != 9999999).ToArray();
	}
	//　　カテゴリ別のミッションマスターデータ取得
	public MasterData.MasterMissionData[] GetMasterMissionDataListInCategory2nd(MissionDefs.Category category,MissionDefs.SubCategory subCategory,int characterId)
	{
		MasterData.MasterMissionData[] list = m_MissionDataDictionary.Values.ToArray();
		// Unlike the overload above, this keeps only records whose first unlock entry has the
		// fixed TableId shown here; matching records likewise need a non-empty unlock list.
		return list.Where(item => item.Category==category && item.SubCategory == subCategory && item.CaractorId == characterId 
			&& item.UnlockDataList[0].TableId == 7119002).ToArray();
	}
	//　　カテゴリ別のミッションマスターデータ取得(3つ目のミッション)
	public MasterData.MasterMissionData[] GetMasterMissionDataListInCategory3rd(MissionDefs.Category category,MissionDefs.SubCategory subCategory,int characterId)
	{
		MasterData.MasterMissionData[] list = m_MissionDataDictionary.Values.ToArray();
		// Same as the 2nd variant but selects a different fixed TableId for the first unlock
		// entry.
		return list.Where(item => item.Category==category && item.SubCategory == subCategory && item.CaractorId == characterId 
			&& item.UnlockDataList[0].TableId == 7119013).ToArray();
	}
	//ラッキーイベントの基準点
	public MasterData.MasterLuckeyEventData GetMasterLuckeyEventData(int id)
	{
		// Null for an unloaded table or a missing id.
		if (m_LuckeyEventDataDictonary == null || !m_LuckeyEventDataDictonary.ContainsKey(id))
		{
			return null;
		}
		return m_LuckeyEventDataDictonary[id];
	}

	// ゲートルショップ用のデータ
	public MasterData.MasterGameMoneyShopItemsData[] GetMasterGemShopDataList()
	{
		if (m_GameMoneyShopItemDictionary == null)
		{
			return null;
		}
		// Filters the shared money shop table to the Gem category; the Coin and platform lists
		// below filter the same table.
		return m_GameMoneyShopItemDictionary.Values.Where(item => item.Category == GameMoneyDefs.Category.Gem).ToArray();
	}
	// リザ券ショップ用のデータ
	public MasterData.MasterGameMoneyShopItemsData[] GetMasterCoinShopDataList()
	{
		if (m_GameMoneyShopItemDictionary == null)
		{
			return null;
		}
		// The Coin filter reads the same table as the Gem list, so any record's Category places it
		// in at most one of the two.
		return m_GameMoneyShopItemDictionary.Values.Where(item => item.Category == GameMoneyDefs.Category.Coin).ToArray();
	}
	// ストアの種類毎のアイテムリストを取得
	public MasterData.MasterGameMoneyShopItemsData[] GetMasterMoneyShopPlatformDataList(App.Env.PlatformType type)
	{
		if (m_GameMoneyShopItemDictionary == null)
		{
			return null;
		}
		// Selects by store platform, regardless of Gem or Coin category.
		return m_GameMoneyShopItemDictionary.Values.Where(item => item.Platform == type).ToArray();
	}

	public MasterData.MasterShopItemsData GetMasterShopItemsData(int id)
	{
		// Null for an unloaded table or a missing id.
		if (m_ShopItemsDictionary == null || !m_ShopItemsDictionary.ContainsKey(id))
		{
			return null;
		}
		return m_ShopItemsDictionary[id];
	}
		
	public MasterData.MasterGameMoneyShopItemsData GetMasterMoneyShopItemsData(int id)
	{
		// Id lookup into the same table that the filtered lists above scan.
		if (m_GameMoneyShopItemDictionary == null || !m_GameMoneyShopItemDictionary.ContainsKey(id))
		{
			return null;
		}
		return m_GameMoneyShopItemDictionary[id];
	}
	// 街データ(街ID).
	public MasterData.MasterCityData GetMasterCityData(int id)
	{
		// The city table is read without a null guard, so calling this before the Game load
		// throws.
		if (!m_CityDictionary.ContainsKey(id))
		{
			return null;
		}
		return m_CityDictionary[id];
	}

	// 街ボーナスデータ(ボーナスID).
	public MasterData.MasterCityBonusData GetMasterCityBonusData(int bonusId)
	{
		// Null for an unloaded table or a missing bonus id.
		if (m_CityBonusDictionary == null || !m_CityBonusDictionary.ContainsKey(bonusId))
		{
			return null;
		}
		return m_CityBonusDictionary[bonusId];
	}

	// 指定のランクのフィールド関連のマスターデータ取得
	public MasterData.MasterFieldRankData GetFieldRankData(int rank)
	{
		// Null when the field rank table is not loaded, and null for a rank it does not contain.
		if (m_FieldRank == null){ return null; }
		if (m_FieldRank.ContainsKey(rank) == false)
		{
			return null;
		}
		return m_FieldRank[rank];
	}

	// 指定の項目のフィールド関連のマスターデータ取得
	public MasterData.MasterFieldDevelopmentData GetFieldDevelopmentData(int paramId)
	{
		// Null when the field development table is not loaded, and null for a parameter id it does
		// not contain.
		if (m_FieldDevelopment == null)
		{
			return null;
		}
		if (m_FieldDevelopment.ContainsKey(paramId) == false)
		{
			return null;
		}
		return m_FieldDevelopment[paramId];
	}

	// 街のマルチボーナスデータ(ボーナスID).
	public MasterData.MasterCityMultiBonusData GetMasterCityMultiBonusData(int multiBonusId)
	{
		// Null for an unloaded table or a missing multi-bonus id.
		if (m_CityMultiBonusDictionary == null || !m_CityMultiBonusDictionary.ContainsKey(multiBonusId))
		{
			return null;
		}
		return m_CityMultiBonusDictionary[multiBonusId];
	}

	// ブルールーレットデータ(ルーレットのID).
	public MasterData.MasterRouletteData GetBlueRouletteData(int id)
	{
		// Looks only at the blue table; the same id can refer to a different row in the red table.
		if (m_BlueRouletteDictionary == null || !m_BlueRouletteDictionary.ContainsKey(id))
		{
			return null;
		}
		return m_BlueRouletteDictionary[id];
	}

	// レッドルーレットデータ(ルーレットのID).
	public MasterData.MasterRouletteData GetRedRouletteData(int id)
	{
		if (m_RedRouletteDictionary == null || !m_RedRouletteDictionary.ContainsKey(id))
		{
			return null;
		}
		return m_RedRouletteDictionary[id];
	}

	// レッドルーレットのIDリストを取得.
	public int[] GetRedRouletteDataIndexList()
	{
		if (m_RedRouletteDictionary == null)
		{
			return null;
		}
		// Returns the red roulette keys as a new array, or null before the Game load.
		return m_RedRouletteDictionary.Keys.ToArray();
	}

	// キャラクターメッセージデータ(キャラクターID).
	public MasterData.MasterCharacterMessageData GetMasterCharacterMessageData(int id)
	{
		// Null for an unloaded table or a missing character id.
		if (m_CharacterMessageDictionary == null || !m_CharacterMessageDictionary.ContainsKey(id))
		{
			return null;
		}
		return m_CharacterMessageDictionary[id];
	}

	// チュートリアルデータ(ID).
	public MasterData.MasterTutorialData GetMasterTutorialData(int id)
	{
		if (m_TutorialDictionary == null || !m_TutorialDictionary.ContainsKey(id))
		{
			return null;
		}
		return m_TutorialDictionary[id];
	}

	//起動回数によってチュートリアルデータ取得
	public MasterData.MasterTutorialData GetMasterTutorialDataFromPlayCount(int playCount)
	{
		// A play count of zero or less returns null before any scan. Otherwise the first record
		// whose ServerPlayNumber equals the count is returned, or null if none does.
		if (m_TutorialDictionary == null || playCount <= 0){ return null;}
		MasterData.MasterTutorialData data = m_TutorialDictionary.Values.FirstOrDefault(item => item.ServerPlayNumber == playCount);
		if(data != null){ return data; }
		return null;
	}

	public MasterData.MasterTutorialTapData GetMasterTutorialTapData(int id)
	{
		// Null for an unloaded table or a missing id.
		if (m_TutorialTapDataDictionary == null || !m_TutorialTapDataDictionary.ContainsKey(id))
		{
			return null;
		}
		return m_TutorialTapDataDictionary[id];
	}

	// ガチャデータ(ガチャのID).
	public MasterData.MasterGachaData GetMasterGachaData(int id)
	{
		// Null for an unloaded table or a missing gacha id.
		if (m_GachaDataDictionary == null || !m_GachaDataDictionary.ContainsKey(id))
		{
			return null;
		}
		return m_GachaDataDictionary[id];
	}

	// 幸福度データ(ポイント).
	public MasterData.MasterHappyPointData GetMasterHappyPointData(int points)
	{
		if (m_HappyPointDataDictionary == null)
		{
			return null;
		}
		// Relies on the dictionary enumerating entries in ascending LowerLimit order. For example,
		// with limits 0, 100 and 300, points of 150 keep the 100 entry and stop at 300. Points
		// below the first limit return null.
		MasterData.MasterHappyPointData hitData = null;
		// 対象のものを探す.
		foreach(var data in m_HappyPointDataDictionary)
		{
			// Because of the break, the first entry whose lower limit exceeds the points ends the
			// scan, and the last entry kept is the result.
			if (data.Value.LowerLimit > points)
			{
				// 現在のポイントより高いHP下限値を持つので抜ける.
				break;
			}
			// 候補として今のを持っておく.
			hitData = data.Value;
		}

		return hitData;
	}

	// リリザベスルーレットデータ(ルーレットのID).
	public MasterData.MasterRouletteLilizabethData GetLilizabethRouletteData(int id)
	{
		// Null for an unloaded table or a missing id.
		if (m_LilizabethRouletteDictionary == null || !m_LilizabethRouletteDictionary.ContainsKey(id))
		{
			return null;
		}
		return m_LilizabethRouletteDictionary[id];
	}

	// リリザベスルーレットのIDリストを取得.
	public int[] GetLilizabethRouletteDataIndexList()
	{
		if (m_LilizabethRouletteDictionary == null)
		{
			return null;
		}
		// Returns the Lilizabeth roulette keys as a new array, or null before the Game load.
		return m_LilizabethRouletteDictionary.Keys.ToArray();
	}

	// リリザベスルーレットのIDリストを取得.
	public int[] GetLilizabethRouletteDataIndexListFromUserRank(int rank,int eventId)
	{
		// Filters the roulette ids down to those usable at the given rank and event; returns null
		// both when the table is not loaded and when nothing qualifies.
		int[] datas = GetLilizabethRouletteDataIndexList();

		if (datas != null)
		{
			List<int> retDatas = new List<int>();
			// The loop runs to the table's Count, which equals the length of the key array taken
			// from the same table just above.
			for (int i = 0; i < m_LilizabethRouletteDictionary.Count; i++){
				MasterData.MasterRouletteLilizabethData data = GetLilizabethRouletteData(datas[i]);
				if(data == null){ continue; }
				// 装着可能な称号の範囲内
				if (data.ActiveRankMin <= rank && rank <= data.ActiveRankMax)
				{
					// イベントの時は開催中のものなら行けるように.
					if ((data.ActiveEvent == 0 || data.ActiveEvent == eventId))
					{
						// An id is kept when the rank lies within ActiveRankMin..ActiveRankMax
						// inclusive and ActiveEvent is 0 or equals eventId. For example, with a
						// min of 1, a max of 5 and rank 3, an ActiveEvent of 0 passes, while an
						// ActiveEvent of 2 with eventId 3 is left out.
						retDatas.Add(datas[i]);
					}
				}
			}
			// An empty result is turned into null rather than an empty array, so callers must
			// check for null.
			if (retDatas.Count > 0)
			{
				return retDatas.ToArray();
			}
		}

		return null;
	}

	// 限定イベントデータ(限定イベントID).
	public MasterData.MasterLimitedEventData GetMasterLimitedEventData(int id)
	{
		// The limited event getters share one pattern: null for an unloaded table or a missing id.
		if (m_LimitedEventDataDictionary == null || !m_LimitedEventDataDictionary.ContainsKey(id))
		{
			return null;
		}
		return m_LimitedEventDataDictionary[id];
	}

	// 限定イベント詳細データ(限定イベント詳細ID).
	public MasterData.MasterLimitedEventDetailData GetMasterLimitedEventDetailData(int id)
	{
		if (m_LimitedEventDetailDataDictionary == null || !m_LimitedEventDetailDataDictionary.ContainsKey(id))
		{
			return null;
		}
		return m_LimitedEventDetailDataDictionary[id];
	}

	// 限定イベント色データ(限定イベント色ID).
	public MasterData.MasterLimitedEventColorData GetMasterLimitedEventColorData(int id)
	{
		if (m_LimitedEventColorDataDictionary == null || !m_LimitedEventColorDataDictionary.ContainsKey(id))
		{
			return null;
		}
		return m_LimitedEventColorDataDictionary[id];
	}

	// チェックポイントデータ(チェックポイントID).
	public MasterData.MasterCheckPointData GetMasterCheckPointData(int id)
	{
		// Null for an unloaded table or a missing checkpoint id.
		if (m_CheckPointDataDictionary == null || !m_CheckPointDataDictionary.ContainsKey(id))
		{
			return null;
		}
		return m_CheckPointDataDictionary[id];
	}

	// チェックポイントコンテンツデータ(チェックポイントID).
	public MasterData.MasterCheckPointContentsData GetMasterCheckPointContentsData(int id)
	{
		// Null for an unloaded table or a missing id.
		if (m_CheckPointContentsDataDictionary == null || !m_CheckPointContentsDataDictionary.ContainsKey(id))
		{
			return null;
		}
		return m_CheckPointContentsDataDictionary[id];
	}

	// ログインボーナスカラーデータ(ログインボーナスID).
	public MasterData.MasterLoginBonusColorData GetMasterLoginBonusColorData(int id)
	{
		// Null for an unloaded table or a missing login bonus id.
		if (m_LoginBonusColorDataDictionary == null || !m_LoginBonusColorDataDictionary.ContainsKey(id))
		{
			return null;
		}
		return m_LoginBonusColorDataDictionary[id];
	}

	//--------------------------------------------------------
	// 文字データ.

	// 文字情報を取得.
	public MasterData.MasterTextData GetMasterTextData(TextCategory textCategory, int master_id)
	{
		// 指定カテゴリ文字情報リストの取得.
		bool hitFlg = true;
		// A null slot means that text category has not been loaded yet, and is treated the same as
		// a missing id.
		if (m_TextDataDictonary[(int)textCategory] == null)
		{
			hitFlg = false;
		}
		else if (!m_TextDataDictonary[(int)textCategory].ContainsKey(master_id))
		{
			hitFlg = false;
		}

		if(hitFlg == false)
		{
			// A miss logs a warning and returns a new placeholder with Id 0 and empty text. This
			// method therefore never returns null, and callers get an empty string rather than an
			// exception.
			DebugCommon.LogWarning("GetMasterTextData Not Data:" + "(Category)" + textCategory + "(MasterId)" + master_id);
			MasterData.MasterTextData retData = new MasterData.MasterTextData();
			retData.Id = 0;
			retData.Text = string.Empty;
			return retData;
		}
		
		// 指定文字情報を取得.
		return m_TextDataDictonary[(int)textCategory][master_id];
	}

	// 文字情報を取得.
	public string GetText(TextCategory textCategory, int master_id,bool useConvert = true)
	{
		// Because GetMasterTextData always returns an entry, a missing text gives an empty string
		// here, not null.
		MasterData.MasterTextData masterTextData = GetMasterTextData(textCategory,master_id);
		if (masterTextData == null)
		{
			return null;
		}
		// By default the raw text is passed through MenuUtility.InsertDataToText; pass false to
		// get the stored text unchanged.
		if (useConvert == true)
		{
			return MenuUtility.InsertDataToText(masterTextData.Text);
		}
		else
		{
			return masterTextData.Text;
		}

	}

	//　そのページ存在するか？
	public bool GetTextExist(TextCategory textCategory, int master_id)
	{
		// Performs the same two checks as GetMasterTextData, with no warning and no placeholder.
		// Use it to test for a text before fetching it, so that misses do not flood the log.
		if ((m_TextDataDictonary[(int)textCategory] == null) || (m_TextDataDictonary[(int)textCategory].ContainsKey(master_id) == false))
		{
			return false;
		}
		return true;
	}

	//--------------------------------------------------------
	// メニューのみ.

	// 指定の地方にある街のデータを全て取得.
	public MasterData.MasterCityData[] GetMasterCityDataListFromRegion(int worldId, AreaDefs.Region region)
	{
		// Returns null before the Game load, and an empty array when no city matches.
		if(m_CityDictionary == null)
		{
			return null;
		}

		// A city must match both the world id and the region to be included.
		return m_CityDictionary.Values.Where(item => item.WorldId == worldId && item.RegionId == region).ToArray();
	}

	// 街のデータを全て取得.
	public MasterData.MasterCityData[] GetMasterCityDataList()
	{
		// The city table is read without a null guard, and its values are copied into a new array
		// of exactly Count elements in enumeration order.
		MasterData.MasterCityData[] allArray = new MasterData.MasterCityData[m_CityDictionary.Count];
		m_CityDictionary.Values.CopyTo(allArray, 0);
		return allArray;
	}

	// Tipsデータ(Id).
	public string GetRandomTipsText()
	{
		if (m_TextDataDictonary[(int)TextCategory.Tips] != null)
		{
			// Unity's integer Random.Range excludes its upper bound; with 10 tips the draw falls
			// in 1 to 9. The drawn number is used as a dictionary key, not a position, and the
			// found entry's Id is then resolved again through GetMasterTextData.
			int textIndex = UnityEngine.Random.Range(1, m_TextDataDictonary[(int)TextCategory.Tips].Count);
			try
			{
				MasterData.MasterTextData textData = GetMasterTextData(TextCategory.Tips, m_TextDataDictonary[(int)TextCategory.Tips][textIndex].Id);
				if (textData == null)
				{
					return null;
				}
				return MenuUtility.InsertDataToText(textData.Text);
			}
			catch (KeyNotFoundException)
			{
				// A drawn number that is not a key in the tips table throws KeyNotFoundException
				// from the indexer; it is logged here and the method returns null.
				Debug.LogWarning ("key not found!!!!");
			}
		}
		return null;
	}

	//googleReward情報を返す
	public MasterData.MasterGoogleRewardData[] GetGoogleRewardData()
	{
		// The Google reward table is read without a null guard, and all its records are returned
		// as a new array.
		return m_GoogleRewardDictionary.Values.ToArray();
	}

	//　各カテゴリ毎のマスターデータ取得

	//指定ワールドIdのデータを取得
	public MasterData.MasterWorldData GetMasterWorldData(int worldId)
	{
		// Null when the world table is not loaded, and null for a world id it does not contain.
		if (m_WorldDataDictionary == null){ return null; }
		if (m_WorldDataDictionary.ContainsKey(worldId) == false){ return null; }
		return m_WorldDataDictionary[worldId];
	}
	// ワールドデータリスト取得
	public MasterData.MasterWorldData[] GetMasterWorldList()
	{
		// Returns null for an empty table as well as an unloaded one, never an empty array.
		if (m_WorldDataDictionary == null || m_WorldDataDictionary.Count ==0){ return null; }
		return m_WorldDataDictionary.Values.ToArray();
	}

	// 駅伝データ(駅伝ID)
	public MasterData.MasterEkidenData GetMasterEkidenData(int id)
	{
		// Null for an unloaded table or a missing ekiden id.
		if (m_EkidenDataDictionary == null || !m_EkidenDataDictionary.ContainsKey(id))
		{
			return null;
		}
		return m_EkidenDataDictionary[id];
	}

	// 駅伝ルートデータ(駅伝ID)
	public MasterData.MasterEkidenRouteData GetMasterEkidenRouteData(int id)
	{
		// Null for an unloaded table or a missing route id.
		if (m_EkidenRouteDataDictionary == null || !m_EkidenRouteDataDictionary.ContainsKey(id))
		{
			return null;
		}
		return m_EkidenRouteDataDictionary[id];
	}

	// 駅伝キャラクターデータ(駅伝キャラID)
	public MasterData.MasterEkidenCharacterData GetMasterEkidenCharacterData(int id)
	{
		// Null for an unloaded table or a missing ekiden character id.
		if (m_EkidenCharacterDataDictionary == null || !m_EkidenCharacterDataDictionary.ContainsKey(id))
		{
			return null;
		}
		return m_EkidenCharacterDataDictionary[id];
	}

	// けもりん駅伝キャラクターデータ(けものID)
	public MasterData.MasterEkidenCharacterData GetMasterEkidenCharacterDataCharacterId(int characterId,int ekidenId)
	{
		// Linear scan that skips null records and returns the first record matching both the
		// ekiden id and the character id, or null.
		if (m_EkidenCharacterDataDictionary == null || m_EkidenCharacterDataDictionary.Count == 0) {return null;}
		foreach(var item in m_EkidenCharacterDataDictionary.Values){
			if(item == null){continue;}
			if(item.EkidenId == ekidenId && item.CharacterId == characterId){ return item; }
		}
		return null;
	}
	// ワールドマスター数を取得する
	public int GetMasterWorldNum(int excludeWorldId = 0)
	{
		if (m_WorldDataDictionary == null || m_WorldDataDictionary.Count ==0){ return 0; }
		int num = 0;
		// Counts only the worlds that are open at the current in-game time, and skips an optional
		// excluded id.
		System.DateTime nowTime = InGameDateTime.Instance.now;
		foreach(var item in m_WorldDataDictionary.Values){
			//公開時間前のものははじく
			DateTime openTime;
			// A world is skipped only if OpenTime parses, is not DateTime.MinValue, and lies after
			// now. An empty, unparsable or MinValue open time counts as already open.
			if(!string.IsNullOrEmpty(item.OpenTime) && DateTime.TryParse(item.OpenTime, out openTime)
				&& openTime != DateTime.MinValue && openTime > nowTime)
			{
				continue;
			}
			//終了時刻を過ぎていたらはじく
			DateTime closeTime;
			// A world is skipped once CloseTime is at or before now. For example, a world closing
			// exactly at now is not counted; an empty, unparsable or MinValue close time never
			// closes it.
			if(!string.IsNullOrEmpty(item.CloseTime) && DateTime.TryParse(item.CloseTime, out closeTime)
				&& closeTime != DateTime.MinValue && closeTime <= nowTime)
			{
				continue;
			}
			// An excludeWorldId of 0 excludes nothing. For example, with three open worlds and
			// excludeWorldId set to one of their ids, the result is 2.
			if(excludeWorldId != 0 && item.Id == excludeWorldId)
			{
				continue;
			}
			num++;
		}
		return num;
	}
	// ユーザー名データ(ユーザー名のID).
	public MasterData.MasterUserNameData GetMasterUserNameData(int id)
	{
		// The user name table comes from the Menu load; this returns null until that load has run
		// or after a Menu reset has cleared it.
		if (m_UserNameDataDictionary == null || !m_UserNameDataDictionary.ContainsKey(id))
		{
			return null;
		}
		return m_UserNameDataDictionary[id];
	}
	
}
