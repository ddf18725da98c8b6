/*
 * Requests the full game state for a chosen world and copies the reply into the UserDataManager
 * singleton's Profile and Board. The constructor builds the send data. Request gets the
 * NWGameDataLoad object from NetWorkHelper and connects it to the base class success and fail
 * callbacks. On a reply, Perther fills m_ResponseData and overwrites the profile values, board
 * tiles and position, notification badges, city ranks, Lilizabeth state, checkpoint and ranking
 * results and the Ekiden route data. ErrorPerther only records the status, and Destroy hands the
 * network object back to NetWorkHelper when Request obtained one.
 */
using UnityEngine;
using App;

//------------------------------------------------------------------------------------/
//
// ゲームデータロード リクエスト
//
//------------------------------------------------------------------------------------/
public class NetworkRequestGameDataLoad : NetworkRequestBase
{
	//--------------------------------------------------/
	// メンバ変数
	//--------------------------------------------------/
	private NWGameDataLoad.SendData m_Param = null;

	/** 成功時のレスポンスデータ. */
	private Response m_ResponseData = null;

	/// <summary>
	/// コンストラクタ.
	/// </summary>
	/// <param name="worldId">選択したワールドのid.</param>
	public NetworkRequestGameDataLoad(int worldId)
	{
		Debug.Log("call:GameDataLoad.Constructor");
		// worldId is the only value packed into the send data.
		this.m_Param = new NWGameDataLoad.SendData(worldId);

		// シーン越しで使わずにインスタンス自身が管理する
		this.m_Suicide = true;
	}

	/// <summary>
	/// リクエスト送信.
	/// </summary>
	public override void Request()
	{
		Debug.Log("call:GameDataLoad.Request");
		NWGameDataLoad request = null;
		request = App.SingletonMonoBehaviour<NetWorkHelper>.Instance.GetNWClass<NWGameDataLoad>();
		if(request != null)
		{
			// If NetWorkHelper returns null, nothing is sent and m_NWObj stays null, so Destroy
			// later does nothing.
			request.Connect(this.m_Param, this.m_OnNetworkSuccess, this.m_OnNetworkFail);
		}
		this.m_NWObj = request;
	}

