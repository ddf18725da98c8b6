/// <summary>
/// マップキャラクターコントローラー.
/// </summary>
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Singleton component that keeps the list of map character pieces, builds them from mission ids,
/// decides which of them may be shown, and destroys the ones flagged as requested when a turn ends.
/// </summary>
public class MapCharacterController : App.SingletonMonoBehaviour<MapCharacterController>, ISugorokuPartTurnEnd
{
	//--------------------------------------------------------
	// マップキャラクター置きたい駅情報
	private List<MapCharacterPiece> m_players = new List<MapCharacterPiece>();
	/// <summary>
	/// Snapshot of each piece's visible flag, taken on entering the Deco phase and matched to
	/// m_players by index; it is cleared once restored.
	/// </summary>
	private List<bool> m_playersVisible = new List<bool>();

	//--------------------------------------------------------
	// インスペクター参照用
	[SerializeField] private Object m_pieceObject;
	/// <summary>
	/// Used by DisplayMapCharaAppearEffect; if it is null, that coroutine ends at once.
	/// </summary>
	[SerializeField] private GameObject m_MapCharacterAppearEffect;
	[SerializeField] private GameObject m_MapCharacterDisappearEffect;

	// マップキャラクター新規追加分(初回起動時のみ作成に使用)
	private List<int> m_NewMapCharacter = new List<int>();

	/// <summary>
	/// Queues an id only if it is neither pending nor already owned by a piece; a duplicate only
	/// logs. Example: calling with 5 twice queues 5 once.
	/// </summary>
	public void SetNewMapCharacter( int id )
	{
		if (m_NewMapCharacter.Contains( id )==false)
		{
			for (int i = 0; i < m_players.Count; i++)
			{
				if (m_players[i].GetMissionId() == id)
				{
					Debug.Log( "MapCharacter is already set. id: " +id );
					return;
				}
			}
			m_NewMapCharacter.Add( id );
		}
		else
		{
			Debug.Log( "MapCharacter is already set. id: " +id );
		}
	}

	// Use this for initialization
	private void Start() 
	{
	}

	// 非ステに吸われる用の初期化処理
	public void Initialize()
	{
		// Builds pending characters synchronously, without the coroutine path.
		if (m_NewMapCharacter.Count > 0)
		{
			CreateMapCharacterImmediately( m_NewMapCharacter.ToArray() );
		}
	}

	/// <summary>
	/// マップキャラクターを作成.
	/// 
	/// </summary>
	private void CreateMapCharacterImmediately( int[] ids )
	{
		// Returning here skips the Clear at the end, so the ids stay queued for a later call.
		if (App.SingletonMonoBehaviour<FieldMapController>.Instance == null || ids==null || ids.Length <= 0)	return;

		// ここでマップキャラを作っておく.
		for( int i = 0; i < ids.Length; i++ )
		{
			// Each piece is created inactive; the second loop decides which ones appear.
			CreateCharacter( ids[i] );
		}

		// 出せる奴だけ出す
		for (int i = 0; i < m_players.Count; i++)
		{
			// IsCanDisplayMapCharacter can hide other pieces as a side effect, so pieces earlier
			// in the list may change while this loop runs.
			if (m_players[i].GetVisible() == true)	continue;

			if (IsCanDisplayMapCharacter( m_players[i].GetMissionId() ) == true)
			{
				DisplayCharacter( m_players[i].GetMissionId() );
			}
		}

		// Cleared so the same ids are not built a second time.
		m_NewMapCharacter.Clear();
	}
	

	// マップキャラクター作成＆登場演出の再生
    public IEnumerator CheckAndCreateMapCharacter()
    {
		// With pending ids, builds and shows them. Otherwise it rescans hidden pieces, so one that
		// was blocked can appear once its blocker is gone.
		if (m_NewMapCharacter.Count > 0)
		{
			yield return StartCoroutine( CreateMapCharacter( m_NewMapCharacter.ToArray() ) );
		}
		else
		{
			SearchBehindCharacter();
		}
    }

	private void SearchBehindCharacter()
	{
		if( m_players == null || m_players.Count <= 0 )return;

		// 出せる奴だけ出す
		for (int i = 0; i < m_players.Count; i++)
		{
			if (m_players[i].GetVisible() == true)	continue;

			if (IsCanDisplayMapCharacter( m_players[i].GetMissionId() ) == true)
			{
				DisplayCharacter( m_players[i].GetMissionId() );
			}
		}
	}

