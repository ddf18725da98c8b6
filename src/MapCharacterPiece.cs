/// <summary>
/// マップキャラクターの駒.
/// </summary>
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Board piece for one mission's character. It keeps the mission and character ids and the visible
/// and requested flags, maps motion types onto Animator parameters, and runs the touch sequence
/// that may register the mission.
/// </summary>
public class MapCharacterPiece : CharacterPieceBase, IMoveMapCharacterEvent
{
	//--------------------------------------------------------
	// ただの定数
	private const float MOVEMENT_X = 0.75f;
	private const float MOVEMENT_Y = 0.3f;
	/// <summary>
	/// Depth offset added to the z of the child model and of the root.
	/// </summary>
	private const float MOVEMENT_Z = 0.25f;

	private int m_MissionId;
	/// <summary>
	/// Tile reported by PlayMoving and OnMapCharacterMove.
	/// </summary>
	private App.Vector2i m_CharaPos;
	/// <summary>
	/// Logical visibility, kept apart from the GameObject's active state; the controller changes
	/// both.
	/// </summary>
	private bool m_IsAppear;
	/// <summary>
	/// Set at the end of PlayTouchAction; the controller destroys flagged pieces at turn end.
	/// </summary>
	private bool m_IsRequested;
	private int m_CharacterId;
	/// <summary>
	/// True when the mission has no AppearCharacter and uses CaractorId. It decides whether the
	/// touch action shows the telop, the story and the registration.
	/// </summary>
	private bool m_IsRequestMission;

	/// <summary>
	/// Last direction received; x of 0 or more selects the right-facing animations.
	/// </summary>
	private Vector2 m_Direction;

	private Animator m_Animator;

	[SerializeField] private GameObject m_MapCharacterAppearEffect;
	[SerializeField] private GameObject m_MapCharacterDisappearEffect;

	public void SetVisible(bool state)
	{
		m_IsAppear = state;
	}

	public int GetMissionId()
	{
		return m_MissionId;
	}
	public int GetCharacterId()
	{
		return m_CharacterId;
	}
	public bool GetVisible()
	{
		return m_IsAppear;
	}
	public bool GetRequested()
	{
		return m_IsRequested;
	}

	public bool GetIsRequestMission()
	{
		return m_IsRequestMission;
	}

	/// <summary>
	/// Places the child model at local (-3, MOVEMENT_Z), since the base vector is zero. The root
	/// goes to the tile's world position with z = y*5 + 0.25. Example: y=2 gives z=10.25. The piece
	/// starts hidden and not requested.
	/// </summary>
	public override void Initialize(GridPanel panel, Object prefab, int missionId)
	{
		//------------------------------------------------------------
		// 継承初期化
		CharacterType = Type.MapCharacter;

		// キャラクターのプレハブ生成
		GameObject piece = Instantiate( prefab ) as GameObject;
		piece.transform.parent = transform;
		Vector3 scale = Vector3.zero;
		piece.transform.localPosition = new Vector3( scale.x - 3.0f, scale.y + MOVEMENT_Z );
		piece.transform.localScale = Vector3.one;

		// Later motion and touch code uses this Animator without a null check.
		m_Animator = piece.GetComponent<Animator>();

		Position = panel.Data.pos;

		// 位置更新
		Vector2 vec = FieldMapController.Instance.GetWorldPosition( Position.x, Position.y );
		scale = vec;
		scale.z = scale.y * 5.0f;
		scale.z = scale.z + MOVEMENT_Z;

		transform.localPosition = scale;
		m_CharaPos.x = Position.x;
		m_CharaPos.y = Position.y;

		m_MissionId = missionId;
		m_IsAppear = false;
		m_IsRequested = false;

		MasterData.MasterMissionData missionData = MasterDataManager.Instance.GetMasterMissionData( missionId );
		// Same resolution as in the controller. With no mission data, the character id is 0 and
		// the piece is not a request mission.
		if (missionData != null)
		{
			if (missionData.AppearCharacter > 0)
			{
				m_IsRequestMission = false;
				m_CharacterId = missionData.AppearCharacter;
			}
			else
			{
				m_IsRequestMission = true;
				m_CharacterId = missionData.CaractorId;
			}
		}
		else
		{
			m_CharacterId = 0;
			m_IsRequestMission = false;
		}
	}