	/// <summary>
	/// リクエストの結果取得.
	/// </summary>
	public override void Perther(NetWorkError.ErrorStatus status, NetWorkBase networkBase)
	{
		Debug.Log("call:GameDataLoad.Perther");
		NWGameDataLoad tmp = networkBase as NWGameDataLoad;
		this.m_ResponseData = new Response();
		// The server's numeric response_code is cast straight to the error status enum, so the
		// caller reads success or failure from result_code.
		this.m_ResponseData.result_code = (NetWorkError.ErrorStatus)(tmp.response_code);

		//m_ResponseData にデータ詰め込む
		this.m_ResponseData.user_info = tmp.user_info;
		this.m_ResponseData.distination_list = tmp.goal_city_list;
		
		//ユーザーデータを更新
		UserDataManager userDataManager = App.SingletonMonoBehaviour<UserDataManager>.Instance;

		// Each profile value below is overwritten from the server reply, so local values set
		// before the load are replaced.
		userDataManager.Profile.m_UserName = tmp.user_info.user_name;
		userDataManager.Profile.m_UserLevel = tmp.user_info.user_level;
		userDataManager.Profile.m_NowExp = tmp.user_info.exp_point;
		userDataManager.Profile.m_HappyPoint[0] = tmp.user_info.happy_point;
		userDataManager.Profile.m_MaxMove = tmp.user_info.movable_count_max;
		// Remaining moves and the last recovery time go through Profile methods rather than being
		// assigned directly.
		userDataManager.Profile.InitialMoveNum(tmp.user_info.movable_count_remain);
		userDataManager.Profile.RecoveryRemainTimeDirectSet(tmp.user_info.last_movable_count_update);
		userDataManager.Profile.m_RecoveryTicket = tmp.user_info.dice_ticket_num;
		userDataManager.Profile.m_Coin = tmp.user_info.kitty_coins_num;
		userDataManager.Profile.m_Apple = tmp.user_info.apples_num;
		userDataManager.Profile.m_MaxApple = tmp.user_info.apples_num_max;
		userDataManager.Profile.m_Gem = tmp.user_info.kitty_gems_num;
		// Any positive set id is shifted down by one and zero is left as is: corde_set_id 3 gives
		// 2, 1 gives 0, and 0 stays 0.
		userDataManager.Profile.m_SelectedWear = tmp.user_info.corde_set_id - (tmp.user_info.corde_set_id > 0 ? 1 : 0);
		userDataManager.Profile.DistinationShuffleTimeDirectSet(tmp.user_info.last_goal_shuffle_date);
		userDataManager.Profile.m_FriendPoint = tmp.user_info.friend_point;
		userDataManager.Profile.m_Ticket = tmp.user_info.gacha_ticket;

		// チュートリアルのサーバ進行状態.
		userDataManager.Profile.m_TutorialServerPlayNumber = tmp.user_info.tutorial_num;

		// チュートリアル済みかのフラグ(0:未終了<プレイ途中含む>, 1:終了済)
		userDataManager.Profile.m_TutorialEnd = tmp.user_info.tutorial_end == 0 ? false : true;

		userDataManager.Board.Distinations = tmp.goal_city_list;
		// Example: a dest_count of 4 stores 5.
		userDataManager.Board.NumTurnToDistination = (tmp.dest_count + 1); // 初期は次の失敗ありでの X を出したいので

		userDataManager.Profile.SetSelectableWorlds(tmp.world_list);

		// 開発リストをクリアして初期化
		userDataManager.Board.ClearFieldDevelopment();

		// ボードの開発タイルリストを更新
		for(int cnt = 0 ; cnt < tmp.dev_map_list.Length ; cnt++)
		{
			// ClearFieldDevelopment runs first so tiles from an earlier load do not remain, and
			// each server entry is then appended in order.
			userDataManager.Board.AddFieldDevelopment(tmp.dev_map_list[cnt]);
		}

		// ボードの位置を設定
		userDataManager.Board.Position = new Vector2i(tmp.map_id / 1000, tmp.map_id % 1000);

		// The board position above splits map_id into thousands and remainder, so 12034 gives
		// Vector2i(12, 34). Notification slots 5 and 4 then take the present and friend values as
		// sent.
		userDataManager.Profile.m_NotificationFlag[5] = tmp.batch_info.present;
		userDataManager.Profile.m_NotificationFlag[4] = tmp.batch_info.friend;
		// When gacha_free is null, slot 2 keeps its previous value.
		if(tmp.batch_info.gacha_free != null)
		{
			int count = 0;
			// Slot 2 gets the sum of every free count. For example, entries with free 1, 0 and 2
			// give 3.
			for(int i = 0; i < tmp.batch_info.gacha_free.Length; ++i)
			{
				count += tmp.batch_info.gacha_free[i].free;
			}
			userDataManager.Profile.m_NotificationFlag[2] = count;
		}

		Debug.Log("LOad CityLevel-----------------------------------------------------------------------------");
		// Both start lists are cleared before refilling, so they hold only this reply's city ranks
		// and map ids.
		userDataManager.Board.StartCityRank.Clear();
		for (int i = 0 ; i < tmp.city_rank_info.Length ; i++) {
			userDataManager.Board.StartCityRank.Add(tmp.city_rank_info[ i ].city_id, tmp.city_rank_info[ i ].rank );
		}
		userDataManager.Board.StartEventEnd.Clear();
		for(int i = 0; i < tmp.white_mapid_list.Length; i++) {
			userDataManager.Board.StartEventEnd.Add(tmp.white_mapid_list[i]);
		}
		// The hide value is 10 minus the appearance turn, so an appearance_turn of 3 stores 7.
		userDataManager.Profile.m_LilizabethHideTurn = 10 - tmp.lilizabeth_info.appearance_turn;
		Debug.Log("Lilizabeth Appearance turn : " + tmp.lilizabeth_info.appearance_turn.ToString());
		userDataManager.Profile.m_LilizabethAppearTurn = tmp.lilizabeth_info.elapsed_turn;
		Debug.Log("Lilizabeth Elapsed turn : " + tmp.lilizabeth_info.elapsed_turn.ToString());
		userDataManager.Profile.m_LilizabethPosition = tmp.lilizabeth_info.position_map_id;
		Debug.Log("Lilizabeth Position : " + tmp.lilizabeth_info.position_map_id.ToString());
		// Any non-zero appearance value counts as true.
		userDataManager.Profile.m_LilizabethAppearance = tmp.lilizabeth_info.appearance == 0 ? false : true;
		Debug.Log("Lilizabeth Appearance : " + tmp.lilizabeth_info.appearance.ToString());
		userDataManager.Profile.m_LilizabethAppearCount = tmp.lilizabeth_info.appearance_count;
		Debug.Log("Lilizabeth appearance_count : " + tmp.lilizabeth_info.appearance_count.ToString());

		// チェックポイントイベント関係
		userDataManager.Profile.SetNowCheckPointNumber(tmp.check_point_id);
		Debug.Log("Now open check point id : " + tmp.check_point_id.ToString());
		// Only the middle argument comes from the server; the first and third are passed as 0.
		userDataManager.Profile.SetNowCheckPointDelivery(0, tmp.check_point_solo_delivery, 0);
		userDataManager.Profile.SetNowCheckPointLaps(tmp.check_point_laps);
		Debug.Log("Now check point delivery : " + tmp.check_point_solo_delivery.ToString() + "  laps : " + tmp.check_point_laps.ToString());

		// 今は圏外か圏内か.
		userDataManager.Profile.SetIsRanking(tmp.is_ranking);

		// 週末ランキングの結果がある?
		userDataManager.Profile.m_WeekRankingResultFlag = false;
		// The flag and both ranks are reset first. When the list is null, empty or holds only null
		// entries, the profile therefore shows no result and rank 0.
		userDataManager.Profile.m_WeekDeliveryRankingRank = 0;
		userDataManager.Profile.m_WeekGoalCountRankingRank = 0;

		if(null != tmp.ranking_result_list)
		{
			for(int i = 0; i < tmp.ranking_result_list.Length; i++)
			{
				// Any non-null entry sets the flag, even one whose id matches neither case below.
				if(null != tmp.ranking_result_list[i])
				{
					userDataManager.Profile.m_WeekRankingResultFlag = true;

					// ranking_id is matched against the tab enum after subtracting 1, so
					// ranking_id 1 maps to enum value 0. Ids that match neither case fall through
					// the switch, which has no default branch.
					switch((MenuDefs.EndContentsRankingTabType)(tmp.ranking_result_list[i].ranking_id - 1))
					{
						case MenuDefs.EndContentsRankingTabType.GoalCount:
							userDataManager.Profile.m_WeekGoalCountRankingRank = tmp.ranking_result_list[i].rank;
							break;
						case MenuDefs.EndContentsRankingTabType.Delivery:
							userDataManager.Profile.m_WeekDeliveryRankingRank = tmp.ranking_result_list[i].rank;
							break;
					}
				}
			}
		}

		// エキデンワールドの
		if(null != tmp.ekiden_chara_route_list)
		{
			if(tmp.ekiden_chara_route_list.Length > 0)
			{
				// A non-empty list gets an array of its own length, so every entry is filled.
				userDataManager.Board.EkidnRouteDatas = new UserBoardEkidenFlagData[tmp.ekiden_chara_route_list.Length];
			}
			else
			{
				// An empty list still leaves a two-slot array whose entries stay null.
				userDataManager.Board.EkidnRouteDatas = new UserBoardEkidenFlagData[2];
			}
			for(int i = 0; i < tmp.ekiden_chara_route_list.Length; i++)
			{
				if(i < userDataManager.Board.EkidnRouteDatas.Length)
				{
					userDataManager.Board.EkidnRouteDatas[i] = new UserBoardEkidenFlagData();
					// The ids arrive as strings. int.Parse throws if one is not a whole number,
					// which stops the remaining entries from being filled.
					userDataManager.Board.EkidnRouteDatas[i].CharacterId	= int.Parse(tmp.ekiden_chara_route_list[i].character_id);
					userDataManager.Board.EkidnRouteDatas[i].RouteId		= int.Parse(tmp.ekiden_chara_route_list[i].route_id);
				}
			}
		}
		else
		{
			// A null list gets the same two empty slots as an empty one.
			userDataManager.Board.EkidnRouteDatas = new UserBoardEkidenFlagData[2];
		}
	}

