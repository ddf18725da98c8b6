/*
 * Spawns and tracks the friend pieces shown on the field map, built from the board's friend data,
 * and updates them once per turn. Initialize builds pieces from the board's friend array.
 * OnTurnEnd then adds pieces for newly reported friends, removes pieces for friends reported gone,
 * and gives each remaining piece its next target from the board data, in that order. Each piece is
 * kept in m_players, with a friend mark in m_FriendPos when the user is a friend, and plays a
 * particle effect when it appears or disappears. Pieces report finished moves through
 * OnMoveComplete, so IsMoveEnd can tell when all of them have moved since MoveStartInit.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using App;

/// <summary>
/// Singleton component that receives OnTurnEnd through ISugorokuPartTurnEnd.
/// </summary>
public class FriendPlayerController : SingletonMonoBehaviour<FriendPlayerController>, ISugorokuPartTurnEnd {

	/// <summary>
	/// キャラクターオブジェクト.
	/// </summary>
	[SerializeField]
	private UnityEngine.Object m_pieceObject;

	/// <summary>
	/// プレイヤーリスト.
	/// </summary>
	private List<FriendPlayerPiece> m_players = new List<FriendPlayerPiece>();

	/// <summary>
	/// 移動完了カウント.
	/// </summary>
	private int m_MoveEndCount;

	/// <summary>
	/// Parent for friend mark objects; their local scale is reset to one after parenting.
	/// </summary>
	[SerializeField]
	private Transform m_FriendPosObjectRoot;

	/// <summary>
	/// Mark prefab; DisplayFriendMarkHeaderFooter reads FriendPosDisplay from it.
	/// </summary>
	[SerializeField]
	private GameObject m_FriendPosPrefab;

	/// <summary>
	/// フレンドマーク処理.
	/// </summary>
	private List<FriendPosDisplay> m_FriendPos = new List<FriendPosDisplay>();

	/// <summary>
	/// Particle prefab for a new piece; when null, no appear effect is played.
	/// </summary>
	[SerializeField]
	private GameObject m_FriendAppearEffect;

	/// <summary>
	/// Particle prefab played at a piece's last spot when it is removed.
	/// </summary>
	[SerializeField]
	private GameObject m_FriendDisappearEffect;

	/// <summary>
	/// 初期化
	/// </summary>
	private void Start()
	{
	}

	/// <summary>
	/// 外部初期化処理.
	/// </summary>
	public void Initialize()
	{
		//===Create All Friend===
		CreateCharacterFromBoardData();
	}

	/// <summary>
	/// フレンド生成処理.
	/// </summary>
	private void CreateCharacterFromBoardData()
	{
		//===追加処理===
		UserBoardFriendData[] friends = UserDataManager.Instance.Board.FriendDatas;
		// Skips null entries and entries with an empty UserId. On another user's map, only the
		// entry whose UserId equals the loaded user id gets a piece; for example, viewing user X's
		// map shows only the friend entry for X.
		for(int i = 0; i < friends.Length; i++)
		{
			if(friends[i] == null)
			{
				continue;
			}

			//有効かチェック
			if(string.IsNullOrEmpty(friends[i].UserId) != false)
			{
				continue;
			}

			//自分のマップでない時はマップと協力者が一緒のデータを入れる
			if(GameSceneController.Instance.IsNowMyMap == false
				&&  friends[i].UserId != GameSceneController.Instance.NowLoadedUserId)
			{
				continue;
			}

			CreateCharacter(friends[i]);
		}
	}

	/// <summary>
	/// Starts the request coroutine and returns at once; the response is only logged.
	/// </summary>
	public void UpdateFriendListByTurn()
	{
		StartCoroutine(LoadFriendListDataByTurnFromAPI());
	}

#region FriendList API
	/// <summary>
	/// FriendListデータロードAPI
	/// </summary>
	private IEnumerator LoadFriendListDataByTurnFromAPI()
	{
		// フレンドリストを取得するリクエスト
		var handle = NetworkManager.Instance.Request(new NetworkRequestFriendListGetByTurn(UserDataManager.Instance.Profile.m_PlayWorld));
		// With a zero handle there is no wait or result check, and the coroutine just ends.
		if (handle != 0) {
			// Polls once per frame until the network manager reports the request done.
			while( !NetworkManager.Instance.RequestIsDone(handle) )
			{
				yield return null;
			}

			NetworkRequestFriendListGetByTurn res = NetworkManager.Instance.GetRequestObj(handle) as NetworkRequestFriendListGetByTurn;
			Debug.Log("FriendListGetByTurn Result:" + res.response.result_code);

			// Either outcome is only logged; no friend data or piece is changed here.
			if(res.response.result_code == NetWorkError.ErrorStatus.SUCCESS)
			{
				Debug.Log("FriendListGetByTurn SUCCESS");
			}
			else
			{
				Debug.Log("FriendListGetByTurn ERROR");
			}
		}

		yield return null;
	}
#endregion

	/// <summary>
	/// ターン終了時処理.
	/// </summary>
	public void OnTurnEnd()
	{
		// Create runs before remove and direction refresh, so new pieces get a direction this turn
		// and removed pieces are no longer in m_players when directions are set.
		CheckAndCreateNewCharacter();
		CheckAndRemoveCharacter();
		RefleshFriendDirection();
	}

	/// <summary>
	/// キャラクター生成処理.
	/// </summary>
	private void CheckAndCreateNewCharacter()
	{
		//===マップがない時は行わない===
		if(FieldMapController.Instance == null)
		{
			return;
		}

		//===チュートリアル時は生成しない===
		if(TutorialManager.Instance.IsNowEnableTutorial() != false)
		{
			return;
		}

		// Only candidates that AddFriendDataFromAPI accepts get a piece, which keeps board data
		// and pieces in step.
		UserBoardFriendData[] adds = UserDataManager.Instance.Board.CheckAddFriendData();
		for(int i = 0; i < adds.Length; i++)
		{
			if(UserDataManager.Instance.Board.AddFriendDataFromAPI(adds[i]) != false)
			{
				CreateCharacter(adds[i]);
			}
		}
	}

	/// <summary>
	/// キャラクター生成処理.
	/// </summary>
	private void CreateCharacter(UserBoardFriendData userData)
	{
		if(FieldMapController.Instance == null)
		{
			return;
		}

		var pos = userData.Position;
		// If the stored position has no grid panel, no piece is created and nothing is added to
		// m_players.
		GridPanel panel = FieldMapController.Instance.GetGrid(pos.x, pos.y);
		if(panel == null)
		{
			return;
		}

		//===エリア外なら無視===
		AreaDefs.Region check_region = FieldMapController.Instance.GetRegion(panel.Data.pos.x, panel.Data.pos.y);
		// Friends standing in a region that is not yet open are logged and get no piece.
		if(UserDataManager.Instance.Board.IsAreaOpened(check_region) == false)
		{
			Debug.Log("userData: " + userData.UserId + " is out of Area");
			return;
		}

        // Body resource handed to the piece's Initialize, which instantiates it under the piece.
        var obj = (ResourceManager.Instance.GetResource(ResourceCategory.ObjectInGame, "AvatarBody") as GameObject);
		var create_instnace = Instantiate(m_pieceObject) as GameObject;
		create_instnace.transform.parent = FieldMapController.Instance.FieldRoot;
		create_instnace.name = "FriendCharacter_" + userData.UserId;

		// コンポーネント取得
		var player = create_instnace.GetComponent<FriendPlayerPiece>();
		player.Initialize(panel, obj, userData.Serial);
		player.SetUserData(userData);
		
		// 移動完了時コールバック登録
		player.OnMoveEnd = OnMoveComplete;

		//Mark ( ^o^)ノ
		if(userData.IsFriend != false)
		{
			// Only friends get the on-screen mark; other users get just the piece.
			StartCoroutine(DisplayFriendMarkHeaderFooter(userData.UserId));
		}

		//生成演出
		StartCoroutine(DisplayFriendAppearEffect(create_instnace, userData.UserId));

		// The piece is listed only after all checks pass, so every entry in m_players has a game
		// object and user data.
		m_players.Add(player);
	}

	/// <summary>
	/// 衣装セット強制固定処理
	/// </summary>
	private int[] ForceCordeSetup()
	{
		// Returns a ten-slot array filled from one of six fixed sets. Random.Range with int
		// arguments excludes the upper bound, so the pick is 0 to 5. Slots 0 and 2 hold the same
		// values in every case, and unused slots stay 0. The default branch repeats case 0.
		int[] ret = new int[10];

		int rnd_select = Random.Range(0, 6);	//0～5
		switch(rnd_select)
		{
		case 0:
			ret[0] = 6000005;
			ret[1] = 0;
			ret[2] = 6000013;
			ret[3] = 0;
			ret[4] = 6000002;
			ret[5] = 6000004;
			ret[6] = 0;
			ret[7] = 0;
			ret[8] = 0;
			ret[9] = 0;
			break;
		case 1:
			ret[0] = 6000005;
			ret[1] = 0;
			ret[2] = 6000013;
			ret[3] = 6000010;
			ret[4] = 6000015;
			ret[5] = 0;
			ret[6] = 0;
			ret[7] = 6000023;
			ret[8] = 0;
			ret[9] = 0;
			break;
		case 2:
			ret[0] = 6000005;
			ret[1] = 0;
			ret[2] = 6000013;
			ret[3] = 6000024;
			ret[4] = 6000022;
			ret[5] = 0;
			ret[6] = 6000020;
			ret[7] = 0;
			ret[8] = 0;
			ret[9] = 0;
			break;
		case 3:
			ret[0] = 6000005;
			ret[1] = 6000016;
			ret[2] = 6000013;
			ret[3] = 0;
			ret[4] = 6000002;
			ret[5] = 6000011;
			ret[6] = 6000021;
			ret[7] = 6000025;
			ret[8] = 0;
			ret[9] = 0;
			break;
		case 4:
			ret[0] = 6000005;
			ret[1] = 0;
			ret[2] = 6000013;
			ret[3] = 0;
			ret[4] = 6000017;
			ret[5] = 6000018;
			ret[6] = 0;
			ret[7] = 6000026;
			ret[8] = 0;
			ret[9] = 0;
			break;
		case 5:
			ret[0] = 6000005;
			ret[1] = 6000008;
			ret[2] = 6000013;
			ret[3] = 0;
			ret[4] = 6000001;
			ret[5] = 6000003;
			ret[6] = 0;
			ret[7] = 0;
			ret[8] = 0;
			ret[9] = 0;
			break;
		default:
			ret[0] = 6000005;
			ret[1] = 0;
			ret[2] = 6000013;
			ret[3] = 0;
			ret[4] = 6000002;
			ret[5] = 6000004;
			ret[6] = 0;
			ret[7] = 0;
			ret[8] = 0;
			ret[9] = 0;
			break;
		}

		return ret;
	}

	/// <summary>
	/// FRIEND HEADER/FOOTER
	/// </summary>
	public IEnumerator DisplayFriendMarkHeaderFooter(string userID)
	{
		// GameObjectを作る.	
		GameObject obj = Instantiate(m_FriendPosPrefab);
		// Configures the mark only when instantiation returned an object.
		if (obj != null)
		{
			// 親設定.
			obj.transform.parent = m_FriendPosObjectRoot;
			obj.transform.localScale = Vector3.one;
			
			// コンポーネント取得
			FriendPosDisplay friendPosDisp = obj.GetComponent<FriendPosDisplay>();
			// The mark pulls the user's overhead screen position, its removal check and the camera
			// size through these callbacks; Open is called after every field is set.
			friendPosDisp.TargetPos2DCallback = GameCameraControllerUtil.GetPlayerOverheadScreenPosition;
			friendPosDisp.TargetRemoveCallback = RemoveCheck;
			friendPosDisp.MapCameraSizeCallBack = GameCameraController.Instance.GetOrthographicSizeNormalized;
			friendPosDisp.UserID = userID;
			friendPosDisp.Open();

			obj.SetActive(true);
			m_FriendPos.Add(friendPosDisp);
		}

		// Does all its work in the first step; it is a coroutine only so it can be passed to
		// StartCoroutine.
		yield break;
	}

	public IEnumerator DisplayFriendAppearEffect(GameObject target, string userId)
	{
		// No effect when the target, the effect prefab or the user id is missing.
		if(target == null || m_FriendAppearEffect == null || string.IsNullOrEmpty(userId))
		{
			yield break;
		}

		// The effect sits on a separate holder at the piece's local position under the same
		// parent, so it is not moved or destroyed with the piece.
		GameObject attachObj = new GameObject();
		attachObj.transform.parent = target.transform.parent;
		attachObj.transform.localPosition = target.transform.localPosition;
		attachObj.transform.localScale = target.transform.localScale;

		GameObject effect = Instantiate(m_FriendAppearEffect);
		effect.transform.parent = attachObj.transform;
		effect.transform.position = GameCameraControllerUtil.GetPlayerOverheadScreenPosition(userId);
		// Setting localPosition to zero after the world position places the effect at the holder's
		// origin.
		effect.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
		effect.transform.localScale = Vector3.one;
		
		ParticleSystem particle = effect.GetComponent<ParticleSystem>();
		if(particle != null)
		{
			// Plays at double speed and waits until no particles remain, then destroys the holder
			// along with the effect.
			particle.playbackSpeed = 2.0f;
			while (particle.IsAlive())
			{
				yield return null;
			}
			
			Destroy(attachObj);
		}
	}

	/// <summary>
	/// キャラクター削除処理.
	/// </summary>
	private void CheckAndRemoveCharacter()
	{
		//===マップがない時は行わない===
		if(FieldMapController.Instance == null)
		{
			return;
		}

		//===チュートリアル時は削除しない===
		if(TutorialManager.Instance.IsNowEnableTutorial() != false)
		{
			return;
		}

		//フラグ関係なくチェック
		bool check_flag = true;

		if(check_flag != false)
		{
			UserBoardFriendData[] remove = UserDataManager.Instance.Board.CheckRemoveFriendData();
			for(int i = 0; i < remove.Length; i++)
			{
				// A piece is removed only when RemoveFriendDataFromAPI accepts the entry,
				// mirroring the add path.
				if(UserDataManager.Instance.Board.RemoveFriendDataFromAPI(remove[i]) != false)
				{
					RemoveCharacter(remove[i]);
				}
			}
		}
	}

	/// <summary>
	/// キャラクター削除処理.
	/// </summary>
	private void RemoveCharacter(UserBoardFriendData userData)
	{
		if(FieldMapController.Instance == null)
		{
			return;
		}

		//FriendMark
		for(int i = 0; i < m_FriendPos.Count; i++)
		{
			if(m_FriendPos[i].UserID == userData.UserId)
			{
				Debug.Log("Remove m_FriendPos[i]: " + i + " userid: " + userData.UserId);
				Destroy(m_FriendPos[i].gameObject);
				
				m_FriendPos.RemoveAt(i);
			}
		}

		// プレイヤー数分ループ.
		for (int i = 0; i < m_players.Count; i++)
		{
			// ユーザーIDが一致する場合は削除.
			if (m_players[i].GetUserData().UserId == userData.UserId)
			{
				// A holder is placed where the piece stands before the piece is destroyed, so the
				// disappear effect outlives it.
				GameObject attachObj = new GameObject();
				attachObj.transform.parent = m_players[i].transform.parent;
				attachObj.transform.localPosition = m_players[i].transform.localPosition;
				attachObj.transform.localScale = m_players[i].transform.localScale;
				
				GameObject effect = Instantiate(m_FriendDisappearEffect);
				effect.transform.parent = attachObj.transform;
				effect.transform.position = GameCameraControllerUtil.GetPlayerOverheadScreenPosition(userData.UserId);
				effect.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
				effect.transform.localScale = Vector3.one;

				// The effect's parent is the holder, which DisplayFriendDisappearEffect destroys
				// when the particles finish.
				StartCoroutine(DisplayFriendDisappearEffect(effect));

				Debug.Log("Remove m_Player[i]: " + i + " userid: " + userData.UserId);
				// キャラクターオブジェクト削除.
				Destroy(m_players[i].gameObject);
				
				// キャラクター保持情報削除.
				m_players.RemoveAt(i);
			}
		}
	}

	public IEnumerator DisplayFriendDisappearEffect(GameObject effect)
	{
		if(effect == null)
		{
			yield break;
		}

		ParticleSystem particle = effect.GetComponent<ParticleSystem>();
		if(particle != null)
		{
			particle.playbackSpeed = 2.0f;
			while (particle.IsAlive())
			{
				yield return null;
			}
			
			// Destroys the effect's parent, which relies on the effect being parented to a holder
			// as RemoveCharacter does.
			Destroy(particle.transform.parent.gameObject);
		}
	}

	/// <summary>
	/// キャラクター削除可否チェック処理.
	/// </summary>
	public bool RemoveCheck(string userID)
	{
		//強制削除
		return false;
	}

	/// <summary>
	/// フレンド移動方向更新処理.
	/// </summary>
	private void RefleshFriendDirection()
	{
		// One value is reused for every piece; SetNextDirection copies x and y into the piece's
		// own field.
		App.Vector2i pos = new App.Vector2i(0, 0);
		
		UserBoardFriendData season;
		FriendPlayerPiece find;
		UserBoardFriendData own;
		
		for(int i = 0; i < m_players.Count; i++)
		{
			find = m_players[i];
			own = find.GetUserData();
			if(own == null)
			{
				continue;
			}
			// Looks up fresh board data by serial; when none is found, the piece's next direction
			// and pass flag are left as they were.
			season = UserDataManager.Instance.Board.SearchFriendDataFromSerial(own.Serial);
			if(season != null)
			{
				pos.x = season.Position.x;
				pos.y = season.Position.y;
				
				m_players[i].SetNextDirection(pos);
				
				// Copies the pass flag from board data onto the piece's own data object.
				own.IsPassed = season.IsPassed;
			}
		}
	}

	/// <summary>
	/// 非表示切り替え時用処理.
	/// </summary>
	/// <param name="active">If set to <c>true</c> active.</param>
	public void SetAllActive(bool active)
	{
		// Shows or hides only the pieces; friend marks are not touched.
		for (int i = 0; i < m_players.Count; i++)
		{
			m_players[i].gameObject.SetActive(active);
		}
	}
	/// <summary>
	/// Results of GetFriendStateFlag; the Passed values are returned once a user has passed five
	/// times or is already flagged as passed.
	/// </summary>
	public enum FriendStateFlag
	{
		None,			//友人がいない
		NotFriend,		//友人じゃない
		NotFriendPassed,	//友人じゃない(Pass後)
		Friend,			//友人
		FriendPassed,	//友人(Pass後)
	}

	/// <summary>
	/// 指定した場所にいるフレンドの配列を返す処理
	/// </summary>
	/// <param name="pos">検索場所</param>
	public FriendPlayerPiece[] GetFriend(App.Vector2i pos)
	{
		// Collects every piece whose grid position matches exactly; the array is empty when none
		// do.
		List<FriendPlayerPiece> resultList = new List<FriendPlayerPiece>();
		for(int i = 0; i < m_players.Count; i++)
		{
			if(m_players[i].Position.x != pos.x)
			{
				continue;
			}
			if(m_players[i].Position.y != pos.y)
			{
				continue;
			}
			
			resultList.Add(m_players[i]);
		}
		
		return resultList.ToArray();
	}
	
	/// <summary>
	/// 捕捉対象か
	/// </summary>
	/// <param name="id">検索フレンドのユーザーID</param>
	public bool GetIsFriend(string id)
	{
		// The first piece with a matching id decides the result; an unknown id gives false.
		for(int i = 0; i < m_players.Count; i++)
		{
			if(m_players[i].GetUserData().UserId == id)
			{
				if(m_players[i].GetUserData().IsFriend != false)
				{
					return true;
				}
				return false;
			}
		}
		
		return false;
	}

	/// <summary>
	/// 逃走したか
	/// </summary>
	/// <param name="id">検索フレンドのユーザーID</param>
	public bool GetIsPassed(string id)
	{
		for(int i = 0; i < m_players.Count; i++)
		{
			if(m_players[i].GetUserData().UserId == id)
			{
				if(m_players[i].GetUserData().IsPassed != false)
				{
					return true;
				}
				return false;
			}
		}
		
		return false;
	}

	/// <summary>
	/// Besides reporting, this advances the user's pass count, at most once per turn. For example,
	/// starting from PassedCount 0, five turns return Friend with counts 1 to 5, and the fifth also
	/// sets IsPassed; the sixth turn returns FriendPassed. PlayMoving clears IsPassedInTurn each
	/// turn.
	/// </summary>
	public FriendStateFlag GetFriendStateFlag(string id)
	{
		UserBoardFriendData data = null;
		for(int i = 0; i < m_players.Count; i++)
		{
			data = m_players[i].GetUserData();
			// A piece without user data ends the search with None, even if a later piece matches.
			if(data == null)
			{
				return FriendStateFlag.None;
			}

			if(data.UserId == id)
			{
				// Already counted this turn, so later calls in the same turn return None.
				if(data.IsPassedInTurn != false)
				{
					return FriendStateFlag.None;
				}
				else if(data.IsFriend != false)
				{
					if(data.IsPassed != false || data.PassedCount >= 5)
					{
						data.IsPassedInTurn = true;
						return FriendStateFlag.FriendPassed;
					}
					else
					{
						if(data.PassedCount >= 4)
						{
							data.IsPassed = true;
						}

						data.PassedCount++;
						data.IsPassedInTurn = true;
						return FriendStateFlag.Friend;
					}
				}
				else
				{
					if(data.IsPassed != false || data.PassedCount >= 5)
					{
						data.IsPassedInTurn = true;
						return FriendStateFlag.NotFriendPassed;
					}
					else
					{
						if(data.PassedCount >= 4)
						{
							data.IsPassed = true;
						}

						data.PassedCount++;
						data.IsPassedInTurn = true;
						return FriendStateFlag.NotFriend;
					}
				}
			}
		}

		return FriendStateFlag.None;
	}

	/// <summary>
	/// Must be called before a round of moves so IsMoveEnd counts only this round's completions.
	/// </summary>
	public void MoveStartInit()
	{
		m_MoveEndCount = 0;
	}

	public bool IsMoveEnd()
	{
		// Uses >= so that with no pieces the round counts as finished at once.
		if(m_MoveEndCount >= m_players.Count)
		{
			return true;
		}

		return false;
	}

	/// <summary>
	/// 移動完了時自動処理.
	/// </summary>
	/// <param name="player">プレイヤー</param>
	private void OnMoveComplete(CharacterPieceBase player, bool isForceStop)
	{
		// Counts every completion, forced stop or not.
		m_MoveEndCount++;
	}
}