	/// <summary>
	/// 移動処理.
	/// </summary>
	/// <param name="route">移動ルート(空はだめ).</param>
	protected override IEnumerator PlayMoving( List<App.Vector2i> route, bool isForceStop )
	{
		if( m_IsAppear )
		{
			App.SingletonMonoBehaviour<GameSugorokuPartController>.Instance.ReportMapCharacterState( m_MissionId, m_CharaPos );
		}

		if (OnMoveEnd != null)
		{
			OnMoveEnd( this, isForceStop );
		}
		yield return null;
	}

	#region タッチ駒間でのアクション
	/// <summary>
	/// タッチアクション再生。自分の駒同士が触れたら開始.
	/// </summary>
	public IEnumerator PlayTouchAction()
	{
		// Moves the camera to the player, then waits 0.5 seconds by counting down deltaTime.
		GameCameraControllerUtil.GotoMyPlayer( 0.5f );
        
        float timer = 0.5f;
        while (timer > 0.0f)
        {
            timer -= Time.deltaTime;
            yield return null;
        }
        
		if (m_IsRequestMission)
		{
			// The telop is created inactive and shown a frame later, before its animation starts.
			TelopBehaviour telop = MenuSysManager.Instance.GetTelopManager().Create(TelopId.MissionOccured, false, true);
			telop.gameObject.SetActive(false);
			yield return null;

			telop.gameObject.SetActive(true);
			telop.SetAnimationPlay();
			while (telop.IsAnimationPlay() == true)
			{
				yield return null;
			}
			Destroy( telop.gameObject );

			yield return new WaitForSeconds( 0.5f );

			MasterData.MasterMissionData data = MasterDataManager.Instance.GetMasterMissionData( m_MissionId );
			if (data != null)
			{
				yield return StartCoroutine( TalkCharacterManager.Instance.PlayCharacterMessageContinuous( data.StoryId ) );
			}

			TalkCharacterManager.Instance.DestroyCharacter();

			// mission 取得
			UserMissionData missionData = UserDataManager.Instance.Mission;
			// A registration request is sent only when the user does not already hold this
			// mission.
			if (missionData.MissionGet( m_MissionId ) == null)
			{
				// mission regist // ミッション取得リクエスト
				int handle = NetworkManager.Instance.Request( new NetworkRequestMissionRegist( m_MissionId, MissionManager.Instance.GetBaseValue( m_MissionId ) ) );
				// A handle of 0 means no request was issued, so there is nothing to wait for or
				// destroy.
				if (handle != 0)
				{
					while (NetworkManager.Instance.RequestIsDone( handle ) == false)
					{
						yield return null;
					}

					NetworkRequestMissionRegist res = NetworkManager.Instance.GetRequestObj( handle ) as NetworkRequestMissionRegist;
					if (res != null)
					{
						Debug.Log("MissionRegist Result:" + res.response.result_code);

						// A result code of 0 is taken as success; otherwise nothing is added
						// locally.
						if (res.response.result_code == 0)
						{
							// キャラクターミッションリストを再取得（追加されたミッションのリストIndexを取得する為）
							UserMissionData.UserMissionInfo[] missionDispList = missionData.GetCurrentDisplayList(MissionDefs.Category.Character);
							// A missing list is treated as empty, so the new mission gets index 0
							// and the coroutine runs on to the end.
							if (missionDispList == null)
							{
								Debug.Log("Mission Category Character is not found...");
								missionDispList = new UserMissionData.UserMissionInfo[0];
							}
							// 表示リストのIndexを振り直す
							for (int i = 0; i < missionDispList.Length; ++i)
							{
								// Renumbers the list so the new mission's index equals its length.
								// Example: 3 entries become 0,1,2 and the new one gets 3.
								missionDispList[i].ListIndex = i;
							}
							// Checked again after the request so the mission is not added twice.
							if (missionData.MissionGet( m_MissionId ) == null)
							{
								missionData.MissionAdd( m_MissionId, MissionManager.Instance.GetBaseValue( m_MissionId ), true, missionDispList.Length );
							}
							else
							{
								Debug.Log("Mission Already registed! : " + m_MissionId);
							}
							Debug.Log("Character mission resister id:" + m_MissionId + " value: " +
								MissionManager.Instance.GetBaseValue( m_MissionId ));
						}
					}

					Debug.Log("Regist Fin...Destroy handle: " + handle);
					// The handle is released whether or not a response object was read.
					NetworkManager.Instance.Destroy( handle );
				}
			}
			else
			{
				Debug.Log( "Mission Already registed! : " + m_MissionId );
			}

            yield return null;

			MenuDialogDecide.OpenParameter customParam = new MenuDialogDecide.OpenParameter();
			customParam.ButtonName = MasterDataManager.Instance.GetText(MasterDataManager.TextCategory.Global, 103, true);

			string missionTitle = string.Empty;
			MasterData.MasterTextData masterTextData = MasterDataManager.Instance.GetMasterTextData(MasterDataManager.TextCategory.MissionTarget, m_MissionId);
			if (masterTextData != null)
			{
				missionTitle = MenuUtility.InsertDataToText(masterTextData.Text);
			}
			string message = "「" + missionTitle + "」\n" + "已追加" ;

			bool isClose = false;
			// The callback flips the flag and the loop below polls it every frame until the dialog
			// closes.
			MenuDialogManager.OnDialogClose callback = ( arg ) => { isClose = true; };
            
            var openParam = new DialogParameter.OpenParameter(string.Empty, message, null, customParam, TextAnchor.UpperCenter);
			App.SingletonMonoBehaviour<MenuDialogManager>.Instance.OpenDialog(MenuDialogId.SysDialogStart, callback, openParam);
			while (!isClose)
			{
				yield return null;
			}

            MissionManager.Instance.UpdateMissionBadge();
		}

		// Joy plays for every mission, whether or not it is a request mission.
		m_Animator.SetTrigger( "Joy" );
		// Flags the piece for removal at the next OnTurnEnd.
		m_IsRequested = true;

		if (m_MapCharacterDisappearEffect != null)
		{
			GameObject effect = GameObject.Instantiate( m_MapCharacterDisappearEffect );
			effect.transform.parent = m_Animator.transform;
			effect.transform.localPosition = new Vector3( 0.0f, 0.0f, 0.0f );
			effect.transform.localScale = Vector3.one;

			ParticleSystem[] particle = effect.GetComponentsInChildren<ParticleSystem>();

			bool aliveFlag = true;
			bool isLooping = false;
			if (particle != null && particle.Length > 0)
			{
				for (int i = 0; i < particle.Length; i++)
				{
					particle[i].playbackSpeed = 2.5f;
					if( particle[i].loop==true)
					{
						isLooping = true;
					}
				}

				// A looping system never stops being alive, so when any one loops the wait is
				// skipped and the effect is destroyed at once.
				if( isLooping==false )
				{
					// Polls each frame until no system is alive, and yields at least once.
					while (aliveFlag == true)
					{
						aliveFlag = false;
						for (int i = 0; i < particle.Length; i++)
						{
							if (particle[i].IsAlive() == true)
							{
								aliveFlag = true;
								break;
							}
						}
						yield return null;
					}
				}

				for (int i = 0; i < particle.Length; i++)
				{
					Destroy(particle[i].transform.parent.gameObject);
				}
			}
		}

		// Only the model is hidden. The piece root stays active and the visible flag is unchanged,
		// so position queries still see this piece.
		m_Animator.gameObject.SetActive( false );

		// Releases the forced stop of all character movement.
		App.SingletonMonoBehaviour<GameSugorokuPartController>.Instance.SetForceStopAllCharacterMoving( false );

		yield break;
	}