	/// <summary>
	/// マップキャラクターを作成.
	/// 
	/// </summary>
	public IEnumerator CreateMapCharacter( int[] ids )
	{
		// As in the synchronous version, an early exit leaves the pending ids queued.
		if (App.SingletonMonoBehaviour<FieldMapController>.Instance == null || ids==null || ids.Length <= 0)	yield break;

		// ここでマップキャラを作っておく.
		for( int i = 0; i < ids.Length; i++ )
		{
			CreateCharacter( ids[i] );
		}

		// 出せる奴だけ出す
		for (int i = 0; i < m_players.Count; i++)
		{
			if (m_players[i].GetVisible() == true)	continue;

			if (IsCanDisplayMapCharacter( m_players[i].GetMissionId() ) == true)
			{
				DisplayCharacter( m_players[i].GetMissionId() );
			}
		}
		
		m_NewMapCharacter.Clear();

        // Waits one frame after the pieces are placed.
        yield return null;
    }


	/// <summary>
	/// Resolves the character id (AppearCharacter if above 0, else CaractorId, or 0 when the
	/// mission is missing), then checks pieces of that character. The lower mission id wins.
	/// Example: character 3 has visible mission 12 and hidden mission 10. Checking 10 reaches piece
	/// 12, hides it and returns true. Checking 12 while 10 exists returns false.
	/// </summary>
	public bool IsCanDisplayMapCharacter( int id )
	{
		int charaId = 0;
		MasterData.MasterMissionData missionData = MasterDataManager.Instance.GetMasterMissionData( id );
		if (missionData != null)
		{
			if (missionData.AppearCharacter > 0)
			{
				charaId = missionData.AppearCharacter;
			}
			else
			{
				charaId = missionData.CaractorId;
			}
		}

		// キャラクターチェック
		for (int i=0; i < m_players.Count; i++)
		{
			// The first piece in list order that reaches a return decides the result.
			if (m_players[i].GetCharacterId() == charaId)
			{	// 同じキャラクターかチェック. 
				if (m_players[i].GetMissionId() < id)
				{	// 前回のミッションだった
					return false;
				}
				// This call also hides higher-mission pieces that share the tile, even when it
				// returns false.
				if (SearchMapCharacterInPosition(m_players[i]) == true)
				{	// 同じ場所に前回のミッションのキャラクターが表示中
					return false;
				}
				if (m_players[i].GetVisible() == true)
				{	// 表示中の方を消す
					// A later mission of the same character gives way to this one.
					this.m_players[i].gameObject.SetActive(false);
					m_players[i].SetVisible(false);
					return true;
				}
			}
		}

		// ソイツが初登場
		return true;
	}

	/// <summary>
	/// Does nothing when the mission has no appear city or the city has no station grid. The model
	/// resource is looked up as "NPC" followed by the character id.
	/// </summary>
	private void CreateCharacter(int missionId)
	{
		if (App.SingletonMonoBehaviour<FieldMapController>.Instance == null)	return;

		/* オブジェクト作成 */
		MasterData.MasterMissionData data = MasterDataManager.Instance.GetMasterMissionData( missionId );
		if (data.AppearCityID <= 0)
		{
			return;
		}

		GridPanel panel = FieldMapController.Instance.SearchStationGrid( data.AppearCityID );
		if (panel == null)
		{
			return;
		}

		int charaId = 0;
		MasterData.MasterMissionData missionData = MasterDataManager.Instance.GetMasterMissionData( missionId );
		if (missionData != null)
		{
			if (missionData.AppearCharacter > 0)
			{
				charaId = missionData.AppearCharacter;
			}
			else
			{
				charaId = missionData.CaractorId;
			}
		}

		// マップキャラクター、キャラチェック
		Object mapCharaPre = App.SingletonMonoBehaviour<ResourceManager>.Instance.GetResource( ResourceCategory.ObjectInGame, "GameAvatarBodyResource", "NPC" + charaId) as GameObject;

		// マップキャラクターの生成
		GameObject createObj = Instantiate(m_pieceObject) as GameObject;
		createObj.transform.parent = FieldMapController.Instance.FieldRoot;
		createObj.name = "MapCharacter_" + missionId;
		MapCharacterPiece chara = createObj.GetComponent<MapCharacterPiece>();
		chara.Initialize( panel, mapCharaPre, missionId );
		// Each piece's move-end callback feeds the counter read by IsMoveEnd.
		chara.OnMoveEnd = OnMoveComplete;
		// Stays inactive until DisplayCharacter turns it on.
		chara.gameObject.SetActive( false );
		m_players.Add( chara );
	}

	// マップキャラクターを表示	
	private void DisplayCharacter(int missionId)
	{
		if (App.SingletonMonoBehaviour<FieldMapController>.Instance == null)	return;

		// Acts on the first piece with this mission id. It sets the visible flag and the
		// GameObject's active state together, then reports the tile to the sugoroku controller.
		MapCharacterPiece player = SearchMapCharacter( missionId );
		if (player != null)
		{
			player.SetVisible( true );
			player.gameObject.SetActive( true );

			App.SingletonMonoBehaviour<GameSugorokuPartController>.Instance.ReportMapCharacterState( missionId, player.Position );
			// In the Deco phase this takes a fresh snapshot and hides every piece. The newly shown
			// piece is recorded as visible and comes back on exit.
			if (App.SingletonMonoBehaviour<GameSceneController>.Instance.currentPhase == GameSceneController.GamePhase.Deco)
			{	// Decoに戻ってきたときの対策
				SetInvisibleEnteringDecoPhace();
			}
		}
	}

