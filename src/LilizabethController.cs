/*
 * Controls a single wandering NPC piece on a turn-based board: when it appears, where it starts,
 * which positions it walks through and how it leaves. At each turn end, OnTurnEnd counts the turns
 * the player has met the level condition. Once enough turns have passed,
 * CheckAndCreateOrDestroyCharacter picks a start panel at least StartDistance steps away along a
 * reachable route and spawns the piece. The piece follows positions queued in m_PlayerMoveHistory:
 * DequeueRouteData takes them out, while SetLilizabethRoute and EnqueueRouteData refill the queue.
 * Turn counters are mirrored into the saved profile, so Initialize can restore an appearance
 * across scenes; ResetRouteData clears both copies.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// @file LilizabethController.cs
/// <summary>
/// Liliシーンンコントローラ
/// </summary>

/// <summary>
/// Liliコントローラ
/// </summary>
public class LilizabethController : App.SingletonMonoBehaviour<LilizabethController>
											   ,  ISugorokuPartTurnEnd
{

	/// <summary>
	/// Prefab cloned by CreateCharacter, which expects the clone to carry a LilizabethPiece
	/// component.
	/// </summary>
	[SerializeField]
	private Object m_LilizabethPieceObject;

	/// <summary>
	/// The single live piece; while it is null, the visibility and position queries return false.
	/// </summary>
	private LilizabethPiece m_Npc;								
	/// <summary>
	/// Mirrors the profile's m_LilizabethHideTurn; reaching AppearPlayerLeftTurn allows a spawn.
	/// </summary>
	private int m_PlayerLeftTurn;				//プレイヤーの待機ターン.出現条件を満たしているターンをカウント
	/// <summary>
	/// Raised once per completed NPC move in OnPlayerMoveComplete; GetBadgeNumFromTurn reads it to
	/// price a badge.
	/// </summary>
	private int m_NpcLeftTurn;					//NPCの行動ターン
	private App.Vector2i m_StartPosition;		//Lilizabethが最後にとったルートの開始ポジション
	private GridPanel m_selectedPanel;			//選択されたパネル保持
	private bool m_IsUseBadge;					//バッジを使用したかどうかの判定
	/// <summary>
	/// True only while ForceExit is waiting on the exit animation of an existing piece; callers
	/// poll it through ForceExitWait.
	/// </summary>
	private bool m_ExitExecute;
	/// <summary>
	/// FIFO of grid positions for the piece to walk, consumed from index 0 by DequeueRouteData.
	/// </summary>
	private List<App.Vector2i> m_PlayerMoveHistory = new List<App.Vector2i>();			//プレイヤーの移動パネル履歴
																						//プレイヤーの現在位置
	private App.Vector2i m_CurrentPlayerPosition = new App.Vector2i();					

	/// <summary>
	/// Spawn needs 10 counted turns at user level 5 or above; reroutes search up to 30 steps, and
	/// start panels must be 10 steps away.
	/// </summary>
	private readonly int AppearPlayerLeftTurn = 10;
	private readonly int AppearPlayerLevel = 5;
	private readonly int ExistDistance = 30;
	private readonly int StartDistance = 10;

	private readonly int LilizabethAppearMessage1stId = 430101;
	private readonly int LilizabethAppearMessage2ndId = 430201;
	private readonly int LilizabethAppearMessage3rdId = 430301;
	private readonly int LilizabethAppearMessage4thId = 430401;
	private readonly int LilizabethAppearMessage5thId = 430501;
	private readonly int LilizabethAppearMessage7thId = 430701;
	private readonly int LilizabethAppearMessage10thId = 431001;
	private readonly int[] LilizabethAppearMessageOver10thIds =
	{
		432001,	432101,	432201,	432301,	432401
	};
	//Playerに衝突すると、createLilizabeth、帰還に失敗した時に出るメッセージ
	private readonly int[] LilizabethReturnMessageIds =
	{
		410101,	410201,	410301,	410401,	410501,	410601,	410701,	410801,	410901,	411001
	};
	//badgeを使って捕獲されたときに出るメッセージ
	private readonly int[] LilizabethBadgeMessageIds =
	{
		420101,	420201,	420301,	420401,	420501,	420601,	420701,	420801,	420901,	421001
	};
	//Lilizabeth捜索をしていない状態で、Playerから距離が離れた状態で勝手に帰ったときに出るメッセージ
	private readonly int[] LilizabethReturnMessageFarAwayIds =
	{
		440001, 440101
	};

	/// <summary>
	/// プレイヤーが待機しているターン数.出現条件を満たしているターンをカウント
	/// </summary>
	public int playerLeftTurn { get { return m_PlayerLeftTurn; } }

	/// <summary>
	/// NPCの経過ターン数
	/// </summary>
	public int npcLeftTurn { get { return m_NpcLeftTurn; } }

	void Start()
	{
	}

	/// <summary>
	/// Liliキャラ初期化
	/// </summary>
	public void Initialize()
	{
		m_PlayerMoveHistory.Clear();
		m_PlayerMoveHistory.Add(GameSugorokuPartController.Instance.PlayerPosition);

		m_PlayerLeftTurn = 0;
		m_NpcLeftTurn = 0;

		//前回シーン終了時から継承
		if (UserDataManager.Instance != null && UserDataManager.Instance.Profile.m_LilizabethAppearance)
		{
			if (FieldMapController.Instance != null)
			{
				// The saved position is packed as row * 1000 + column, e.g. 12034 gives row 12 and
				// column 34.
				int row = (UserDataManager.Instance.Profile.m_LilizabethPosition / 1000); //1 - 999
				int ln = (UserDataManager.Instance.Profile.m_LilizabethPosition % 1000);  //1 - 999

				GridPanel panel = FieldMapController.Instance.GetGrid(row, ln);
				if(panel != null)
				{
					// Recreates the board NPC record if it is missing, so that the saved data and
					// the spawned piece agree.
					UserNPCData npc = UserDataManager.Instance.Board.GetNpcData(300001);
					if(npc == null)
					{
						UserDataManager.Instance.Board.AddNpcData(panel, 300001);
					}
					CreateCharacter(panel);
				}
			}
			// Must follow CreateCharacter, which zeroes m_NpcLeftTurn; otherwise the restored turn
			// count would be lost.
			m_NpcLeftTurn = UserDataManager.Instance.Profile.m_LilizabethAppearTurn;
		}
		else
		{
			//UserDataManager保存しているデータ削除
			UserDataManager.Instance.Board.RemoveNpcData(300001);

			//リリ削除
			if (m_Npc != null)
			{
				Destroy(m_Npc.gameObject);
			}

			//保存しているルートデータ削除
			ResetRouteData();
		}
		// Runs in both branches; after ResetRouteData the profile value is already 0.
		m_PlayerLeftTurn = UserDataManager.Instance.Profile.m_LilizabethHideTurn;
	}

	/// <summary>
	/// Builds a route between the player's current panel and the NPC's saved position, limited to
	/// ExistDistance steps, and replaces the whole queue with it. Returns false when the map or a
	/// route is unavailable.
	/// </summary>
	public bool SetLilizabethRoute(UserNPCData lilizabethData)
	{
		if (FieldMapController.Instance != null)
		{
			GridPanel destPanel = FieldMapController.Instance.GetGrid(lilizabethData.Position.x, lilizabethData.Position.y);
			GridPanel playerPanel = FieldMapController.Instance.GetGrid(m_CurrentPlayerPosition.x, m_CurrentPlayerPosition.y);

			List<App.Vector2i> sortRoute = FieldMapController.Instance.SearchTargetRouteData(playerPanel, destPanel, ExistDistance);
			if (sortRoute != null)
			{
				//リスト反転(最初にw/h決める時にこっちの方が見やすかったので逆にしちゃってるよ)
				sortRoute.Reverse();
				//過去に登録されていた場所は全部クリア。LilizabethLevelUpResponseProtocolで毎回呼び出されるルーチン			
				m_PlayerMoveHistory.Clear();
				//セットして終わり.
				EnqueueRouteData(sortRoute);
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// ターンが経過したら実行される
	/// </summary>
	public void OnTurnEnd()
	{
		//リリ表示条件が該当機能有効条件
		if (!MasterDataManager.Instance.GetMasterWorldData(UserDataManager.Instance.Profile.m_PlayWorld).IsEnableLilizabeth)
		{
			// In a world without this feature, neither spawning nor turn counting happens.
			return;
		}


		//リリ出力チェック&表示
		CheckAndCreateOrDestroyCharacter();

		//自キャラターンカウント.LilizabethLevelUpResponseProtocol.OnResponseでも0にセットしているので条件式．
		if(UserDataManager.Instance.Profile.m_UserLevel >= AppearPlayerLevel)
		{
			// Keeps counting while the piece is on the board; only ResetRouteData clears it.
			m_PlayerLeftTurn++;

			//プレイヤーのボード非表示状態を保存
			UserDataManager.Instance.Profile.m_LilizabethHideTurn++;
		}
		Debug.Log("####################LilizabethController m_PlayerLeftTurn : " + m_PlayerLeftTurn);
	}
	/// <summary>
	/// プレイヤーから一定距離離れたルート上にLiliを出現させます。
	/// </summary>
	private void CheckAndCreateOrDestroyCharacter()
	{
		if(FieldMapController.Instance == null)
		{
			return;
		}

		//出現条件:Player移動ターン数
		//出現条件:Playerレベル
		if (m_Npc == null &&
		    m_PlayerLeftTurn >= AppearPlayerLeftTurn &&
		    UserDataManager.Instance.Profile.m_UserLevel >= AppearPlayerLevel)
		{
			//プレイヤー主導のLilizabeth出現.
			GridPanel startPanel = null;
			// Candidate routes leading StartDistance steps out from the player, reserved for NPC
			// use.
			Grid.GridRouteDataList candidate = FieldMapController.Instance.CheckRouteData(
				m_CurrentPlayerPosition.x, m_CurrentPlayerPosition.y, StartDistance, GridPanel.ReserveTypes.NPC);

			GridPanel playerPanel = FieldMapController.Instance.GetGrid(m_CurrentPlayerPosition.x, m_CurrentPlayerPosition.y);
			if (playerPanel == null)
			{
				Debug.Log("tempPanel is not found... something wrong.");
				return;
			}

			List<App.Vector2i> tempRoute = new List<App.Vector2i>();
			bool findFlag = false;
			// Drops candidates whose tail is fewer than StartDistance steps from the player. The
			// i-- offsets RemoveAt, so the element that shifts into slot i is not skipped: with
			// routes [a,b] and a removed, b moves to slot 0 and is checked next.
			for (int i = 0; i < candidate.RouteList.Count; i++)
			{
				tempRoute = FieldMapController.Instance.SearchTargetRouteData(
								playerPanel, 
								candidate.RouteList[i].TailGridPanel, 
								StartDistance + 1);
				// A single unreachable tail aborts the whole spawn for this turn.
				if (tempRoute == null)
				{
					Debug.Log("tempRoute is not found... something wrong.");
					return;
				}
				if (tempRoute.Count < StartDistance)
				{
					Debug.Log("This Route has " + tempRoute.Count + "panel...at least " + StartDistance + "panel needs for startPosition of Lilizabeth. Remove one.: " + i);
					candidate.RouteList.RemoveAt(i);
					i--;
				}
				else
				{
					findFlag = true;
				}
			}

			// findFlag is set when at least one route survived the filter; one of the survivors is
			// then picked at random.
			if (findFlag)
			{
				if (candidate != null)
				{
					// The integer overload of Random.Range excludes its upper bound, so the index
					// falls in 0..Count-1.
					int index = Random.Range(0, candidate.RouteList.Count);
					startPanel = candidate.RouteList[index].TailGridPanel;
				}
			}
			else
			{
				Debug.Log("We can't get panel..something wrong.");
				return;
			}
			if (startPanel == null)
			{
				return;
			}
			CreateCharacter(startPanel);
		}
	}

	/// <summary>
	/// Instantiates the piece under FieldRoot and places it on the panel. On failure it destroys
	/// the piece and resets the route data; in either case the NPC turn count starts again at 0.
	/// </summary>
	private void CreateCharacter(GridPanel panel)
	{
		//初出！（１体のみ).
		GameObject characterObj = Instantiate(m_LilizabethPieceObject) as GameObject;

		//FieldRootの子にする
		characterObj.transform.parent = FieldMapController.Instance.FieldRoot;
		characterObj.name = "Lilizabeth";

		m_Npc = characterObj.GetComponent<LilizabethPiece> ();
		m_Npc.Initialize(panel, null, 0);
		//登場に失敗した場合には初期化
		if (m_Npc.IsCreated())
		{
			//移動終了通知をもらう
			m_Npc.OnMoveEnd = OnPlayerMoveComplete;  //毎ターンごとにCreateされる前提.
		}
		else
		{
			Debug.Log("Lilizabeth Controller Info:Lilizabeth Create Fail");
			Destroy(m_Npc.gameObject);
			ResetRouteData();
		}
		m_NpcLeftTurn = 0;		//Lilizabeth行動ターン
	}

	public void CreateCharacterForTutorial(GridPanel panel)
	{
		CreateCharacter(panel);
	}

	public void SetActive(bool active)
	{
		if (m_Npc != null)
		{
			m_Npc.gameObject.SetActive (active);
		}
	}
	/// <summary>
	/// 存在するかどうか.
	/// </summary>
	public bool IsActive()
	{
		if (m_Npc != null)
		{
			return m_Npc.gameObject.activeInHierarchy;
		}
		return false;
	}

	/// <summary>
	/// Plays the crash animation first. For the player, it then asks about a badge and runs either
	/// the normal or the capture event, exits with the matching pattern, and removes the piece.
	/// Otherwise it only plays recovery, and the piece stays.
	/// </summary>
	public IEnumerator ExecuteEvent(bool isPlayer, Vector2 dir)
	{
        if (m_Npc != null)
        {
			yield return m_Npc.PlayCrash(dir);
			if (isPlayer) //検出：執行.
			{
				//利用を問うモーダル
				yield return m_Npc.CheckUsingBadge(true);
				if (!m_Npc.IsUsedBadge())
				{
					yield return m_Npc.EventExecute(true);
					yield return m_Npc.PlayExit(LilizabethPiece.ReturnPattern.collision, false, false);
				}
				else
				{
					//捕獲モーダル
					yield return m_Npc.BadgeEventExecute();
					yield return m_Npc.PlayExit(LilizabethPiece.ReturnPattern.badge, false, false);
				}

				// Unity destroys the object at the end of the frame; after that, m_Npc compares
				// equal to null.
				Destroy(m_Npc.gameObject);
				//保存しているルートデータ削除
				ResetRouteData();
			}
			else //検出：回復.
			{
				yield return m_Npc.PlayRecover();
			}
		}
    }

	/// <summary>
	/// Uses the leave pattern for a far-away exit and the goal pattern otherwise. Route data is
	/// reset even when no piece exists.
	/// </summary>
	public IEnumerator ForceExit(bool isFarAwayAction = false)
	{
		m_ExitExecute = false;
		if (m_Npc != null)
		{
			m_ExitExecute = true;
			if(isFarAwayAction)
			{
				yield return m_Npc.PlayExit(LilizabethPiece.ReturnPattern.leave, true, true);
			}
			else
			{
				yield return m_Npc.PlayExit(LilizabethPiece.ReturnPattern.goal, true, false);
			}
			Destroy(m_Npc.gameObject);
			m_ExitExecute = false;
		}
		ResetRouteData();
	}

	public bool ForceExitWait()
	{
		return m_ExitExecute;
	}

	/// <summary>
	/// ルートデータをエンキュー(FinishLilizabethLevelUpResponsePacketで呼び出しているので何回か呼び出される可能性あり)
	/// </summary>
	public void EnqueueRouteData(List<App.Vector2i> route)
	{
		// Appends without removing duplicates, so repeated calls can queue the same positions
		// twice.
		m_PlayerMoveHistory.AddRange(route);
	}

	public void SetPlayerCurrentPosition(App.Vector2i pos)
	{
		m_CurrentPlayerPosition = pos;
	}
	/// <summary>
	/// プレイヤーが移動したルートをデキューして、リリが入力する為のルート取得
	/// </summary>
	/// <param name="size">取得サイズ</param>
	public List<App.Vector2i> DequeueRouteData(int size)
	{
		List<App.Vector2i> resultList = new List<App.Vector2i>();
		//最大サイズより取得サイズが大きかったら最大サイズにする.
		int calcSize = size;
		if (calcSize > m_PlayerMoveHistory.Count)
		{
			calcSize = m_PlayerMoveHistory.Count;
		}

		//現在地も加えて入力
		App.Vector2i currentPosition = m_CurrentPlayerPosition; 
		for (int i = 0; i < calcSize; i++)
		{
			App.Vector2i pos = m_PlayerMoveHistory[0];
			m_PlayerMoveHistory.RemoveAt(0);
			resultList.Add(pos);

			if(pos.x == currentPosition.x && pos.y == currentPosition.y)
			{
				break;
			}
		}
		return resultList;
	}

	/// <summary>
	/// ルートデータをリセット
	/// </summary>
	public void ResetRouteData()
	{
		//ClearとAddが必要.
		m_PlayerMoveHistory.Clear();
		//移動する為のルートデータを先に入れておく。
		m_PlayerMoveHistory.Add(GameSugorokuPartController.Instance.PlayerPosition);

		m_PlayerLeftTurn = 0;		//プレイヤーが待機しているターン数.
		m_NpcLeftTurn = 0;			//行動ターン数

		// Clears the saved counters so that a later Initialize does not restore stale turns.
		UserDataManager.Instance.Profile.m_LilizabethHideTurn = 0;
		UserDataManager.Instance.Profile.m_LilizabethAppearTurn = 0;
	}

	//Lilizabethが移動終了した時
	private void OnPlayerMoveComplete(CharacterPieceBase player, bool isForceStop)
	{
		// The local counter, the profile copy and the board record's NowTurn are advanced
		// together, then control returns to the board state machine.
		m_NpcLeftTurn++;
		UserDataManager.Instance.Profile.m_LilizabethAppearTurn++;
		UserNPCData lilizabethNPC = UserDataManager.Instance.Board.GetNpcData(300001);
		if(lilizabethNPC != null)
		{
			lilizabethNPC.NowTurn++;
		}
		//ここにくるときはLilizabeth移動完了後の処理
		GameSugorokuPartController.Instance.NextState(GameSugorokuPartController.State.NPCMoveEnd);
	}

	/// <summary>
	/// 指定したパネルに乗っているかどうか.
	/// </summary>
	public bool IsOnLilizabeth(GridPanel panel, bool noCheckItem)
	{
		// True only when a visible piece sits at the panel's exact x and y.
		if (m_Npc != null)
		{
			if (!m_Npc.IsVisible())
			{
				return false;
			}
			if(m_Npc.Position.x == panel.Data.pos.x)
			{
				if(m_Npc.Position.y == panel.Data.pos.y)
				{
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Liliが盤面に存在するか
	/// </summary>
	public bool IsOnBoardLilizabeth()
	{
		if (m_Npc != null)
		{
			return m_Npc.IsVisible();
		}
		return false;
	}

	/// <summary>
	/// Liliが1Turnで接触できる範囲に存在するかどうか
	/// </summary>
	public bool IsOnBoardLilizabethWithinArrival()
	{
		if (m_Npc != null)
		{
			return m_Npc.IsVisibleWithinArrival();
		}
		return false;
	}

	/// <summary>
	/// Liliキャラ接近する。(デバッグ用)
	/// </summary>
	public  bool Debug_LilizabethComeHere()
	{
		return false;
	}

	/// <summary>
	/// リリ出現時のメッセージを選択
	/// </summary>
	public int SelectLilizabethAppearMessageId()
	{
		// A result of 0 means no message. Counts 5, 7 and 8 hit the default case. From 10 on, only
		// counts with remainder 1 modulo 3 (10, 13, 16…) pick a random message.
		int messageId = 0;

		int appearCnt = UserDataManager.Instance.Profile.m_LilizabethAppearCount;

		//10回未満なら回数に応じたメッセージ
		if(appearCnt < 10)
		{
			switch(appearCnt)
			{
			case 0:
				{
					messageId = LilizabethAppearMessage1stId;
					break;
				}
			case 1:
				{
					messageId = LilizabethAppearMessage2ndId;
					break;
				}
			case 2:
				{
					messageId = LilizabethAppearMessage3rdId;
					break;
				}
			case 3:
				{
					messageId = LilizabethAppearMessage4thId;
					break;
				}
			case 4:
				{
					messageId = LilizabethAppearMessage5thId;
					break;
				}
			case 6:
				{
					messageId = LilizabethAppearMessage7thId;
					break;
				}
			case 9:
				{
					messageId = LilizabethAppearMessage10thId;
					break;
				}
			default:
				{
					break;
				}
			}
		}
		else
		{
			//10回以上なら3回に1回ランダムで選出
			if(appearCnt % 3 == 1)
			{
				int rndIndex = Random.Range(0, LilizabethAppearMessageOver10thIds.Length);
				messageId = LilizabethAppearMessageOver10thIds[rndIndex];
			}
		}
		return messageId;
	}

	/// <summary>
	/// リリ帰還時のメッセージを選択
	/// </summary>
	public int SelectLilizabethReturnMessageId()
	{
		int messageId = 0;

		int returnCnt = UserDataManager.Instance.Profile.m_LilizabethReturnCount;

		//10回未満なら連番
		if(returnCnt < 10)
		{
			// Counts 0 to 9 index the table in order; higher counts pick at random.
			messageId = LilizabethReturnMessageIds[returnCnt];
		}
		//10回以上ならランダムで選出
		else
		{
			int rndIndex = Random.Range(0, LilizabethReturnMessageIds.Length);
			messageId = LilizabethReturnMessageIds[rndIndex];
		}
		return messageId;
	}

	/// <summary>
	/// リリバッジ使用時のメッセージを選択
	/// </summary>
	public int SelectLilizabethBadgeMessageId()
	{
		int messageId = 0;
		
		int badgeCnt = UserDataManager.Instance.Profile.m_LilizabethBadgeCount;
		
		//10回未満なら連番
		if(badgeCnt < 10)
		{
			// The same sequential-then-random scheme as the return message, driven by the badge
			// count.
			messageId = LilizabethBadgeMessageIds[badgeCnt];
		}
		//10回以上ならランダムで選出
		else
		{
			int rndIndex = Random.Range(0, LilizabethBadgeMessageIds.Length);
			messageId = LilizabethBadgeMessageIds[rndIndex];
		}
		return messageId;
	}


	/// <summary>
	/// リリ長距離帰還時のメッセージを選択
	/// </summary>
	public int SelectLilizabethFarAwayMessageId()
	{
		// Picks one of the two far-away messages at random.
		int rndIndex = Random.Range(0, LilizabethReturnMessageFarAwayIds.Length);
		
		return LilizabethReturnMessageFarAwayIds[rndIndex];
	}



	/// <summary>
	/// リリが消費するバッジ数をターンから算出
	/// </summary>
	public int GetBadgeNumFromTurn(bool isTouchFromUser)
	{
		// Elapsed NPC turns map to badges: 0 to 2 turns cost 1, 3 to 5 cost 2, 6 to 8 cost 3, and
		// 9 or more cost 5. A touch caps the cost at 2, e.g. turn 7 gives 3, capped to 2.
		int badgeNum = 0;
		
		//リリの現れたターンから必要なバッジ数を算出
		if(m_NpcLeftTurn <= 2)
		{
			badgeNum = 1;
		}
		else if(m_NpcLeftTurn <= 5)
		{
			badgeNum = 2;
		}
		else if(m_NpcLeftTurn <= 8)
		{
			badgeNum = 3;
		}
		else
		{
			badgeNum = 5;
		}

		//タッチ動作ならバッジは2まで
		if(isTouchFromUser)
		{
			if(badgeNum >= 2)
			{
				badgeNum = 2;
			}
		}
		return badgeNum;
	}

	/// <summary>
	/// Lilizabethの現在位置をサーバーに送信
	/// </summary>
	public void ReportLilizabethMapPosition()
	{
		if (m_Npc != null)
		{
			// The position is reported only while a piece exists.
			GameSugorokuPartController.Instance.ReportLilizabethState(m_Npc.Position);
		}
	}
}
