/*
 * Implements one friend's avatar on the board. Initialize builds the avatar from a prefab, dresses
 * it from board data or at random, and places it on its grid. OnFriendMove builds a route toward
 * the target set through SetNextDirection and hands it to GoToRoute. PlayMoving waits briefly,
 * walks the route step by step while honouring force stops, runs the landing panel's event, writes
 * the new position back into the user data and raises OnMoveEnd. When the piece shares a tile with
 * the player, it shifts by a fixed offset and shifts back before it next moves.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using App;

public class FriendPlayerPiece : CharacterPieceBase, IMoveFriendEvent, IMoveEndFriendEvent  {

	/// <summary>
	/// Held by reference; PlayMoving writes Position and IsPassedInTurn into it, so any other
	/// holder of the same object sees those changes.
	/// </summary>
	private UserBoardFriendData m_userData;
	private Vector2 m_Direction;
	private Animator m_Animator;
	
	/// <summary>
	/// A value of (0, 0) means no target; OnFriendMove clears it after each use.
	/// </summary>
	private App.Vector2i m_NextDirection;
	/// <summary>
	/// Set by OnFriendMove when the piece stays put; PlayMoving then skips walking.
	/// </summary>
	private bool m_isDontMove;
	
	private bool m_isPassed;
	private bool m_isFriend;
	
	/// <summary>
	/// True while the offset from DisplaceFriendLocalPosition is applied, so the reset runs only
	/// once.
	/// </summary>
	private bool m_isDisplaced;
    private AvatarCordeSelector m_CordeSelector;

	/// <summary>
	/// Local offsets added when displaced and subtracted by ResetFriendLocalPosition.
	/// </summary>
	private const float MOVEMENT_X = 0.75f;
	private const float MOVEMENT_Y = 0.3f;
	private const float MOVEMENT_Z = 0.25f;

	/// <summary>
	/// 初期化処理
	/// </summary>
	public override void Initialize(GridPanel panel, Object prefab, int serial)
	{
		// キャラクタタイプ設定
		CharacterType = CharacterPieceBase.Type.Friend;
		
		// マネキン顔設定.
		var faceObj = Instantiate(prefab) as GameObject;
		faceObj.transform.parent = transform;
		
		Vector3 pos = Vector3.zero;
		// Depth offset grows with serial; serial 2 gives z = 0.1 × 3 = 0.3.
		pos.z = 0.1f * (serial + 1);
		
		faceObj.transform.localPosition = pos;
		faceObj.transform.localScale = Vector3.one;

		m_Animator = faceObj.GetComponent<Animator>();
        m_CordeSelector = faceObj.GetComponent<AvatarCordeSelector>();

		UserBoardFriendData friendData = UserDataManager.Instance.Board.SearchFriendDataFromSerial(serial);
		if(friendData == null)
		{
			// With no board entry for the serial, the costume is random; SetUserData later sets it
			// again from the user data.
			faceObj.GetComponent<AvatarCordeSelector>().RandomSelect();
		}
		else
		{
			faceObj.GetComponent<AvatarCordeSelector>().Initialize(friendData.Wears.m_Wears, friendData.Wears.m_Wears);
		}

		// 位置設定.
		Position = panel.Data.pos;
		pos = FieldMapController.Instance.GetWorldPosition(Position.x, Position.y, 0);
		// Z is derived from y, so a position with y = 1.2 gets z = 6.0.
		pos.z = pos.y * 5.0f;
		transform.localPosition = pos;		

		m_NextDirection = new App.Vector2i(0, 0);

		m_isDontMove = false;

		// A piece created on the player's tile starts displaced.
		if(GameSugorokuPartController.Instance != null)
		{
			if(GameSugorokuPartController.Instance.PlayerPosition.x == Position.x)
			{
				if(GameSugorokuPartController.Instance.PlayerPosition.y == Position.y)
				{
					StartCoroutine(DisplaceFriendLocalPosition());
				}
				else
				{
					m_isDisplaced = false;
				}
			}
			else
			{
				m_isDisplaced = false;
			}
		}
		else
		{
			m_isDisplaced = false;
		}
	}

	public void SetUserData(UserBoardFriendData userData)
	{
		m_userData = userData;
		gameObject.GetComponentInChildren<AvatarCordeSelector>().Initialize(userData.Wears.m_Wears, userData.Wears.m_Wears);

		m_isFriend = userData.IsFriend;
		m_isPassed = userData.IsPassed;
	}

	public UserBoardFriendData GetUserData()
	{
		return m_userData;
	}

	/// <summary>
	/// 移動処理
	/// </summary>
	protected override IEnumerator PlayMoving(List<App.Vector2i> route, bool isForceStop)
	{
		// Cleared each move so GetFriendStateFlag can count this user again this turn.
		m_userData.IsPassedInTurn = false;
		GameSugorokuPartController.Instance.ReportFriendRoute(m_userData.Serial, route, Position);

		//Wait
		float timer = 0.4f;
		while(timer > 0.0f)
		{
			timer -= Time.deltaTime;
			yield return null;
		}

		if(m_isDontMove == false)
		{
			m_isDisplaced = false;
			for(int i = 0;i < route.Count; ++i)
			{
				// 移動させる.
				IEnumerator move = MovePosition(route[i], m_MoveSpeed);
				// Drives the step enumerator here, one frame at a time, so steps run strictly in
				// order.
				while (move.MoveNext())
				{
					yield return null;
				}
				
				//強制停止チェック
				bool isFirst = true;
				// Holds after step i while either force-stop pair applies, switching to Idle only
				// on the first waiting frame.
				while(  ( GameSugorokuPartController.Instance.IsForceStopAllCharacterMovingAtStep(i) != false
				       && GameSugorokuPartController.Instance.IsForceStopAllCharacterMoving() != false )
				      || ( GameSugorokuPartController.Instance.IsForceStopAllCharacterMovingAtStepLilizabeth(i) != false
				          && GameSugorokuPartController.Instance.IsForceStopAllCharacterMovingLilizabeth() != false ) )
				{
					if(isFirst != false)
					{
						MotionSet(MotionType.Idle);
						isFirst = false;
					}
					yield return null;
				}
			}
		}
		else
		{
			// A piece that stays put but was displaced slides back to its tile centre.
			if(m_isDisplaced != false)
			{
				StartCoroutine(ResetFriendLocalPosition());
				m_isDisplaced = false;
			}
		}

		// イベント実行.
		GridPanel panel = FieldMapController.Instance.GetGrid(Position.x, Position.y);
		// The panel is assumed to exist; its event runs only when the move was not force-stopped.
		if (panel.gridEvent != null && isForceStop == false)
		{
			GameSceneController.Instance.PushTask(panel.gridEvent.ExecuteNPC(this));
		}
		
		yield return null;

		// Writes the final tile into the shared user data after the event is queued.
		m_userData.Position = panel.Data.pos;

		// 移動完了アクションに登録されていたら移動完了処理を呼ぶ.
		if (OnMoveEnd != null)
		{
			OnMoveEnd(this, isForceStop);
		}

		//idle
		MotionSet(MotionType.Idle);
		
		yield return null;
	}

	public void OnFriendMove()
	{
		// Random.Range with int arguments excludes the upper bound, giving 1 to 6; Mathf.Max with
		// 30 makes the search range 30 for any such roll.
		int valueMove = Random.Range(1, 6 + 1);
		var routeData = FieldMapController.Instance.CheckRouteData(Position.x, Position.y, Mathf.Max(30, valueMove), GridPanel.ReserveTypes.NPC);

		Grid.GridRouteReverseLinkData goalData = null;
		
		m_isDontMove = false;

		// 自身にわざとぶつからないと取得できない仕組みを作る
		if( (m_NextDirection.x == 0 && m_NextDirection.y == 0)
			|| (m_NextDirection.x == Position.x && m_NextDirection.y == Position.y) )
		{
			GridPanel panel = FieldMapController.Instance.GetGrid(Position.x, Position.y);
			if(panel != null)
			{
				int distance = -1;
				goalData = routeData.FindTargetPanelRoute(panel, 1, out distance);
			}
			m_isDontMove = true;
		}
		else
		{
			GridPanel panel = FieldMapController.Instance.GetGrid(m_NextDirection.x, m_NextDirection.y);
			if(panel != null)
			{
				int distance = -1;
				goalData = routeData.FindTargetPanelRoute(panel, 10, out distance);
			}
		}

		// The target is consumed here, whether or not a route was found.
		m_NextDirection = new App.Vector2i(0, 0);
		
		// Without a route, it sends a one-tile route to its own position with force stop set.
		if(goalData == null)
		{
			Debug.LogWarning("FriendMove route is null!");
            if(m_userData != null)
            {
                Debug.Log("FriendData userID : " + m_userData.UserId + " serial: " + m_userData.Serial + " position: " + m_userData.Position.x + " " + m_userData.Position.y);
            }
			List<App.Vector2i> routeNormal = new List<App.Vector2i>();
			routeNormal.Add(Position);
			GoToRoute(routeNormal, true);
			return;
		}

		// 移動ルート作成.
		if(m_isDontMove == false)
		{
			List<App.Vector2i> route = new List<App.Vector2i>();
			// Walks from the goal back along ParentLink, leaving out the start tile. Hitting a
			// Lilizabeth or force-stop panel drops the tiles already gathered beyond it. For
			// example, on S, A, B(stop), C, G the list becomes [B, A], then [A, B] after the
			// reverse, so the piece stops at B.
			while (goalData.ParentLink != null)
			{
				if(LilizabethController.Instance.IsOnLilizabeth(goalData.GridPanelObject, true) != false)
				{
					route.Clear();
				}
				else if (goalData.GridPanelObject.IsForceStop)
				{
					route.Clear();
				}

				route.Add(goalData.GridPanelObject.Data.pos);
				goalData = goalData.ParentLink;
			}

			route.Reverse();
			
			GoToRoute(route, false);
		}
		else
		{
			List<App.Vector2i> routeNormal = new List<App.Vector2i>();
			routeNormal.Add(Position);
			GoToRoute(routeNormal, true);
		}
	}

	public void OnFriendMoveEnd()
	{
		// Already offset, so nothing is done.
		if(m_isDisplaced != false)
		{
			return;
		}

		if(GameSugorokuPartController.Instance.PlayerPosition.x == Position.x)
		{
			if(GameSugorokuPartController.Instance.PlayerPosition.y == Position.y)
			{
				StartCoroutine(DisplaceFriendLocalPosition());
			}
		}
	}

	/// <summary>
	/// キャラクタ向き設定処理
	/// </summary>
	protected override void DirectionSet(Vector2 direction)
	{
		// Only stored; MotionSet reads its x to pick left or right.
		m_Direction = direction;
	}

	/// <summary>
	/// アニメーション設定処理.
	/// </summary>
	protected override void MotionSet(MotionType motion)
	{
		switch(motion)
		{
		case MotionType.Walk:
			// An x of zero or more counts as facing right.
			if(m_Direction.x >= 0.0f)
			{
                m_CordeSelector.DirectionSet(true);
				m_Animator.SetBool("Walk_R", true);
				m_Animator.SetBool("Walk_L", false);
			}
			else
			{
                m_CordeSelector.DirectionSet(false);
				m_Animator.SetBool("Walk_R", false);
				m_Animator.SetBool("Walk_L", true);
			}
			break;
		case MotionType.Happy:
            m_CordeSelector.DirectionSet(false);
			m_Animator.SetBool("Walk_L", false);
			m_Animator.SetBool("Walk_R", false);
			m_Animator.SetTrigger("Happy");
			break;
		case MotionType.Sad:
            m_CordeSelector.DirectionSet(false);
			m_Animator.SetBool("Walk_L", false);
			m_Animator.SetBool("Walk_R", false);
			m_Animator.SetTrigger("Sad");
			break;
		case MotionType.Down:
			m_Animator.SetBool("Walk_L", false);
			m_Animator.SetBool("Walk_R", false);
			if(m_Direction.x >= 0.0f)
			{
                m_CordeSelector.DirectionSet(true);
				m_Animator.SetBool("Down_R", true);
				m_Animator.SetBool("Down_L", false);
			}
			else
			{
                m_CordeSelector.DirectionSet(false);
				m_Animator.SetBool("Down_R", false);
				m_Animator.SetBool("Down_L", true);
			}
			break;
		// Clears only the down flags; walk flags are left as they are.
		case MotionType.Up:
            m_CordeSelector.DirectionSet(false);
			m_Animator.SetBool("Down_R", false);
			m_Animator.SetBool("Down_L", false);
			break;
		case MotionType.Corde01:
            m_CordeSelector.DirectionSet(false);
			m_Animator.SetBool("Walk_L", false);
			m_Animator.SetBool("Walk_R", false);
			m_Animator.SetTrigger("Coord01");
			break;
		case MotionType.Corde02:
            m_CordeSelector.DirectionSet(false);
			m_Animator.SetBool("Walk_L", false);
			m_Animator.SetBool("Walk_R", false);
			m_Animator.SetTrigger("Coord02");
			break;
		case MotionType.Corde03:
            m_CordeSelector.DirectionSet(false);
			m_Animator.SetBool("Walk_L", false);
			m_Animator.SetBool("Walk_R", false);
			m_Animator.SetTrigger("Coord03");
			break;
		case MotionType.Idle:
		// Idle and any unlisted motion clear both walk flags.
		default:
            m_CordeSelector.DirectionSet(false);
			m_Animator.SetBool("Walk_L", false);
			m_Animator.SetBool("Walk_R", false);
			break;
		}
	}

	private IEnumerator DisplaceFriendLocalPosition()
	{
		// Set before the slide so OnFriendMoveEnd does not start a second one.
		m_isDisplaced = true;
		
		float movement_x = MOVEMENT_X;
		float movement_y = MOVEMENT_Y;
		float movement_z = MOVEMENT_Z;
		
		float moveEnd_x = transform.localPosition.x + movement_x;
		float moveEnd_y = transform.localPosition.y + movement_y;
		float moveEnd_z = transform.localPosition.z + movement_z;

		float timer = 0.5f;
		while(timer > 0.0f)
		{
			// Eases x and y toward the target for 0.5 seconds, with factor deltaTime × 12 (0.2 at
			// 60 fps); z jumps straight to its end value, and everything snaps to the target after
			// the loop.
			transform.localPosition = new Vector3(Mathf.Lerp(transform.localPosition.x, moveEnd_x, Time.deltaTime * 12.0f), 
			                                     Mathf.Lerp(transform.localPosition.y, moveEnd_y, Time.deltaTime * 12.0f), 
			                                     moveEnd_z);
			timer -= Time.deltaTime;
			yield return null;
		}
		
		transform.localPosition = new Vector3(moveEnd_x, moveEnd_y, moveEnd_z);
		yield return null;
	}

	private IEnumerator ResetFriendLocalPosition()
	{
		// Subtracts the same offsets Displace added, so a displace followed by a reset returns to
		// the starting spot.
		float movement_x = -MOVEMENT_X;
		float movement_y = -MOVEMENT_Y;
		float movement_z = -MOVEMENT_Z;
		
		float moveEnd_x = transform.localPosition.x + movement_x;
		float moveEnd_y = transform.localPosition.y + movement_y;
		float moveEnd_z = transform.localPosition.z + movement_z;
		
		float timer = 0.5f;
		while(timer > 0.0f)
		{
			transform.localPosition = new Vector3(Mathf.Lerp(transform.localPosition.x, moveEnd_x, Time.deltaTime * 12.0f), 
			                                      Mathf.Lerp(transform.localPosition.y, moveEnd_y, Time.deltaTime * 12.0f), 
			                                      moveEnd_z);
			timer -= Time.deltaTime;
			yield return null;
		}
		
		transform.localPosition = new Vector3(moveEnd_x, moveEnd_y, moveEnd_z);
		yield return null;
	}

	public void SetNextDirection(App.Vector2i nextPos)
	{
		// Copies the components instead of keeping the caller's value.
		m_NextDirection.x = nextPos.x;
		m_NextDirection.y = nextPos.y;
		
		Debug.Log("SetNextDirection... " + m_NextDirection.x + " " + m_NextDirection.y);
	}
}
