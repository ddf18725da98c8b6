/*
 * Runs the board-game turn loop on the player's own map: Initialize places the player piece and
 * camera, resets the per-turn route and touch records, and attaches one task component per State.
 * ExecuteUpdater is a per-frame coroutine that switches on m_State, does the work some states need
 * inline, and moves on through NextState, which only advances when the caller's state is still
 * current. SetState disables the old task's behaviour, enables the new one and pushes its updater
 * to GameSceneController, so a state with a task is driven by that component instead. Movement
 * code reports routes and character positions, and the Investigate* methods scan those routes for
 * meetings and touches that the movement code reads back. TurnEnd syncs the board with the server,
 * clears the routes and starts the next turn at Ready.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine.EventSystems;
using App;

/// <summary>
/// Scene singleton that owns the turn state machine and the per-turn route, crossing and touch
/// bookkeeping, and receives destination-renewal notifications through IRenewDistinationEvent.
/// </summary>
public class GameSugorokuPartController : App.SingletonMonoBehaviour<GameSugorokuPartController>, IGameSceneTask , IRenewDistinationEvent
{
	/// <summary>
	/// The declaration order is the turn order NextState follows, and each value's integer is also
	/// its index into m_StateTaskArray, so inserting or reordering members changes both.
	/// </summary>
	public enum State
	{
		Ready,					// 準備処理
		DistinationInfo,		// 目標情報
		WaitDice,				// サイコロ待ち
		ShotDice,				// サイコロ振る
		SelectGrid,				// サイコロ以外の移動グリッドの選択
		FriendMoveInit,			// 他プレイヤー移動初期化
		PlayerMove,				// プレイヤー移動
		PlayerExtMove,			// プレイヤー移動　特殊グリッドによって発生する移動のワンクッション
		PlayerMoveEnd,			// プレイヤー移動終了後
		NPCMoving,				// NPC移動中
		NPCMoveEnd,				// NPC移動終了
		TurnEnd,				// ターン終了
		ABUpdate,				// AB更新
	}
	/// <summary>
	/// Read-only view of the current state; only SetState writes m_State.
	/// </summary>
	public State state { get { return m_State; } }

	/// <summary>
	/// Prefab cloned for the player's piece in Initialize; it must be a GameObject, because the "as
	/// GameObject" cast gives null for any other UnityEngine.Object.
	/// </summary>
	[SerializeField]
	UnityEngine.Object m_PlayerPieceObject = null;	// プレイヤー駒

	/// <summary>
	/// Starts at Ready (the enum's zero value) and changes only inside SetState.
	/// </summary>
	State m_State;

	// 逐次更新用のコルーチン
	private IEnumerator m_Updater;

	// プレイヤーの移動管理コントローラ
	GameSugorokuPlayerRouteMoveController m_PlayerMoveController;

	#region state task
	/// <summary>
	/// Pairs a state's task interface with the same component seen as a MonoBehaviour, so SetState
	/// can enable and disable it.
	/// </summary>
	public class StateTaskArray
	{
		public IGameSceneTask StateTask;
		public MonoBehaviour Behavior;
	}

	/// <summary>
	/// Task whose behaviour is enabled at the moment; SetState disables it before switching and
	/// sets it back to null.
	/// </summary>
	protected IGameSceneTask m_CurrentStateTask;

	/// <summary>
	/// Serialized, but CreateStateTask replaces the whole array at Initialize with one slot per
	/// State, left null where no matching task type exists.
	/// </summary>
	[SerializeField]
	protected StateTaskArray[] m_StateTaskArray;
	#endregion

	private int[] m_NewDistination;
	private float m_timer;
	private TutorialTapMaskManager m_TapMask;

	/// <summary>
	/// 目標の出現位置情報が更新されるべきか。
	/// </summary>
	public bool RequestNewDistinationInfo
	{
		// Raised by SetNewDistination and the multi-destination helpers whenever there is
		// something to show; the Ready state reads it to pick DistinationInfo over WaitDice and
		// lowers it again.
		get;
		private set;
	}

	protected override void OnAwake()
	{
		base.OnAwake();
	}

	// 初期化
	public void Initialize()
	{
		// Two set-ups: on the player's own map the piece, movement controller, item manager and
		// character controllers are built; on another user's map only the camera and friend
		// controller are prepared, so m_PlayerMoveController stays null there.
		if (GameSceneController.Instance.IsNowMyMap)
		{
			// プレイヤー生成
			GameObject player = Instantiate(m_PlayerPieceObject) as GameObject;
			player.transform.parent = FieldMapController.Instance.FieldRoot;
			player.name = "MyPlayer";
			PlayerPiece pp = player.GetComponent<PlayerPiece>();
			// The saved board position is looked up as a grid; if the map has no grid there, the
			// world's default position is used so the scene can still start.
			Vector2i pos = UserDataManager.Instance.Board.Position;
			GridPanel grid = FieldMapController.Instance.GetGrid(pos.x, pos.y);
			if (grid == null)
			{
				Debug.LogWarning("Player Position Error! X=" + pos.x + " Y=" + pos.y);
				var worldMasterData = MasterDataManager.Instance.GetMasterWorldData(UserDataManager.Instance.Profile.m_PlayWorld);
				// DefaultPos packs the grid as x * 1000 + y, the same packing TurnEnd uses for map
				// ids; for example 12034 gives x 12 and y 34.
				if (worldMasterData != null)
				{
					// 強制的にアサートにしないのは想定外の事態でも起動し
					// 復旧できるように配慮するため
					grid = FieldMapController.Instance.GetGrid(worldMasterData.DefaultPos / 1000, worldMasterData.DefaultPos % 1000);
				}
			}
			// If neither the saved nor the default position resolves, grid is still null when it
			// is handed to the piece.
			pp.Initialize(grid, null, 0);

			// カメラ初期化
			GameCameraController.Instance.Initialize();
			GameCameraControllerUtil.SetCameraToMyPlayer();


			// プレイヤー移動初期化
			m_PlayerMoveController = gameObject.AddComponent<GameSugorokuPlayerRouteMoveController>();
			// The route controller is added after the piece is initialized because it is built
			// around that piece; PlayerPosition reads from it.
			m_PlayerMoveController.Initialize(pp);

			// ボード内アイテム管理
			gameObject.AddComponent<BoardItemManager>();

			//ミッション進行状態
			if(FriendPlayerController.Instance != null)
			{
				FriendPlayerController.Instance.Initialize();
			}

			if (LilizabethController.Instance != null)
			{
				LilizabethController.Instance.Initialize();
			}
			// The Ekiden touch list is only created in the own-map branch, unlike the other touch
			// lists, which are created for both branches below.
			m_EkidenCharacterTouchHistory = new List<EkidenCharacterTouchHistory>();
			if (EkidenCharacterController.Instance != null)
			{
				EkidenCharacterController.Instance.Initialize();
			}
		}
		else
		{
			// Viewing another user's map: focus the camera on that user's saved board position, or
			// failing that on the loaded user id.
			GameCameraController.Instance.Initialize();

			if (FriendPlayerController.Instance != null)
			{
				FriendPlayerController.Instance.Initialize();
			}

			var userData = GameSceneController.Instance.GetNowUserData();
			if (userData != null && userData.Board != null)
			{
				GameCameraControllerUtil.SetCameraToGrid(userData.Board.Position);
			}
			else if ( !string.IsNullOrEmpty(GameSceneController.Instance.NowLoadedUserId))
			{
				// 強制的にユーザをターゲットする設定
				GameCameraControllerUtil.SetCameraToTargetPlayer(GameSceneController.Instance.NowLoadedUserId);
			}
		}
		// Per-turn records start empty; the route and touch methods below assume these collections
		// already exist, so Initialize must run before any Report* or Investigate* call.
		m_ExtMoveCount = 0;
		m_PlayerRoute = new List<Vector2i>();
		m_FriendRoute = new Dictionary<int, List<Vector2i>>();
		m_PlayerCurrentPosition = new Vector2i(0, 0);
		m_FriendCurrentPosition = new Dictionary<int, Vector2i>();
		m_crossHistory = new List<GameSugorokuPartController.CrossHistory>();

		// マップキャラ衝突履歴取得
		m_MapCharacterTouchHistory = new List<MapCharacterTouchHistory>();
		m_IsForceStopMoving = false;

		m_IsForceStopEkidenMoving = false;

		// リリィ衝突履歴取得
		m_LilizabethTouchHistory = new LilizabethTouchHistory();
		m_IsForceStopMovingLilizabeth = false;

		// Runs last so every task component is added after the controllers it may look up.
		CreateStateTask();		// タスク初期化
	}

	// プレイヤー位置の取得
	public Vector2i PlayerPosition
	{
		get
		{
			// Returns (0,0) until Initialize has built the movement controller, which never
			// happens on another user's map.
			if (m_PlayerMoveController == null)
			{
				return new Vector2i(0, 0);
			}
			return m_PlayerMoveController.GetPlayerPosition();
		}
	}

	// プレイヤーの追加移動点数
	private int m_ExtMoveCount;
	/// <summary>
	/// Stores extra squares to move; the PlayerMove state hands a positive value to the movement
	/// controller once and then zeros it.
	/// </summary>
	public void PlayerExtMoveSet(int moveCount )
	{
		m_ExtMoveCount = moveCount;
	}

	// プレイヤー経路登録
	private List<Vector2i> m_PlayerRoute;
	private Vector2i m_PlayerCurrentPosition;
	/// <summary>
	/// Keeps the caller's list itself, so later changes the caller makes to that list are seen by
	/// InvestigateCrossPositions.
	/// </summary>
	public void ReportPlayerRoute(List<Vector2i> route, Vector2i currentPos)
	{
		m_PlayerRoute = route;
		m_PlayerCurrentPosition = currentPos;
	}

	// 他プレイリスト経路登録
	private Dictionary<int, List<Vector2i>> m_FriendRoute;
	private Dictionary<int, Vector2i> m_FriendCurrentPosition;
	/// <summary>
	/// Only the first route per serial is kept in a turn; a repeated serial is logged and ignored
	/// until TurnEnd clears the dictionaries.
	/// </summary>
	public void ReportFriendRoute(int serial, List<Vector2i> route, Vector2i currentPos)
	{
		if (!m_FriendRoute.ContainsKey(serial))
		{
			m_FriendRoute.Add(serial, route);
			m_FriendCurrentPosition.Add(serial, currentPos);
		}
		else
		{
			Debug.LogWarning("Already serial in dictionary! : " + serial);
		}
	}

	// 汎用交差点情報
	public class CrossHistory
	{
		/// <summary>
		/// One meeting between the player and a friend: where it happened and at which step of each
		/// route, so movement code can match it with IsPlayerCross or IsFriendCross.
		/// </summary>
		public string UserID;
		public int Serial;
		public Vector2i CrossPosition;
		public int PlayerStep;
		public int FriendStep;
		public bool IsPlayerCross(int step)
		{
			return (step == PlayerStep);
		}
		public bool IsFriendCross(int step)
		{
			return (step == FriendStep);
		}
	};

	/// <summary>
	/// Appended to by InvestigateCrossPositions and emptied at the start of each turn in the Ready
	/// state.
	/// </summary>
	private List<CrossHistory> m_crossHistory;
	/// <summary>
	/// Walks the player route and every friend route step by step and records each step where the
	/// player and a friend stand on the same square or swap squares. Both current-position fields
	/// are overwritten as the scan advances, so after one call they hold the routes' last squares.
	/// </summary>
	public void InvestigateCrossPositions()
	{
		// With either side missing there is nothing to compare, and the indexing below needs at
		// least one step per route.
		if (m_PlayerRoute.Count <= 0) return;	// プレイヤールートが未登録だったら何もしない
		if (m_FriendRoute.Count <= 0) return;	// ライバルルートが未登録だったら何もしない

		Vector2i playerPosition = new Vector2i(0, 0);		// 計測プレイヤー位置
		Vector2i friendPosition = new Vector2i(0, 0);		// 計測プレイヤー位置
		Vector2i playerCurrentPosition = new Vector2i(0, 0);// 現在プレイヤー位置
		Vector2i friendCurrentPos = new Vector2i(0, 0);		// 現在プレイヤー位置

		bool finish = false;
		bool morePackSkip = false;
		int playerStep = 0;
		int friendStep = 0;
		// Keys are copied first because the loop writes m_FriendCurrentPosition, not
		// m_FriendRoute, and a fixed list keeps the order stable across passes.
		List<int> sKeys = new List<int>(m_FriendRoute.Keys);
		// One pass per step; a route that has ended keeps reporting its last square, so a shorter
		// route waits at its goal while the longer one continues.
		while (!finish)
		{
			// 計測プレイヤー位置設定
			if (playerStep < m_PlayerRoute.Count)
			{
				playerPosition = m_PlayerRoute[playerStep];
			}
			else
			{
				// Clamped to the last square once playerStep runs past the route.
				playerPosition = m_PlayerRoute[m_PlayerRoute.Count-1];
			}
			playerCurrentPosition = m_PlayerCurrentPosition;

			foreach ( int serial in sKeys)
			{
				// A single friendStep is shared by every friend route; a friend whose route is
				// shorter than that step stays on its last square.
				if (friendStep < m_FriendRoute[serial].Count )
				{
					friendPosition = m_FriendRoute[serial][friendStep];
				}
				else
				{
					friendPosition = m_FriendRoute[serial][m_FriendRoute[serial].Count - 1];
				}
				friendCurrentPos = m_FriendCurrentPosition[serial];

				// 座標が同じかをチェック
				if ((playerPosition.x == friendPosition.x && playerPosition.y == friendPosition.y))
				{
					// 同じ位置
					CrossHistory h = new CrossHistory();
					// Same square at the same step, e.g. player route [(1,0)] and friend route
					// [(1,0)] give a record with both steps 0.
					h.UserID = UserDataManager.Instance.Board.SearchFriendDataFromSerial(serial).UserId;
					h.Serial = serial;
					h.CrossPosition = playerPosition;
					h.PlayerStep = playerStep;
					h.FriendStep = friendStep;
					m_crossHistory.Add(h);
				}
				// 入れ替わりをチェック
				else if (playerPosition.x == friendCurrentPos.x && playerPosition.y == friendCurrentPos.y)
				{
					// Swap case: the player steps onto the friend's previous square while the
					// friend steps onto the player's. Example: player at (0,0) with route [(1,0)],
					// friend at (1,0) with route [(0,0)]; step 0 records a crossing at (1,0).
					if (playerCurrentPosition.x == friendPosition.x && playerCurrentPosition.y == friendPosition.y)
					{
						// 入れ替わり発生
						CrossHistory h = new CrossHistory();
						h.UserID = UserDataManager.Instance.Board.SearchFriendDataFromSerial(serial).UserId;
						h.Serial = serial;
						h.CrossPosition = playerPosition;
						h.PlayerStep = playerStep;
						h.FriendStep = friendStep;
						m_crossHistory.Add(h);
					}
				}

				// 次回用に現在位置を格納
				m_FriendCurrentPosition[serial] = friendPosition;

			}	// foreach

			// 次回用に現在位置を格納
			m_PlayerCurrentPosition = playerPosition;

			// 次の移動位置を割り出す
			if (playerStep + 1 < m_PlayerRoute.Count)
			{
				// The player advances whenever its route has another square; morePackSkip notes
				// that somebody moved this pass.
				playerStep++;
				morePackSkip = true;
			}

			// The shared friend step advances at most once per pass, as soon as any one friend
			// route still has a square ahead.
			foreach (int serial in sKeys)
			{
				if (friendStep + 1 < m_FriendRoute[serial].Count)
				{
					friendStep++;
					morePackSkip = true;
					break;
				}
			}

			// どちらも移動出来ない（目的地がいたときに発生）
			if (morePackSkip == false)
			{
				// Neither the player nor any friend can advance, so every route has reached its
				// end and the scan stops.
				finish = true;
			}
			morePackSkip = false;

		}	// while
	}

	// マップキャラクター衝突履歴
	public class MapCharacterTouchHistory
	{
		/// <summary>
		/// Id and square of one map character, plus the route step where the player reaches it;
		/// TouchStep stays -1 until a touch is found.
		/// </summary>
		public int MapCharacterId;
		public Vector2i MapCharacterPosition;
		public int TouchStep;
		public bool IsTouched;

		/// <summary>
		/// Defaults mean not touched at any step, so IsPlayerTouchStep is false for every step 0 or
		/// above.
		/// </summary>
		public MapCharacterTouchHistory()
		{
			MapCharacterId = 0;
			MapCharacterPosition = new Vector2i(0, 0);
			TouchStep = -1;
			IsTouched = false;
		}

		/// <summary>
		/// Both queries return false once IsTouched is set, and the Investigate method sets
		/// IsTouched together with TouchStep; the Play* methods compare TouchStep directly instead.
		/// </summary>
		public bool IsPlayerTouchStep(int step)
		{
			if (IsTouched) return false;
			return (step == TouchStep);
		}

		public bool IsPlayerTouchPos(Vector2i pos)
		{
			if (IsTouched) return false;
			return (pos.x == MapCharacterPosition.x && pos.y == MapCharacterPosition.y);
		}
	};

	// マップキャラクター衝突情報
	private List<MapCharacterTouchHistory> m_MapCharacterTouchHistory;
	/// <summary>
	/// True from the moment a touch is found until a Play* method finds no action left to play or
	/// SetForceStopAllCharacterMoving lowers it.
	/// </summary>
	private bool m_IsForceStopMoving;
	private int m_IsForceStopMovingStep; // 衝突時の歩数

	/// <summary>
	/// Appends without checking the id, so reporting the same character twice gives two entries;
	/// the list is emptied in the Ready state each turn.
	/// </summary>
	public void ReportMapCharacterState(int id, Vector2i pos)
	{
		MapCharacterTouchHistory history = new MapCharacterTouchHistory();
		history.MapCharacterId = id;
		history.MapCharacterPosition.x = pos.x;
		history.MapCharacterPosition.y = pos.y;
		m_MapCharacterTouchHistory.Add(history);
		Debug.Log("ReportMapCharacterState ... id: " + id + " pos: " + pos.x + " " + pos.y);
	}

	// 駅伝キャラクター衝突履歴
	public class EkidenCharacterTouchHistory
	{
		/// <summary>
		/// Same shape as the map-character record, keyed by EkidenCharacterId.
		/// </summary>
		public int EkidenCharacterId;
		public Vector2i EkidenCharacterPosition;
		public int TouchStep;
		public bool IsTouched;

		public EkidenCharacterTouchHistory()
		{
			EkidenCharacterId = 0;
			EkidenCharacterPosition = new Vector2i(0, 0);
			TouchStep = -1;
			IsTouched = false;
		}

		public bool IsPlayerTouchStep(int step)
		{
			if (IsTouched) return false;
			return (step == TouchStep);
		}

		public bool IsPlayerTouchPos(Vector2i pos)
		{
			if (IsTouched) return false;
			return (pos.x == EkidenCharacterPosition.x && pos.y == EkidenCharacterPosition.y);
		}
	};

	// 駅伝キャラクター衝突情報
	private List<EkidenCharacterTouchHistory> m_EkidenCharacterTouchHistory;
	/// <summary>
	/// Ekiden counterpart of m_IsForceStopMoving, lowered by the Ekiden Play* methods or its
	/// setter.
	/// </summary>
	private bool m_IsForceStopEkidenMoving;
	private int m_IsForceStopEkidenMovingStep; // 衝突時の歩数

	public void ReportEkidenCharacterState(int id, Vector2i pos)
	{
		// Unlike the map-character report, an existing id is updated in place and its touch state
		// reset, so each id has at most one entry.
		bool isNewMember = true;
		for (int idx = 0; idx < m_EkidenCharacterTouchHistory.Count; ++idx)
		{
			if (m_EkidenCharacterTouchHistory[idx].EkidenCharacterId == id)
			{
				isNewMember = false;
				m_EkidenCharacterTouchHistory[idx].EkidenCharacterPosition.x = pos.x;
				m_EkidenCharacterTouchHistory[idx].EkidenCharacterPosition.y = pos.y;
				m_EkidenCharacterTouchHistory[idx].TouchStep = -1;
				m_EkidenCharacterTouchHistory[idx].IsTouched = false;
				Debug.Log("ReportEkidenCharacterStateUpdata ... id: " + id + " pos: " + pos.x + " " + pos.y);
				break;
			}
		}
		if (isNewMember)
		{
			EkidenCharacterTouchHistory history = new EkidenCharacterTouchHistory();
			history.EkidenCharacterId = id;
			history.EkidenCharacterPosition.x = pos.x;
			history.EkidenCharacterPosition.y = pos.y;
			history.TouchStep = -1;
			history.IsTouched = false;
			m_EkidenCharacterTouchHistory.Add(history);
			Debug.Log("ReportEkidenCharacterState ... id: " + id + " pos: " + pos.x + " " + pos.y);
		}
	}

	// マップキャラ衝突位置設定
	public void InvestigateTouchMapCharacterPositions()
	{
		// Reset first so a previous turn's step cannot match while the route or character list is
		// empty.
		m_IsForceStopMovingStep = -1;

		if (m_PlayerRoute.Count <= 0) return;	// プレイヤールートが未登録だったら何もしない
		if (m_MapCharacterTouchHistory.Count <= 0) return;	// マップキャラ情報がなかったら何もしない

		// プレイヤールート上のマップキャラの位置を仕込む
		for (int indexStep = 0; indexStep < m_PlayerRoute.Count; ++indexStep)
		{
			for (int indexChara = 0; indexChara < m_MapCharacterTouchHistory.Count; ++indexChara)
			{
				if (m_MapCharacterTouchHistory[indexChara].IsTouched) continue;
				if (m_PlayerRoute[indexStep].x == m_MapCharacterTouchHistory[indexChara].MapCharacterPosition.x)
				{
					// A character only counts when it stands on the last square of the route
					// (indexStep + 1 >= Count); for a 4-square route only step 3 can match.
					if (m_PlayerRoute[indexStep].y == m_MapCharacterTouchHistory[indexChara].MapCharacterPosition.y && indexStep + 1 >= m_PlayerRoute.Count)
					{
						// 同じ位置を見つけたので矛盾が無い限り領域を設定する
						m_MapCharacterTouchHistory[indexChara].IsTouched = true;
						m_MapCharacterTouchHistory[indexChara].TouchStep = indexStep;
						m_IsForceStopMovingStep = indexStep;
						m_IsForceStopMoving = true;
						Debug.Log("InvestigateTouchMapCharacterPositions ... Touched!!! Step: " + indexStep);
					}
				}
			}
		}
	}

	// 駅伝キャラ衝突位置設定
	public void InvestigateTouchEkidenCharacterPositions()
	{
		// Same rule as the map-character scan: only the last route square can match, and
		// m_IsForceStopEkidenMovingStep stays -1 otherwise.
		m_IsForceStopEkidenMovingStep = -1;

		if (m_PlayerRoute.Count <= 0) return;	// プレイヤールートが未登録だったら何もしない
		if (m_EkidenCharacterTouchHistory.Count <= 0) return;	// 駅伝キャラ情報がなかったら何もしない

		// プレイヤールート上の駅伝キャラの位置を仕込む
		for (int indexStep = 0; indexStep < m_PlayerRoute.Count; ++indexStep)
		{
			for (int indexChara = 0; indexChara < m_EkidenCharacterTouchHistory.Count; ++indexChara)
			{
				// This loop checks every entry, including ones already marked touched.
				if (m_PlayerRoute[indexStep].x == m_EkidenCharacterTouchHistory[indexChara].EkidenCharacterPosition.x)
				{
					if (m_PlayerRoute[indexStep].y == m_EkidenCharacterTouchHistory[indexChara].EkidenCharacterPosition.y && indexStep + 1 >= m_PlayerRoute.Count)
					{
						// 同じ位置を見つけたので矛盾が無い限り領域を設定する
						m_EkidenCharacterTouchHistory[indexChara].IsTouched = true;
						m_EkidenCharacterTouchHistory[indexChara].TouchStep = indexStep;
						m_IsForceStopEkidenMovingStep = indexStep;
						m_IsForceStopEkidenMoving = true;
						Debug.Log("InvestigateTouchEkidenCharacterPositions ... Touched!!! Step: " + indexStep);
					}
				}
			}
		}
	}

	// 現在の歩数でマップキャラ移動強制停止かどうか取得
	public bool IsForceStopAllCharacterMovingAtStep(int step)
	{
		// -1 means no touch was found this turn, so no real step index matches.
		if (step == m_IsForceStopMovingStep)
		{
			return true;
		}
		return false;
	}

	// マップキャラ移動強制可能状態取得
	public bool IsForceStopAllCharacterMoving()
	{
		return m_IsForceStopMoving;
	}

	// マップキャラ移動強制可能状態設定
	public void SetForceStopAllCharacterMoving(bool state)
	{
		// Lets movement code lower or raise the flag directly; the Play* methods also lower it.
		m_IsForceStopMoving = state;
	}

	// マップキャラ移動の強制停止アニメ実行
	public void PlayMapCharacterAction(int step)
	{
		// Starts the touch action of every character whose TouchStep equals step and whose
		// GetRequested is false, without waiting for them.
		bool isPlay = false;
		for (int i = 0; i < m_MapCharacterTouchHistory.Count; ++i)
		{
			if (m_MapCharacterTouchHistory[i].TouchStep == step)
			{
				MapCharacterPiece mapChara = MapCharacterController.Instance.SearchMapCharacter(m_MapCharacterTouchHistory[i].MapCharacterId);
				if (mapChara != null)
				{
					if (mapChara.GetRequested() == false)
					{
						StartCoroutine(mapChara.PlayTouchAction());
						isPlay = true;
					}
				}
			}

			// On the last entry, if nothing was started, the force-stop flag is lowered; with an
			// empty list the loop never runs and the flag stays as it was.
			if ((i + 1) >= m_MapCharacterTouchHistory.Count && !isPlay )
			{
				// 歩みを進める必要が無くなったので終了
				m_IsForceStopMoving = false;
				break;
			}
		}

	}

	// マップキャラ移動の強制停止アニメ実行 コルーチン生成
	public IEnumerator PlayMapCharacterActionFlow(int step)
	{
		// Coroutine form of PlayMapCharacterAction for callers that must wait for the actions to
		// finish.
		bool isPlay = false;
		for (int i = 0; i < m_MapCharacterTouchHistory.Count; ++i)
		{
			if (m_MapCharacterTouchHistory[i].TouchStep == step)
			{
				MapCharacterPiece mapChara = MapCharacterController.Instance.SearchMapCharacter(m_MapCharacterTouchHistory[i].MapCharacterId);
				if (mapChara != null)
				{
					if (mapChara.GetRequested() == false)
					{
						// Each action is awaited before the next entry is checked, so several
						// touched characters play one after another.
						yield return StartCoroutine(mapChara.PlayTouchAction());
						isPlay = true;
					}
				}
			}

			if ((i + 1) >= m_MapCharacterTouchHistory.Count && !isPlay)
			{
				// 歩みを進める必要が無くなったので終了
				m_IsForceStopMoving = false;
				break;
			}
		}

		// One extra frame after all actions so the caller resumes on the following frame.
		yield return null;
	}


	// 現在の歩数で駅伝キャラ移動強制停止かどうか取得
	public bool IsForceStopAllEkidenCharacterMovingAtStep(int step)
	{
		// -1 means no Ekiden touch this turn.
		if (step == m_IsForceStopEkidenMovingStep)
		{
			return true;
		}
		return false;
	}

	// 駅伝キャラ移動強制可能状態取得
	public bool IsForceStopAllEkidenCharacterMoving()
	{
		return m_IsForceStopEkidenMoving;
	}

	// 駅伝キャラ移動強制可能状態設定
	public void SetForceStopAllEkidenCharacterMoving(bool state)
	{
		m_IsForceStopEkidenMoving = state;
	}

	// 駅伝キャラ移動の強制停止アニメ実行
	public void PlayEkidenCharacterAction(int step)
	{
		// Ekiden version of PlayMapCharacterAction; it looks characters up with
		// SearchEkidenCharacter and passes false to PlayTouchAction.
		bool isPlay = false;
		for (int i = 0; i < m_EkidenCharacterTouchHistory.Count; ++i)
		{
			if (m_EkidenCharacterTouchHistory[i].TouchStep == step)
			{
				EkidenCharacterPiece ekidenChara = EkidenCharacterController.Instance.SearchEkidenCharacter(m_EkidenCharacterTouchHistory[i].EkidenCharacterId);
				if (ekidenChara != null)
				{
					if (ekidenChara.GetRequested() == false)
					{
						StartCoroutine(ekidenChara.PlayTouchAction(false));
						isPlay = true;
					}
				}
			}

			if ((i + 1) >= m_EkidenCharacterTouchHistory.Count && !isPlay)
			{
				// 歩みを進める必要が無くなったので終了
				m_IsForceStopEkidenMoving = false;
				break;
			}
		}
	}

	// 駅伝キャラ移動の強制停止アニメ実行 コルーチン生成
	public IEnumerator PlayEkidenCharacterActionFlow(int step, bool destinationFlag)
	{
		// Awaited variant; it looks characters up with SearchEkidenCharacterCharaId and passes the
		// caller's destinationFlag through to PlayTouchAction.
		bool isPlay = false;
		for (int i = 0; i < m_EkidenCharacterTouchHistory.Count; ++i)
		{
			if (m_EkidenCharacterTouchHistory[i].TouchStep == step)
			{
				EkidenCharacterPiece ekidenChara = EkidenCharacterController.Instance.SearchEkidenCharacterCharaId(m_EkidenCharacterTouchHistory[i].EkidenCharacterId);
				if (ekidenChara != null)
				{
					if (ekidenChara.GetRequested() == false)
					{
						yield return StartCoroutine(ekidenChara.PlayTouchAction(destinationFlag));
						isPlay = true;
					}
				}
			}

			if ((i + 1) >= m_EkidenCharacterTouchHistory.Count && !isPlay)
			{
				// 歩みを進める必要が無くなったので終了
				m_IsForceStopEkidenMoving = false;
				break;
			}
		}

		yield return null;
	}


	// リリィ衝突履歴
	// 結局リリィの衝突履歴はリリィ以外におかれることは無かったので専用データにする
	public class LilizabethTouchHistory
	{
		/// <summary>
		/// Single record, since there is at most one Lilizabeth; IsUseBadge is set by
		/// ReportLilizabethUseBadge and read by IsUseLilizabethBadge.
		/// </summary>
		public Vector2i LilizabethPosition;
		public int TouchStep;
		public bool IsTouched;
		public bool IsUseBadge;

		public LilizabethTouchHistory()
		{
			LilizabethPosition = new Vector2i(0, 0);
			TouchStep = -1;
			IsTouched = false;
			IsUseBadge = false;
		}

		public bool IsPlayerTouchStep(int step)
		{
			if (IsTouched) return false;
			return (step == TouchStep);
		}

		public bool IsPlayerTouchPos(Vector2i pos)
		{
			if (IsTouched) return false;
			return (pos.x == LilizabethPosition.x && pos.y == LilizabethPosition.y);
		}
	};
	/// <summary>
	/// Replaced by a fresh record in Initialize, in each Ready state and in ReportLilizabethState,
	/// so a report overwrites the previous one.
	/// </summary>
	private LilizabethTouchHistory m_LilizabethTouchHistory;
	private bool m_IsForceStopMovingLilizabeth;
	private int m_IsForceStopMovingStepLilizabeth; // 衝突時の歩数

	// リリィ情報をストックする
	public void ReportLilizabethState(Vector2i pos)
	{
		// A new record also clears any touch or badge flag from the previous report.
		m_LilizabethTouchHistory = new LilizabethTouchHistory();
		m_LilizabethTouchHistory.LilizabethPosition.x = pos.x;
		m_LilizabethTouchHistory.LilizabethPosition.y = pos.y;
		Debug.Log("ReportLilizabethState pos: " + pos.x + " " + pos.y);
	}

	// リリィ用にバッジ使用したかどうか
	public void ReportLilizabethUseBadge()
	{
		// Assumes Initialize has run so the record exists.
		m_LilizabethTouchHistory.IsUseBadge = true;
	}

	// リリィ衝突位置設定
	public void InvestigateTouchLilizabethPosition()
	{
		// Reset first so an empty route or a missing record leaves no step matching.
		m_IsForceStopMovingStepLilizabeth = -1;

		if (m_PlayerRoute.Count <= 0) return;							// プレイヤールートが未登録だったら何もしない
		if (m_LilizabethTouchHistory == null) return;					// リリィ情報がなかったら何もしない

		// プレイヤールート上のリリィの位置を仕込む
		for (int indexStep = 0; indexStep < m_PlayerRoute.Count; ++indexStep)
		{
			// Unlike the character scans, any square on the route can match, and once a match is
			// found the remaining steps are skipped, so the earliest step wins.
			if (m_LilizabethTouchHistory.IsTouched) continue;
			if (m_PlayerRoute[indexStep].x == m_LilizabethTouchHistory.LilizabethPosition.x)
			{
				if (m_PlayerRoute[indexStep].y == m_LilizabethTouchHistory.LilizabethPosition.y)
				{
					// 同じ位置を見つけたので矛盾が無い限り領域を設定する
					m_LilizabethTouchHistory.IsTouched = true;
					m_LilizabethTouchHistory.TouchStep = indexStep;
					m_IsForceStopMovingStepLilizabeth = indexStep;
					m_IsForceStopMovingLilizabeth = true;
					Debug.Log("InvestigateTouchLilizabethPositions ... Touched!!! Step: " + indexStep);
				}
			}
		}
	}

	// 現在の歩数でマップキャラ移動強制停止かどうか取得
	public bool IsForceStopAllCharacterMovingAtStepLilizabeth(int step)
	{
		// Compares against the step found by InvestigateTouchLilizabethPosition; -1 when there was
		// none.
		if (step == m_IsForceStopMovingStepLilizabeth)
		{
			return true;
		}
		return false;
	}

	// マップキャラ移動強制可能状態取得
	public bool IsForceStopAllCharacterMovingLilizabeth()
	{
		return m_IsForceStopMovingLilizabeth;
	}

	// マップキャラ移動強制可能状態設定
	public void SetForceStopAllCharacterMovingLilizabeth(bool state)
	{
		m_IsForceStopMovingLilizabeth = state;
	}

	// リリィ用にバッジ使用したかどうか
	public bool IsUseLilizabethBadge()
	{
		// Reads the current record, so it reflects only badge use reported since the last
		// ReportLilizabethState or Ready.
		return m_LilizabethTouchHistory.IsUseBadge;
	}

	// タスクの作成
	void CreateStateTask()
	{
		// Enum.GetNames follows declaration order, so slot index equals the State's integer value,
		// which SetState relies on.
		string[] names = Enum.GetNames(typeof(State));
		m_StateTaskArray = new StateTaskArray[names.Length];
		for (int index = 0; index < names.Length; ++index)
		{
			string taskName = "GameSugorokuPart" + names[index].ToString();
			// The name is "GameSugorokuPart" plus the state name, e.g. State.PlayerMove gives
			// GameSugorokuPartPlayerMove; Type.GetType with no namespace or assembly name finds
			// only types in the calling assembly or mscorlib, otherwise null and the slot stays
			// empty.
			Type type = Type.GetType(taskName);
			if(type != null)
			{
				m_StateTaskArray[index] = new StateTaskArray();
				// The task is added as a component on this object and started disabled; SetState
				// enables it only while its state is current.
				m_StateTaskArray[index].StateTask = gameObject.AddComponent(type) as IGameSceneTask;
				m_StateTaskArray[index].Behavior = gameObject.GetComponent(type) as MonoBehaviour;
				m_StateTaskArray[index].Behavior.enabled = false;
			}
		}
	}

	/// <summary>
	/// ゲーム開始準備
	/// </summary>
	void Ready()
	{
		// Shows the dice and refreshes the menu icons and marker; each manager is skipped when it
		// is absent.
		if (BoardItemManager.Instance != null)
		{
			BoardItemManager.Instance.ShowDice();
		}

		if (GameMenuController.Instance != null)
		{
			GameMenuController.Instance.UpdateItemIcon();
			GameMenuController.Instance.SetActivePlayerMarker(true);
		}
	}

	// ステートの選択
	public IEnumerator ExecuteUpdater()
	{
		// The loop runs only on the player's own map; on another user's map the coroutine ends at
		// once.
		if (GameSceneController.Instance.IsNowMyMap == false) { yield break; }

		Ready();

		// Waits one frame after the first Ready call before entering the Ready state.
		yield return null;
		SetState(State.Ready);	// 最初の時にサイコロが表示される問題につき整理

		while (true)
		{
			switch (m_State)
			{
				case State.Ready:
					{
						// During a tutorial all taps are blocked while the turn start runs.
						if (TutorialManager.Instance != null && TutorialManager.Instance.IsNowEnableTutorial())
						{
							var tapMask = MenuSysManager.Instance.GetTutorialTapMask();
							if (tapMask != null)
							{
								tapMask.DisableTapAll();
							}
						}

						Ready();

						#region OpenCheck
						// Mission checks must finish registering before events play, so the loop
						// waits while registration is in progress.
						MissionManager.Instance.OpenCheck();
						while (MissionManager.Instance != null && MissionManager.Instance.IsMissionRegisting())
						{
							yield return null;
						}
						#endregion

						#region Event Play
						// フェードが終わったことを確認！
						var fade = MenuSysManager.Instance.GetFade();
						// Events wait until the screen fade is fully transparent.
						while (fade.BaseColor.a > 0)
						{
							yield return null;
						}
						// The message below plays only outside a tutorial and login, in world 2,
						// when the mission reward is not yet received and the first-info flag
						// still allows it.
						if (TutorialManager.Instance.IsNowEnableTutorial() == false && UserDataManager.Instance.Profile.m_IsNowLogin == false && UserDataManager.Instance.Profile.m_PlayWorld == 2)
						{
							if (UserDataManager.Instance.Mission.IsMissionRewardReceived(201706001) == false)
							{
								if (UserDataManager.Instance.Profile.IsFirstInfoStatus(MenuDefs.FirstInfoType.ArrivalTrainingIsland))
								{
									StartCoroutine(App.SingletonMonoBehaviour<TalkCharacterManager>.Instance.PlayCharacterMessageContinuous(611301));
									Debug.Log("FirstInfo : ArrivalTrainingIsland");
									// The first-info flag is set and saved straight away so the
									// message is not played again on a later turn.
									UserDataManager.Instance.Profile.m_FirstInfoFlag[(int)MenuDefs.FirstInfoType.ArrivalTrainingIsland] = true;
									UserDataManager.Instance.SaveData();
								}
							}
							else
							{
								// With the reward already received the message is skipped, but the
								// flag is still set and saved the same way.
								if (UserDataManager.Instance.Profile.IsFirstInfoStatus(MenuDefs.FirstInfoType.ArrivalTrainingIsland))
								{
									Debug.Log("FirstInfo : ArrivalTrainingIsland (already played)");
									UserDataManager.Instance.Profile.m_FirstInfoFlag[(int)MenuDefs.FirstInfoType.ArrivalTrainingIsland] = true;
									UserDataManager.Instance.SaveData();
								}
							}
						}

						// ログインボーナスを演出の前
						if (UserDataManager.Instance != null)
						{
							// The login bonus flow is awaited before the turn-start events, and
							// the login flag is cleared afterwards.
							yield return StartCoroutine(UserDataManager.Instance.Profile.GerLoginBonusFlow());
							//フラグ初期化
							UserDataManager.Instance.Profile.m_IsNowLogin = false;
						}

						// ターン開始
						if (TutorialManager.CheckAndPlayTutorial(TutorialDefs.TimingType.TurnStart) == true) yield return null;
						// Map characters are created before the next state is chosen.
						yield return StartCoroutine(MapCharacterController.Instance.CheckAndCreateMapCharacter());
						#endregion

						// A pending destination update goes through the DistinationInfo state
						// first; otherwise the turn jumps straight to WaitDice.
						if (RequestNewDistinationInfo)
						{
							// 目的地ゲット
							SetState(State.DistinationInfo);
							RequestNewDistinationInfo = false;
						}
						else
						{
							// 演出無しの場合には直にサイコロまで飛ばす
							SetState(State.WaitDice);
						}

						// マップキャラ衝突経歴クリア
						Debug.Log("m_crossHistory Clear!!");
						// Crossing and touch records from the previous turn are cleared here, at
						// the start of each turn and before the move events below are sent.
						m_crossHistory.Clear();
						m_MapCharacterTouchHistory.Clear();
						m_LilizabethTouchHistory = new LilizabethTouchHistory();

						// Each event is sent to objects tagged "Player" only when at least one
						// such character exists.
						if (MapCharacterController.Instance.NumNowMapCharacter() > 0)
						{
							GameObjectUtil.CallExecuteEventToTagGameObjects("Player",
																			null,
																			(IMoveMapCharacterEvent reciever, BaseEventData y) =>
							{
								reciever.OnMapCharacterMove();
							});
						}
						if (EkidenCharacterController.Instance != null && EkidenCharacterController.Instance.NumNowEkidenCharacter() > 0)
						{
							GameObjectUtil.CallExecuteEventToTagGameObjects("Player",
																			null,
																			(IMoveEkidenCharacterEvent reciever, BaseEventData y) =>
							{
								reciever.OnEkidenCharacterMove();
							});
						}



						//リリィオブジェクトにフィールド移動の事を伝える
						if (LilizabethController.Instance.IsOnBoardLilizabethWithinArrival())
						{
							// Reports the map position only when IsOnBoardLilizabethWithinArrival
							// is true.
							LilizabethController.Instance.ReportLilizabethMapPosition();
						}

						// 他プレイヤーの画像更新
						if (FriendPlayerController.Instance != null)
						{
							FriendPlayerController.Instance.UpdateFriendListByTurn();
						}
						break;
					}
				// Friend pre-move data is requested first, then every friend is told to set up its
				// move; the state then advances to PlayerMove.
				case State.FriendMoveInit:
					{
						// 移動量に応じて変化する他プレイヤーの移動前情報をリクエスト
						FriendPlayerController.Instance.MoveStartInit();

						// 他プレイヤーの移動初期化を伝える
						if (UserDataManager.Instance.Board.NumNowFriend() > 0)
						{
							GameObjectUtil.CallExecuteEventToTagGameObjects("Player",
																			null,
																			(IMoveFriendEvent reciever, BaseEventData y) =>
							{
								reciever.OnFriendMove();
							});
						}
					}
					// Advances only if nothing else changed the state during this frame.
					NextState(State.FriendMoveInit);
					break;
				case State.PlayerMove:
					// A pending extra move is applied once and zeroed so it is not applied again
					// on a later pass.
					if (m_ExtMoveCount > 0)
					{
						// 別口実行されるとここが０になっている場合がある|論理が不明確につきガード入れる
						if (m_PlayerMoveController != null)
						{
							m_PlayerMoveController.MoveSet(m_ExtMoveCount);
						}
						m_ExtMoveCount = 0;
					}
					NextState(State.PlayerMove);
					break;
				case State.PlayerExtMove:
					// The saved zoom is restored before advancing to PlayerMoveEnd.
					GameCameraController.Instance.ResetZoomToSaved(1f);
					NextState(State.PlayerExtMove);
					break;
				case State.PlayerMoveEnd:
					{
						// マス特化移動終了後、NPC移動開始前チュートリアル
						if (TutorialManager.CheckAndPlayTutorial(TutorialDefs.TimingType.LilizabethCheck) == true) yield return null;

						// 他プレイヤーにプレイヤー移動が終わった事をメッセージで伝える
						if (UserDataManager.Instance.Board.NumNowFriend() > 0)
						{
							// Friends are told the player's move has ended, after the tutorial
							// check above.
							GameObjectUtil.CallExecuteEventToTagGameObjects("Player",
																			null,
																			(IMoveEndFriendEvent reciever, BaseEventData y) =>
							{
								reciever.OnFriendMoveEnd();
							});
						}
					}
					// Advances to NPCMoving.
					NextState(State.PlayerMoveEnd);
					break;
				case State.NPCMoving:
					// リリィオブジェクトが再生される状態なのかを確認
					if (LilizabethController.Instance.IsActive())
					{
						// The NPC move event is sent only when the Lilizabeth controller reports
						// itself active.
						GameObjectUtil.CallExecuteEventToTagGameObjects("Player",
																		null,
																		(IMoveNPCEvent reciever, BaseEventData y) =>
						{
							reciever.OnNPCMove();
						});
					}
					NextState(State.NPCMoving);
					break;
				// While Lilizabeth is active the state is left unchanged and checked again on the
				// next frame; only when it is inactive does the turn advance to TurnEnd.
				case State.NPCMoveEnd:
					{
						// リリィオブジェクトが再生されているのならスキップ
						if (LilizabethController.Instance.IsActive())
						{
							break;
						}
						else
						{
							if (m_State == State.NPCMoveEnd)
							{
								NextState(State.NPCMoveEnd);
							}
						}
					}
					break;
				case State.TurnEnd:
					{
						// 最終位置の更新（通信に先立って）
						int lastMapId = UserDataManager.Instance.Board.Position.x * 1000 + UserDataManager.Instance.Board.Position.y;				// ゲーム開始時の位置
						// Map ids pack a grid as x * 1000 + y, e.g. position (12,34) becomes
						// 12034; lastMapId is the turn's starting square and diceMapId where the
						// player stopped.
						int diceMapId = UserDataManager.Instance.Board.MovedPosition.x * 1000 + UserDataManager.Instance.Board.MovedPosition.y;	// 止まった位置

						// Cached dice values are cleared and the board's previous state replaced
						// with the current one before the server request.
						UserDataManager.Instance.CacheDiceValues(new int[0]);
						UserDataManager.Instance.Board.SetPrevStateFromNowState();	// 着任済みマスと新マスの切り替え

						// Only the first new destination id is sent; an empty result is replaced
						// by a one-element array holding 0 so index 0 always exists.
						int[] addDistMapId = UserDataManager.Instance.Board.PullNewDistinations();					// 目的地追加情報　1つしか生成しない前提の中、現在民族戦とのからみで複数出来てしまう仕様になっている

						if (addDistMapId.Length == 0)
						{
							addDistMapId = new int[1];
						}

						// Sent as 1 when the user moved by item this turn, otherwise 0.
						int useTicketWarp = 0;
						if(UserDataManager.Instance.Profile.m_IsUserMoveItemFlag == true)
						{
							useTicketWarp = 1;
						}

						// ターンエンド
						int handle = NetworkManager.Instance.Request(new NetworkRequestTurnEnd(UserDataManager.Instance.Profile.m_PlayWorld, lastMapId, diceMapId, addDistMapId[0], useTicketWarp));
						// A handle of 0 means no request was queued, so there is nothing to wait
						// for; otherwise the loop yields a frame at a time until the request is
						// done.
						if (handle != 0)
						{
							while (NetworkManager.Instance.RequestIsDone(handle) != true) { yield return null; }
						}

						// ボード内アイテム更新
						if (BoardItemManager.Instance != null)
						{
							BoardItemManager.Instance.UpdateItem();
						}

						// 攻略物ターンサイクルを進める
						UserDataManager.Instance.Board.AddNumTurnToDistination();

						// 他プレイヤーの位置情報更新
						FriendPlayerController.Instance.OnTurnEnd();

						// ターン終了後のリリィ生成判定を行う
						LilizabethController.Instance.OnTurnEnd();

						MapCharacterController.Instance.OnTurnEnd();
						EkidenCharacterController.Instance.OnTurnEnd();

						// When the server's open state for multi-destinations differs from the
						// local one, fresh information is fetched before the open and close checks
						// below.
						bool isNowOpenServer = UserDataManager.Instance.Board.MultiDistinationsServerState;
						bool isNowOpenLocal = UserDataManager.Instance.Board.IsNowOpenMultiDistination();
						if (isNowOpenServer != isNowOpenLocal)
						{
							handle = NetworkManager.Instance.Request(new NetworkRequestMultiGoalNowInformation(UserDataManager.Instance.Profile.m_PlayWorld));
							if (handle != 0)
							{
								while (NetworkManager.Instance.RequestIsDone(handle) != true) { yield return null; }
							}
						}

						// 攻略物の夜明け、日没を取得
						CheckDeleteMultiDistination();
						// Closing is checked before opening; each helper raises
						// RequestNewDistinationInfo only when it returns ids.
						CheckNewMultiDistination();

						// If both sides say open but the goal time check fails, the open
						// destinations are closed, the server is asked again, and the open ones
						// are fetched anew.
						if (UserDataManager.Instance.Board.MultiDistinationsServerState)
						{
							// サーバー側でオープンしている
							if (UserDataManager.Instance.Board.IsNowOpenMultiDistination())
							{
								// ローカル側がクローズしている
								if (UserDataManager.Instance.Board.IsGoalTimeCorrect() == false)
								{
									ForceDeleteMultiDistination();
									handle = NetworkManager.Instance.Request(new NetworkRequestMultiGoalNowInformation(UserDataManager.Instance.Profile.m_PlayWorld));
									if (handle != 0)
									{
										while (NetworkManager.Instance.RequestIsDone(handle) != true) { yield return null; }
									}
									ForceNewMultiDistination();
								}
							}
						}


						// 駅伝が開始していたら強制で終了させて報酬を配る
						if (UserDataManager.Instance.Profile.IsOpenEkidenInTruenEnd() == true &&
							UserDataManager.Instance.Profile.IsOpenEkidenRanking() == false)
						{
							Debug.Log("Event start in Turn End !!!!");
							// The Ekiden flow is awaited only when IsOpenEkidenInTruenEnd is true
							// and IsOpenEkidenRanking is false.
							yield return StartCoroutine(UserDataManager.Instance.Profile.CheckEkidenFlow(null));
						}
						else
						{
							Debug.Log("Event not start in Turn End ....");
						}

						// ここでjump一覧の更新を行う
						FieldMapController.Instance.MapJumpObjUpdate();
						// Saved after the jump list update and before the mission check and
						// tutorial.
						UserDataManager.Instance.SaveData();
						// ミッション達成チェック
						MissionManager.Instance.AchievementCheck();

						// ターン終了
						if (TutorialManager.CheckAndPlayTutorial(TutorialDefs.TimingType.EndTurn,true) == true) yield return null;

						// Routes are emptied after all turn-end work, ready for the next turn's
						// reports.
						m_PlayerRoute.Clear();
						m_FriendRoute.Clear();
						m_PlayerCurrentPosition =new Vector2i(0,0);
						m_FriendCurrentPosition.Clear();

						// TurnEnd leads back to Ready, starting the next turn.
						NextState(State.TurnEnd);

						App.SingletonMonoBehaviour<GameMenuController>.Instance.UpdateDataDisplay();
					}
					break;

				// The ABUpdate state does nothing here; the loop just yields each frame.
				case State.ABUpdate:
					break;
				default:
					break;
			}


			yield return null;
		}
	}

	// ステートの切り替え
	public void SetState(State state)
	{
		// The previous task's behaviour is disabled before anything else so only one state task
		// runs at a time.
		if (m_CurrentStateTask != null)
		{
			MonoBehaviour mb = GetStateBehaviorFromTask(m_CurrentStateTask);
			if (mb != null)
			{
				mb.enabled = false;
			}
			m_CurrentStateTask = null;
		}
		// Camera scrolling is on only in the WaitDice, SelectGrid and PlayerExtMove states: it is
		// enabled when entering that group from outside and disabled when leaving it, e.g.
		// WaitDice to ShotDice disables it and PlayerMove to PlayerExtMove enables it.
		if (state == State.WaitDice || state == State.SelectGrid || state == State.PlayerExtMove)
		{
			if (m_State != State.WaitDice && m_State != State.SelectGrid && m_State != State.PlayerExtMove)
			{
				GameCameraController.Instance.SetScrollEnable(true);
			}
		}
		if (m_State == State.WaitDice || m_State == State.SelectGrid || m_State == State.PlayerExtMove)
		{
			if (state != State.WaitDice && state != State.SelectGrid && state != State.PlayerExtMove)
			{
				GameCameraController.Instance.SetScrollEnable(false);
			}
		}

		// States with a task component get it enabled and its updater pushed to
		// GameSceneController; states without one only change m_State and are handled by the
		// switch in ExecuteUpdater.
		if (m_StateTaskArray[(int)state] != null)
		{
			m_State = state;
			m_StateTaskArray[(int)state].Behavior.enabled = true;
			m_CurrentStateTask = m_StateTaskArray[(int)state].StateTask;
			App.SingletonMonoBehaviour<GameSceneController>.Instance.PushTask(m_CurrentStateTask.ExecuteUpdater());
		}
		// タスクでないのもあるのでif分に
		else
		{
			// タスクは無くても切り替わったので
			m_State = state;
		}

		// The dice manager is told it is in the waiting state only in WaitDice and cleared in
		// every other state.
		if (m_State == State.WaitDice)
		{
			DiceShotManager.Instance.SetDiceWaitState(true);
		}else{
			DiceShotManager.Instance.SetDiceWaitState(false);
		}
	}

	// 次のステートに進行する
	public void NextState(State myState)
	{
		// The caller names the state it is finishing; if the state has already moved on, the call
		// does nothing, so a late caller cannot skip a step.
		if (m_State == myState)
		{
			State nextstate = myState;
			switch (myState)
			{
				case State.Ready:
					nextstate = State.DistinationInfo;
					break;
				case State.DistinationInfo:
					nextstate = State.WaitDice;
					break;
				case State.WaitDice:
					nextstate = State.ShotDice;
					break;
				case State.ShotDice:
					nextstate = State.SelectGrid;
					break;
				case State.SelectGrid:
					nextstate = State.FriendMoveInit;
					break;
				case State.FriendMoveInit:
					nextstate = State.PlayerMove;
					break;
				case State.PlayerMove:
					nextstate = State.PlayerExtMove;
					break;
				case State.PlayerExtMove:
					nextstate = State.PlayerMoveEnd;
					break;
				case State.PlayerMoveEnd:
					nextstate = State.NPCMoving;
					break;
				case State.NPCMoving:
					nextstate = State.NPCMoveEnd;
					break;
				case State.NPCMoveEnd:
					nextstate = State.TurnEnd;
					break;
				case State.TurnEnd:
					nextstate = State.Ready;
					break;
				// ABUpdate maps to itself, so advancing from it re-enters the same state.
				case State.ABUpdate:
					nextstate = State.ABUpdate;
					break;
			}
			SetState(nextstate);
		}
	}

	// ステートを実行するコントローラのスクリプトを取得する
	private MonoBehaviour GetStateBehaviorFromTask(IGameSceneTask task)
	{
		// Linear search by reference over the task slots, skipping empty ones; null when the task
		// is not found.
		for (int index = 0; index < m_StateTaskArray.Length; ++index)
		{
			if (m_StateTaskArray[index] != null)
			{
				if (m_StateTaskArray[index].StateTask == task)
				{
					return m_StateTaskArray[index].Behavior;
				}
			}
		}
		return null;
	}

	// 目的地情報の更新
	public void SetNewDistination(int[] newDist)
	{
		// Hands the ids to the destination-info component if present, and always raises the flag
		// so the next Ready shows them.
		GameSugorokuPartDistinationInfo info = GetComponent<GameSugorokuPartDistinationInfo>();
		if (info != null)
		{
			info.SetNewDistination(newDist);
		}
		RequestNewDistinationInfo = true;
	}

	private void CheckNewMultiDistination()
	{
		// Newly opened multi-destinations from the board; only a non-empty result is passed on and
		// raises the flag.
		int[] res = UserDataManager.Instance.Board.CheckAndOpenMultiDistination();
		if (res.Length > 0)
		{
			GameSugorokuPartDistinationInfo info = GetComponent<GameSugorokuPartDistinationInfo>();
			if (info != null)
			{
				info.SetMultiNewDistination(res);
			}
			RequestNewDistinationInfo = true;
		}
	}

	private void CheckDeleteMultiDistination()
	{
		// Multi-destinations the board has just closed, passed on for removal with the same
		// non-empty rule.
		int[] res = UserDataManager.Instance.Board.CheckAndCloseMultiDistination();
		if (res.Length > 0)
		{
			GameSugorokuPartDistinationInfo info = GetComponent<GameSugorokuPartDistinationInfo>();
			if (info != null)
			{
				info.SetMultidDeleteDistination(res);
			}
			RequestNewDistinationInfo = true;
		}
	}

	private void ForceNewMultiDistination()
	{
		// Forced variant used after a failed goal time check in TurnEnd; same non-empty rule.
		int[] res = UserDataManager.Instance.Board.ForceGetOpenMultiDistination();
		if (res.Length > 0)
		{
			GameSugorokuPartDistinationInfo info = GetComponent<GameSugorokuPartDistinationInfo>();
			if (info != null)
			{
				info.SetMultiNewDistination(res);
			}
			RequestNewDistinationInfo = true;
		}
	}

	private void ForceDeleteMultiDistination()
	{
		// Forced close list; same non-empty rule.
		int[] res = UserDataManager.Instance.Board.ForceGetCloseMultiDistination();
		if (res.Length > 0)
		{
			GameSugorokuPartDistinationInfo info = GetComponent<GameSugorokuPartDistinationInfo>();
			if (info != null)
			{
				info.SetMultidDeleteDistination(res);
			}
			RequestNewDistinationInfo = true;
		}
	}

	// 新たな攻略目標が設定されたときの通知
	public void OnRenewDistination(int removecity, int newCity)
	{
		// The new city is wrapped into a one-element array for SetNewDistination, and the board's
		// turn count toward the destination is reset.
		int[] distination = new int[1];
		distination[0] = newCity;

		SetNewDistination(distination);

		UserDataManager.Instance.Board.ResetNumTurnToDistination();
	}

	#region 開示演出
	public void OnActDistinationInfoForAreaOpen(int[] distination, System.Action endAction)
	{
		// Passes the ids and callback to the destination-info component; if the component is
		// missing nothing runs, including endAction.
		GameSugorokuPartDistinationInfo info = GetComponent<GameSugorokuPartDistinationInfo>();
		if (info != null )
		{
			info.OnActOpenDestinationInfo(distination, endAction);
		}
	}
	#endregion

	public void SetMultiDestRemoveRequest(int[] removeMultiDest)
	{
		// Unlike the private helpers, the flag is raised even when the array is empty or the
		// component is missing.
		GameSugorokuPartDistinationInfo info = GetComponent<GameSugorokuPartDistinationInfo>();
		if (info != null)
		{
			info.SetMultidDeleteDistination(removeMultiDest);
		}
		RequestNewDistinationInfo = true;
	}

	public List<CrossHistory> GetCrossHistory()
	{
		// Returns the live list, so it is cleared by the next Ready state.
		return m_crossHistory;
	}

	/// <summary>
	/// AB更新が必要か調べる。
	/// </summary>
	/// <returns></returns>
	public bool ABUpdateCheckAndInfo()
	{
		// 不正な数値情報
		if (GameSceneController.Instance.CheckInputBeyondTheBorder())
		{
			return true;
		}

		// Returns true on an input border failure without opening anything, false when
		// IsAssetBundleUpdate is false, and otherwise opens a dialog, parks the state machine in
		// ABUpdate and returns true.
		if (UserDataManager.Instance.IsAssetBundleUpdate == false)
		{
			return false;
		}
		else
		{
			MenuDialogDecide.OpenParameter param = new MenuDialogDecide.OpenParameter();
			param.ButtonName = MasterDataManager.Instance.GetText(MasterDataManager.TextCategory.Global, (int)MasterTextGlobalDefine.ID.Ok, true);
			string contentsTitle = MasterDataManager.Instance.GetText(MasterDataManager.TextCategory.Home, (int)MasterTextHomeDefine.ID.AB_UPDATE_TITLE, true);
			string contents = MasterDataManager.Instance.GetText(MasterDataManager.TextCategory.Home, (int)MasterTextHomeDefine.ID.AB_UPDATE_INFO, true);
			DialogParameter.OpenParameter openParam = new DialogParameter.OpenParameter(contentsTitle,
				contents, null, param, TextAnchor.UpperCenter);

            // Closing the dialog starts the move to the title screen.
            MenuDialogManager.OnDialogClose closeEvent = (object arg) =>
			{
				StartCoroutine(TitleJump());
			};
			MenuDialogManager.Instance.OpenDialog(MenuDialogId.SysDialogStart, closeEvent, openParam, true);
			// Parks the loop in ABUpdate so no turn continues behind the dialog.
			SetState(State.ABUpdate);
			return true;
		}
	}

	// 待機中につき
	private IEnumerator TitleJump()
	{
		// Sets the fade to black and asks the scene controller for the title screen.
		var fade = MenuSysManager.Instance.GetFade();
		fade.SetFadeColor(UIFade.ColorTypes.Black);

		GameSceneController.Instance.GotoTitle();
		// Keeps yielding each frame and never finishes on its own.
		while (true)
		{
			yield return null;
		}
	}
}
