/*
 * Keeps the field map's ekiden pieces in sync with the user's board route data, one
 * EkidenCharacterPiece per usable entry, and decides which pieces are shown. Initialize runs after
 * stage creation and again from OnTurnEnd. It rebuilds the list when the event period, the data or
 * the entry count changes; otherwise it updates pieces matched by character ID, then runs a
 * display pass. A piece is shown only when no visible piece with a lower route ID stands on its
 * grid cell. The deco-phase pair saves and restores per-index active states, and a counter tracks
 * finished piece moves.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class EkidenCharacterController : App.SingletonMonoBehaviour<EkidenCharacterController>
                                       , ISugorokuPartTurnEnd
{
    /// <summary>
    /// Prefab instantiated once per piece; it must carry an EkidenCharacterPiece component, which
    /// CreateCharacter fetches and initializes.
    /// </summary>
    [SerializeField] UnityEngine.Object m_pieceObject = null;

    /// <summary>
    /// Live pieces in creation order; during the deco phase their indexes line up with
    /// m_playersVisible, and route ID lookups return the first match.
    /// </summary>
    private List<EkidenCharacterPiece> m_players = new List<EkidenCharacterPiece>();
    /// <summary>
    /// Visible flag of each piece, saved on entering the deco phase, index-aligned with m_players
    /// and cleared again on exit.
    /// </summary>
    private List<bool> m_playersVisible = new List<bool>();
    /// <summary>
    /// Pending character IDs; when non-empty, CheckAndCreateEkidenCharacter goes through
    /// CreateEkidenCharacter, which empties it.
    /// </summary>
    private List<int> m_EkidenCharacter = new List<int>();
    /// <summary>
    /// Number of pieces that reported move completion since MoveStartInit.
    /// </summary>
    private int m_MoveEndCount;
	/// <summary>
	/// Period start seen by the previous Initialize; a different value makes the next call destroy
	/// every piece before rebuilding.
	/// </summary>
	private string m_OldSpanStart = string.Empty;

    [SerializeField] private GameObject m_EkidenCharacterAppearEffect = null;
    [SerializeField] private GameObject m_EkidenCharacterDisappearEffect = null;

    void Start()
    {
    }

    /// <summary>
    /// ステージ作成後初期化
    /// </summary>
    public void Initialize()
    {
        //チュートリアル中の場合は駅伝キャラ表示しない
        if ( App.SingletonMonoBehaviour<TutorialManager>.Instance.IsNowEnableTutorial( ) )
        {
            // During a tutorial existing pieces are left as they are and none are created.
            return;
        }

        //駅伝利用条件を満たしていない
        if ( App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.IsRunningEkidenRanking( ) == false )
        {
            // Outside the ranking event every piece is destroyed and nothing is created.
            for ( int i = m_players.Count - 1; i >= 0; i-- )
            {
                RemoveCharacter( m_players[i].GetRouteId() );
            }
            return;
        }

        // Without event data every piece is destroyed; the period check below reads this object.
        if ( App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_Ekiden == null )
        {
            for ( int i = m_players.Count - 1; i >= 0; i-- )
            {
                RemoveCharacter( m_players[i].GetRouteId() );
            }
            return;
        }

        // 駅伝の開催期間が変わったのでフィールドのキャラクターを再構築する
        if ( m_OldSpanStart != App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_Ekiden.span_start )
        {
	        // A new period discards all pieces, but unlike the other resets execution continues,
	        // so they are rebuilt from the current data.
	        for ( int i = m_players.Count - 1; i >= 0; i-- )
	        {
		        RemoveCharacter( m_players[i].GetRouteId( ) );
	        }
        }
        // Stored after the check so the next call compares against this period.
        m_OldSpanStart = App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_Ekiden.span_start;

        UserBoardEkidenFlagData[] charaData = App.SingletonMonoBehaviour<UserDataManager>.Instance.Board.EkidnRouteDatas;

        // Missing route data: destroy every piece and stop.
        if (charaData == null)
        {
            for ( int i = m_players.Count - 1; i >= 0; i-- )
            {
                RemoveCharacter( m_players[i].GetRouteId() );
            }
            return;
        }
        else if (charaData.Length == 0)
        {
            // Empty route data also destroys every piece; execution continues, but the loops below
            // have nothing to create.
            for ( int i = m_players.Count - 1; i >= 0; i-- )
            {
                RemoveCharacter( m_players[i].GetRouteId() );
            }
        }

        // A count difference forces a full rebuild instead of a diff. Each new piece's list number
        // is then its position i in charaData, the index EkidenCharacterPiece.Initialize reads its
        // own entry from. Example: 3 pieces and 4 entries: all 3 are destroyed and 4 are created.
        // Entries that are null or fail CreateCharacter's checks leave fewer pieces than entries,
        // so the next call rebuilds again.
        if ( charaData.Length != m_players.Count )
        {
            for ( int i = m_players.Count - 1; i >= 0; i-- )
            {
                RemoveCharacter( m_players[i].GetRouteId() );
            }
        }

        for (int i = 0; i < charaData.Length; i++)
        {
            // Assumed new until a piece with the same character ID is found; matching is by
            // character ID, not route ID.
            bool isNewCharacter = true;
            if (charaData[i] == null)
            {
                continue;
            }
            for (int j = 0; j < m_players.Count; j++)
            {
                if (charaData[i].CharacterId == m_players[j].GetCharacterId())
                {
                    isNewCharacter = false;
                    // Same character on a new route: the existing piece is re-placed and refreshed
                    // in place rather than recreated.
                    if (charaData[i].RouteId != m_players[j].GetRouteId())
                    {
                        ChangeEkidenData(charaData[i], m_players[j]);
                    }
                    // ラリーモードのトラフィックタッチかどうか
                    else if (m_players[j].GetProductionViewFlag() == true)
                    {
                        // Same route, but the piece has already played its touch action
                        // (PlayTouchAction sets this flag); refreshing builds a new body and
                        // clears the flag.
                        ChangeEkidenData(charaData[i], m_players[j]);
                    }
                    break;
                }
            }
            // フラグが立っていたらキャラを生成する
            if (isNewCharacter)
            {
                // i is passed as the list number so the piece reads charaData[i] itself; new
                // pieces start inactive.
                CreateCharacter(charaData[i], i);
            }
        }

        // Display pass over all pieces. IsCanDisplayEkidenCharacter may hide pieces sharing a cell
        // before DisplayCharacter shows the winner.
        for (int i = 0; i < m_players.Count; i++)
        {
            if ( IsCanDisplayEkidenCharacter( m_players[i].GetCharacterId( ) ) )
            {
                // Looked up by route ID, so when two pieces share a route, the first one in the
                // list is shown.
                DisplayCharacter( m_players[i].GetRouteId( ) );
            }
        }
    }

    /// <summary>
    /// 駅伝キャラクター表示コルーチン
    /// </summary>
    /// <returns></returns>
    public IEnumerator CheckAndCreateEkidenCharacter()
    {
        if (m_EkidenCharacter.Count > 0)
        {
            // ToArray hands over a copy, so the Clear inside CreateEkidenCharacter does not alter
            // the array being used.
            yield return StartCoroutine(CreateEkidenCharacter(m_EkidenCharacter.ToArray()));
        }
        else
        {
            // Without pending IDs, the same reveal of hidden pieces runs directly, without the
            // extra frame.
            SearchBehindCharacter();
        }
    }

    /// <summary>
    /// 見えていない駅伝キャラクター捜査
    /// </summary>
    private void SearchBehindCharacter()
    {
        if ( m_players == null || m_players.Count <= 0 )
        {
            return;
        }

        for (int i = 0; i < m_players.Count; i++)
        {
            // 見えていない場所を捜査して見えるようにする
            if (!m_players[i].GetVisible())
            {
                // Only pieces not currently shown are checked; IsCanDisplayEkidenCharacter returns
                // false when a visible lower-route piece occupies the same cell.
                if ( IsCanDisplayEkidenCharacter( m_players[i].GetCharacterId( ) ) )
                {
                    DisplayCharacter( m_players[i].GetRouteId( ) );
                }
            }
        }
    }

    /// <summary>
    /// 駅伝キャラクター生成コルーチン
    /// </summary>
    /// <param name="ids"></param>
    /// <returns></returns>
    public IEnumerator CreateEkidenCharacter ( int[] ids )
    {
        // Returns without touching the pending list when there is no field map or no IDs.
        if ( App.SingletonMonoBehaviour<FieldMapController>.Instance == null || ids == null || ids.Length <= 0 )
        {
            yield break;
        }

        // The ids themselves are not consulted; every hidden piece that passes the cell check is
        // revealed.
        for (int i = 0; i < m_players.Count; i++)
        {
            // 見えていない場所を捜査して見えるようにする
            if (!m_players[i].GetVisible())
            {
                if ( IsCanDisplayEkidenCharacter( m_players[i].GetCharacterId( ) ) )
                {
                    DisplayCharacter( m_players[i].GetRouteId( ) );
                }
            }
        }

        // オブジェクトが作成したらリストを空にする
        m_EkidenCharacter.Clear();

        // Waits one frame before the coroutine finishes.
        yield return null;
    }

    /// <summary>
    /// 駅伝キャラクターが表示出来るかどうか
    /// </summary>
    public bool IsCanDisplayEkidenCharacter ( int id )
           
    {

        // Has side effects. Pieces on the same cell with higher route IDs get hidden, and an
        // already visible piece is hidden so the following DisplayCharacter shows it again and
        // re-reports its position. Example: routes 3 and 7 share a cell and 3 is visible. For
        // route 7's character the method returns false; for route 3's it hides 7, hides 3 and
        // returns true.
        int playerCnt = m_players.Count;
        for ( int i = 0; i < playerCnt; i++ )
        {    
            if ( m_players[i].GetCharacterId( ) == id )
            {
                if ( SearchEkidenCharacterInPosition( m_players[i] ) )
                {
                    return false;
                }

                if ( m_players[i].GetVisible( ) )
                {
                    m_players[i].gameObject.SetActive( false );
                    m_players[i].SetVisible( false );
                    return true;
                }
            }
        }
        // Also true when no piece has this character ID, or when the matching piece is hidden and
        // not blocked.
        return true;
    }

    private void CreateCharacter ( UserBoardEkidenFlagData ekidenData , int no)
    {
        // フィールドが作成した後に処理する為の条件
        if (App.SingletonMonoBehaviour<FieldMapController>.Instance == null)
        {
            return;
        }

        MasterData.MasterEkidenRouteData routeData = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterEkidenRouteData(ekidenData.RouteId);
        if (ekidenData.RouteId == 0)
        {
            return;
        }

        if (routeData.CityId <= 0)
        {
            return;
        }

        GridPanel panel = App.SingletonMonoBehaviour<FieldMapController>.Instance.SearchStationGrid(routeData.CityId);

        if (panel == null)
        {
            return;
        }

        int id = ekidenData.CharacterId;

        // Flag出力用
        if (id != 300002)
        {
            // Flag pieces load the avatar "FLAG" + (id + 10000), e.g. character 20001 gives
            // "FLAG30001"; only character ID 300002 takes the "NPC" + id branch below.
            GameObject avatar = App.SingletonMonoBehaviour<ResourceManager>.Instance.GetResource(ResourceCategory.ObjectInGame, "GameAvatarBodyResource", "FLAG" + (id + 10000)) as GameObject;
            GameObject flag = Instantiate(m_pieceObject) as GameObject;
            // Parented under the field root so the piece sits in map space.
            flag.transform.parent = App.SingletonMonoBehaviour<FieldMapController>.Instance.FieldRoot;
            flag.name = "EkidenFlag_" + id;
            EkidenCharacterPiece flagPoint = flag.GetComponent<EkidenCharacterPiece>();

            flagPoint.Initialize(panel, avatar, no);
            // Each piece reports move completion here, which feeds m_MoveEndCount.
            flagPoint.OnMoveEnd = OnMoveComplete;
            // Kept inactive until DisplayCharacter activates it after the cell check.
            flagPoint.gameObject.SetActive(false);

            m_players.Add(flagPoint);
        }
        // 駅伝キャラクター生成
        else
        {
            GameObject avatar = App.SingletonMonoBehaviour<ResourceManager>.Instance.GetResource(ResourceCategory.ObjectInGame, "GameAvatarBodyResource", "NPC" + id) as GameObject;
            GameObject character = Instantiate(m_pieceObject) as GameObject;
            character.transform.parent = App.SingletonMonoBehaviour<FieldMapController>.Instance.FieldRoot;
            character.name = "EkidenCharacter_" + id;
            EkidenCharacterPiece player = character.GetComponent<EkidenCharacterPiece>();

            player.Initialize(panel, avatar, no);
            player.OnMoveEnd = OnMoveComplete;
            player.gameObject.SetActive(false);

            m_players.Add(player);
        }
    }

    private void ChangeEkidenData(UserBoardEkidenFlagData ekidenData, EkidenCharacterPiece setCharacterPiece)
    {
        // フィールドが作成した後に処理する為の条件
        if (App.SingletonMonoBehaviour<FieldMapController>.Instance == null)
        {
            return;
        }

        MasterData.MasterEkidenRouteData routeData = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterEkidenRouteData(ekidenData.RouteId);

        if (ekidenData.RouteId == 0)
        {
            return;
        }

        if (routeData.CityId <= 0)
        {
            return;
        }

        GridPanel panel = App.SingletonMonoBehaviour<FieldMapController>.Instance.SearchStationGrid(routeData.CityId);

        if (panel == null)
        {
            return;
        }

        int id = ekidenData.CharacterId;

        // Flag出力用
        if (id != 300002)
        {
            // Same avatar naming as in CreateCharacter.
            GameObject avatar = App.SingletonMonoBehaviour<ResourceManager>.Instance.GetResource(ResourceCategory.ObjectInGame, "GameAvatarBodyResource", "FLAG" + (id + 10000)) as GameObject;

            setCharacterPiece.PieceDataUpdate(panel, avatar, ekidenData);
            // Reassigned so the refreshed piece keeps reporting to this controller.
            setCharacterPiece.OnMoveEnd = OnMoveComplete;
        }
        else
        {
            GameObject avatar = App.SingletonMonoBehaviour<ResourceManager>.Instance.GetResource(ResourceCategory.ObjectInGame, "GameAvatarBodyResource", "NPC" + id) as GameObject;

            setCharacterPiece.PieceDataUpdate(panel, avatar, ekidenData);
            setCharacterPiece.OnMoveEnd = OnMoveComplete;
        }
    }

    private void DisplayCharacter ( int routeId )
    {
        // フィールドが作成した後に処理する為の条件
        if ( App.SingletonMonoBehaviour<FieldMapController>.Instance == null )
        {
            return;
        }

        // Resolved by route ID, taking the first match; an unknown route ID does nothing.
        EkidenCharacterPiece characterPiece = SearchEkidenCharacter(routeId);
        if (characterPiece != null)
        {
            // The logical flag and the GameObject are switched on together, then the sugoroku
            // controller is told the character ID and grid position.
            characterPiece.SetVisible(true);
            characterPiece.gameObject.SetActive(true);
            App.SingletonMonoBehaviour<GameSugorokuPartController>.Instance.ReportEkidenCharacterState(characterPiece.GetCharacterId(),characterPiece.Position);

            // デコレーションモードから戻ってきたときに非表示かどうか
            if ( App.SingletonMonoBehaviour<GameSceneController>.Instance.currentPhase == GameSceneController.GamePhase.Deco )
            {
                // In the deco phase the newly shown piece is recorded as visible and everything is
                // hidden again, so SetVisibleExitingDecoPhace brings it back on exit.
                SetInvisibleEnteringDecoPhace();
            }
        }
    }

    /// <summary>
    /// デコレーションモード開始時に表示フラグを保持し非表示にする
    /// </summary>
    public void SetInvisibleEnteringDecoPhace ( )
    {
        if ( m_players == null || m_players.Count <= 0 )
        {
            return;
        }

        // Rebuilt on each entry, so calling it twice keeps only the latest states.
        m_playersVisible.Clear( );

        for ( int i = 0; i < m_players.Count; i++ )
        {
            m_playersVisible.Add( m_players[i].GetVisible( ) );
            Debug.Log( "set visible : " + m_players[i].GetVisible( ).ToString( ) );
            // Only GameObjects are deactivated; the pieces' visible flags stay set, so cell checks
            // and position queries still treat them as shown.
            m_players[i].gameObject.SetActive( false );
        }
    }

    /// <summary>
    /// デコレーションモード終了時に表示フラグを保持して表示する
    /// </summary>
    public void SetVisibleExitingDecoPhace ( )
    {
        if ( m_players == null || m_players.Count <= 0 )
        {
            return;
        }

        // Without saved states nothing is re-activated.
        if ( m_playersVisible == null || m_playersVisible.Count <= 0 )
        {
            Debug.LogWarning( "m_playersVisible is null" );
            return;
        }

        // Bounded by both lists in case pieces were added or removed during the deco phase; states
        // are restored by index.
        for ( int i = 0; i < m_players.Count && i < m_playersVisible.Count ; i++ )
        {
            m_players[i].gameObject.SetActive( m_playersVisible[i] );
        }

        // Cleared so a second exit call only warns.
        m_playersVisible.Clear( );
    }

    /// <summary>
    /// Matches on route ID despite the parameter name; the first match wins, and null is returned
    /// if there is none.
    /// </summary>
    public EkidenCharacterPiece SearchEkidenCharacter(int id)
    {
        for (int i = 0; i < m_players.Count; i++)
        {
            if (m_players[i].GetRouteId() == id)
            {
                return m_players[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Same lookup, keyed on character ID.
    /// </summary>
    public EkidenCharacterPiece SearchEkidenCharacterCharaId(int id)
    {
        for (int i = 0; i < m_players.Count; i++)
        {
            if (m_players[i].GetCharacterId() == id)
            {
                return m_players[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Reports whether another visible piece with a lower route ID stands on the same cell; the
    /// piece itself is skipped by its route ID. Any other piece there with a higher route ID is
    /// hidden as a side effect, even if the method later returns true.
    /// </summary>
    public bool SearchEkidenCharacterInPosition(EkidenCharacterPiece ekidenCharacter)
    {
        for (int i = 0; i < m_players.Count; i++)
        {
            if (m_players[i].GetRouteId() == ekidenCharacter.GetRouteId())
            {
                continue;
            }

            if ( m_players[i].Position.x == ekidenCharacter.Position.x )
            {
                if ( m_players[i].Position.y == ekidenCharacter.Position.y )
                {
                    if ( m_players[i].GetRouteId( ) < ekidenCharacter.GetRouteId( ) )
                    {
                        if ( m_players[i].GetVisible( ) )
                        {
                            return true;
                        }
                    }
                    else
                    {
                        // Reached for other pieces with a higher route ID, since equal route IDs
                        // were skipped above.
                        m_players[i].gameObject.SetActive( false );
                        m_players[i].SetVisible( false );
                    }
                }
            }
        }
        return false;
    }

    /// <summary>
    /// 駅伝キャラクター表示演出
    /// </summary>
    /// <param name="target"></param>
    /// <param name="userId"></param>
    /// <returns></returns>
    public IEnumerator DisplayEkidenCharaAppearEffect ( GameObject target , string userId )
    {
        // Does nothing without a target, an effect prefab or a user ID.
        if ( target == null || m_EkidenCharacterAppearEffect == null || string.IsNullOrEmpty(userId) )
        {
            yield break;
        }

        // エフェクト初期化
        GameObject attachObj = new GameObject( );
        // An empty holder takes the target's local position and scale under the same parent, so
        // the effect appears where the target is without being parented to it.
        attachObj.transform.parent = target.transform.parent;
        attachObj.transform.localPosition = target.transform.localPosition;
        attachObj.transform.localScale = target.transform.localScale;

        GameObject effect = GameObject.Instantiate( m_EkidenCharacterAppearEffect );
        effect.transform.parent = attachObj.transform;

		// ユーザーをめざす.
		effect.transform.position = GameCameraControllerUtil.GetPlayerOverheadScreenPosition( userId );
		effect.transform.localPosition = new Vector3( 0 , 0 , 0 );
        effect.transform.localScale = Vector3.one;

        // 再生
        ParticleSystem particle = effect.GetComponent<ParticleSystem>();
        if ( particle != null )
        {
            // Double speed shortens the play time; the coroutine then waits frame by frame until
            // the particle system is no longer alive before destroying the holder, and the effect
            // with it.
            particle.playbackSpeed = 2f;
            while ( particle.IsAlive( ) )
            {
                yield return null;
            }
            Destroy( attachObj );
        }
    }

    public void OnTurnEnd()
    {
        // Interface hook: each turn end re-runs the full sync in Initialize.
        Initialize();
    }

    /// <summary>
    /// キャラクター削除
    /// </summary>
    /// <param name="removeId"></param>
    void RemoveCharacter(int removeId)
    {
        // フィールドが作成した後に処理する為の条件
        if (App.SingletonMonoBehaviour<FieldMapController>.Instance == null)
        {
            // Without a field map nothing is removed, and a caller's reset loop leaves m_players
            // unchanged.
            return;
        }

        // Only the first piece on the route is removed, so the callers' backward loops, which call
        // this once per piece, never index past the shrunk list and still remove every piece.
        for (int i = 0; i < m_players.Count; i++)
        {
            if (m_players[i].GetRouteId() == removeId)
            {
                Debug.Log("Remove m_Player[i]: " + i + " userid: " + removeId);
                // Destroy takes effect at the end of the frame, but the entry leaves the list at
                // once, so later lookups in the same call no longer see it.
                Destroy(m_players[i].gameObject);
                m_players.RemoveAt(i);
                break;
            }
        }
    }

    /// <summary>
    /// 都市上にキャラクターが居るかどうか
    /// </summary>
    /// <param name="cityId"></param>
    /// <returns></returns>
    public bool CheckOnCityCharacter(int cityId)
    {
        if (m_players == null)
        {
            return false;
        }

        if (m_players.Count == 0)
        {
            return false;
        }

        for (int i = 0; i < m_players.Count; i++)
        {
            // The route master data of every piece, visible or not, is checked against the city.
            MasterData.MasterEkidenRouteData routeData = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterEkidenRouteData(m_players[i].GetRouteId());

            if (routeData.CityId == cityId)
            {
                return true;
            }
        }
        return false;
    }

    public IEnumerator DisplayFriendDisappearEffect ( GameObject effect )
    {
        if ( effect == null )
        {
            yield break;
        }

        // 再生
        ParticleSystem particle = effect.GetComponent<ParticleSystem>( );
        if ( particle != null )
        {
            // Plays at double speed and, once the system is no longer alive, destroys its parent
            // object, so the effect must sit under a holder.
            particle.playbackSpeed = 2f;
            while ( particle.IsAlive( ) )
            {
                yield return null;
            }
            Destroy( particle.transform.parent.gameObject );
        }
    }

    /// <summary>
    /// ワープしたトラフィックタッチキャラクターと、このwarpから移動する予定の駅伝チャラを鉢合わせにさせる
    /// </summary>
    /// <param name="panel"></param>
    /// <returns></returns>
    public IEnumerator SearchAndPlayEkidenCharacterActionForWarp ( GridPanel panel )
    {
        // Nothing happens without a panel.
        if ( panel == null )
        {
            yield break;
        }

        // Every visible piece on the warp panel's cell plays its touch action in turn; each yield
        // waits for that piece's PlayTouchAction to finish before the next is checked.
        for ( int i = 0; i < m_players.Count; i++ )
        {
            // 見えている駅伝アバターでタッチと同じアクションを起こせる場所に居るキャラクターを捜査する
            if ( panel.Data.pos.x == m_players[i].Position.x )
            {
                if ( panel.Data.pos.y == m_players[i].Position.y && m_players[i].GetVisible() )
                {
                    yield return StartCoroutine( m_players[i].PlayTouchAction( false ) );
                }
            }
        }

        yield return null;
    }

    /// <summary>
    /// アビリティ：リリザベスの移民で駅伝キャラクターの処理
    /// </summary>
    /// <param name="pos"></param>
    public IEnumerator SearchAndPlayEkidenCharacterActionForLilizabeth ( App.Vector2i pos )
    {
        // Same one-by-one touch actions for visible pieces at the given grid position.
        for ( int i = 0; i < m_players.Count; i++ )
        {
            // 駅伝アバターでタッチと同じアクションを起こせる場所に居るキャラクターを捜査する
            if ( pos.x == m_players[i].Position.x )
            {
                if ( pos.y == m_players[i].Position.y && m_players[i].GetVisible() )
                {
                    yield return StartCoroutine( m_players[i].PlayTouchAction( false ) );
                }
            }
        }
    }

    /// <summary>
    /// 指定位置にいる駅伝キャラクターが見えるかどうか
    /// </summary>
    /// <param name="pos"></param>
    /// <returns></returns>
    public bool IsEkidenCharacterOnPosition( App.Vector2i pos )
    {
        // True if any visible piece stands at pos; hidden pieces on that cell are ignored.
        for ( int i = 0; i < m_players.Count; i++ )
        {
            // 見えている駅伝アバターでタッチと同じアクションを起こせる場所に居るキャラクターを捜査する
            if ( pos.x == m_players[i].Position.x )
            {
                if ( pos.y == m_players[i].Position.y && m_players[i].GetVisible() )
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// 指定位置にいる駅伝キャラクターが見えているか関係なく居るかどうか
    /// </summary>
    /// <param name="pos"></param>
    /// <returns></returns>
    public bool IsEkidenCharacterOnPositionIgnoreVisible ( App.Vector2i pos )
    {
        // Counts hidden pieces too, such as one hidden by the cell check.
        for ( int i = 0; i < m_players.Count; i++ )
        {
            // 駅伝アバターでタッチと同じアクションを起こせる場所に居るキャラクターを捜査する
            if ( pos.x == m_players[i].Position.x )
            {
                if ( pos.y == m_players[i].Position.y )
                {
                    return true;
                }
            }
        }
        return false;
    }

	/// <summary>
    /// 現在の駅伝チャラクターの総数を取得
    /// </summary>
	/// <returns></returns>
	public int NumNowEkidenCharacter( )
	{
		if( m_players != null )
        {
            return m_players.Count;
        }

        return 0;
	}

    public void MoveStartInit( )
    {
        // Call before pieces start moving; IsMoveEnd counts from here.
        m_MoveEndCount = 0;
    }

    /// <summary>
    /// 駅伝キャラの移動完了
    /// </summary>
    /// <returns></returns>
    public bool IsMoveEnd()
    {
        // True once there are as many completions as pieces, and true at once when there are no
        // pieces. Example: 3 pieces and 2 reports gives false.
        if ( m_MoveEndCount >= m_players.Count )
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// イベントによるコールバック
    /// </summary>
    /// <param name="player"></param>
    private void OnMoveComplete( CharacterPieceBase player , bool isForceStop )
    {
        // Invoked through each piece's OnMoveEnd; neither the piece nor the force-stop flag is
        // looked at.
        m_MoveEndCount++;
    }
}
