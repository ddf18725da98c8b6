/*
 * Controls a board NPC piece through its whole life: Initialize builds its body under this
 * transform and either restores it from saved NPC data or adds a new entry, saves, and pushes the
 * arrival sequence. Each turn OnNPCMove works out a step count and asks the route controller for a
 * route. PlayMoving, the override of the base walk, then walks that route, reports the tile to the
 * server and updates the saved position. If the piece lands on the player's tile, it plays the
 * crash, then either the badge prompt or the event window, then the exit. The walk, the external
 * ExitPhase and PenaltyPhase calls and IsMoveEnd all share m_Phase. Dialog callbacks and the badge
 * request coordinate with the waiting coroutines through the flags m_IsUsedBadge, m_UsingBadge and
 * m_isNowDisp.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

// リリザベス
public class LilizabethPiece : CharacterPieceBase, IMoveNPCEvent
{
    // イベントリザルト.
    // ここでリザルトを分けてしまうと都合がわるくなるので、改造する場合は注意して下さい.
    public enum ReturnPattern
    {
        /// <summary>
        /// The integer value of each pattern is what PlayExit sends in
        /// NetworkRequestLilizabethReturn, so the numbers must not change.
        /// </summary>
        goal = 0,       // ゴール済みのユーザーとぶつかった
        collision = 1,  // 進んでいたプレイヤーと同マスでぶつかった
        leave = 2,      // 到着時、ぶつかるプレイヤーがいない時
        /// <summary>
        /// PlayMoving passes this one when the badge dialog ended with m_IsUsedBadge set, and
        /// collision otherwise.
        /// </summary>
        badge = 3,      // バッジ使用した時
    }

    [SerializeField]
    Object m_Model;

    /// <summary>
    /// Cloned into m_Effect on first need, by Initialize's new-arrival branch or by PlayExit. The
    /// clone is parented under this piece, gets ParticleSuicide and starts inactive.
    /// </summary>
    [SerializeField]
    Object m_PrefabEffect;
    
    /// <summary>
    /// Last direction given by DirectionSet. Its x sign picks the walk animation, and PlayMoving
    /// passes its negation to PlayCrash so that knocked-down pieces turn the other way.
    /// </summary>
    Vector2 m_Direction;
    
    /// <summary>
    /// Animator on the instantiated body. Being non-null is what IsCreated reports, and the active
    /// state of its GameObject feeds both visibility checks.
    /// </summary>
    Animator m_Animator;
    /// <summary>
    /// PlayExit waits until this reference compares equal to null, which Unity reports once the
    /// object has been destroyed.
    /// </summary>
    GameObject m_Effect;

    /// <summary>
    /// Written by the event window's close callback and read by EventExecute once the window has
    /// closed. A close without a result leaves the earlier value in place.
    /// </summary>
    int m_LilizabethEventId;

    int m_targetCity;

    // 使用済みフラグ（ログイン時、値が必ずInitializeで初期化する）
    private bool m_IsUsedBadge;

    /// <summary>
    /// True from a Yes answer in the badge dialog until SendUseBadge has finished its request, so
    /// CheckUsingBadge does not return while the badge use is still being sent.
    /// </summary>
    private bool m_UsingBadge;

    // ユーザーバッジを使用したかどうか
    public bool IsUsedBadge()
    {
        // Set by the badge dialog on every answer and reset in Initialize and EventExecute.
        if (m_IsUsedBadge)
        {
            return true;
        }
        return false;
    }
    
    enum Phase
    {
        /// <summary>
        /// IsMoveEnd reports the move as finished only in this phase, which PlayMoving sets after
        /// any walk that does not end in exit.
        /// </summary>
        wait,
        arrival,    // 到着時の待機.
        /// <summary>
        /// Must stay directly after arrival, because PlayMoving leaves arrival with m_Phase++.
        /// </summary>
        move,       // 移動.
        friendDown, // お友達衝突処理.
        /// <summary>
        /// Set by PlayMoving or PenaltyPhase only when this piece stands exactly on the player's
        /// tile.
        /// </summary>
        penalty,    // 衝突処理.
        /// <summary>
        /// Set by ExitPhase or after the penalty sequence. The end of PlayMoving then plays
        /// PlayExit and destroys the object.
        /// </summary>
        exit,       // 退場処理.
    }

    /// <summary>
    /// Initialize replaces this with move for a restored piece and with arrival for a newly placed
    /// one.
    /// </summary>
    Phase m_Phase = Phase.wait;

    /// <summary>
    /// EventExecute sets this before pushing the window task and spins until the close callback
    /// clears it.
    /// </summary>
    bool m_isNowDisp;

    /// <summary>
    /// The piece is hidden only when its body exists but is inactive, or during arrival or exit.
    /// With no body yet, the first check is skipped, so an uncreated piece counts as visible in the
    /// other phases.
    /// </summary>
    public bool IsVisible()
    {
        // オブジェクト非アクティブは見えてない.
        if (m_Animator != null && m_Animator.gameObject.activeInHierarchy == false)
        {
            return false;
        }

        // 到着時は見えてない.
        if (m_Phase == Phase.arrival)
        {
            return false;
        }

        // 退場時は見えてない.
        if (m_Phase == Phase.exit)
        {
            return false;
        }

        return true;
    }

    // 到着演出時の対応.
    public bool IsVisibleWithinArrival()
    {
        // オブジェクト非アクティブは見えてない.
        if (m_Animator != null && m_Animator.gameObject.activeInHierarchy == false)
        {
            // Same as IsVisible except that the arrival phase counts as visible, so callers can
            // see the piece during its arrival sequence.
            return false;
        }

        // 退場時は見えてない.
        if (m_Phase == Phase.exit)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// True once Initialize found the body resource and took its Animator. If the resource lookup
    /// returned null, this stays false.
    /// </summary>
    public bool IsCreated()
    {
        if (m_Animator != null)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Nothing is built when the body resource is missing. With saved NPC data, the piece is placed
    /// at the saved tile in move phase with its body shown at once. Without it, an entry is added
    /// at the given panel and saved, the body stays hidden, and the arrival sequence is pushed as a
    /// task to reveal it.
    /// </summary>
    public override void Initialize(GridPanel panel, Object prefab, int priority)
    {
        // 使用済みフラグは毎回初期化.
        m_IsUsedBadge = false;
        // Set before the resource check, so the type holds even when the body fails to load.
        CharacterType = Type.Lilizabeth;

        // アバターボディを作る.
        GameObject target = ResourceManager.Instance.GetResource(
            ResourceCategory.ObjectInGame,
            "GameAvatarBodyResource",
            "NPC300001") as GameObject;

        if (target != null)
        {
            // Assigning transform.parent keeps the world transform, so the local position and
            // scale are set again after parenting.
            GameObject bodyObject = Instantiate(target);
            bodyObject.transform.parent = transform;

            Vector3 pos = Vector3.zero;
            // Body depth grows with priority: priority 0 gives z = 0.1 and priority 2 gives z =
            // 0.3.
            pos.z = 0.1f * (priority + 1);
            bodyObject.transform.localPosition = pos;
            bodyObject.transform.localScale = Vector3.one;
            // Kept inactive here. Only the restore branch below or ArrivalAnimation turns it on.
            bodyObject.SetActive(false);

            m_Animator = bodyObject.GetComponent<Animator>();

            // 生成したパネルに自分の情報をセット.
            var npcData = UserDataManager.Instance.Board.GetNpcData(300001);
            if (npcData != null)
            {
                // Restored pieces take the tile from the saved data, not from the panel passed in.
                Position = npcData.Position;

                Vector3 init_pos = FieldMapController.Instance.GetWorldPosition(Position.x, Position.y, 0);
                // Depth is derived from world y: a tile at world y = 2 gets z = 10.
                init_pos.z = init_pos.y * 5;
                transform.localPosition = init_pos;

                // Skipping arrival also means PlayMoving will not run the appear tutorial for a
                // restored piece.
                m_Phase = Phase.move;
                m_Animator.gameObject.SetActive(true);
            }
            else
            {
                // AddNpcData may return null. Position is still taken from the panel, so the piece
                // is placed either way.
                npcData = UserDataManager.Instance.Board.AddNpcData(panel, 300001);
                if (npcData != null)
                {
                    npcData.Position = panel.Data.pos;
                }
                Position = panel.Data.pos;

                Vector3 init_pos = FieldMapController.Instance.GetWorldPosition(Position.x, Position.y, 0);
                init_pos.z = init_pos.y * 5;
                transform.localPosition = init_pos;

                // ステート変更.
                m_Phase = Phase.arrival;

                // リリザベスの位置をセーブしたい.
                UserDataManager.Instance.SaveData();

                // もしもエフェクトがまだ生成されていなかったら.
                if (m_Effect == null)
                {
                    // The effect clone starts inactive and is switched on by ArrivalAnimation
                    // after the camera pan.
                    m_Effect = Instantiate(m_PrefabEffect) as GameObject;
                    if (m_Effect != null)
                    {
                        m_Effect.transform.parent = transform;
                        m_Effect.transform.localPosition = Vector3.zero;
                        m_Effect.transform.localScale = Vector3.one;
                        m_Effect.layer = this.gameObject.layer;
                        m_Effect.AddComponent<ParticleSuicide>();
                        m_Effect.SetActive(false);
                    }
                }

                // 到着演出を実行する.
                GameSceneController.Instance.PushTask(ArrivalAnimation(panel));

                // 現在の世界でリリザベスが在宅中であることをサーバーへ進捗報告.
                if (GameSugorokuPartController.Instance != null)
                {
                    GameSugorokuPartController.Instance.ReportLilizabethState(Position);
                }
            }
        }
    }

    /// <summary>
    /// Menu input and camera scrolling stay locked from the start until the last steps of this
    /// sequence. The order is: appear request, pan to this piece, effect, body reveal with laugh,
    /// optional message, pan back outside tutorials, appear count increment, unlock.
    /// </summary>
    IEnumerator ArrivalAnimation(GridPanel panel)
    {
        // メインメニューを止める.
        if (GameMenuController.Instance != null)
        {
            GameMenuController.Instance.SetInteractable(false);
        }

        // カメラのスクロールを止める.
        if (GameCameraController.Instance != null)
        {
            GameCameraController.Instance.SetScrollEnable(false);
        }

        // The tile is packed as x * 1000 + y: tile (12, 34) gives 12034. The packing stays unique
        // only while y is below 1000.
        int mapID = panel.Data.pos.x * 1000 + panel.Data.pos.y;
        // A handle of 0 means no request was made, and the sequence goes on without waiting.
        int nwHandle = NetworkManager.Instance.Request(new NetworkRequestLilizabethAppear(UserDataManager.Instance.Profile.m_PlayWorld, mapID));
        if (nwHandle != 0)
        {
            while (NetworkManager.Instance.RequestIsDone(nwHandle) == false) {
                yield return null;
            }

            NetworkRequestLilizabethAppear res = NetworkManager.Instance.GetRequestObj(nwHandle) as NetworkRequestLilizabethAppear;
            if (res != null)
            {
                // The result is only logged; a failed response does not stop the animation.
                if (res.response.result_code == 0)
                {
                    Debug.Log("Lilizabeth Appear mapid : " + panel.Data.pos.x + " " + panel.Data.pos.y);
                }
            }
            NetworkManager.Instance.Destroy(nwHandle);
        }

        GameCameraController camera = GameCameraController.Instance;

        // The pan time and the wait after it are both 0.4 seconds, so the effect starts once the
        // camera has arrived.
        camera.GotoTarget(transform.localPosition, 0.4f);
        yield return new WaitForSeconds(0.4f);

        ////////////////////////////////////////////////////////////////
        // エフェクト
        ////////////////////////////////////////////////////////////////
        // エフェクトの再生
        SoundUtil.PlaySE("SE_Lilizabeth_start");
        // The effect plays first, and the body stays hidden for about one second of frame time.
        m_Effect.SetActive(true);

        // エフェクトが終了するまで待つ.
        float time = 1.0f;
        // Counts frame deltaTime down from 1.0, so the loop ends on the first frame where the
        // total reaches one second.
        while (time > 0.0f)
        {
            time -= Time.deltaTime;
            yield return null;
        }

        // Bodyを有効にする.
        m_Animator.gameObject.SetActive(true);
        SoundUtil.PlaySE("SE_Lilizabeth_laugh");
        MotionSet(MotionType.Laugh);

        // One frame lets the Laugh trigger move the animator out of idle_L. Otherwise MotionWait
        // could see idle_L and end the wait at once.
        yield return null;

        // アニメーション終了まで待つ.
        while(MotionWait())
        {
            yield return null;
        }

        // ランダムメッセージ
        int selectId = App.SingletonMonoBehaviour<LilizabethController>.Instance.SelectLilizabethAppearMessageId();
        // An id of zero or below means no message, and the talk step is skipped.
        if (selectId > 0)
        {
            // Started on this MonoBehaviour and then polled through IsPlaying instead of being
            // yielded directly.
            StartCoroutine(TalkCharacterManager.Instance.PlayCharacterMessageContinuous(selectId));

            while (TalkCharacterManager.Instance.IsPlaying)
            {
                yield return null;
            }
        }

        // チュートリアル中以外自分に戻します
        if (!TutorialManager.Instance.IsNowEnableTutorial())
        {
            // During a tutorial the camera stays on this piece instead of returning to the player.
            GameCameraControllerUtil.GotoMyPlayer(0.4f);
            yield return new WaitForSeconds(0.4f);
        }

        // リリザベスが出現した回数をインクリメント.
        UserDataManager.Instance.Profile.m_LilizabethAppearCount++;

        // カメラのスクロールを戻す.
        if (GameCameraController.Instance != null)
        {
            GameCameraController.Instance.SetScrollEnable(true);
        }
        // メインメニューを戻す.
        if(GameMenuController.Instance != null)
        {
            GameMenuController.Instance.SetInteractable(true);
        }
    }
    
    // リリザベス移動用.
    protected override IEnumerator PlayMoving(List<App.Vector2i> route, bool isForceStop)
    {
        // Walks the route tile by tile with the camera following, reports the final tile and saves
        // it, and pushes the tile's grid event unless force-stopped. It then settles the phase as
        // wait, penalty or exit. Penalty runs the crash and badge prompt before becoming exit, and
        // exit plays PlayExit and destroys this object. OnMoveEnd is raised on both the exit and
        // the idle path.
        GameCameraController camera = GameCameraController.Instance;

        // 移動開始.
        camera.GotoTarget(transform.localPosition, 0.4f);
        yield return new WaitForSeconds(0.4f);

        ////////////////////////////////////////////////////////////////
        // 移動
        ////////////////////////////////////////////////////////////////
        int i = 0;

        // 到着時に最初に動いたら、チュートリアル実行.
        if (m_Phase == Phase.arrival)
        {
            // Only the first walk after a fresh arrival checks for the appear tutorial. The frame
            // yield gives it time to start before IsNowPlayTutorial is polled.
            if (TutorialManager.CheckAndPlayTutorial(TutorialDefs.TimingType.LilizabethAppear, false))
            {
                yield return null;

                while (TutorialManager.Instance.IsNowPlayTutorial())
                {
                    yield return null;
                }
            }

            // Advances arrival to move; this relies on the enum order.
            m_Phase++;
        }

        SoundControl.SoundPlayer player = null;

        // ルートに従って歩く.
        while (i < route.Count)
        {
            if(i == 0)
            {
                // The looping walk sound starts on the first step and is stopped after the last
                // one. With an empty route it never starts.
                player = App.SingletonMonoBehaviour<SoundControl.SoundManager>.Instance.SePlay("SE_Lilizabeth_walk", true);
            }

            // 歩く.
            IEnumerator order = MovePosition(route[i], m_MoveSpeed);
            // MovePosition is stepped by hand so the camera can be moved to the piece on every
            // frame of the walk.
            while (order.MoveNext())
            {
                // カメラを切り替え.
                if (camera != null)
                {
                    camera.SetCamera(transform.localPosition);
                }

                yield return null;
            }

            i++;
        }

        if(player != null)
        {
            player.Stop();
        }


        // Same x * 1000 + y packing as the appear request, so the server receives the final tile
        // of the walk.
        int mapId = Position.x * 1000 + Position.y;
        // リリザベス行動通信：到着あるいは衝突
        int lilizabethHandle = NetworkManager.Instance.Request(
            new NetworkRequestLilizabethMove(UserDataManager.Instance.Profile.m_PlayWorld, mapId));

        // Only completion is awaited; the move response is not read here.
        if( lilizabethHandle != 0 )
        {
            while( NetworkManager.Instance.RequestIsDone( lilizabethHandle ) == false )
            {
                yield return null;
            }
        }

        UserNPCData npcData = UserDataManager.Instance.Board.GetNpcData(300001);
        if (npcData != null)
        {
            // The saved NPC position follows the tile reached, which is what Initialize restores
            // from later.
            npcData.Position = Position;
        }

        // 到着した場所で発生するイベントを実行.
        GridPanel panel = FieldMapController.Instance.GetGrid(Position.x, Position.y);
        // The grid event is pushed as a task instead of being run here, and force-stopped moves
        // skip it.
        if (panel.gridEvent != null && isForceStop == false)
        {
            GameSceneController.Instance.PushTask(panel.gridEvent.ExecuteNPC(this));
        }

        yield return null;

        // Any phase left by the walk, other than exit, is reset to wait here; only an exact tile
        // match with the player turns it into penalty.
        if (m_Phase != Phase.exit)
        {
            m_Phase = Phase.wait;
        }
        // Penalty needs both coordinates to match. Sharing only a column, such as (3, 5) against a
        // player at (3, 6), leaves the phase as it was set above.
        if(Position.x == GameSugorokuPartController.Instance.PlayerPosition.x)
        {
            if (Position.y == GameSugorokuPartController.Instance.PlayerPosition.y)
            {
                m_Phase = Phase.penalty;
            }
        }

        if (m_Phase == Phase.penalty)
        {
            // バッジ不使用　２行分前進用にバッジ使用チェック
            yield return PlayCrash(m_Direction * -1);
            // The badge prompt runs with isTouchFromUser false after the crash has played. Its
            // answer is left in m_IsUsedBadge.
            yield return CheckUsingBadge(false);
            // A declined, unaffordable or dismissed prompt leaves the flag false, and the item
            // event runs. A confirmed badge use runs the badge message sequence instead.
            if(m_IsUsedBadge == false)
            {
                yield return EventExecute(false);
            }
            else
            {
                yield return BadgeEventExecute();
            }

            // リリザベスの行動経路を中止する
            App.SingletonMonoBehaviour<LilizabethController>.Instance.ResetRouteData();


            // リリザベスの場所は変わらないので、それを基準に退場したい.
            m_Phase = Phase.exit;
        }

        if (m_Phase == Phase.exit)
        {
            // The flag still holds the prompt's answer here, because EventExecute, the only clear
            // on this path, runs just in the no-badge branch.
            if (m_IsUsedBadge == false)
            {
                yield return PlayExit(ReturnPattern.collision);
            }
            else
            {
                yield return PlayExit(ReturnPattern.badge);
            }
            // Destroy takes effect at the end of the frame, so the data removal and OnMoveEnd
            // below still run in this frame.
            GameObject.Destroy(gameObject);

            // ローカルデータを除去.
            UserDataManager.Instance.Board.RemoveNpcData(300001);
        }
        else
        {
            // 待機モーションに戻す.
            MotionSet(MotionType.Idle);

            yield return null;

            // カメラを自分に戻す.
            GameCameraControllerUtil.GotoMyPlayer(0.4f);
            yield return new WaitForSeconds(0.4f);
        }


        // 移動が終わったことを通知.
        if (OnMoveEnd != null)
        {
            OnMoveEnd(this, isForceStop);
        }
    }
    
    // NPC用の移動通知(ターン終了時に呼ばれる)
    public void OnNPCMove()
    {
        // リザベスの次の移動歩数を決定する.

        // リザベスの歩数にレベルによるボーナスを考慮しように、ボーナス計算を入れる。
        int bonusStep = 10;
        // リリザベスの残りターン数による決定
        if(App.SingletonMonoBehaviour<LilizabethController>.Instance.npcLeftTurn <= 2)
        {
            // Steps come from the controller's turns left: 1 for 2 or fewer, 2 for 3 to 4, 3 for 5
            // to 7, 4 for 8 to 9, 5 for 10 or more. The starting 10 is replaced in every case.
            bonusStep = 1;
        }
        else if (App.SingletonMonoBehaviour<LilizabethController>.Instance.npcLeftTurn <= 4)
        {
            bonusStep = 2;
        }
        else if (App.SingletonMonoBehaviour<LilizabethController>.Instance.npcLeftTurn <= 7)
        {
            bonusStep = 3;
        }
        else if (App.SingletonMonoBehaviour<LilizabethController>.Instance.npcLeftTurn <= 9)
        {
            bonusStep = 4;
        }
        else
        {
            bonusStep = 5;
        }

        // ユーザーのレベルによる決定
        int userLevel = UserDataManager.Instance.Profile.m_UserLevel;
        // Level then adds 0 below 10, 1 below 20, 2 below 30 and 3 otherwise. For example, 6 turns
        // left at level 25 gives 3 + 2 = 5 steps.
        if (userLevel < 10)
        {
            bonusStep *= 1;
        }
        else if (userLevel < 20)
        {
            bonusStep += 1;
        }
        else if (userLevel < 30)
        {
            bonusStep += 2;
        }
        else
        {
            bonusStep += 3;
        }

        // リリザベス行動制御クラスより、リリザベスの目的地、経路の設定情報を取得する。
        // リリザベスの情報を取得.
        UserNPCData npcData = UserDataManager.Instance.Board.GetNpcData(300001);

        // 行動経路を再構成するかチェック. 再構成した場合は、移動ルートが再構成されているので、それを取得する.
        if (npcData != null)
        {
            // When SetLilizabethRoute returns false, the piece is forced out instead of moving.
            // Without saved NPC data, nothing happens this turn.
            if (App.SingletonMonoBehaviour<LilizabethController>.Instance.SetLilizabethRoute(npcData))
            {
                // 移動ルート.
                List<App.Vector2i> targetRoute = App.SingletonMonoBehaviour<LilizabethController>.Instance.DequeueRouteData(bonusStep);

                // bonusStep is passed to DequeueRouteData as the step count, and GoToRoute starts
                // the walk on the list it returns.
                GoToRoute(targetRoute);
            }
            else
            {
                // 行動経路の再構成に失敗した場合は、リリザベスは消えるようにする.
                StartCoroutine(App.SingletonMonoBehaviour<LilizabethController>.Instance.ForceExit(true));
            }
        }
    }

    /// <summary>
    /// Only stored here; MotionSet reads it when the Walk motion is set.
    /// </summary>
    protected override void DirectionSet(Vector2 direction)
    {
        m_Direction = direction;
    }
    
    /// <summary>
    /// Every branch except Walk clears both walk flags. Happy, Sad and Laugh then fire their
    /// trigger, while Idle and any other motion only clear the flags.
    /// </summary>
    protected override void MotionSet(MotionType motion)
    {
        switch (motion)
        {
            case MotionType.Walk:
                // 左右の向きにしたがってモーションを選択.
                if (m_Direction.x >= 0)
                {
                    m_Animator.SetBool("Walk_R", true);
                    m_Animator.SetBool("Walk_L", false);
                }
                else
                {
                    m_Animator.SetBool("Walk_R", false);
                    m_Animator.SetBool("Walk_L", true);
                }
                break;
            case MotionType.Happy:
                // テーマ2.
                m_Animator.SetBool("Walk_L", false);
                m_Animator.SetBool("Walk_R", false);
                m_Animator.SetTrigger("Happy");
                break;
            case MotionType.Sad:
                // テーマ2.
                m_Animator.SetBool("Walk_L", false);
                m_Animator.SetBool("Walk_R", false);
                m_Animator.SetTrigger("Sad");
                break;
            case MotionType.Laugh:
                m_Animator.SetBool("Walk_L", false);
                m_Animator.SetBool("Walk_R", false);
                m_Animator.SetTrigger("Laugh");
                break;
            default:
                m_Animator.SetBool("Walk_L", false);
                m_Animator.SetBool("Walk_R", false);
                break;
        }
    }
    
    /// <summary>
    /// Returns true while layer 0 is in any state other than Base Layer.idle_L, so callers wait
    /// until the motion is back in that one state. With no animator it never waits.
    /// </summary>
    bool MotionWait()
    {
        if (m_Animator != null)
        {
            // Idleクリップへの切り替わりが完了していないなら待つ.
            if (m_Animator.GetCurrentAnimatorStateInfo(0).fullPathHash != Animator.StringToHash("Base Layer.idle_L"))
            {
                return true;
            }
        }

        return false;
    }

    // 外部制御. リリザベス退場フェーズへ推移.
    public void ExitPhase()
    {
        // Read only at the end of PlayMoving, so a call made outside a walk takes effect on the
        // next walk. IsMoveEnd reports false in the meantime.
        m_Phase = Phase.exit;
    }

    public void PenaltyPhase()
    {
        // Same exact-tile test as in PlayMoving; when the tiles differ, the phase is left
        // unchanged.
        if (Position.x == GameSugorokuPartController.Instance.PlayerPosition.x)
        {
            if (Position.y == GameSugorokuPartController.Instance.PlayerPosition.y)
            {
                m_Phase = Phase.penalty;
            }
        }
    }

    public bool IsMoveEnd()
    {
        // Stays false after Initialize, which sets move or arrival, until a walk ends without
        // exit.
        if (m_Phase == Phase.wait) return true;
        return false;
    }

    /// <summary>
    /// Knocks down the local player only if it shares this tile, and every friend piece returned
    /// for this tile. It then plays the hit sound, a 0.4 second pause, the Happy motion and a 1.0
    /// second pause: at least 1.4 seconds plus the motion.
    /// </summary>
    public IEnumerator PlayCrash(Vector2 dir)
    {
        GameObject player = GameObjectUtil.FindGameObjectWithTag("Player", "MyPlayer");
        PlayerPiece playerPiece = player.GetComponent<PlayerPiece>();

        if (playerPiece.Position.x == Position.x)
        {
            if (playerPiece.Position.y == Position.y)
            {
                playerPiece.ChangeDirection(dir);
                playerPiece.ChangeAnimation(MotionType.Down);
            }
        }

        FriendPlayerPiece[] friends = FriendPlayerController.Instance.GetFriend(Position);
        for (int i = 0; i < friends.Length; i++)
        {
            friends[i].ChangeDirection(dir);
            friends[i].ChangeAnimation(MotionType.Down);
        }

        // クラッシュSEを再生する.
        SoundUtil.PlaySE("SE_Lilizabeth_hit");
        // Idle here only clears the walk flags before the pause.
        MotionSet(MotionType.Idle);

        // 待機モーションに切り替わるまで待つ.
        float time = 0.4f;
        while (time > 0.0f)
        {
            time -= Time.deltaTime;
            yield return null;
        }

        SoundUtil.PlaySE("SE_Lilizabeth_laugh");
        MotionSet(MotionType.Happy);

        // アニメーション終了まで待つ.
        while (MotionWait())
        {
            yield return null;
        }

        // 待機モーションに切り替わるまで待つ.
        time = 1.0f;
        while (time > 0.0f)
        {
            time -= Time.deltaTime;
            yield return null;
        }
    }

    /// <summary>
    /// Opens a Yes/No dialog when enough badges are held, or a single-button notice otherwise, and
    /// waits until it closes. After Yes it also waits until SendUseBadge finishes. The caller reads
    /// the outcome from m_IsUsedBadge.
    /// </summary>
    public IEnumerator CheckUsingBadge(bool isTouchFromUser)
    {
        // isPlayingを初期化.
        bool isPlaying = true;
        
        // バッジの有無（無しか全部分かれば不要情報）
        string title = string.Empty;
        string message = string.Empty;

        int preBadge = 0;
        int useBadge = 0;
        int postBadge = 0;

        // バッジを取力
        UserBoardItemData badgeData = UserDataManager.Instance.Items.GetBoardItem(100023);
        
        // nilの場合は所持していない
        if (badgeData != null)
        {
            // 所持バッジの確認
            preBadge = badgeData.Num;
        }
        else
        {
            // A missing item entry counts as holding no badges.
            preBadge = 0;
        }
        
        // プレイヤーと接触した位置をもとにバッジの使用数を計算する
        useBadge = App.SingletonMonoBehaviour<LilizabethController>.Instance.GetBadgeNumFromTurn(isTouchFromUser);
        // Used only for the message text. Holding 3 with a cost of 2 shows 1 remaining; in the
        // shortfall case it would go negative but is not shown.
        postBadge = preBadge - useBadge;

        // 所持しているか確認
        if (preBadge >= useBadge)
        {
            // バッジ有効範囲の場合前進する
            MenuDialogTwoButtons.OpenParameter customParam = new MenuDialogTwoButtons.OpenParameter();

            // Exactly enough counts as affordable: holding 2 with a cost of 2 opens this dialog
            // with 0 left.
            customParam.YesButtonName = MasterDataManager.Instance.GetText(MasterDataManager.TextCategory.Global, 101);
            customParam.NoButtonName = MasterDataManager.Instance.GetText(MasterDataManager.TextCategory.Global, 102);

            // The format arguments are cost, held and remaining, in that order.
            message = string.Format(MasterDataManager.Instance.GetMasterTextData(
                MasterDataManager.TextCategory.Home, 1003001).Text,
                useBadge, preBadge, postBadge);

            DialogParameter.OpenParameter openParam = new DialogParameter.OpenParameter(
                title,
                message,
                null,
                customParam);

            // m_UsingBadge is set first, so once isPlaying drops the coroutine keeps waiting for
            // the request. The dismissed and No paths clear it again before returning.
            MenuDialogManager.OnDialogClose endCallback = (object arg) =>
            {
                m_UsingBadge = true;
                isPlaying = false;
                DialogParameter.CloseParameter dialogResult = arg as DialogParameter.CloseParameter;
                if (dialogResult == null)
                {
                    // 使用しなかったという情報を保存する.
                    m_UsingBadge = false;
                    m_IsUsedBadge = false;
                    return;
                }

                if (dialogResult.Result != DialogParameter.ResultType.Yes)
                {
                    // 使用しないほうのボタンを押下.
                    // 使用しなかったという情報を保存する.
                    m_UsingBadge = false;
                    m_IsUsedBadge = false;
                    return;
                }
                
                // データの読み込み. バッジが存在しないなど、ありえないので、load_resultによるチェックはしない.
                UserBoardItemData targetBadge = UserDataManager.Instance.Items.GetBoardItem(100023);

                if(targetBadge != null)
                {
                    // The local count drops before the server answers. A result below zero is
                    // logged and clamped to 0.
                    targetBadge.Num -= useBadge;

                    if(targetBadge.Num < 0)
                    {
                        Debug.Log("Use Badge Num is something wrong..");
                        targetBadge.Num = 0;
                    }
                }
                else
                {
                    Debug.Log("Use Badge Num is something wrong..");
                }

                // ネットワークリクエスト.
                StartCoroutine(SendUseBadge(useBadge));

                // Set only after the request coroutine has started. The waiting coroutine reads it
                // once m_UsingBadge has cleared.
                m_IsUsedBadge = true;
            };

            // ダイアログを開く
            MenuDialogManager.Instance.OpenDialog(
                MenuDialogId.YesNo,
                endCallback,
                openParam,
                true);

            // The first loop ends when the dialog closes, and the second holds while the badge
            // request is still running.
            while (isPlaying)
            {
                yield return null;
            }

            while(m_UsingBadge)
            {
                yield return null;
            }
        }
        else
        {
            // 使用済みではない.
            MenuDialogDecide.OpenParameter customParam = new MenuDialogDecide.OpenParameter();
            customParam.ButtonName = MasterDataManager.Instance.GetText(MasterDataManager.TextCategory.Global, 103);

            // The shortfall notice has one button, and closing it leaves m_IsUsedBadge false.
            message = string.Format(MasterDataManager.Instance.GetMasterTextData(
                MasterDataManager.TextCategory.Home, 1003002).Text,
                useBadge, preBadge);

            DialogParameter.OpenParameter openParam = new DialogParameter.OpenParameter(
                title,
                message,
                null,
                customParam);

            MenuDialogManager.OnDialogClose endCallback = (object arg) =>
            {
                isPlaying = false;
                // 使用できなかったという情報を保存する.
                m_IsUsedBadge = false;
            };

            // ダイアログを開く
            MenuDialogManager.Instance.OpenDialog(
                MenuDialogId.SysDialogStart,
                endCallback,
                openParam,
                true);

            while (isPlaying)
            {
                yield return null;
            }
        }
    }

    /// <summary>
    /// With regrettableAction, pans to this piece and plays the return tutorial or a return or
    /// far-away message, then Laugh or Sad. Otherwise it plays only Laugh. Both paths then show the
    /// effect, hide the body, wait for the effect to go, return the camera, stand the player and
    /// friends up, report returnPattern and remove the NPC data.
    /// </summary>
    public IEnumerator PlayExit(ReturnPattern returnPattern,bool regrettableAction = false,bool isFarAwayAction = false)
    {
        // エフェクトがまだ生成されていなかったら.
        if (m_Effect == null)
        {
            m_Effect = Instantiate(m_PrefabEffect) as GameObject;
            if (m_Effect != null)
            {
                m_Effect.transform.parent = transform;
                m_Effect.transform.localPosition = Vector3.zero;
                m_Effect.transform.localScale = Vector3.one;
                m_Effect.layer = this.gameObject.layer;
                m_Effect.AddComponent<ParticleSuicide>();
                m_Effect.SetActive(false);
            }
        }

        // カメラの追従.
        if(regrettableAction)
        {
            GameCameraController.Instance.GotoTarget(transform.localPosition, 0.4f);
            yield return new WaitForSeconds(0.4f);

            // リリザベス帰還チュートリアル実行
            if (TutorialManager.CheckAndPlayTutorial(TutorialDefs.TimingType.LilizabethReturn, false))
            {
                yield return null;

                while (TutorialManager.Instance.IsNowPlayTutorial())
                {
                    yield return null;
                }
            }
            else
            {
                if (MasterDataManager.Instance)
                {
                    int selectId = 0;
                    if (isFarAwayAction)
                    {
                        // The far-away message leaves the return count unchanged; only the return
                        // message below increments it.
                        selectId = App.SingletonMonoBehaviour<LilizabethController>.Instance.SelectLilizabethFarAwayMessageId();
                    }
                    else
                    {
                        selectId = App.SingletonMonoBehaviour<LilizabethController>.Instance.SelectLilizabethReturnMessageId();
                        UserDataManager.Instance.Profile.m_LilizabethReturnCount++;
                    }

                    if (selectId > 0)
                    {
                        // Yielding the started coroutine waits for the whole message sequence to
                        // finish.
                        yield return StartCoroutine(TalkCharacterManager.Instance.PlayCharacterMessageContinuous(selectId));
                    }
                    else
                    {
                        Debug.Log("Lilizabeth return message something wrong..");
                    }
                }
            }


            // 訂正アクションを失敗した場合モーションを変更
            if (TutorialManager.Instance.IsNowEnableTutorial())
            {
                // Laugh is used while a tutorial is enabled, and the Sad motion with its sound
                // otherwise.
                SoundUtil.PlaySE("SE_Lilizabeth_laugh");
                MotionSet(MotionType.Laugh);
            }
            else
            {
                SoundUtil.PlaySE("SE_Lilizabeth_dis");
                MotionSet(MotionType.Sad);
            }

            // アニメーション終了まで待つ.
            while (MotionWait())
            {
                // Inside this branch the camera is moved to the piece on every frame of the wait.
                if(regrettableAction)
                {
                    GameCameraController.Instance.SetCamera(transform.localPosition);
                }
                yield return null;
            }
            

            // 待機モーションに切り替わるまで待つ.
            float time1 = 0.4f;
            // A further 0.4 seconds of frame time passes after the motion, still with camera
            // tracking.
            while (time1 > 0.0f)
            {
                time1 -= Time.deltaTime;
                if(regrettableAction)
                {
                    GameCameraController.Instance.SetCamera(transform.localPosition);
                }
                yield return null;
            }
        }
        else
        {
            SoundUtil.PlaySE("SE_Lilizabeth_laugh");
            MotionSet(MotionType.Laugh);

            // 1フレーム待ってアイドルから遷移させる.
            yield return null;

            // アニメーション終了まで待つ.
            while (MotionWait())
            {
                if (regrettableAction)
                {
                    GameCameraController.Instance.SetCamera(transform.localPosition);
                }
                yield return null;
            }


            // 待機モーションに切り替わるまで待つ.
            float time1 = 0.4f;
            while (time1 > 0.0f)
            {
                time1 -= Time.deltaTime;
                if (regrettableAction)
                {
                    GameCameraController.Instance.SetCamera(transform.localPosition);
                }
                yield return null;
            }
        }
        
        
        
        // エフェクトが生成されているなら表示したい.
        if (m_Effect != null)
        {
            // The wait below ends only once the effect object has been destroyed. With no effect,
            // it ends at once.
            m_Effect.SetActive(true);
        }

        // キャラクターの位置にエフェクトの位置を調整する.
        float time = 0.3f;
        // The model stays visible for 0.3 seconds after the effect starts, then is hidden under
        // it.
        while (time > 0.0f)
        {
            time -= Time.deltaTime;
            if (regrettableAction)
            {
                GameCameraController.Instance.SetCamera(transform.localPosition);
            }
            yield return null;
        }

        // モデルを見えなくする.
        m_Animator.gameObject.SetActive(false);

        // エフェクトが終了するまで待つ.
        while (m_Effect != null)
        {
            if (regrettableAction)
            {
                GameCameraController.Instance.SetCamera(transform.localPosition);
            }
            yield return null;
        }
                
        // プレイヤーへカメラを戻す.
        GameCameraControllerUtil.GotoMyPlayer(0.4f);
        yield return new WaitForSeconds(0.4f);

        // The local player is found by tag and told to stand up, whether or not it was knocked
        // down. Friends are taken from this tile only.
        GameObject player = GameObjectUtil.FindGameObjectWithTag("Player", "MyPlayer");
        PlayerPiece playerPiece = player.GetComponent<PlayerPiece>();

        playerPiece.ChangeAnimation(MotionType.Up);

        FriendPlayerPiece[] friends = FriendPlayerController.Instance.GetFriend(Position);
        for (int i = 0; i < friends.Length; i++)
        {
            friends[i].ChangeAnimation(MotionType.Up);
        }

        // リリザベスが消えることを通知.
        int nwHandle = NetworkManager.Instance.Request(
            new NetworkRequestLilizabethReturn((int)returnPattern));
        // The response is not inspected; a handle of 0 skips the wait.
        if (nwHandle != 0)
        {
            while (NetworkManager.Instance.RequestIsDone(nwHandle) == false) {
                yield return null;
            }

            NetworkManager.Instance.Destroy(nwHandle);
        }

        // ローカルデータを除去.
        UserDataManager.Instance.Board.RemoveNpcData(300001);
    }

    public IEnumerator PlayRecover()
    {
        // Stands up only the friends on this tile, not the local player, and finishes after one
        // frame.
        FriendPlayerPiece[] friends = FriendPlayerController.Instance.GetFriend(Position);
        for (int i = 0; i < friends.Length; i++)
        {
            friends[i].ChangeAnimation(MotionType.Up);
        }
        yield return null;
    }
    
    // リリザベスイベント
    IEnumerator OpenLilizabethEventWindow(int hit_key, NWLilizabethPlay.CardInfo[] card_info)
    {
        // Returns right after opening the dialog. Completion comes back through m_isNowDisp and
        // the chosen event through m_LilizabethEventId, both set in the close callback. hit_key is
        // -1 and card_info null when the play request gave no result.
        LilizabethEventWindow.OpenParameter customParam = new LilizabethEventWindow.OpenParameter();
        customParam.HitKey = hit_key;
        customParam.CardList = card_info;

        DialogParameter.OpenParameter openParam = new DialogParameter.OpenParameter(
            string.Empty,
            string.Empty,
            null,
            customParam);

        MenuDialogManager.OnDialogClose endCallback = (object arg) =>
        {
            // 実行が終わったという情報を保存.
            m_isNowDisp = false;

            // 獲得したイベントの種類を覚えておく.
            LilizabethEventWindow.CloseParameter param = arg as LilizabethEventWindow.CloseParameter;
            // A close without a CloseParameter still ends the wait but keeps the previous event
            // id.
            if (param == null) return;

            m_LilizabethEventId = param.EventId;
        };

        // ダイアログを開く
        MenuDialogManager.Instance.OpenDialog(
            MenuDialogId.LilizabethEvent,
            endCallback,
            openParam);

        yield break;
    }


    void CloseWindow(object arg)
    {
        // 実行が終わったという情報を保存.
        m_isNowDisp = false;
    }
    
    /// <summary>
    /// Sends the play request, plays the character move-in and smoke effect, reads the hit card,
    /// and shows the event window until it closes. It then acts on the chosen id: two ids open an
    /// item-get dialog with the hit card's item_num, one resets the harvest objects, and any other
    /// id shows an icon effect and records an item use. It ends with the move-out and clears
    /// m_IsUsedBadge.
    /// </summary>
    public IEnumerator EventExecute(bool isSelf = false)
    {
        // データの読み込み.
        int nwHandle = NetworkManager.Instance.Request(
           new NetworkRequestLilizabethPlay(UserDataManager.Instance.Profile.m_PlayWorld, isSelf));
        if (nwHandle != 0)
        {
            while (NetworkManager.Instance.RequestIsDone(nwHandle) == false)
            {
                yield return null;
            }
        }

        
        // サーバーが重いかもしれないので、先に遷移開始演出を実行.
        yield return StartCoroutine(TalkCharacterManager.Instance.MoveIn(300001));
        
        // リリザベス撤退エフェクト出力.
        GameObject effectSmoke = ResourceManager.Instance.GetResource(ResourceCategory.ObjectInGame, "EF_ririzabeth_win_in") as GameObject;
        EffectManager.Instance.Create(effectSmoke);

        // Defaults when no request was made or the result code was not 0: no hit card and no card
        // list.
        int hit_key = -1;
        int itemLostNum = -1;
        NWLilizabethPlay.CardInfo[] card_info = null;

        // 待機.
        if (nwHandle != 0)
        {
            while (NetworkManager.Instance.RequestIsDone(nwHandle) == false)
            {
                yield return null;
            }

            // レスポンスを処理する.
            NetworkRequestLilizabethPlay resObj = NetworkManager.Instance.GetRequestObj(nwHandle) as NetworkRequestLilizabethPlay;
            if (resObj != null)
            {
                if (resObj.response.result_code == 0)
                {
                    card_info = resObj.response.card_info;

                    hit_key = resObj.response.hit_key;

                    // The key is checked against the card list before item_num is read. With 3
                    // cards, a hit_key of 3 leaves itemLostNum at -1.
                    if(hit_key >= 0 && hit_key < resObj.response.card_info.Length)
                    {
                        itemLostNum = resObj.response.card_info[hit_key].item_num;
                    }
                }
            }
            NetworkManager.Instance.Destroy(nwHandle);
        }

        // 実行中である情報を保存しておく.
        m_isNowDisp = true;

        // ウィンドウ表示処理をタスクへ登録.
        GameSceneController.Instance.PushTask(OpenLilizabethEventWindow(hit_key, card_info));

        // 表示し終わるのを待つ.
        while (m_isNowDisp)
        {
            // The flag was set before the task was pushed, so this wait cannot pass before the
            // window has opened.
            yield return null;
        }

        // 待機.
        yield return new WaitForSeconds(1.0f);

        // The first two ids differ only in the item shown by the dialog, and 100111 opens no
        // dialog. Every other value, including one left over from an earlier event, goes to the
        // last branch.
        if (m_LilizabethEventId == 100100)
        {
            // テクニック獲得
            bool isWaiting = true;
            MenuDialogManager.OnDialogClose endCallback = (object arg) =>
            {
                isWaiting = false;
            };

            ItemGetDialog.OpenParameter customParam = new ItemGetDialog.OpenParameter();

            customParam.TargetPos2DCallback = GameCameraControllerUtil.GetPlayerScreenPosition;
            customParam.ItemId = MenuDefs.IdCoin;
            // ItemValue is -1 when no hit card was found.
            customParam.ItemValue = itemLostNum;

            DialogParameter.OpenParameter openParam = new DialogParameter.OpenParameter(
                string.Empty,
                string.Empty,
                null,
                customParam);

            // ダイアログを開く
            MenuDialogManager.Instance.OpenDialog(
                MenuDialogId.ItemGet,
                endCallback,
                openParam);

            while (isWaiting)
            {
                yield return null;
            }
        }
        else if (m_LilizabethEventId == 100110)
        {
            // アビリティ獲得
            bool isWaiting = true;
            MenuDialogManager.OnDialogClose endCallback = (object arg) =>
            {
                isWaiting = false;
            };

            ItemGetDialog.OpenParameter customParam = new ItemGetDialog.OpenParameter();

            customParam.TargetPos2DCallback = GameCameraControllerUtil.GetPlayerScreenPosition;
            customParam.ItemId = MenuDefs.IdApple;
            customParam.ItemValue = itemLostNum;

            DialogParameter.OpenParameter openParam = new DialogParameter.OpenParameter(
                string.Empty,
                string.Empty,
                null,
                customParam);

            // ダイアログを開く
            MenuDialogManager.Instance.OpenDialog(
                MenuDialogId.ItemGet,
                endCallback,
                openParam);

            while (isWaiting)
            {
                yield return null;
            }
        }
        else if (m_LilizabethEventId == 100111)
        {
            // ホームステージリセット
            FieldMapController.Instance.AllResetHarvestBatchObject();
        }
        else
        {
            // タウンチップ獲得
            Camera camera = GameCameraControllerUtil.GetUIEffectCamera();
            // The menu's screen position becomes a world point on the UI effect camera. Only its x
            // and y are used, and the effect keeps its own z.
            Vector3 iconPos = camera.ScreenToWorldPoint(
                GameMenuController.Instance.LilizabethItemPos2D());

            GameObject goIcon = ResourceManager.Instance.GetResource(ResourceCategory.ObjectInGame, "EF_ririzabeth_ACicon") as GameObject;
            GameObject effectIcon = EffectManager.Instance.Create(goIcon);
            Vector3 defPos = effectIcon.transform.localPosition;
            effectIcon.transform.localPosition = new Vector3(iconPos.x, iconPos.y, defPos.z);

            // リリザベスイベントによるアイテム使用項目数を向こうに送るための処理
            App.SingletonMonoBehaviour<BoardItemManager>.Instance.SetSystemUseItem(m_LilizabethEventId, BoardItemManager.ItemUserType.lilizabeth,1);

            ////////////////////////////////////////
            // メニューを更新する.
            ////////////////////////////////////////
            if (GameMenuController.Instance != null)
            {
                GameMenuController.Instance.UpdateItemIcon();
            }

            // 待機.
            yield return new WaitForSeconds(3.0f);

            // The icon effect runs for 3 seconds before it is stopped.
            EffectUtility.StopEffect(effectIcon, false);
        }

        // 退場.
        yield return StartCoroutine(TalkCharacterManager.Instance.MoveOutEx());

        // Cleared at the end, so the next collision starts without a badge answer.
        m_IsUsedBadge = false;
    }

    // バッジチェックの時に使用する
    public IEnumerator BadgeEventExecute()
    {
        // リリザベスバッジ使用メッセージ抽選
        int selectId = App.SingletonMonoBehaviour<LilizabethController>.Instance.SelectLilizabethBadgeMessageId();
        // The message plays only for an id above zero. The character is destroyed and the badge
        // counter reported either way.
        if (selectId > 0)
        {
            yield return StartCoroutine(TalkCharacterManager.Instance.PlayCharacterMessageContinuous(selectId));
        }

        TalkCharacterManager.Instance.DestroyCharacter();

        UserDataManager.Instance.Profile.m_LilizabethBadgeCount++;
        // Reported after the local badge count increment above.
        GameSugorokuPartController.Instance.ReportLilizabethUseBadge();
    }

    IEnumerator SendUseBadge(int useBadge)
    {
        // m_UsingBadge is cleared after every outcome, including a failed response or a handle of
        // 0, and that is what lets CheckUsingBadge finish. The result is only logged.
        int handle =  NetworkManager.Instance.Request(new NetworkRequestKittyPinsUse(useBadge));

        if (handle != 0)
        {
            while (NetworkManager.Instance.RequestIsDone(handle) == false )
            {
                yield return null;
            }

            NetworkRequestKittyPinsUse resObj = NetworkManager.Instance.GetRequestObj(handle) as NetworkRequestKittyPinsUse;
            if (resObj != null && resObj.response.result_code == 0)
            {
                Debug.Log("NetworkRequestKittyPinsUse Success");
            }
            else
            {
                Debug.Log("NetworkRequestKittyPinsUse Fail");
            }

            NetworkManager.Instance.Destroy(handle);
        }

        m_UsingBadge = false;

        yield return null;
    }

}
