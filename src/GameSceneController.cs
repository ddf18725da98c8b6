/*
 * Drives the main board scene as a Unity singleton: OnAwake shows the loading screen and starts
 * LoadResource. LoadResource loads asset bundles, sound, master data, user data and the map (the
 * player's own or another user's), then pushes the first phase updater. Update steps the top
 * IEnumerator of a task stack once per frame and pops it when it finishes. PushTask, PopTask and
 * SwapTask change that stack as the scene moves between board, decoration and visiting phases and
 * scene transitions, while phase switches also toggle map characters and BGM. Taps and app resume
 * are checked against an in-game border time, and crossing it opens a dialog that returns to the
 * title.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections;
using System.Collections.Generic;

// パーツ制御クラスを自動で追加
[RequireComponent(typeof(GameSugorokuPartController))]
public class GameSceneController : App.SingletonMonoBehaviour<GameSceneController>, ISetMultiDistinationEvent, IDeleteMultiDistinationEvent
{
	/// <summary>
	/// Cue names used by ChangeBGM: the board phase plays the first cue, or the fourth while a
	/// multi destination is held. The decoration phase plays the second, and the jingle plays
	/// between changes that ask for it.
	/// </summary>
	private const string SugorokuBGMCueName = "BGM_menu_01";
	private const string DecoBGMCueName = "BGM_menu_02";
	private const string ChangeJignleCueName = "JNG_02";
	private const string SugorokuMultiBGMCueName = "BGM_menu_04";

	//ゲームのフェーズ
	public enum GamePhase
	{
		Sugoroku,	// すごろく移動フェーズ
		Deco,		// 装飾・イベントフェーズ
		OtherMap,	// 遊びにきたフェーズ
		Capture,	// スクリーンショットフェーズ
		/// <summary>
		/// Wait and Enable share Sugoroku's value 0, so a comparison against either is true exactly
		/// when the phase is Sugoroku.
		/// </summary>
		Wait = Sugoroku,	// 0 の時 (GameCameraController)
		Enable = Sugoroku,
	}

	//外部からいろんなデータを入れてもらう
	[SerializeField]
	private string m_MapFileName;

	[SerializeField]
	private DiceObjectListAsset m_DiceObjectList;

	//マップの親座標(座標ずらしたい場合など)
	[SerializeField]
	private Transform m_MapRoot;

	//パーツコントロール
	private GameSugorokuPartController m_SugorokuPartController;
	private GameDecoPartController m_DecoPartController;

	//タスク管理
	private IEnumerator m_CurrentTask;
	/// <summary>
	/// Only the top of this stack, mirrored in m_CurrentTask, is advanced by Update. Update,
	/// PopTask and SwapTask read the top after popping, so an entry must remain beneath any updater
	/// that ends or is popped, because Stack.Peek throws on an empty stack.
	/// </summary>
	private Stack<IEnumerator> m_UpdaterStack = new Stack<IEnumerator>();

	//ゲームのフェーズを管理する
	private GamePhase m_CurrentPhase;

	/// <summary>
	/// Set true by SetNowTouch and cleared by Update once m_InvalidTimer has run down to zero or
	/// below.
	/// </summary>
	private bool m_NowIsTouch;
	private float m_InvalidTimer;

	//現在のbgm
	private string m_nowBGM = "BGM_menu_01";

	// 目的地を持っている状態か
	private bool m_isNowMultiDistination;

	/// <summary>
	/// 共闘目的地のお知らせが必要か
	/// </summary>
	private bool m_isMultiNoticeNeeded;

	// ロードしたマップデータのユーザーID
	string m_TargetUserId = string.Empty;
	// 自分のマップデータか
	bool m_IsDispMyMap = true;
	/// <summary>
	/// Friend flag of m_TargetUserId; it only counts when m_IsDispMyMap is false, as IsNowFriend
	/// shows.
	/// </summary>
	bool m_IsDispFriend = false;

	// 再ログインダイアログを表示中か
	private bool m_ReloginDialogActive;
	// 境界時刻を越えての入力があったか
	private bool m_BeyondBorderTime;

	// スリープ移行時刻
	private DateTime m_SleepTime = default(DateTime);
	// 入力時刻
	private DateTime m_BeforeInputTime = default(DateTime);
	/// <summary>
	/// Times of the last two taps. default(DateTime) means no tap yet, and OnInputCheck skips the
	/// border test until a previous tap exists.
	/// </summary>
	private DateTime m_LastInputTime = default(DateTime);

	/// <summary>
	/// ゲームフェーズ
	/// </summary>
	public GamePhase currentPhase	{ get { return this.m_CurrentPhase; } }

	/// <summary>
	/// タッチ入力が有効か？
	/// </summary>
	public bool isTouch				{ get { return m_NowIsTouch; } }

	/// <summary>
	/// 共闘目的地のお知らせが必要か
	/// </summary>
	public bool IsMultiNoticeNeeded	{ get { return m_isMultiNoticeNeeded; } set { m_isMultiNoticeNeeded = value; } }

	/// <summary>
	/// ロードしたマップデータのユーザーIDのセット
	/// </summary>
	public string NowLoadedUserId	{ get { return m_TargetUserId; } }

	/// <summary>
	/// 自分のマップをロードしているか
	/// </summary>
	public bool IsNowMyMap		    { get { return m_IsDispMyMap; } }
	/// <summary>
	/// フレンドマップをロードしている(フレンドではなく自分以外のマップ)
	/// </summary>
	public bool IsNowFriend
	{
		get
		{
			// On the player's own map the stored friend flag is ignored and false is returned.
			if ( m_IsDispMyMap )
			{
				return false;
			}
			return m_IsDispFriend;
		}
	}

	public void UpdateDispFriendState()
	{
		// Re-reads the friend state of the loaded user id; apart from this, m_IsDispFriend is only
		// set in OnAwake.
		m_IsDispFriend = OtherUserDataManager.Instance.IsFriendUser(m_TargetUserId);
	}

	public OtherUserData GetNowUserData()
	{
		// On the player's own map m_TargetUserId is empty, so this looks up the empty id.
		return OtherUserDataManager.Instance.GetUserData(m_TargetUserId);
	}

	/*
	 * @brief 入力を有効とする
	 */
	public void SetNowTouch()
	{
		// Opens a 0.5 second window. Update subtracts Time.deltaTime each frame and clears the
		// flag once the timer is at or below zero, so at 60 fps the flag stays true for about 30
		// frames.
		m_NowIsTouch    = true;
		m_InvalidTimer = 0.5f;
	}

	/// <summary>
	/// OnAwake はスクリプトインスタンスがロードされる時に呼び出されます。
	/// </summary>
	override protected void OnAwake()
	{
		base.OnAwake();

		// 背景のランダム要素をリセット
		App.RandomValue.SetSeed(UnityEngine.Random.Range(0, int.MaxValue));

		// Screens of at least 4x the 160 dpi baseline double the EventSystem drag threshold. For
		// example, 640 dpi gives 4 and doubles it, while 480 dpi gives 3 and keeps it unchanged.
		if (Screen.dpi / 160f >= 4)
		{
			EventSystem eventSystem = FindObjectOfType<EventSystem>();
			if (eventSystem != null)
			{
				eventSystem.pixelDragThreshold *= 2;
			}
		}

		// If any other user's data is loaded, the first id becomes the map to show and the scene
		// runs in visiting mode. An empty list keeps the player's own map.
		string[] userList = OtherUserDataManager.Instance.GetLoadedUserDataId();
		m_TargetUserId = string.Empty;
		m_IsDispMyMap = true;
		m_IsDispFriend = false;
		if ( userList.Length > 0 )
		{
			m_TargetUserId = userList[0];
			m_IsDispMyMap = false;
			m_IsDispFriend = OtherUserDataManager.Instance.IsFriendUser(m_TargetUserId);
		}

		//パーツコントローラのクラス一時保持
		m_SugorokuPartController	= GetComponent<GameSugorokuPartController>();
		m_DecoPartController		= GetComponent<GameDecoPartController>();

		//////////////////////
		// @@@@MenuCommon
		//////////////////////
		// ロゴ表示要求
		if( UserDataManager.Instance.IsWorldReloading() == false )
		{
			// A fresh load shows the tips background with the default loading animation, while a
			// world reload uses the map change fade and spinner. LoadResource ends the reload
			// state through EndWorldReloading on the own map.
			MenuSysManager.Instance.GetFade().SetFadeColor(UIFade.ColorTypes.TipsBackGround);
			MenuSysManager.Instance.GetLoadingAnimation().Entry(MenuLoadingAnimation.Types.Num);
		}
		else
		{
			MenuSysManager.Instance.GetFade().SetFadeColor(UIFade.ColorTypes.MapChange);
			// ロード回転要求
			MenuSysManager.Instance.GetLoadingAnimation().Entry(MenuLoadingAnimation.Types.MapChange);
		}

		// ロゴ表示
		MenuSysManager.Instance.GetTipsView().Show();
		// ロード回転表示
		MenuSysManager.Instance.GetLoadingAnimation().Show();

		TestLuaSecond();

		//リソースの読み込み
		StartCoroutine(ResourceManager.Instance.LoadAssetBundleList(false));
		// LoadResource polls isLoadAssetList before requesting anything, so it depends on the
		// asset bundle list load started on the previous line.
		StartCoroutine(LoadResource());
	}

	private void TestLuaSecond()
	{
		Debug.LogWarning("======Second Lua Test===");
	}

	/// <summary>
	/// ゲームに必要なモデルやテクスチャの読み込み
	/// 基本ループとなるシーンなので終了周期に応じて
	/// アンロードする仕組みを作る必要がある
	/// </summary>
	private IEnumerator LoadResource()
	{
		// Every resource request is added to one ResourceLoader, so a single IsLoaded check below
		// covers all of them.
		while( ResourceManager.Instance.isLoadAssetList == false )
		{
			yield return null;
		}
		
		ResourceManager.ResourceLoader loader = new ResourceManager.ResourceLoader();

		//キャラ
		loader.Add(ResourceManager.Instance.LoadResource(ResourceCategory.ObjectInGame, "GameCharacterResource"));
		//エフェクト
		loader.Add(ResourceManager.Instance.LoadResource(ResourceCategory.ObjectInGame, "GameEffectResource"));
		//デコ
		loader.Add(ResourceManager.Instance.LoadResource(ResourceCategory.ObjectInGame, "GameMenuDecoResource"));
		//アバター
		loader.Add(ResourceManager.Instance.LoadResource(ResourceCategory.ObjectInGame, "GameMenuAvatarResource"));
		loader.Add(ResourceManager.Instance.LoadResource(ResourceCategory.ObjectInGame, "GameAvatarCordeResource"));
		loader.Add(ResourceManager.Instance.LoadResource(ResourceCategory.ObjectInGame, "GameAvatarBodyResource"));
		//地面
		loader.Add(ResourceManager.Instance.LoadResource(ResourceCategory.ObjectInGame, "GameMapDataResource"));
		// エフェクトプリセットデータ
		loader.Add(ResourceManager.Instance.LoadBuildInResouce(ResourceCategory.ObjectInGame, "PresetData", "GameEffectResourcePreset"));
		// 一応Load待ち
		yield return null;

		// サウンドデータはタイトルに行く前にインスタンスを作成していないのでここで実行
		if(!SoundControl.SoundManager.Instance.isLoadedSettingFile)
			StartCoroutine(SoundControl.SoundManager.Instance.LoadSettingData());
		// Sound loads run as separate coroutines and are awaited below through isLoadSoundAsset,
		// not through the loader.
		StartCoroutine(SoundControl.SoundManager.Instance.LoadSoundData("sound_clips_title", true));
		StartCoroutine(SoundControl.SoundManager.Instance.LoadSoundData("sound_clips_game", false));


		while( !loader.IsLoaded)
		{
			yield return null;
		}
		while( !SoundControl.SoundManager.Instance.isLoadSoundAsset)
		{
			yield return null;
		}

		//・素材系の解放
		//マスター系のアンロード
		AsyncOperation asynOp = ResourceManager.Instance.UnLoadResource(ResourceCategory.MasterDataInGame, ResourceManager.UnLoadFlg.UnLoad);
		// The in-game master category unload must finish before the Game master data is
		// initialized.
		while(!asynOp.isDone)
		{
			yield return null;
		}

		//マスターロード
		MasterDataManager.Instance.Initialize( MasterDataManager.DataCategory.Game, false );
		while( !MasterDataManager.Instance.IsInitialize( MasterDataManager.DataCategory.Game ) )
		{
			yield return null;
		}


		//////////////////////
		// @@@@MenuCommon
		//////////////////////
		// セーブデータのチェックを行う
		if (m_IsDispMyMap)
		{
			// Only the player's own map loads user data from the API, yielding each frame while
			// the state is WAITING. A visiting load skips this block.
			UserDataManager.Instance.Initialize();
			UserDataManager.Instance.Profile.NotificationStatusClear();
	
			UserDataManager.Instance.LoadFromAPIPostMaster();
			yield return null;
			while( UserDataManager.Instance.CheckUserDataAPIState() == UserDataManager.UserDataAPIState.WAITING )
			{
				yield return null;
			}
			// クリア時にロードした部分はここで終了する
			UserDataManager.Instance.EndWorldReloading();
			UserDataManager.Instance.Profile.AvatarWearBonusCalculate();
		}

		// Loads and attaches the map for m_TargetUserId; an empty id selects the player's own
		// world.
		yield return LoadMapResource(m_TargetUserId);

		//////////////////////
		// @@@@MenuCommon
		//////////////////////
		// メニュー更新
		MenuManager.Instance.Initizalize();
		MenuManager.Instance.Setup();

		// 世界によって、共闘目的地の情報の出どころが異なるため、まずここで、共闘目的地のお知らせが必要かを決定しています。
		if( MasterDataManager.Instance.GetMasterWorldData(UserDataManager.Instance.Profile.m_PlayWorld).IsEnableMultiGoal )
		{
			// MAPを解放したタイミングで、一度初期化されている。初期化されていた場合は、お知らせが必要な状態です。 
			if( UserDataManager.Instance.Board.IsAreaOpened( AreaDefs.Region.Non ) )
			{
				// In multi goal worlds the notice is needed once the base region is opened, and
				// other worlds force the flag off. A multi goal world with that region still
				// closed leaves the flag at its earlier value.
				m_isMultiNoticeNeeded = true;
			}
		}
		else
		{
			m_isMultiNoticeNeeded = false;
		}

		GameMenuController.Instance.Initialize();
		TalkCharacterManager.Instance.Initialize(); //トーク関係キャラクターの初期化
		MenuManager.Instance.SetCameraActive(MenuManager.CanvasType.Low, false); // 画面遷移時に前景が映らないようにする応急処置。

		// ここで，ない整合性を補う
		bool dummyDistination = CreateDummyUserData();

		// UIマネージャーの初期化待ち
		while (!MenuManager.Instance.IsInitialize)
		{
			yield return null;
		}

		//情熱の高原で描画するもの
		m_SugorokuPartController.Initialize();
		// マップ初期化タイミングで同時に初期化させる
		m_DecoPartController.Initialize();

		// Board items and missions are only set up for the player's own map. LimitedEventStartup
		// is awaited in full before MissionManager.Initialize.
		if (m_IsDispMyMap)
		{
			// ボードアイテムシステムの初期化.
			BoardItemManager.Instance.Initialize();

			// mission初期化
			yield return StartCoroutine(MissionManager.Instance.LimitedEventStartup());
			MissionManager.Instance.Initialize();
		}

		if (MapCharacterController.Instance != null)
		{
			MapCharacterController.Instance.Initialize();
		}

		if (TutorialManager.Instance != null)
		{
			TutorialManager.Instance.Initialize();
		}

		// Only when CreateDummyUserData wrote fallback destinations are they initialized on the
		// field map, after the part controllers are ready.
		if (dummyDistination)
		{
			FieldMapController.Instance.InitializeDistination();
		}

		bool isGacha = false;
		// A pending gacha result is turned into a full gacha dialog built from its item list, then
		// destroyed so it is shown once. isGacha then skips the scene BGM below.
		if(GachaResult.Instance != null)
		{
			GachaFullWindow.OpenParameter customParam = new GachaFullWindow.OpenParameter();
			customParam.ResultDataList = new GachaResultItemData[GachaResult.Instance.ItemGetList.Length];
			for(int i = 0; i < customParam.ResultDataList.Length; i++)
				customParam.ResultDataList[i] = new GachaResultItemData(GachaResult.Instance.ItemGetList[i].MasterId, GachaResult.Instance.ItemGetList[i].IsNew);
			DialogParameter.OpenParameter openParam = new DialogParameter.OpenParameter( string.Empty , string.Empty , null , customParam , TextAnchor.UpperCenter );
			MenuDialogManager.Instance.OpenDialog(MenuDialogId.GachaFull, null, openParam, false);
			GachaResult.Instance.DestroyResult();
			isGacha = true;
		}

		MissionManager.Instance.UpdateMissionBadge();
		GameMenuController.Instance.SetGlobalMenuNoticeMarkUpdate();

		// ロード完了
		MenuSysManager.Instance.GetTipsView().Hide();
		MenuSysManager.Instance.GetLoadingAnimation().Hide();
		MenuSysManager.Instance.GetIndicator().Hide( MenuIndicator.Types.Loading );

		// 目的地を持っていたら、何かしら(吹き出し、何かしらのアニメーションなど)の演出をする
		if (
				m_IsDispMyMap
				&&
				UserDataManager.Instance.Board.IsAreaOpened( AreaDefs.Region.Non )
				&&
				UserDataManager.Instance.Board.IsNowPlayableMultiDistination()
			)
		{
			// Runs on the own map with the base region opened and a playable multi destination. It
			// opens the header notice, calls OnSetMultiDistination on every
			// ISetMultiDistinationEvent reached through the GameManager tag, and sets the multi
			// destination flag.
			HeaderController header = MenuManager.Instance.GetHeader<HeaderController>();

			// 共闘お知らせを開く
			if( header != null )
			{
				StartCoroutine( header.MultiEventNoticeCtrl.Open() );
			}

			GameObjectUtil.CallExecuteEventToTagGameObjects<ISetMultiDistinationEvent>("GameManager", null,
				(reciever, y) =>
				{
					reciever.OnSetMultiDistination();
				}
			);

			m_isNowMultiDistination = true;
		}

		// BGMCSet
		if(!isGacha) SoundControl.SoundManager.Instance.BgmPlay(m_nowBGM);

		// ふれんどふれんど //
		if( m_IsDispMyMap == false )
		{
			// 装飾フェースモードにしておく
			FieldMapController.Instance.ModeChange(GamePhase.OtherMap);
			// Visiting mode puts the field map into OtherMap mode, enables scrolling and refreshes
			// the header for the base region.
			GameCameraController.Instance.SetScrollEnable( true );
			HeaderController header = MenuManager.Instance.GetHeader<HeaderController>();
			header.UpdateUserDataDisplay( AreaDefs.Region.Non );
		}

		// フェードが終わるまで待つ
		while( MenuSysManager.Instance.GetFade().IsFade
			|| MenuSysManager.Instance.GetFade().BaseColor == Color.black
		)
		{
			yield return null;
		}

		// Scrolling is re-enabled only after the fade has ended and its base color is no longer
		// black.
		GameCameraController.Instance.SetScrollEnable( true );

		//マップ情報の読み込みが終わったら初期フェーズ実行
		if( m_IsDispMyMap )
		{
			// The first updater pushed decides the starting phase. The own map gets the board
			// updater, while a visit gets the decoration updater with the phase set to OtherMap.
			PushTask(m_SugorokuPartController.ExecuteUpdater());
			m_CurrentPhase = GamePhase.Sugoroku;
		}
		else
		{
			// このままだとdeco仕様になってしまうので
			PushTask(m_DecoPartController.ExecuteUpdater());
			m_CurrentPhase = GamePhase.OtherMap;
		}
	}

	/// <summary>
	/// ダイスの結果出し
	/// </summary>
	public void SetShotDice(GameDefs.DiceType type, int diceCount, int fixedNum = 1)
	{
		// ダイスが複数の場合は1→3固定、4→6固定は無視する
		if (diceCount > 1)
		{
			// With more than one die, every type becomes Default, so the one-die skills and
			// fixedNum only apply to single rolls.
			type = GameDefs.DiceType.Default;
		}

		// あらかじめ用意しておいた値を設定
		int[] diceValues = new int[diceCount];
		// Prepared values win when their count fits: any diceCount values for Default, or exactly
		// one value in the skill's range for the two skill types. They bypass the minimum-sum
		// adjustment below. For example, a one-die Fixed4_6 roll with prepared [5] uses 5, while
		// prepared [2] falls back to a random roll.
		int[] userValues = UserDataManager.Instance.GetDiceValues();

		// 用意された出目の数が一致すればそのまま使う
		if (type == GameDefs.DiceType.Default && userValues.Length == diceCount)
		{
			diceValues = userValues;
		}
		// ダイス減算スキル
		else if (type == GameDefs.DiceType.Fixed1_3 && userValues.Length == 1 && userValues[0] <= 3)
		{
			diceValues = userValues;
		}
		// ダイス加算スキル
		else if (type == GameDefs.DiceType.Fixed4_6 && userValues.Length == 1 && userValues[0] >= 4)
		{
			diceValues = userValues;
		}
		else
		{
			// Random fallback, with exclusive upper bounds (as the 7-or-8 comment below shows):
			// Default gives 1 to 6, Fixed1_3 gives 1 to 3 and Fixed4_6 gives 4 to 6. The
			// single-face types copy fixedNum, and any other type leaves the die at 0.
			for (int index = 0; index < diceCount; index++)
			{
				switch (type)
				{
					case GameDefs.DiceType.Default:
						diceValues[index] = App.RandomValue.Range(1, 7);
						break;
					case GameDefs.DiceType.Fixed1_3:
						diceValues[index] = App.RandomValue.Range(1, 4);
						break;
					case GameDefs.DiceType.Fixed4_6:
						diceValues[index] = App.RandomValue.Range(4, 7);
						break;
					case GameDefs.DiceType.Fixed1:
					case GameDefs.DiceType.Fixed2:
					case GameDefs.DiceType.Fixed3:
					case GameDefs.DiceType.Fixed4:
					case GameDefs.DiceType.Fixed5:
					case GameDefs.DiceType.Fixed6:
						diceValues[index] = fixedNum;
						break;
					default:
						break;
				}
			}

			// ダイスが3つだったら調整して、合計7以上になるように
			if (diceCount == 3)
			{
				// Three dice totaling under 7 are raised to a random 7 or 8 by adding the
				// shortfall to the dice in order, each capped at 6. Example: 1,1,2 sums 4; a
				// target of 8 gives diff 4, so the first die becomes 5, the sum reaches 8 and the
				// loop stops with 5,1,2.
				int sum = diceValues[0] + diceValues[1] + diceValues[2];
				if (7 > sum)
				{
					// 7か8
					int range = App.RandomValue.Range(7, 9);
					int diff = range - sum;

					// ちゃんと上げておく
					for(int index = 0; index < diceValues.Length; ++index)
					{
						diceValues[index] = Mathf.Min(diceValues[index] + diff, 6);

						sum = diceValues[0] + diceValues[1] + diceValues[2];
						diff = range - sum;
						if (diff <= 0)
						{
							break;
						}
					}
				}
			}
			else
			if (diceCount == 2)
			{
				// Two dice totaling under 5 are raised to a random 5 or 6: the first die takes the
				// shortfall and the second becomes the remainder. Example: 1,2 sums 3; a target of
				// 6 gives diff 3, so the result is 4,2.
				int sum = diceValues[0] + diceValues[1];
				if (5 > sum)
				{
					// 5か6を出す
					int range = App.RandomValue.Range(5, 7);
					int diff = range - sum;

					diceValues[0] = Mathf.Min(diceValues[0] + diff, 6);
					diceValues[1] = range - diceValues[0];
				}
			}
		}

		// ダイス出目をセット
		App.SingletonMonoBehaviour<DiceShotManager>.Instance.InitializeDices( type, diceValues );
	}

	/// <summary>
	/// ゲームモードの処理を追加
	/// </summary>
	public void PushTask(IEnumerator updater)
	{
		// The new updater runs from the next Update, and the previous top stays suspended beneath
		// it until this one is popped.
		m_UpdaterStack.Push(updater);
		m_CurrentTask = updater;
	}

	/// <summary>
	/// ゲームモードの処理を削除
	/// </summary>
	public void PopTask()
	{
		// Pops only when the running task is on top; otherwise it logs the mismatch and leaves the
		// stack as it is. Either way the running task becomes the current top, which must exist.
		if (m_CurrentTask == m_UpdaterStack.Peek())
		{
			m_UpdaterStack.Pop();
		}
		else
		{
			Debug.LogError("StakGap:" + m_CurrentTask + "-" + m_UpdaterStack.Peek());
		}
		m_CurrentTask = m_UpdaterStack.Peek();
	}

	/// <summary>
	/// ゲームモードの処理を入れ替える
	/// </summary>
	public void SwapTask(IEnumerator updater, IEnumerator popTask = null)
	{
		if (popTask != null)
		{
			// Iterators are matched by ToString, which gives their type name. A freshly created
			// iterator therefore identifies any older instance from the same method. Entries are
			// popped down to and including the first match, or until the stack is empty if none
			// matches.
			while (m_UpdaterStack.Count > 0)
			{
				IEnumerator pop = m_UpdaterStack.Peek();
				m_UpdaterStack.Pop();

				// 指定されたタスクまで取り除く
				if (pop.ToString() == popTask.ToString())
				{
					break;
				}
			}
		}
		else
		{
			PopTask();
		}

		// The replacement is always pushed, even if the search emptied the stack.
		PushTask(updater);
	}

	/// <summary>
	/// すごろく部へゲームフェーズの移行
	/// </summary>
	public void ExecuteSugorokuPart()
	{
		// The decoration updater argument only names the entry to pop down to; the new board
		// updater then takes the top.
		SwapTask(m_SugorokuPartController.ExecuteUpdater(), m_DecoPartController.ExecuteUpdater());
		m_CurrentPhase = GamePhase.Sugoroku;

		// 場所座標系復帰
		FieldMapController.Instance.ModeChange(m_CurrentPhase);

		// すごろくパートではすごろくユーザー達を表示する
		FriendPlayerController.Instance.SetAllActive(true);

		// リリィも表示に
		LilizabethController.Instance.SetActive(true);

		// 旅人NPCを表示にする
		MapCharacterController.Instance.SetVisibleExitingDecoPhace();
		EkidenCharacterController.Instance.SetVisibleExitingDecoPhace();

		// ChangeBGM ignores a cue equal to m_nowBGM, so returning to the board with an unchanged
		// cue plays no jingle.
		if(m_isNowMultiDistination)
		{
			ChangeBGM(SugorokuMultiBGMCueName, true);
		}
		else
		{
			ChangeBGM(SugorokuBGMCueName, true);
		}
	}

	/// <summary>
	/// 装飾部へゲームフェーズの移行
	/// </summary>
	public void ExecuteDecoPart()
	{
		// Mirror of ExecuteSugorokuPart: it pops down to the board updater, hides board users,
		// Lilizabeth and travelling NPCs, and switches to the decoration cue with the jingle.
		SwapTask(m_DecoPartController.ExecuteUpdater(), m_SugorokuPartController.ExecuteUpdater());
		m_CurrentPhase = GamePhase.Deco;

		// 場所座標系初期化
		FieldMapController.Instance.ModeChange(GamePhase.Deco);

		// デコパートではすごろくユーザー達は表示されないようにする
		FriendPlayerController.Instance.SetAllActive(false);

		// リリィも非表示に
		LilizabethController.Instance.SetActive(false);

		// 旅人NPCを非表示にする
		MapCharacterController.Instance.SetInvisibleEnteringDecoPhace();
		EkidenCharacterController.Instance.SetInvisibleEnteringDecoPhace();

		// 演出時のみ、装飾部扱いにしてスクロールがとまるようにする
		GameCameraController.Instance.SetScrollEnable(true);

		ChangeBGM(DecoBGMCueName, true);
	}

	public void ExecuteCapturePart()
	{
		// Unlike the other phase switches, this one leaves the task stack and BGM alone. It
		// changes the phase, hides board users and menu extras, and starts CapturePartSequence to
		// bring the UI back.
		m_CurrentPhase = GamePhase.Capture;
		FieldMapController.Instance.ModeChange(m_CurrentPhase);

		// デコパートではすごろくユーザー達は表示されないようにする
		FriendPlayerController.Instance.SetAllActive(false);

		LilizabethController.Instance.SetActive(false);

		// 演出時のみ、装飾部扱いにしてスクロールがとまるようにする
		GameCameraController.Instance.SetScrollEnable(true);

		if( GameMenuController.Instance != null )
		{
			GameMenuController.Instance.CloseMenuAdditionalLink();
			GameMenuController.Instance.CloseRotationBanner();
		}

		// UIを閉じてスクリーンショットをとる
		StartCoroutine(CapturePartSequence());
	}

	private IEnumerator CapturePartSequence()
	{
		HeaderController      header = MenuManager.Instance.GetHeader<HeaderController>();
		FooterController      footer = MenuManager.Instance.GetFooter<FooterController>();

		yield return null; // 無いと落ちる過去があったので．

		// キャプチャのフェーズが終わるまで待つ
		if( footer != null )
		{
			// Without a footer there is nothing to wait on, and the UI is restored on the next
			// frame. The phase stays at Capture through this sequence.
			while( footer.GamePhaseCtrl.IsDoneCapturePhase() == false )
			{
				yield return null;
			}
		}

		if( header != null )
		{
			header.gameObject.SetActive(true);
		}

		if( footer != null )
		{
			footer.GamePhaseCtrl.DispBoardPhaseParts();
		}
		
		BoardItemManager.Instance.ShowDice();

		if( GameMenuController.Instance != null )
		{
			GameMenuController.Instance.OpenMenuAdditionalLink();
			GameMenuController.Instance.OpenRotationBanner();
		}

		yield return null;
	}

	/// <summary>
	/// 現在すごろくフェースにいなくてもフェースを変更できる
	/// </summary>
	public void ChangeStateSugorokuPartImmediatly()
	{
		// Sets the phase only; the task stack, map mode and BGM are unchanged.
		m_CurrentPhase = GamePhase.Sugoroku;
	}

	/// <summary>
	/// 現在デコフェースにいなくてもフェースを変更できる
	/// </summary>
	public void ChangeStateDecoPartImmediatly()
	{
		m_CurrentPhase = GamePhase.Deco;
	}

	/// <summary>
	/// BGMの変更
	/// </summary>
	/// <param name="cuename">キュー名</param>
	/// <param name="withJingle">ジングルを事前再生する場合はtrue。しない場合はfalse。</param>
	private void ChangeBGM(string cuename, bool withJingle)
	{
		// A null current cue plays the new cue at once. A different cue either plays the jingle
		// and starts PlayBGMOnDelay, or switches directly. A cue equal to the current one does
		// nothing.
		if(m_nowBGM == null)  
		{
			m_nowBGM = cuename;
			SoundControl.SoundManager.Instance.BgmPlay(m_nowBGM);
		}
		else if( m_nowBGM != null && m_nowBGM != cuename )
		{
			m_nowBGM = cuename;

			if(withJingle)
			{
				SoundControl.SoundManager.Instance.JinglePlay(ChangeJignleCueName);
				StartCoroutine(PlayBGMOnDelay(cuename));
			}
			else
			{
				SoundControl.SoundManager.Instance.BgmPlay(m_nowBGM);
			}
		}
	}

	/// <summary>
	/// デフォルトBGMに戻す.MenusCameraControlで使う.
	/// </summary>
	public void ChangetoDefaultBGM()
	{
		SoundControl.SoundManager.Instance.BgmPlay(m_nowBGM);
	}

	/// <summary>
	/// ジングル再生後にBGMを流す
	/// </summary>
	/// <returns>The BGM on delay.</returns>
	private IEnumerator PlayBGMOnDelay(string cuename)
	{
		// Fades the current BGM over 0.5 s while the jingle plays, then starts the new cue 1.8 s
		// after the call.
		SoundControl.SoundManager.Instance.BgmFadeOut(0.5f, true);
		m_nowBGM = cuename;

		yield return new WaitForSeconds(1.8f);
		SoundControl.SoundManager.Instance.BgmPlay(m_nowBGM);
	}

	void Update()
	{
		// Steps the running updater by one frame. When MoveNext returns false, the finished task
		// is popped if it is on top, and the new top starts on the following frame.
		if (m_CurrentTask != null && !m_CurrentTask.MoveNext())
		{
			// 処理が終わった場合
			if (m_CurrentTask == m_UpdaterStack.Peek())
			{
				m_UpdaterStack.Pop();
			}
			else
			{
				Debug.LogError("StakGap:" + m_CurrentTask + "-" + m_UpdaterStack.Peek());
			}
			m_CurrentTask = m_UpdaterStack.Peek();
		}

        // 入力を受け付けないタイマーを適応
        if (m_InvalidTimer > 0.0f)
        {
            // The flag is cleared on the first frame the timer is already at or below zero, one
            // frame after the last subtraction.
            m_InvalidTimer -= Time.deltaTime;
        }
        else
        {
            m_NowIsTouch = false;
        }

		//////////////////////
		// @@@@MenuCommon 
		//////////////////////
		OnInputCheck();
	}

	// タイトルへ戻る
	public void GotoTitle()
	{
		PushTask(GoTitle());
	}

	// ガチャへ移行する
	public void GoToGachaScene()
	{
		PushTask(GoGachaScene());
	}

	// other user move
	public void GoToOtherMap()
	{
		PushTask(GoOtherUserScene());
	}

	// ゲームへ戻る
	public void GoToGameScene()
	{
		PushTask(GoGameScene());
	}

	/// <summary>
	/// タイトルへ戻る
	/// </summary>
	private IEnumerator GoTitle()
	{
		//BGMフェードアウト
		SoundControl.SoundManager.Instance.BgmFadeOut(1f, true);
		
		// User data is saved before the menu transition; of the four transition routines, only
		// this one saves.
		UserDataManager.Instance.SaveData();
		yield return null;

		//遷移
		if (MenuManager.Instance != null)
		{
			 MenuManager.Instance.NextMenu(MenuId.TitleScene, null);
		}
		yield break;
	}

	/// <summary>
	/// ガチャへ移行する
	/// </summary>
	private IEnumerator GoGachaScene()
	{
		//BGMフェードアウト
		SoundControl.SoundManager.Instance.BgmFadeOut(1f, true);
		yield return null;

		//遷移
		if (MenuManager.Instance != null)
		{
			 MenuManager.Instance.NextMenu(MenuId.GachaScene, null);
		}
		yield break;
	}

	/// <summary>
	/// ユーザーマップへ移行する
	/// </summary>
	private IEnumerator GoOtherUserScene()
	{
		//BGMフェードアウト
		SoundControl.SoundManager.Instance.BgmFadeOut(1f, true);
		yield return null;

		if (MenuManager.Instance != null)
		{
			 MenuManager.Instance.NextMenu(MenuId.OtherUserScene, null);
		}
		yield break;
	}

	/// <summary>
	/// ゲームへ戻る
	/// </summary>
	private IEnumerator GoGameScene()
	{
		//BGMフェードアウト
		SoundControl.SoundManager.Instance.BgmFadeOut(1f, true);
		yield return null;

		//遷移
		if (MenuManager.Instance != null)
		{
			 MenuManager.Instance.NextMenu(MenuId.GameScene, null);
		}

		yield break;
	}

	/// <summary>
	/// 読み込んだゲームシーン専用リソースを開放
	/// </summary>
	IEnumerator UnLoadResource()
	{
		//・素材系の解放(メモリ縮小)
		AsyncOperation asynOp = App.SingletonMonoBehaviour<ResourceManager>.Instance.UnLoadResource(ResourceCategory.MasterDataInGame, ResourceManager.UnLoadFlg.UnLoad);
		// Waits until the in-game master category unload has finished, then one more frame.
		while (!asynOp.isDone)
		{
			yield return null;
		}

		yield return null;
	}

	/// <summary>
	/// DummyUserDataの作成
	/// </summary>
	private bool CreateDummyUserData()
	{
		bool isNewCreate = false;

		// 現在位置が無効な時、初期位置を入れる
		UserBoardData userBoard = UserDataManager.Instance.Board;
		// A position with both coordinates at or below zero counts as unset. It is replaced by the
		// position of a fixed grid panel, when that panel exists.
		if (userBoard.Position.x <= 0 && userBoard.Position.y <= 0)
		{
			GridPanel nineCircle = FieldMapController.Instance.GetGrid(107, 128);
			if (nineCircle != null)
			{
				userBoard.Position = nineCircle.Data.pos;
			}
		}

		// 目的地が存在していない時・・・
		if (userBoard.NumDistinations(AreaDefs.Region.Non) == 0)
		{
			// 3つつねに目的地を入れてる
			// 本来呼ばれてはいけない 
			userBoard.Distinations = new int[]{1100001, 1100003, 1100005};

			// A base region with no destinations gets a fixed set of three. Returning true makes
			// LoadResource call InitializeDistination later.
			isNewCreate = true;
		}

		return isNewCreate;
	}

	private IEnumerator LoadMapResource( string user_id = "" )
	{
		// The world number comes from the visited user's profile or the player's own, and 0 falls
		// back to world 1.
		int worldNo = 0;

		bool isFriendMap = false;

		if( string.IsNullOrEmpty(user_id) == false )
		{
			isFriendMap = true;
		}

		if( isFriendMap )
		{
			var userData = OtherUserDataManager.Instance.GetUserData(user_id);
			if( userData != null )
			{
				worldNo = userData.Profile.m_PlayWorld;
			}
			yield return null;
		}
		else if((UserDataManager.Instance != null) && (UserDataManager.Instance.Profile != null))
		{
			worldNo = UserDataManager.Instance.Profile.m_PlayWorld;
		}
		if(worldNo == 0)
		{
			worldNo = 1;
		}

		ResourceManager.ResourceLoader loader = new ResourceManager.ResourceLoader();

		// @NOTE Mapデータの読み込み
		MasterData.MasterWorldData worldData = MasterDataManager.Instance.GetMasterWorldData(worldNo);
		// Without world master data, fixed default grid and terrain names are used.
		string mapGridFileName = "map_sample";
		if( worldData != null )
		{
			mapGridFileName = worldData.GridFileName;
		}

		loader.Add(ResourceManager.Instance.LoadResource(ResourceCategory.MasterDataInGame, mapGridFileName));

		while( loader.IsLoaded == false )
		{
			yield return null;
		}
		Debug.Log("mapGridFileName : " + ResourceManager.Instance.GetResource(ResourceCategory.MasterDataInGame, mapGridFileName));

		// @NOTE Mapの３D制作物の読み込み
		string map3DFileName = "Map_Terrain0";
		if( worldData != null )
		{
			map3DFileName = worldData.TerrainFileName;
		}
		// The grid entry is fetched before the MasterDataInGame category is unloaded further down.
		MasterData.MasterMapGridDataEntry entry = ResourceManager.Instance.GetResource(ResourceCategory.MasterDataInGame, mapGridFileName) as MasterData.MasterMapGridDataEntry;

		//AssetBundle 
		GameObject loadMapObject = ResourceManager.Instance.GetResource(ResourceCategory.ObjectInGame, "GameMapDataResource", map3DFileName) as GameObject;

		if (loadMapObject != null)
		{ Debug.Log("GetResource Success:" + map3DFileName);
			// The terrain copy is parented to m_MapRoot with zero local position and rotation, so
			// moving m_MapRoot moves the whole map.
			GameObject partsObj = Instantiate(loadMapObject);
			if (partsObj != null)
			{
				partsObj.transform.parent = m_MapRoot;
				partsObj.transform.localPosition = Vector3.zero;
				partsObj.transform.localRotation = Quaternion.identity;
				Debug.Log("Attach Success:" + map3DFileName);
			}
		}

		//・素材系の解放
		AsyncOperation asynOp = ResourceManager.Instance.UnLoadResource(ResourceCategory.MasterDataInGame, ResourceManager.UnLoadFlg.UnLoad);
		while (!asynOp.isDone)
		{
			yield return null;
		}


		// Route data is built on the board of whoever owns the map. The field map is then
		// initialized with the same entry and awaited.
		if( isFriendMap == false )
		{
			UserDataManager.Instance.Board.CreateNewRouteData( entry );
		}
		else
		{
			OtherUserDataManager.Instance.GetUserData(user_id).Board.CreateNewRouteData( entry );
		}

		FieldMapController.Instance.Initialize( entry, user_id );

		while( FieldMapController.Instance.IsInitialized == false )
		{
			yield return null;
		}

		// フレンド通知 //
		if( GameMenuController.Instance != null )
		{
			GameMenuController.Instance.SetGlobalMenuNoticeMark( MenuDefs.GlobalMenuType.Friend , true );
		}

	}

	#region Event

	// 共闘目的地がセットされたときに呼ばれる
	public void OnSetMultiDistination()
	{
		// Records the flag that ExecuteSugorokuPart reads to choose between the two board cues.
		m_isNowMultiDistination = true;

		if(m_CurrentPhase == GamePhase.Sugoroku)
		{
			ChangeBGM(m_nowBGM, false);
		}
	}

	// 共闘目的地がデリートされたときに呼ばれる
	public void OnDeleteMultiDistination()
	{
		// Clears the flag, so the next ExecuteSugorokuPart picks the plain board cue.
		m_isNowMultiDistination = false;

		if(m_CurrentPhase == GamePhase.Sugoroku)
		{
			ChangeBGM(m_nowBGM, false);
		}
	}

	#endregion

	// アプリケーションのスリープステート移行直前、スリープステートから復帰直後に呼ばれる
	void OnApplicationPause( bool pauseStatus )
	{
		if( m_ReloginDialogActive )
		{
			// 多重で表示しない
			return;
		}

		// Pausing stores the in-game time. Resuming checks whether the next border after that time
		// falls after the sleep time and at or before now; if it does, it opens the same relogin
		// dialog as CheckInputBeyondTheBorder. A resume with no stored time does nothing, and the
		// stored time is cleared after each resume.
		if( pauseStatus )
		{
			// スリープステート移行直前
			m_SleepTime = InGameDateTime.Instance.now;
		}
		else
		{
			// スリープステートから復帰
			if( m_SleepTime.CompareTo( default(DateTime) ) != 0 )
			{
				DateTime borderTime = InGameDateTime.Instance.GetNextBorderTime( m_SleepTime );
				DateTime now = InGameDateTime.Instance.calcNow;
				if( m_SleepTime.CompareTo(borderTime) < 0
					&&
					now.CompareTo(borderTime) >= 0
				)
				{
					// 境目を超えた
					// ボタンが1つのダイアログ
					MenuDialogDecide.OpenParameter ftParam = new MenuDialogDecide.OpenParameter();
					ftParam.ButtonName = MasterDataManager.Instance.GetText( MasterDataManager.TextCategory.Global , 103 );

					string message = MasterDataManager.Instance.GetText( MasterDataManager.TextCategory.Home , 2900001 );
					string pattern = MasterDataManager.Instance.GetText( MasterDataManager.TextCategory.Home , 2900002 );


					var param = new DialogParameter.OpenParameter( message, pattern, null, ftParam, TextAnchor.UpperCenter );

					// 閉じたときの演出
					MenuDialogManager.OnDialogClose closeEvent = (object arg) => {
						// Closing the dialog starts TitleJump.
						StartCoroutine( TitleJump() );
					};

					App.SingletonMonoBehaviour<MenuDialogManager>.Instance.OpenDialog(MenuDialogId.SysDialogStart, closeEvent , param , true);
					m_ReloginDialogActive = true;
				}
			}

			m_SleepTime = default(DateTime);
		}
	}

	//--------------------------------------------------------------------
	// @@@@MenuCommon
	//--------------------------------------------------------------------
	/**
	 * 境界時刻を越えてのインプットがあったかの判定
	 */ 
	private void OnInputCheck()
	{
		// タップのチェック
		bool isTap = false;
		// Only a touch in the Began phase this frame counts as a tap; held or moving touches do
		// not.
		if ( Input.touchCount > 0 )
		{
			for( int i = 0; i < Input.touchCount; i++ )
			{
				if ( Input.GetTouch(i).phase == TouchPhase.Began )
				{
					isTap = true;
					break;
				}
			}
		}

		// Once the border flag is set, taps stop updating the times. Example: a tap just before
		// the next border after the previous tap, followed by one just after it, sets
		// m_BeyondBorderTime, and the call below opens the dialog in the same frame.
		if ( isTap && m_BeyondBorderTime == false )
		{
			m_BeforeInputTime = m_LastInputTime;
			m_LastInputTime   = App.SingletonMonoBehaviour<InGameDateTime>.Instance.now;
			if( m_BeforeInputTime.CompareTo(default(DateTime)) != 0 )
			{
				DateTime borderTime = InGameDateTime.Instance.GetNextBorderTime( m_BeforeInputTime );
				if( m_BeforeInputTime.CompareTo(borderTime) < 0
					&&
					m_LastInputTime.CompareTo(borderTime) >= 0
				)
				{
					// 境目を超えた
					m_BeyondBorderTime = true;
				}
			}
			CheckInputBeyondTheBorder();
		}
	}

	/**
	 * アプリ起動中に日付が変わり、境界線を越えてのインプットがあった
	 */
	public bool CheckInputBeyondTheBorder()
	{
		// Returns true only when it opens the dialog. Setting m_ReloginDialogActive stops this
		// method and OnApplicationPause from opening another one.
		if( m_ReloginDialogActive )
		{
			// 多重で表示しない
			return false;
		}

		if( m_BeyondBorderTime )
		{
			// ボタンが1つのダイアログ
			MenuDialogDecide.OpenParameter ftParam = new MenuDialogDecide.OpenParameter();
			ftParam.ButtonName = MasterDataManager.Instance.GetText( MasterDataManager.TextCategory.Global , 103 );

			string message = MasterDataManager.Instance.GetText( MasterDataManager.TextCategory.Home , 2900001 );
			string pattern = MasterDataManager.Instance.GetText( MasterDataManager.TextCategory.Home , 2900002 );


			var param = new DialogParameter.OpenParameter( message , pattern , null,ftParam , TextAnchor.UpperCenter );

			// 閉じたときの演出
			MenuDialogManager.OnDialogClose closeEvent = (object arg) => {
        		StartCoroutine( TitleJump() );
			};

			App.SingletonMonoBehaviour<MenuDialogManager>.Instance.OpenDialog(MenuDialogId.SysDialogStart, closeEvent , param, true );
			m_ReloginDialogActive = true;

			return true;
		}
		return false;
	}

	/**
	 * ジャンプ演出
	 */
	IEnumerator TitleJump()
	{
		// Sets a black fade and pushes GoTitle onto the task stack, then yields every frame
		// without end, so this coroutine never completes on its own.
		MenuSysManager.Instance.GetFade().SetFadeColor( UIFade.ColorTypes.Black );
		App.SingletonMonoBehaviour<GameSceneController>.Instance.GotoTitle();
		while(true)
		{
			yield return null;
		}
	}

	public void StartTitleJump()
	{
		StartCoroutine( TitleJump() );
	}
}