	/// <summary>
	/// マップキャラクター消滅演出コルーチン
	/// </summary>
	/// <returns>The remove chara effect.</returns>
	/// <param name="effect">Effect.</param>
	public IEnumerator DisplayMapCharacterDisappearEffect(GameObject effect)
	{
		// Ends at once for a null effect. The parent of the particle's object is destroyed only
		// after the particles finish.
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
	#endregion

	#region 通信いれない用のイベント

	public void OnMapCharacterMove()
	{
		// Reports the stored tile whether or not the piece is visible, unlike PlayMoving.
		App.SingletonMonoBehaviour<GameSugorokuPartController>.Instance.ReportMapCharacterState( m_MissionId, m_CharaPos );
	}

	#endregion

	protected override void DirectionSet( Vector2 direction )
	{
		// Stored for MotionSet, which reads it when choosing left or right animations.
		m_Direction = direction;
	}

	protected override void MotionSet( CharacterPieceBase.MotionType motion )
	{
		// Most motions clear both walk flags before setting their own trigger. Walk and Down pick
		// a side from m_Direction.x. Up clears only the Down flags. Idle and unknown motions clear
		// the walk flags.
		switch( motion )
		{
			case MotionType.Idle:
			default:
			{
				m_Animator.SetBool( "Walk_L", false );
				m_Animator.SetBool( "Walk_R", false );
			}
			break;
			case MotionType.Walk:
			{
				if( m_Direction.x >= 0.0f )
				{
					m_Animator.SetBool( "Walk_R", true );
					m_Animator.SetBool( "Walk_L", false );
				}
				else
				{
					m_Animator.SetBool( "Walk_R", false );
					m_Animator.SetBool( "Walk_L", true );
				}
			}
			break;
			case MotionType.Happy:
			{
				m_Animator.SetBool( "Walk_L", false );
				m_Animator.SetBool( "Walk_R", false );
				m_Animator.SetTrigger( "Happy" );
			}
			break;
			case MotionType.Sad:
			{
				m_Animator.SetBool( "Walk_L", false );
				m_Animator.SetBool( "Walk_R", false );
				m_Animator.SetTrigger( "Sad" );
			}
			break;
			case MotionType.Down:
			{
				m_Animator.SetBool( "Walk_L", false );
				m_Animator.SetBool( "Walk_R", false );

				if( m_Direction.x >= 0.0f )
				{
					m_Animator.SetBool( "Down_R", true );
					m_Animator.SetBool( "Down_L", false );
				}
				else
				{
					m_Animator.SetBool( "Down_R", false );
					m_Animator.SetBool( "Down_L", true );
				}
			}
			break;
			case MotionType.Up:
			{
				m_Animator.SetBool( "Down_R", false );
				m_Animator.SetBool( "Down_L", false );
			}
			break;
			case MotionType.Corde01:
			{
				m_Animator.SetBool( "Walk_L", false );
				m_Animator.SetBool( "Walk_R", false );
				m_Animator.SetTrigger( "Coord01" );
			}
			break;
			case MotionType.Corde02:
			{
				m_Animator.SetBool( "Walk_L", false );
				m_Animator.SetBool( "Walk_R", false );
				m_Animator.SetTrigger( "Coord02" );
			}
			break;
			case MotionType.Corde03:
			{
				m_Animator.SetBool( "Walk_L", false );
				m_Animator.SetBool( "Walk_R", false );
				m_Animator.SetTrigger( "Coord03" );
			}
			break;
		}
	}

}