	/// <summary>
	/// リクエストの結果取得+エラー発生の場合用.
	/// </summary>
	public override void ErrorPerther(NetWorkError.ErrorStatus status, NetWorkBase networkBase)
	{
		// On error only the status is recorded; the profile and board keep their prior values, and
		// the response has no user_info.
		Debug.Log("call:GameDataLoad.ErrorPerther");
		this.m_ResponseData = new Response();
		this.m_ResponseData.result_code = status;
	}

	/// <summary>
	/// パケット削除(SuicideがTrue、かつコールバック呼出し後に自動で呼び出される).
	/// </summary>
	public override void Destroy()
	{
		Debug.Log("call:GameDataLoad.Destroy");
		// m_NWObj is null when Request got no object from NetWorkHelper, and then there is nothing
		// to release.
		if(null == this.m_NWObj)
		{
			return;
		}
		App.SingletonMonoBehaviour<NetWorkHelper>.Instance.DelNWClass<NWGameDataLoad>();
	}

	//--------------------------------------------------/
	// アクセッサ
	//--------------------------------------------------/

	public Response response
	{
		get
		{
			// This is null until Perther or ErrorPerther has run.
			return this.m_ResponseData;
		}
	}
	
	/// <summary>
	/// レスポンスデータ(NetworkRequestGameDataLoad専用).
	/// </summary>
	public class Response:NetworkRequestBase.Response
	{
		/// <summary>
		/// Perther fills this and distination_list from the reply. The list is the same int array
		/// that is stored in Board.Distinations.
		/// </summary>
		public NWGameDataLoad.UserInfo user_info;

		/// <summary>
		/// 次回のマス目情報のリストのため int配列
		/// </summary>
		public int[] distination_list;

		public Response(){}
	}
}
