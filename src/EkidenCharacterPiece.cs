/*
 * Represents one ekiden route entry on the board as a placed avatar body: a flag, or a walking
 * character for the one NPC character ID. PieceDataUpdate places the piece on a grid panel,
 * records its route, next route, character ID and point value from master data, and clears its
 * visible flag. The controller then decides visibility through SetVisible. PlayMoving does not
 * walk a route; it reports the piece's state and signals completion through OnMoveEnd.
 * PlayTouchAction plays the pickup: camera move, animation trigger, point display and disappear
 * particles, and then it hides the body.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EkidenCharacterPiece : CharacterPieceBase, IMoveEkidenCharacterEvent
{
    const float MOVEMENT_X = 0.75f;
    const float MOVEMENT_Y = 0.3f;
    /// <summary>
    /// Used only in the character layout: the body is raised by it and the piece depth lowered by
    /// it.
    /// </summary>
    const float MOVEMENT_Z = 0.25f;

    /// <summary>
    /// Route this piece stands for; the controller uses it as the piece's key.
    /// </summary>
    int m_RouteId;
    int m_NextRouteId;
    int m_ListNo;
    /// <summary>
    /// Grid position copied from Position in PieceDataUpdate, the only place in this class it is
    /// set, and sent with every state report.
    /// </summary>
    App.Vector2i m_CharaPos;
    /// <summary>
    /// Logical visible flag, separate from the GameObject's active state; the controller's deco
    /// handling deactivates objects without changing it.
    /// </summary>
    bool m_IsAppear = false;
    bool m_IsRequested = false;

    int m_CharacterId;
    /// <summary>
    /// Points shown when this piece is touched.
    /// </summary>
    int m_GetPoint;
    int m_DestinationPoint;

    // Animation用
    Vector2 m_Direction;
    /// <summary>
    /// Animator on the instantiated body, replaced on every PieceDataUpdate.
    /// </summary>
    Animator m_Animator;

    // 開催時期
    string m_SpanStart;

    /// <summary>
    /// True for flag pieces; set only in Initialize, so a later PieceDataUpdate keeps the layout
    /// chosen at creation.
    /// </summary>
    private bool m_FlagFlag;

    /// <summary>
    /// Set by PlayTouchAction and cleared by PieceDataUpdate; the controller refreshes pieces with
    /// it set on its next Initialize.
    /// </summary>
    private bool m_ProductionViewFlag = false;

    [SerializeField] private GameObject m_EkidenCharacterAppearEffect = null;
    [SerializeField] private GameObject m_EkidenCharacterDisappearEffect = null;

    /// <summary>
    /// 描画状態設定
    /// </summary>
    /// <param name="state"></param>
    public void SetVisible(bool state)
    {
        m_IsAppear = state;
    }

    /// <summary>
    /// RouteID取得
    /// </summary>
    /// <returns></returns>
    public int GetRouteId()
    {
        return m_RouteId;
    }

    /// <summary>
    /// キャラクターIDを取得
    /// </summary>
    /// <returns></returns>
    public int GetCharacterId()
    {
        return m_CharacterId;
    }

    /// <summary>
    /// フラグ取得が書きは判定を取得
    /// </summary>
    /// <returns></returns>
    public bool GetVisible()
    {
        return m_IsAppear;
    }

    public bool GetRequested()
    {
        return m_IsRequested;
    }

    public bool GetProductionViewFlag()
    {
        return m_ProductionViewFlag;
    }

    /// <summary>
    /// 初期化
    /// </summary>
    /// <param name="panel"></param>
    /// <param name="prefab"></param>
    /// <param name="listNo"></param>
    public override void Initialize(GridPanel panel, UnityEngine.Object prefab, int listNo)
    {
        // listNo must be a valid index into the board's EkidnRouteDatas, because the piece reads
        // its own entry from there rather than from the caller.
        m_ListNo = listNo;

        // 自分のデータを取得
        UserBoardEkidenFlagData flag = App.SingletonMonoBehaviour<UserDataManager>.Instance.Board.EkidnRouteDatas[listNo];
        m_FlagFlag = true;

        // NPCならフラグはfalseに
        if (flag.CharacterId == 300002)
        {
            m_FlagFlag = false;
        }

        PieceDataUpdate(panel, prefab, flag);
    }

    public void PieceDataUpdate(GridPanel panel, UnityEngine.Object prefab, UserBoardEkidenFlagData charaData)
    {
        CharacterType = Type.EkidenCharacter;

        m_ProductionViewFlag = false;
        // A new body is instantiated and parented under this piece on every call, refreshes
        // included.
        GameObject body = Instantiate(prefab) as GameObject;
        body.transform.parent = transform;

        Vector3 pos = Vector3.zero;

        if (m_FlagFlag)
        {
            // 位置設定
            pos.z = 0.1f;
            // Flag layout: the body sits at the piece origin, and the piece depth is world y × 5 +
            // 1.25, e.g. world y 2 gives z 11.25.
            transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
            body.transform.localPosition = new Vector3(pos.x, pos.y);
            body.transform.localScale = Vector3.one;
            m_Animator = body.GetComponent<Animator>();

            Position = panel.Data.pos;
            pos = App.SingletonMonoBehaviour<FieldMapController>.Instance.GetWorldPosition(Position.x, Position.y);
            pos.z = pos.y * 5.0f;

            pos.z += 1.25f;
            transform.localPosition = pos;
        }
        else
        {
            // 位置設定
            pos.z = 0.1f;
            // Character layout: the body is shifted 3 left and raised by MOVEMENT_Z, and the piece
            // depth is world y × 5 − 0.25, e.g. world y 2 gives z 9.75.
            body.transform.localPosition = new Vector3(pos.x - 3f, pos.y + MOVEMENT_Z);
            body.transform.localScale = Vector3.one;
            m_Animator = body.GetComponent<Animator>();

            Position = panel.Data.pos;
            pos = App.SingletonMonoBehaviour<FieldMapController>.Instance.GetWorldPosition(Position.x, Position.y);
            pos.z = pos.y * 5.0f;

            pos.z -= MOVEMENT_Z;
            transform.localPosition = pos;
        }

        m_CharaPos.x = Position.x;
        m_CharaPos.y = Position.y;

        m_RouteId = charaData.RouteId;
        // Route master data for the stored route supplies the next route ID.
        MasterData.MasterEkidenRouteData EkidenRoute = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterEkidenRouteData(charaData.RouteId);
        m_NextRouteId = EkidenRoute.RouteNext;

        // Every update hides the piece logically, so the controller's display pass must show it
        // again.
        m_IsAppear = false;
        m_IsRequested = false;
        m_CharacterId = charaData.CharacterId;

        MasterData.MasterEkidenData EkidenData = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterEkidenData(App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_Ekiden.ekiden_id);
        // The goal point defaults to 1 when the event has no master entry.
        m_DestinationPoint = 1;
        if (EkidenData != null)
        {
            m_DestinationPoint = EkidenData.GoalPoint;
        }

        MasterData.MasterEkidenCharacterData masterCharaData = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterEkidenCharacterDataCharacterId(m_CharacterId, App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_Ekiden.ekiden_id);
        // Defaults to 5 when the character has no master entry.
        m_GetPoint = 5;
        if (masterCharaData != null)
        {
            m_GetPoint = masterCharaData.EkidenPoint;


            // フラッグなら、相方キャラクターのときと担当キャラクターのときポイントが変わる
            if (m_FlagFlag && m_CharacterId != App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_Ekiden.teame_character)
            {
                // Flags for any character other than the team character are worth half, rounded
                // down by integer division: 15 gives 7.
                m_GetPoint = masterCharaData.EkidenPoint / 2;
            }
        }

        m_SpanStart = App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_Ekiden.span_start;
    }


    /// <summary>
    /// ボードキャラクターに追従させるルートを指定して移動させる
    /// </summary>
    /// <param name="route"></param>
    /// 
    protected override IEnumerator PlayMoving(List<App.Vector2i> route, bool isForceStop)
    {
        // The route is not used. A visible piece reports its character ID and stored grid
        // position, and every call signals completion once through OnMoveEnd, which the controller
        // counts.
        if (m_IsAppear)
        {
            App.SingletonMonoBehaviour<GameSugorokuPartController>.Instance.ReportEkidenCharacterState(m_CharacterId, m_CharaPos);
        }

        if (OnMoveEnd != null)
        {
            OnMoveEnd(this, isForceStop);
        }

        yield return null;
    }

    /// <summary>
    /// 駅伝キャラと重なったら処理
    /// </summary>
    /// <param name="destinationFlag"></param>
    public IEnumerator PlayTouchAction( bool destinationFlag )
    {
        // Point value taken before the waits below.
        int getPoint = m_GetPoint;

        // フラッグかどうか
        m_ProductionViewFlag = true;

        GameCameraControllerUtil.GotoMyPlayer( 0.5f );

        // Waits 0.5 s of frame time after the camera heads to the player before the animation
        // starts.
        float timer = 0.5f;
        while (timer > 0.0f)
        {
            timer -= Time.deltaTime;
            yield return null;
        }


        // Flags fire "End"; the NPC character ID fires "Joy".
        if (m_CharacterId != 300002)
        {
            m_Animator.SetTrigger("End");
        }
        else
        {
            m_Animator.SetTrigger("Joy");
        }

        // ポイント表示
        App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.CreateGetPointDisplay(getPoint);

        if ( m_EkidenCharacterDisappearEffect != null )
        {
            GameObject effect = GameObject.Instantiate( m_EkidenCharacterDisappearEffect );
            // Attached to the body so the effect plays where the piece is shown.
            effect.transform.parent = m_Animator.transform;

            effect.transform.localPosition = new Vector3( 0, 0, 0 );
            effect.transform.localScale = Vector3.one;

            // 再生
            bool aliveFlag = true;
            bool isLooping = false;

            ParticleSystem[] particle = effect.GetComponentsInChildren<ParticleSystem>( );
            if ( particle != null && particle.Length > 0 )
            {
                for (var i = 0 ; i < particle.Length ; ++i)
                {
                    // Every system plays at 2.5× speed; if any of them loops, the wait is skipped,
                    // because a looping system stays alive.
                    particle[i].playbackSpeed = 2.5f;
                    if ( particle[i].loop )
                    {
                        isLooping = true;
                    }
                }

                if ( !isLooping )
                {
                    // Polls once per frame until no system is alive.
                    while ( aliveFlag )
                    {
                        aliveFlag = false;

                        for (var i = 0 ; i < particle.Length ; ++i)
                        {
                            if ( particle[i].IsAlive( ) )
                            {
                                aliveFlag = true;
                                break;
                            }
                        }

                        yield return null;
                    }
                }

                // 再生終了
                for (var i = 0 ; i < particle.Length ; ++i)
                {
                    Destroy( particle[i].transform.parent.gameObject );
                }
            }
        }

        // The body is hidden, not destroyed, so the piece stays in the controller's list; the
        // global force stop on ekiden moves is then released.
        m_Animator.gameObject.SetActive(false);
        App.SingletonMonoBehaviour<GameSugorokuPartController>.Instance.SetForceStopAllEkidenCharacterMoving(false);
    }

    public IEnumerator DisplayEkidenCharacterDisappearEffect ( GameObject effect )
    {
        if ( effect == null )
        {
            yield break;
        }

        // 再生
        ParticleSystem particle = effect.GetComponent<ParticleSystem>();
        if ( particle != null )
        {
            // Plays at double speed and, once the system has finished, destroys its parent object,
            // so the effect must sit under a holder.
            particle.playbackSpeed = 2f;
            while ( particle.IsAlive( ) )
            {
                yield return null;
            }
            Destroy( particle.transform.parent.gameObject );
        }
    }

    /// <summary>
    /// 駅伝キャラが移動したときにボード上に駅伝キャラのステータスを送る
    /// </summary>
    public void OnEkidenCharacterMove()
    {
        // Reports the stored grid position, not one read from the transform.
        App.SingletonMonoBehaviour<GameSugorokuPartController>.Instance.ReportEkidenCharacterState(m_CharacterId,m_CharaPos);
    }

    protected override void DirectionSet(Vector2 direction)
    {
        // Stored for the next MotionSet, which reads only the sign of x.
        m_Direction = direction;
    }

    protected override void MotionSet(MotionType motion)
    {
        switch (motion)
        {
            case MotionType.Walk:
            {
                // An x of 0 counts as facing right.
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
            }
            // Happy, Sad and the Corde cases clear both walk bools and then fire a single trigger.
            case MotionType.Happy:
            {
                m_Animator.SetBool("Walk_L", false);
                m_Animator.SetBool("Walk_R", false);
                m_Animator.SetTrigger("Happy");
                break;
            }
            case MotionType.Sad:
            {
                m_Animator.SetBool("Walk_L", false);
                m_Animator.SetBool("Walk_R", false);
                m_Animator.SetTrigger("Sad");
                break;
            }
            case MotionType.Down:
            {
                m_Animator.SetBool("Walk_L", false);
                m_Animator.SetBool("Walk_R", false);

                // Facing is chosen by the same x sign rule as walking.
                if (m_Direction.x >= 0)
                {
                    m_Animator.SetBool("Down_R", true);
                    m_Animator.SetBool("Down_L", false);
                }
                else
                {
                    m_Animator.SetBool("Down_R", false);
                    m_Animator.SetBool("Down_L", true);
                }

                break;
            }
            case MotionType.Up:
            {
                // Only the down bools are cleared; the walk bools stay as they were.
                m_Animator.SetBool("Down_R", false);
                m_Animator.SetBool("Down_L", false);

                break;
            }

            // コーデテスト用
            case MotionType.Corde01:
            {
                m_Animator.SetBool("Walk_L", false);
                m_Animator.SetBool("Walk_R", false);

                m_Animator.SetTrigger("Coord01");
                break;
            }
            case MotionType.Corde02:
            {
                m_Animator.SetBool("Walk_L", false);
                m_Animator.SetBool("Walk_R", false);

                m_Animator.SetTrigger("Coord02");
                break;
            }
            case MotionType.Corde03:
            {
                m_Animator.SetBool("Walk_L", false);
                m_Animator.SetBool("Walk_R", false);

                m_Animator.SetTrigger("Coord03");
                break;
            }
            default:
            {
                // Any other motion only stops walking.
                m_Animator.SetBool("Walk_L", false);
                m_Animator.SetBool("Walk_R", false);
                break;
            }
        }
    }
}
