/*
 * Moves and animates the local player's piece on the board grid. Initialize builds the avatar
 * model and dresses it from the profile. PlayMoving walks the route one cell at a time; after each
 * step it checks stops for the Lilizabeth character, relay (Ekiden) characters and map characters,
 * and plays friend-pass effects. After the walk it sends the pass data, saves the position, queues
 * the landing cell's event and calls OnMoveEnd. PlayerJump warps the piece to a nearby panel of a
 * given type. MotionSet turns motion requests into Animator parameters, and MotionWait reports
 * when the Idle state has been reached again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using MasterData;
using App;

/// <summary>
/// The player-controlled piece. m_NowMoving and m_ExecuteJump hold the movement state that the
/// camera-follow coroutine and outside pollers read.
/// </summary>
public class PlayerPiece : CharacterPieceBase
{
	//モデル
	[SerializeField]
	private UnityEngine.Object m_Model;

	//フレンド出会い演出
	[SerializeField]
	private GameObject m_FriendContactEffect;

	//向き
	private Vector2 m_Direction = new Vector2( 0, 0 );

	//アニメーター
	private Animator m_Animator;

	//残り歩数
	private int m_StepCount;

	//移動中フラグ
	private bool m_NowMoving;

	/// <summary>
	/// Instantiated model's outfit component; MotionSet also uses it to flip the outfit's facing to
	/// match each animation.
	/// </summary>
	private AvatarCordeSelector m_CordeSelector;

	/// <summary>
	/// 残り歩数
	/// </summary>
	public int LeftStepCount { get { return m_StepCount; } set { m_StepCount = value; } }

	//スキン管理インスタンス
	public AvatarCordeSelector cordeSelector { get { return m_CordeSelector; } }


	/// <summary>
	/// 初期化
	/// </summary>
	/// <param name="panel">初期位置</param>
	public override void Initialize( GridPanel panel, UnityEngine.Object prefab, int priority )
	{
		//タイプ
		CharacterType = Type.MyPlayer;
		//モデルの設定
		var obj = UnityEngine.Object.Instantiate( m_Model ) as GameObject;
		// The model becomes a child of the piece with its local transform reset, so it draws
		// exactly at the piece's origin.
		obj.transform.parent = transform;
		obj.transform.localPosition = Vector3.zero;
		obj.transform.localScale = Vector3.one;
		//アニメーター
		m_Animator = obj.GetComponent<Animator>();
		m_CordeSelector = obj.GetComponent<AvatarCordeSelector>();
		// Dresses the avatar with the wear set at index m_SelectedWear of the profile's wear list,
		// with the profile's default wears passed as the second argument.
		m_CordeSelector.Initialize( App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_Wears[
			                      App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_SelectedWear].m_Wears
		                          , App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_DefaultWears.m_Wears );
		//初期位置
		Position = panel.Data.pos;
		// Places the piece on its starting grid cell in world space.
		Vector3 pos = ( Vector3 )App.SingletonMonoBehaviour<FieldMapController>.Instance.GetWorldPosition( Position.x, Position.y );
		// Depth follows vertical position (y 2 gives z 10), so pieces are depth-ordered by how
		// high they sit on the map.
		pos.z = pos.y * 5;
		transform.localPosition = pos;
	}

	/// <summary>
	/// 移動処理
	/// </summary>
	/// <param name="route">経路</param>
	protected override IEnumerator PlayMoving( List<Vector2i> route, bool isForceStop )
	{
		// Flags recording what the walk ran into; the landing-event logic after the loop uses them
		// to choose which event to queue.
		bool isMapCharacterTouch = false;
		bool isLilizabethTouch = false;
		bool isEkidenCharacterTouch = false;
		// Number of route steps actually completed; SendNpcPassData uses it to drop passes on
		// steps the piece never reached.
		int finalStep = 0;

		// The part controller gets the route and start cell before any of the Investigate calls
		// below, which work out per-step stops and crossings from it.
		App.SingletonMonoBehaviour<GameSugorokuPartController>.Instance.ReportPlayerRoute( route, Position );

		GameCameraControllerUtil.GotoMyPlayer( 0.4f );

		// Waits 0.4 seconds, the same duration passed to GotoMyPlayer, so walking starts after the
		// camera pan.
		float time = 0.4f;
		while( time > 0.0f )
		{
			time -= Time.deltaTime;
			yield return null;
		}
				
		// Crossing, map-character, relay-character and Lilizabeth checks all run once before the
		// walk; the per-step queries inside the loop read their results.
		App.SingletonMonoBehaviour<GameSugorokuPartController>.Instance.InvestigateCrossPositions();
		List<GameSugorokuPartController.CrossHistory> crossHistory = App.SingletonMonoBehaviour<GameSugorokuPartController>.Instance.GetCrossHistory();

		App.SingletonMonoBehaviour<GameSugorokuPartController>.Instance.InvestigateTouchMapCharacterPositions();
		App.SingletonMonoBehaviour<GameSugorokuPartController>.Instance.InvestigateTouchEkidenCharacterPositions();
		App.SingletonMonoBehaviour<GameSugorokuPartController>.Instance.InvestigateTouchLilizabethPosition();

		// Set before the follow coroutine starts, because FollowCameraToPlayer exits as soon as it
		// sees this false.
		m_NowMoving = true;
		StartCoroutine( FollowCameraToPlayer() );

		for( var i = 0; i < route.Count; ++i )
		{	
			// Drives MovePosition inline rather than with StartCoroutine, so each cell is finished
			// before the stop checks for step i run.
			IEnumerator move = MovePosition( route [ i ], m_MoveSpeed, 0 );
			while( move.MoveNext() )
			{
				yield return null;
			}

			// One step used per cell moved; the count is cleared after the walk.
			--m_StepCount;

			//歩行SE
			int senum = Mathf.Clamp( i + 1, 1, 6 );
			SoundControl.SoundManager.Instance.SePlay("SE_walk_" + senum.ToString(), false );

			// Runs only when the Lilizabeth stop is set for this step index. The loop body clears
			// the stop flag itself, so it normally runs one pass.
			while( App.SingletonMonoBehaviour<GameSugorokuPartController>.Instance.IsForceStopAllCharacterMovingAtStepLilizabeth( i )
			      && App.SingletonMonoBehaviour<GameSugorokuPartController>.Instance.IsForceStopAllCharacterMovingLilizabeth() )
			{
				MotionSet( MotionType.Idle );

				// The current facing is passed to the Lilizabeth event.
				yield return SingletonMonoBehaviour<LilizabethController>.Instance.ExecuteEvent( true, m_Direction );

				// Owning and using the Lilizabeth badge cancels the encounter. Otherwise the piece
				// counts as caught and the walk ends on this cell.
				if( App.SingletonMonoBehaviour<GameSugorokuPartController>.Instance.IsUseLilizabethBadge() )
				{
					isLilizabethTouch = false;
				}
				else
				{
					isLilizabethTouch = true;
				}

				App.SingletonMonoBehaviour<GameSugorokuPartController>.Instance.SetForceStopAllCharacterMovingLilizabeth( false );

				yield return null;
			}

			// When caught, characters on this same cell still get their Lilizabeth-specific
			// actions, and the walk then ends at step i. Because the break skips the finalStep
			// update, finalStep stays at i (caught at index 2 leaves finalStep 2).
			if( isLilizabethTouch )
			{
				if( App.SingletonMonoBehaviour<MapCharacterController>.Instance.IsMapCharacterOnPosition( route [ i ] ) )
				{
					//マップキャラひっかかり
					yield return StartCoroutine( App.SingletonMonoBehaviour<MapCharacterController>.Instance
						.SearchAndPlayMapCharacterActionForLilizabeth( route [ i ] ) );

					//マップキャラフラグON
					isMapCharacterTouch = true;
				}

				if( App.SingletonMonoBehaviour<EkidenCharacterController>.Instance.IsEkidenCharacterOnPosition( route [ i ] ) )
				{
					//駅伝キャラひっかかり
					yield return StartCoroutine( App.SingletonMonoBehaviour<EkidenCharacterController>.Instance
						.SearchAndPlayEkidenCharacterActionForLilizabeth( route [ i ] ) );

					//駅伝キャラフラグON
					isEkidenCharacterTouch = true;
				}

				// リリザベスキャラの位置を更新する。
				SingletonMonoBehaviour<LilizabethController>.Instance.SetPlayerCurrentPosition( route [ i ] );

				//リリザベスキャラひっかかり
				break;
			}


			// The relay action flow plays once on the first pass. Later passes only wait for the
			// part controller to stop reporting the relay stop; this loop never clears it.
			bool isFirst = true;
			while( App.SingletonMonoBehaviour<GameSugorokuPartController>.Instance.IsForceStopAllEkidenCharacterMovingAtStep( i )
			      && App.SingletonMonoBehaviour<GameSugorokuPartController>.Instance.IsForceStopAllEkidenCharacterMoving() )
			{
				if( isFirst )
				{
					// Destination check uses the cell the piece occupies after this step's move.
					GridPanel distinationPanel = App.SingletonMonoBehaviour<FieldMapController>.Instance.GetGrid( Position.x, Position.y );
					bool deistinationFlag = false;

					if( App.SingletonMonoBehaviour<UserDataManager>.Instance.Board.IsDistinationCity( distinationPanel.Data.eventParamId ) )
					{
						deistinationFlag = true;
					}
					MotionSet( MotionType.Happy );
					yield return StartCoroutine( App.SingletonMonoBehaviour<GameSugorokuPartController>.Instance.PlayEkidenCharacterActionFlow( i, deistinationFlag ) );
					
					isFirst = false;
					isEkidenCharacterTouch = true;
					MotionSet( MotionType.Idle );
				}
				yield return null;
			}


			// Same play-once-then-wait pattern for map characters. The flag is reset so this stop
			// gets its own first pass.
			isFirst = true;
			while( App.SingletonMonoBehaviour<GameSugorokuPartController>.Instance.IsForceStopAllCharacterMovingAtStep( i )
			      && App.SingletonMonoBehaviour<GameSugorokuPartController>.Instance.IsForceStopAllCharacterMoving() )
			{
				if( isFirst )
				{
					MotionSet( MotionType.Idle );
					yield return StartCoroutine( App.SingletonMonoBehaviour<GameSugorokuPartController>.Instance.PlayMapCharacterActionFlow( i ) );
					
					isFirst = false;
					isMapCharacterTouch = true;
				}
				yield return null;
			}


			// Every recorded crossing whose player step equals this step fires here, so several
			// friends can be met on one cell.
			if( crossHistory != null )
			{
				for( var k = 0; k < crossHistory.Count; k++ )
				{
					//すれ違いモーション
					if( crossHistory [ k ].IsPlayerCross( i ) )
					{
						Debug.Log( "PlayerCross HIT step: " + i + " with Friend: " + crossHistory [ k ].Serial + " position: " + crossHistory [ k ].CrossPosition.x + " " + crossHistory [ k ].CrossPosition.y );

						FriendPlayerController.FriendStateFlag flag = App.SingletonMonoBehaviour<FriendPlayerController>.Instance.GetFriendStateFlag( crossHistory [ k ].UserID );
						switch( flag )
						{
						// A pass with a friend gives 20 friend points and a pass with a non-friend
						// gives 5. The same amounts go to mission progress and are shown in the
						// dialog. The dialog and effect coroutines are not awaited, so walking
						// carries on while they play.
						case FriendPlayerController.FriendStateFlag.Friend:
							StartCoroutine( OpenFriendCrossDialog( flag ) );
							StartCoroutine( OpenFriendCrossEffect() );
							App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.AddFriendPoint( 20 );
							App.SingletonMonoBehaviour<MissionManager>.Instance.AddCount_Get( MissionDefs.ItemType.FriendPoint, 0, 20 );
							SoundControl.SoundManager.Instance.SePlay( "SE_friend_meet", false );
							MotionSet( MotionType.FriendCross );
							break;

						case FriendPlayerController.FriendStateFlag.NotFriend:
							StartCoroutine( OpenFriendCrossDialog( flag ) );
							StartCoroutine( OpenFriendCrossEffect() );
							App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.AddFriendPoint( 5 );
							App.SingletonMonoBehaviour<MissionManager>.Instance.AddCount_Get( MissionDefs.ItemType.FriendPoint, 0, 5 );
							SoundControl.SoundManager.Instance.SePlay( "SE_friend_meet", false );
							MotionSet( MotionType.FriendCross );
							break;

						// Already-passed states only show the effect and give no points.
						case FriendPlayerController.FriendStateFlag.FriendPassed:
							StartCoroutine( OpenFriendCrossEffect() );
							break;

						case FriendPlayerController.FriendStateFlag.NotFriendPassed:
							StartCoroutine( OpenFriendCrossEffect() );
							break;
						default:
							break;
						}

					}
				}
			}

			// Stores the count of completed steps: after index i, i + 1 steps are done.
			finalStep = i;
			++finalStep;
		}

		// Pass data is sent in its own coroutine so the landing sequence does not wait on the
		// network.
		StartCoroutine( SendNpcPassData( crossHistory, finalStep ) );

		//位置セット
		if( App.SingletonMonoBehaviour<UserDataManager>.Instance != null )
		{
			App.SingletonMonoBehaviour<UserDataManager>.Instance.Board.MovedPosition = Position;
		}
		//移動状態設定
		m_NowMoving = false;
		//ステップ数クリア
		m_StepCount = 0;

		// 確定したので、経路表示を非アクティブにしておく。
		App.SingletonMonoBehaviour<FieldMapController>.Instance.DeactiveRouteSelect();

		//イベント実行
		GridPanel panel = App.SingletonMonoBehaviour<FieldMapController>.Instance.GetGrid( Position.x, Position.y );

		// Caught by Lilizabeth: a destination city plays the goal sequence and queues the cell
		// event. Any other cell queues its event only if a map character was also touched there.
		if( isLilizabethTouch )
		{
			if( panel.gridEvent != null )
			{
				if( App.SingletonMonoBehaviour<UserDataManager>.Instance.Board.IsDistinationCity( panel.Data.eventParamId ) )
				{
					MotionSet( MotionType.Happy );
					yield return EkidenEventDestinationPointGetWait();

					while( MotionWait() )
					{
						yield return null;
					}

					// Lilizabeth is sent away before the destination event is queued.
					yield return App.SingletonMonoBehaviour<LilizabethController>.Instance.ForceExit( false );
					App.SingletonMonoBehaviour<GameSceneController>.Instance.PushTask( panel.gridEvent.Execute() );
				}
				else
				{
					if( isMapCharacterTouch )
					{
						App.SingletonMonoBehaviour<GameSceneController>.Instance.PushTask( panel.gridEvent.Execute() );
					}
				}
			}
		}
		else
		{
			if( panel.gridEvent != null )
			{
				// A normal landing runs the cell's event, with the goal sequence first on a
				// destination city. A forced stop runs the cell's trap handler instead.
				if( !isForceStop )
				{
					if( App.SingletonMonoBehaviour<UserDataManager>.Instance.Board.IsDistinationCity( panel.Data.eventParamId ) )
					{
						MotionSet( MotionType.Happy );
						yield return EkidenEventDestinationPointGetWait();

						while( MotionWait() )
						{
							yield return null;
						}
						yield return App.SingletonMonoBehaviour<LilizabethController>.Instance.ForceExit( false );
					}

					App.SingletonMonoBehaviour<GameSceneController>.Instance.PushTask( panel.gridEvent.Execute() );
				}
				else
				{
					App.SingletonMonoBehaviour<GameSceneController>.Instance.PushTask( panel.gridEvent.ExecuteTrap() );
				}
			}
		}
		
		// One frame passes between queuing the event and saving the board position and notifying
		// OnMoveEnd.
		yield return null;

		//現在地更新
		if( App.SingletonMonoBehaviour<UserDataManager>.Instance != null )
		{
			// Saves the position of the panel that was looked up at the final Position.
			App.SingletonMonoBehaviour<UserDataManager>.Instance.Board.Position = panel.Data.pos;
		}

		//移動終了コールバックが生成していれば呼び出す
		if( OnMoveEnd != null )
		{
			OnMoveEnd( this, isForceStop );
		}

		MotionSet( MotionType.Idle );

		yield return null;
	}

	/// <summary>
	/// Recentres the camera on the player every frame while m_NowMoving is true. Whatever clears
	/// the flag ends it: the end of PlayMoving or PlayerForceMoveForWarp.
	/// </summary>
	private IEnumerator FollowCameraToPlayer()
	{
		while( m_NowMoving )
		{
			GameCameraControllerUtil.SetCameraToMyPlayer();
			yield return null;
		}
	}

	/// <summary>
	/// Opens the friend-pass dialog and finishes only after the dialog's close callback runs.
	/// </summary>
	private IEnumerator OpenFriendCrossDialog( FriendPlayerController.FriendStateFlag flag )
	{	
		bool isWaiting = true;
		
		MenuDialogManager.OnDialogClose endCallback = ( object arg ) =>
		{
			isWaiting = false;
		};
		
		var customParam = new FriendCrossDialog.OpenParameter();
		// The dialog gets a callback instead of a fixed point, so it can read the player's current
		// screen position while the player moves.
		customParam.TargetPos2DCallback = GameCameraControllerUtil.GetPlayerScreenPosition;

		// The amount shown matches the friend points PlayMoving adds for the same flag: 20 for a
		// friend, 5 for a non-friend.
		if( flag == FriendPlayerController.FriendStateFlag.Friend )
		{
			customParam.ItemValue = 20;
		}
		else if( flag == FriendPlayerController.FriendStateFlag.NotFriend )
		{
			customParam.ItemValue = 5;
		}


		DialogParameter.OpenParameter openParam = new DialogParameter.OpenParameter( "", "", null, customParam, TextAnchor.UpperCenter );
		
		
		App.SingletonMonoBehaviour<MenuDialogManager>.Instance.OpenDialog( MenuDialogId.FriendCross, endCallback, openParam, false );

		//フレンドすれ違いダイアログの終了を待つ
		while( isWaiting )
		{
			yield return null;
		}
	}


	/// <summary>
	/// Plays the friend-contact particle effect on the piece, then destroys it once the particles
	/// have finished.
	/// </summary>
	private IEnumerator OpenFriendCrossEffect()
	{
		//フレンドエフェクト
		if( m_FriendContactEffect == null )
		{
			//エフェクトがなければそのまま
			yield break;
		}
	
		//エフェクト生成
		GameObject effect = GameObject.Instantiate( m_FriendContactEffect );
		// Parented to the piece at its origin, so the effect follows the piece as it walks.
		effect.transform.parent = this.transform;
		effect.transform.localPosition = new Vector3( 0, 0, 0 );
		effect.transform.localScale = Vector3.one;

		ParticleSystem particle = effect.GetComponent<ParticleSystem>();
		// Only an instance with a ParticleSystem is waited on and destroyed; otherwise the
		// coroutine ends and the instance stays.
		if( particle != null )
		{
			particle.playbackSpeed = 1.0f;
			while( particle.IsAlive() )
			{
				yield return null;
			}
			//生成したエフェクトは消す
			GameObject.Destroy( effect );
		}

	}

	/// <summary>
	/// Reports to the server which users the player passed. Crossings on steps after finalStep are
	/// marked "0" and left out, and duplicate IDs are sent once. Example: finalStep 3 with entries
	/// (step 2, A), (step 4, B), (step 1, A) sends only [A].
	/// </summary>
	private IEnumerator SendNpcPassData( List<GameSugorokuPartController.CrossHistory> crossHistory, int finalStep )
	{
		//フレンドが有効かどうかを判定
		if( crossHistory.Count <= 0 )
		{
			yield break;
		}
		
		for( int i = 0; i < crossHistory.Count; i++ )
		{
			if( finalStep < crossHistory [ i ].PlayerStep )
			{
				// This writes into the shared CrossHistory objects, so anything still reading that
				// list sees the "0".
				crossHistory [ i ].UserID = "0";
			}
		}

		string [] userIdData = new string[ crossHistory.Count ];
		for( int i = 0; i < crossHistory.Count; i++ )
		{
			userIdData [ i ] = crossHistory [ i ].UserID;
		}

		//ダブりのないユーザーIDのリストを作る
		List<string> sendIdList = new List<string>();
		for( int j = 0; j < userIdData.Length; j++ )
		{
			//有効なフレンドのみリストに追加
			if( !sendIdList.Contains( userIdData [ j ] ) && userIdData [ j ] != "0" )
			{
				sendIdList.Add( userIdData [ j ] );
			}
		}
		
		var userIdDataChecked = sendIdList.ToArray();

		if( userIdDataChecked.Length <= 0 )
		{
			yield break;
		}

		int handle = App.SingletonMonoBehaviour<NetworkManager>.Instance.Request( new NetworkRequestNpcPass( App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_PlayWorld, userIdDataChecked ) );
		
		// Waits for the request to finish only when the handle is nonzero. The handle is destroyed
		// after the result is logged.
		if( handle != 0 )
		{
			while( !App.SingletonMonoBehaviour<NetworkManager>.Instance.RequestIsDone( handle ) )
			{
				yield return null;
			}
			
			NetworkRequestNpcPass res = App.SingletonMonoBehaviour<NetworkManager>.Instance.GetRequestObj( handle ) as NetworkRequestNpcPass;
			
			Debug.Log( "NpcPass Result:" + res.response.result_code );
			
			Debug.Log( "NpcPass Fin...Destroy handle: " + handle );
			App.SingletonMonoBehaviour<NetworkManager>.Instance.Destroy( handle );
		}

		yield return null;
	}


	/// <summary>
	/// ジャンプ
	/// </summary>
	public IEnumerator PlayerJump( GridType targetType )
	{
		//近くのジャンプ先を探す
		GridPanel target = FieldMapController.Instance.FindNearPanel( Position.x, Position.y, targetType, true );
		// With no target panel found, nothing moves and the method only clears m_ExecuteJump.
		if( target != null )
		{
			//ジャンプ
			GameCameraController camera = GameCameraController.Instance;
			// Stays true for the whole jump, so callers can poll PlayerJumpWait until the landing
			// finishes.
			m_ExecuteJump = true;
			// The height the model rises to is taken from a screen point at half the screen
			// height, scaled by the camera's y scale.
			Vector3 outPos = (Vector3)camera.GetScreen2World( new Vector2( 0, iPhoneScreen.CurrentScreenSizeY() * 0.5f * camera.transform.localScale.y ) );
			Vector3 orgPos = m_Animator.gameObject.transform.localPosition;
			Vector3 pos = orgPos;
			float diffY = pos.y - outPos.y;
			float totalTime = 0.4f;
			float time = totalTime;

			bool move = true;
			while( move )
			{
				time -= Time.deltaTime;
				if( time < 0.0f ) time = 0.0f;
				// Linear rise over 0.4 s. Time is clamped at 0, so pos.y lands exactly on outPos.y
				// and the equality test ends the loop: halfway (time 0.2) the model is at outPos.y
				// + diffY/2.
				pos.y = outPos.y + diffY * ( time / totalTime );
				m_Animator.gameObject.transform.localPosition = pos;
				
				if( pos.y == outPos.y )
				{
					move = false;
				}
				yield return null;
			}

			//現在地更新
			if( App.SingletonMonoBehaviour<UserDataManager>.Instance != null )
			{
				// While the model is raised, the saved position, the piece's transform and
				// Position all switch to the target cell.
				App.SingletonMonoBehaviour<UserDataManager>.Instance.Board.Position = target.Data.pos;
			}

			//位置更新
			Vector3 targetPos = ( Vector3 )App.SingletonMonoBehaviour<FieldMapController>.Instance.GetWorldPosition( target.Data.pos.x, target.Data.pos.y );
			targetPos.z = targetPos.y * 5;
			gameObject.transform.localPosition = targetPos;
			Position = target.Data.pos;

			// Pans the camera to the new cell and waits 0.4 s for it.
			GameCameraControllerUtil.GotoMyPlayer( 0.4f );
			time = 0.4f;
			
			while( time > 0.0f )
			{
				time -= Time.deltaTime;
				yield return null;
			}
			
			move = true;
			// pos.y is still at the raised height, so this descent mirrors the rise and ends
			// exactly at the model's original local y.
			diffY = pos.y - orgPos.y;
			time = totalTime;
			
			while( move )
			{
				time -= Time.deltaTime;
				if( time < 0.0f ) time = 0.0f;
				pos.y = orgPos.y + diffY * ( time / totalTime );
				m_Animator.gameObject.transform.localPosition = pos;
				
				if(  pos.y == orgPos.y )
				{
					move = false;
				}
				yield return null;
			}

			// リリザベスキャラの位置を更新する。
			LilizabethController.Instance.SetPlayerCurrentPosition( Position );

			//イベント実行
			if( target.gridEvent != null )
			{
				//マップキャラひっかかり
				yield return StartCoroutine( MapCharacterController.Instance.SearchAndPlayMapCharacterActionForWarp( target ) );

				//駅伝キャラひっかかり
				yield return StartCoroutine( EkidenCharacterController.Instance.SearchAndPlayEkidenCharacterActionForWarp( target ) );

				if( App.SingletonMonoBehaviour<UserDataManager>.Instance.Board.IsDistinationCity( target.Data.eventParamId ) )
				{
					MotionSet( MotionType.Happy );
					yield return EkidenEventDestinationPointGetWait();

					while( MotionWait() )
					{
						yield return null;
					}

					yield return App.SingletonMonoBehaviour<LilizabethController>.Instance.ForceExit( false );
				}
				App.SingletonMonoBehaviour<GameSceneController>.Instance.PushTask( target.gridEvent.Execute() );
			}

			yield return null;

			MotionSet( MotionType.Idle );
		}

		// Reached on both paths, so a failed search also reports the jump as finished.
		m_ExecuteJump = false;
	}

	private bool m_ExecuteJump = false;

	/// <summary>
	/// ジャンプ待機
	/// </summary>
	public bool PlayerJumpWait()
	{
		// True while a PlayerJump coroutine is still running.
		return m_ExecuteJump;
	}

	protected override void DirectionSet( Vector2 direction )
	{
		// Facing is only stored here. MotionSet reads it for left/right animations, and PlayMoving
		// passes it to the Lilizabeth event.
		m_Direction = direction;
	}
	
	/// <summary>
	/// Maps each motion request to Animator parameters. Most cases clear HappyLoop and both walk
	/// bools first so the new motion is not blended with walking.
	/// </summary>
	protected override void MotionSet( MotionType motion )
	{
		switch( motion )
		{
		case MotionType.Walk:
		{			
			// A walk request is ignored while Happy is playing or pending, so the happy motion
			// plays to the end.
			if( m_Animator.GetCurrentAnimatorStateInfo( 0 ).fullPathHash == Animator.StringToHash( "Base Layer.Happy" ) )
			{
				break;
			}
			
			if( m_Animator.GetBool( "Happy" ) )
			{
				break;
			}
			
			m_Animator.SetBool( "HappyLoop", false );
			
			// x of 0 counts as facing right; the outfit selector is flipped to match the walking
			// side.
			if( m_Direction.x >= 0 )
			{
				m_CordeSelector.DirectionSet( true );
				m_Animator.SetBool( "Walk_R", true );
				m_Animator.SetBool( "Walk_L", false );
			}
			else
			{
				m_CordeSelector.DirectionSet( false );
				m_Animator.SetBool( "Walk_R", false );
				m_Animator.SetBool( "Walk_L", true );
			}
		}
			break;
		case MotionType.Happy:			
			m_CordeSelector.DirectionSet( false );
			m_Animator.SetBool( "HappyLoop", false );
			m_Animator.SetBool( "Walk_L", false );
			m_Animator.SetBool( "Walk_R", false );
			m_Animator.SetTrigger( "Happy" );
			break;
		case MotionType.Sad:
			m_CordeSelector.DirectionSet( false );
			m_Animator.SetBool( "HappyLoop", false );
			m_Animator.SetBool( "Walk_L", false );
			m_Animator.SetBool( "Walk_R", false );
			m_Animator.SetTrigger( "Sad" );
			break;
		case MotionType.Down:
			m_Animator.SetBool( "HappyLoop", false );
			m_Animator.SetBool( "Walk_L", false );
			m_Animator.SetBool( "Walk_R", false );
			//穴
			if( m_Direction.x >= 0 )
			{
				m_CordeSelector.DirectionSet( true );
				m_Animator.SetBool( "Down_R", true );
				m_Animator.SetBool( "Down_L", false );
			}
			else
			{
				m_CordeSelector.DirectionSet( false );
				m_Animator.SetBool( "Down_R", false );
				m_Animator.SetBool( "Down_L", true );
			}
			break;
		case MotionType.Up:
			// Up clears only the fall bools and HappyLoop; the walk bools are left as they were.
			m_CordeSelector.DirectionSet( false );
			m_Animator.SetBool( "HappyLoop", false );
			m_Animator.SetBool( "Down_R", false );
			m_Animator.SetBool( "Down_L", false );
			break;
		case MotionType.HappyLoop:
			m_CordeSelector.DirectionSet( false );
			m_Animator.SetBool( "HappyLoop", true );
			m_Animator.SetBool( "Walk_L", false );
			m_Animator.SetBool( "Walk_R", false );
			break;
		// Idle also handles any motion not listed, resetting to standing with the default outfit
		// facing.
		case MotionType.Idle:
		default:
			m_CordeSelector.DirectionSet( false );
			m_Animator.SetBool( "HappyLoop", false );
			m_Animator.SetBool( "Walk_L", false );
			m_Animator.SetBool( "Walk_R", false );
			break;
		case MotionType.Corde01:
			m_CordeSelector.DirectionSet( false );
			m_Animator.SetBool( "HappyLoop", false );
			m_Animator.SetBool( "Walk_L", false );
			m_Animator.SetBool( "Walk_R", false );
			m_Animator.SetTrigger( "Coord01" );
			break;
		case MotionType.Corde02:
			m_CordeSelector.DirectionSet( false );
			m_Animator.SetBool( "HappyLoop", false );
			m_Animator.SetBool( "Walk_L", false );
			m_Animator.SetBool( "Walk_R", false );
			m_Animator.SetTrigger( "Coord02" );
			break;

		case MotionType.Corde03:
			m_CordeSelector.DirectionSet( false );
			m_Animator.SetBool( "HappyLoop", false );
			m_Animator.SetBool( "Walk_L", false );
			m_Animator.SetBool( "Walk_R", false );
			m_Animator.SetTrigger( "Coord03" );
			break;

		// Demo motions only fire a trigger and leave the walk, HappyLoop and outfit-facing state
		// untouched.
		case MotionType.DemoTalk1:
			m_Animator.SetTrigger( "Talk1" );
			break;

		case MotionType.DemoTalk2:
			m_Animator.SetTrigger( "Talk2" );
			break;

		case MotionType.DemoCry:
			m_Animator.SetTrigger( "Cry" );
			break;

		case MotionType.DemoJoy:
			m_Animator.SetTrigger( "Joy" );
			break;

		case MotionType.DemoWorry:
			m_Animator.SetTrigger( "Worry" );
			break;
		case MotionType.DemoTerrible:
			m_Animator.SetTrigger( "Terrible" );
			break;
		case MotionType.DemoOops:
			m_Animator.SetTrigger( "Oops" );
			break;
		case MotionType.DemoIdle:
			m_Animator.SetTrigger( "Idle" );
			break;
		case MotionType.DemoHappy:
			m_Animator.SetTrigger( "Happy" );
			break;
		case MotionType.DemoLaugh:
			m_Animator.SetTrigger( "Laugh" );
			break;
		case MotionType.DemoSad:
			m_Animator.SetTrigger( "Sad" );
			break;
		case MotionType.DemoTut:
			m_Animator.SetTrigger( "Tut" );
			break;
		case MotionType.DemoRegret:
			m_Animator.SetTrigger( "Regret" );
			break;
		case MotionType.DemoPrease:
			m_Animator.SetTrigger( "Prease" );
			break;
		case MotionType.DemoIdle2:
			m_Animator.SetTrigger( "StandIdle" );
			break;
		case MotionType.DemoPicture:
			m_Animator.SetTrigger( "Photo" );
			break;
		// A friend pass reuses the Happy trigger after clearing walking.
		case MotionType.FriendCross:
			m_CordeSelector.DirectionSet( false );
			m_Animator.SetBool( "HappyLoop", false );
			m_Animator.SetBool( "Walk_L", false );
			m_Animator.SetBool( "Walk_R", false );
			m_Animator.SetTrigger( "Happy" );
			break;
		}
	}

	/// <summary>
	/// Returns true while animation layer 0 is in any state other than Base Layer.Idle; callers
	/// loop on it until the character is idle again. A missing Animator counts as done.
	/// </summary>
	private bool MotionWait()
	{
		if( m_Animator != null )
		{
			//終了してなければループ続ける
			if( m_Animator.GetCurrentAnimatorStateInfo( 0 ).fullPathHash != Animator.StringToHash( "Base Layer.Idle" ) )
			{
				return true;
			}
		}
		
		return false;
	}


	/// <summary>
	/// 駅伝ポイント獲得表示：ゴールイベント
	/// </summary>
	private void EkidenEventDestinationPointGet()
	{
		// Shows goal points only while a relay ranking is running and the profile has relay data.
		// Points come from the master relay entry's GoalPoint, or 1 if that entry is missing.
		if( App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.IsRunningEkidenRanking() )
		{
			//駅伝データ無し
			if( App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_Ekiden == null )
			{
				//エラー
				return;
			}

			//駅伝作戦内容取得
			var ekidenData = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterEkidenData( App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_Ekiden.ekiden_id );

			int point = 1;
			if( ekidenData != null )
			{
				point = ekidenData.GoalPoint;
			}

			App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.CreateGetPointDisplay( point );
		}
	}


	/// <summary>
	/// 駅伝ポイント獲得表示：ゴールイベント
	/// </summary>
	private IEnumerator EkidenEventDestinationPointGetWait()
	{	
		//チュートリアル中であれば抜ける
		if( SingletonMonoBehaviour<TutorialManager>.Instance.IsNowEnableTutorial() )
		{
			yield break;
		}

		if( App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.IsRunningEkidenRanking() )
		{
			//駅伝データ無し
			if( App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_Ekiden == null )
			{
				//エラー
				yield break;
			}

			//駅伝作戦内容取得
			var ekidenData = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterEkidenData( App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_Ekiden.ekiden_id );

			// Without a master entry for the profile's relay id the goal is worth 1 point.
			int point = 1;
			if( ekidenData != null )
			{
				point = ekidenData.GoalPoint;
			}

			App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.CreateGetPointDisplay( point );
			yield return null;
		}

		yield return null;
	}

	public void PlayerForceMoveForWarp( GridPanel panel )
	{
		// Only the logical cell and movement state change here; the transform is not moved.
		// Clearing m_NowMoving also stops the camera-follow coroutine.
		Position = panel.Data.pos;
		m_NowMoving = false;
		m_StepCount = 0;
	}

	public void PlayerForceMoveForDebug( GridPanel panel )
	{
	}
}