	/// <summary>
	/// Replaces any earlier snapshot. Only GameObjects are deactivated; each piece's visible flag
	/// is left as it was.
	/// </summary>
	public void SetInvisibleEnteringDecoPhace()
	{
		if (m_players == null || m_players.Count <= 0) return;

		m_playersVisible.Clear();
		for( int i = 0; i < m_players.Count; i++ )
		{
			m_playersVisible.Add( m_players[i].GetVisible() );
			Debug.Log( "set visible : " +m_players[i].GetVisible() );

			m_players[i].gameObject.SetActive( false );
		}
	}

	/// <summary>
	/// Needs a prior SetInvisibleEnteringDecoPhace; without a snapshot it only warns.
	/// </summary>
	public void SetVisibleExitingDecoPhace()
	{
		if (m_players == null || m_players.Count <= 0) return;

		if (m_playersVisible == null || m_playersVisible.Count <= 0)
		{
			Debug.LogWarning( "m_playersVisible is null" );
			return;
		}

		// If pieces were added or removed since the snapshot, only indices present in both lists
		// are restored.
		for( int i = 0; i < m_players.Count && i < m_playersVisible.Count; i++ )
		{
			m_players[i].gameObject.SetActive( m_playersVisible[i] );
		}
		// Cleared so that a second exit call only warns.
		m_playersVisible.Clear();
	}

	// mission番号からPlayerを返す
	public MapCharacterPiece SearchMapCharacter(int id)
	{
		// Returns the first match, or null when no piece has this mission id.
		for (int i = 0; i < m_players.Count; i++)
		{
			if (m_players[i].GetMissionId() == id)
			{
				return m_players[i];
			}
		}
		return null;
	}

	/// <summary>
	/// 指定キャラクターと同座標にいる(既に登場済みの)他キャラクター探す
	/// </summary>
	/// <returns>The map character in position.</returns>
	/// <param name="mapCharacter">Map character.</param>
	public bool SearchMapCharacterInPosition(MapCharacterPiece mapCharacter)
	{
		for (int i = 0; i < m_players.Count; i++)
		{
			if (m_players[i].GetMissionId() == mapCharacter.GetMissionId())	continue;

			if (m_players[i].Position.x == mapCharacter.Position.x)
			{
				if (m_players[i].Position.y == mapCharacter.Position.y)
				{
					// A lower-mission piece that is hidden does not block.
					if (m_players[i].GetMissionId() < mapCharacter.GetMissionId())
					{	// 相手の方が前回のミッションだった
						if (m_players[i].GetVisible() == true)
						{
							return true;
						}
					}
					else
					{	// 即座に消える
						m_players[i].gameObject.SetActive( false );
						m_players[i].SetVisible( false );
						continue;
					}
				}
			}
		}
		return false;
	}

	/// <summary>
	/// マップキャラクター登場演出再生コルーチン
	/// </summary>
	/// <returns>The appear effect.</returns>
	/// <param name="target">Target.</param>
	public IEnumerator DisplayMapCharaAppearEffect(GameObject target, string userId)
	{
		if (target == null || m_MapCharacterAppearEffect == null)	yield break;

		if (string.IsNullOrEmpty(userId))
		{
			yield break;
		}

		// A holder copying the target's local transform under the same parent, so the effect
		// follows the target's placement.
		GameObject attachObj = new GameObject();
		attachObj.transform.parent = target.transform.parent;
		attachObj.transform.localPosition = target.transform.localPosition;
		attachObj.transform.localScale = target.transform.localScale;

		GameObject effect = GameObject.Instantiate( m_MapCharacterAppearEffect );
		effect.transform.parent = attachObj.transform;
		effect.transform.position = GameCameraControllerUtil.GetPlayerOverheadScreenPosition(userId);
		effect.transform.localPosition = new Vector3( 0.0f, 0.0f, 0.0f );
		effect.transform.localScale = Vector3.one;
		ParticleSystem particle = effect.GetComponent<ParticleSystem>();

		if (particle != null)
		{
			// Runs at double speed. The holder, and the effect with it, is destroyed only after
			// the particles finish.
			particle.playbackSpeed = 2.0f;
			while (particle.IsAlive() == true)
			{
				yield return null;
			}
			Destroy(attachObj);
		}
	}

    /// <summary>
    /// ターンエンド時呼び出し
    /// </summary>
	public void OnTurnEnd()
	{
		// Walks backwards so the removals inside RemoveCharacter do not shift pieces that are
		// still to be checked. The requested flag is set at the end of PlayTouchAction.
		for( int i = m_players.Count - 1; i >= 0; i-- )
		{
			if (m_players[i].GetRequested() == true)
			{
				RemoveCharacter( m_players[i].GetMissionId() );
			}
		}
	}

	/// <summary>
	/// Does nothing if the field map is missing. Otherwise it destroys the matching GameObject and
	/// drops the piece from the list.
	/// </summary>
	private void RemoveCharacter(int removeId)
	{
		if (App.SingletonMonoBehaviour<FieldMapController>.Instance == null)	return;

		for (int i = 0; i < m_players.Count; i++)
		{
			if (m_players[i].GetMissionId() == removeId)
			{
				Debug.Log( "Remove m_Player[i]: " +i+ " userid: " + removeId );
				Destroy( m_players[i].gameObject );
				m_players.RemoveAt(i);
			}
		}
	}

	/// <summary>
	/// マップキャラクター消滅演出コルーチン
	/// </summary>
	/// <returns>The remove chara effect.</returns>
	/// <param name="effect">Effect.</param>
	public IEnumerator DisplayFriendDisappearEffect(GameObject effect)
	{
		if (effect == null) 
		{
			yield break;
		}

		ParticleSystem particle = effect.GetComponent<ParticleSystem>();

		if (particle != null)
		{
			particle.playbackSpeed = 2.0f;
			while (particle.IsAlive() == true)
			{
				yield return null;
			}
			Destroy(particle.transform.parent.gameObject);
		}
	}


    /// <summary>
    /// ワープ駅にいるマップキャラが居たらコルーチンで再生させてみるやつ
    /// (ChipInfo...)
    /// </summary>
    /// <param name="panel">Panel.</param>
	public IEnumerator SearchAndPlayMapCharacterActionForWarp(GridPanel panel)
	{
		if (panel == null)	yield break;

		for( int i = 0; i < m_players.Count; i++ )
		{
			if (panel.Data.pos.x == m_players[i].Position.x)
			{
				if (panel.Data.pos.y == m_players[i].Position.y)
				{
					if (m_players[i].GetVisible() == true)
					{
						yield return StartCoroutine(m_players[i].PlayTouchAction());
					}
				}
			}
		}

		yield return null;
	}

	/// <summary>
	/// Same sequential touch actions as the warp version, for a tile given directly.
	/// </summary>
	public IEnumerator SearchAndPlayMapCharacterActionForLilizabeth( App.Vector2i pos)
	{
        for (int i = 0; i < m_players.Count; i++)
        {
            if (pos.x == m_players[i].Position.x)
            {
                if (pos.y == m_players[i].Position.y)
                {
                    if (m_players[i].GetVisible() == true)
                    {
                        yield return StartCoroutine(m_players[i].PlayTouchAction());
                    }
                }
            }
        }
	}

    /// <summary>
    /// 指定位置にマップキャラクターがいるかどうかチェックする
    /// </summary>
    /// <returns></returns>
    public bool IsMapCharacterOnPosition(App.Vector2i pos)
    {
        for (int i = 0; i < m_players.Count; i++)
        {
            if (pos.x == m_players[i].Position.x)
            {
                if (pos.y == m_players[i].Position.y)
                {
                    if (m_players[i].GetVisible() == true)
                    {
                        return true;
                    }
                }
            }
        }

        return false;
    }

	/// <summary>
	/// Hidden pieces count as well.
	/// </summary>
	public bool IsMapCharacterOnPositionIgnoreVisible( App.Vector2i pos)
	{
		for (int i = 0; i < m_players.Count; i++)
		{
			if (pos.x == m_players[i].Position.x)
			{
				if (pos.y == m_players[i].Position.y)
				{
					return true;
				}
			}
		}
		
		return false;
	}

    /// <summary>
    /// 現在のマップキャラクター数を返す
    /// </summary>
    /// <returns></returns>
	public int NumNowMapCharacter()
	{
		if( m_players != null )
		{
			return m_players.Count;
		}

		return 0;
	}

    /// <summary>
    /// Number of OnMoveEnd callbacks since MoveStartInit.
    /// </summary>
    private int m_MoveEndCount = 0;

    public void MoveStartInit()
    {
        m_MoveEndCount = 0;
    }

    /// <summary>
    /// Every piece reports once per move whether it is visible or not. Example: with 3 pieces, this
    /// is true after 3 callbacks. With no pieces it is true at once.
    /// </summary>
    public bool IsMoveEnd()
    {
        if (m_MoveEndCount >= m_players.Count)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// The force-stop flag does not change the count.
    /// </summary>
    private void OnMoveComplete( CharacterPieceBase player, bool isForceStop )
    {
        m_MoveEndCount++;
    }
}
