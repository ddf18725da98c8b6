/*
 * Holds one player's board-game state: avatar position, destination city IDs, time-boxed
 * multi-destination goals, up to 20 friend avatars, up to 3 NPCs, per-route event flags, area
 * unlocks, owned and developed map cells, and ad-campaign status. Map cells are keyed as x*1000+y
 * throughout, and friend positions are decoded back with /1000 and %1000. Friends live in two
 * arrays: FriendDatas is what the board shows and FriendDatasFromAPI is the latest server list,
 * and CheckAddFriendData and CheckRemoveFriendData diff the two. Multi-destination state is a
 * now/prev flag pair: UpdateMultiDistination shifts now into prev and recomputes now, and
 * CheckAndOpen/CheckAndClose then report the transition. The field and development dictionaries
 * are persisted through PlayerPrefsUtils by SaveData and LoadData.
 */
using System;
using System.Collections.Generic;
using App;
using UnityEngine;
using MasterData;
using System.Linq;

[System.Serializable]
public class UserBoardData
{
	// アバターの位置
	public Vector2i Position;

	//--------------------------
	// 目的地 ここから
	//--------------------------
	//目的地の都市ID
	public int[] Distinations = new int[3];

	/// <summary>
	/// Turn counter that is changed only through ResetNumTurnToDistination and
	/// AddNumTurnToDistination in this class.
	/// </summary>
	public int NumTurnToDistination = 0;

	/// <summary>
	/// Buffer of newly drawn destination IDs: PushNewDistinations appends and PullNewDistinations
	/// drains it.
	/// </summary>
	private List<int> newDistinations = new List<int>();

	// 今回引いた目的地リスト
	public int[] PullNewDistinations()
	{
		// The list is copied and then cleared, so each pushed ID comes out of exactly one pull; a
		// second pull with no push in between returns an empty array.
		int[] dist = newDistinations.ToArray();
		newDistinations.Clear();
		return dist;
	}
	// 今回引いた目的地リスト
	public void PushNewDistinations(int newMapId)
	{
		newDistinations.Add(newMapId);
	}

	[SerializeField]
	public UserNPCData[] NpcDatas = new UserNPCData[3];

	[SerializeField]
	private int m_World;

	public int World
	{
		get
		{
			// Zero means unset: every get reads the profile's current play world, so the value
			// follows the profile until a non-zero world is assigned.
			if (this.m_World == 0)
			{
				return UserDataManager.Instance.Profile.m_PlayWorld;
			}
			return this.m_World;
		}
		set
		{
			this.m_World = value;
		}
	}
	// 次にイベント予定の移動先ID
	private Vector2i movedPosition;
	public Vector2i MovedPosition
	{
		get { return movedPosition; }
		set { movedPosition = value; }
	}

	//--Multi
	public NWMultiGoalTodaySchedule.TodaySchedule[] MultiSchedule = new NWMultiGoalTodaySchedule.TodaySchedule[3];

	//現在のマルチ目的地情報
	public UserMultiDistinationData[] MultiDistinations = new UserMultiDistinationData[3];

	////マルチ目的地の移動状況(登録リストから現在時刻を取得)    
	private bool MultiDistinationsNowOpen = false; //現在マルチ目的地期間かどうかのフラグ
	/// <summary>
	/// Copied from MultiDistinationsNowOpen at the start of each UpdateMultiDistination call, so
	/// the pair describes the transition made by the latest call.
	/// </summary>
	private bool MultiDistinationsPrevOpen = false; //１ターン前がマルチ目的地期間だったかのフラグ

	public bool MultiDistinationsServerState = false; //ゴールに入ったかどうかはサーバー情報で判定

	/// <summary>
	/// Time-of-day text from the schedule's end_time; it is prefixed with the in-game date as
	/// "yyyy/MM/dd " and parsed with DateTime.Parse.
	/// </summary>
	private string MultiDistinationsDeactiveTime; //終了予定時間(HH:mm)

	/// <summary>
	/// Stays at default(DateTime) until an end time is parsed; IsGoalTimeCorrect treats that
	/// default value as having no deadline yet.
	/// </summary>
	private System.DateTime MultiDistinationsDeactiveTimeFull; //終了予定時間(Date型)

	/// <summary>
	/// True only when the last open schedule had a bonus above 1.
	/// </summary>
	private bool MultiDistinationRewardUp = false;

	// フレンド情報格納用(最大２０)
	[SerializeField]
	public UserBoardFriendData[] FriendDatas = new UserBoardFriendData[20];

	/// <summary>
	/// Latest server friend list; only the API setup and update methods write it, and it is
	/// compared against FriendDatas to find added and removed friends.
	/// </summary>
	private UserBoardFriendData[] FriendDatasFromAPI = new UserBoardFriendData[20];

	[SerializeField]
	public UserBoardRouteData[] RouteDatas = new UserBoardRouteData[0];

	[SerializeField]
	public bool[] AreaOpened = new bool[9];

	/// <summary>
	/// Keyed by cell ID x*1000+y; SaveData and LoadData store it under the "boardField" key.
	/// </summary>
	[SerializeField]
	private Dictionary<int, UserBoardFieldData> FieldDataDictionary = new Dictionary<int, UserBoardFieldData>();

	[SerializeField]
	public UserBoardEkidenFlagData[] EkidnRouteDatas = new UserBoardEkidenFlagData[10];

	/// <summary>
	/// Keyed by map ID; SaveData and LoadData store it under the "boardDevelopment" key.
	/// </summary>
	[SerializeField]
	private Dictionary<int, UserBoardDevelopmentData> DevelopmentDataDictionary = new Dictionary<int, UserBoardDevelopmentData>();

	//Path用移動に時間の掛かる道
	public Vector2i[] RoadClosed = new Vector2i[0];

	//Ad Campaign
	public List<UserAdStatusData> AdStatusDatas = new List<UserAdStatusData>();

	//init
	public Dictionary<int, int> StartCityRank = new Dictionary<int, int>();
	/// <summary>
	/// Cell IDs (x*1000+y) whose route events start out finished; StartCityRank maps a city ID to
	/// its starting level. Both are read only by CreateNewRouteData.
	/// </summary>
	public List<int> StartEventEnd = new List<int>();

	///////////////////////////////////////////////////////
	/// functions
	/// 

	/// <summary>
	/// ロードして復帰用
	/// </summary>
	public void SetupLoadData(UserBoardData src)
	{
		// Builds 20 blank entries so both arrays get exactly 20 slots, whatever their size was
		// before.
		List<UserBoardFriendData> friends = new List<UserBoardFriendData>();

		for (int i = 0; i < 20; i++)
		{
			UserBoardFriendData data = new UserBoardFriendData();
			friends.Add(data);
		}
		this.FriendDatas = friends.ToArray();
		// Both ToArray calls make separate arrays over the same 20 objects, so the two arrays
		// start out sharing their entries.
		this.FriendDatasFromAPI = friends.ToArray();
		for (int i = 0; i < this.FriendDatas.Length; i++)
		{
			// src.FriendDatas must have at least 20 non-null entries; a slot whose UserId is null
			// or empty becomes null in both arrays.
			if (string.IsNullOrEmpty(src.FriendDatas[i].UserId))
			{
				this.FriendDatas[i] = null;
				this.FriendDatasFromAPI[i] = null;
			}
			else
			{
				// The same src object goes into both arrays, so the Wears set below is seen
				// through either one.
				this.FriendDatas[i] = src.FriendDatas[i];
				this.FriendDatasFromAPI[i] = src.FriendDatas[i];

				// A friend without clothing gets a random coordinate preset; this is skipped while
				// MasterDataManager has no instance, which leaves Wears null.
				if (this.FriendDatas[i].Wears == null && MasterDataManager.Instance != null)
				{
					this.FriendDatas[i].Wears = new UserAvatarWearSetData();
					this.FriendDatasFromAPI[i].Wears = new UserAvatarWearSetData();
					MasterData.MasterCordePresetData data = MasterDataManager.Instance.GetMasterCordePresetData(MasterDataManager.Instance.GetMasterCordePresetIdRandom());
					this.FriendDatas[i].Wears.PartsList = data.CategoryElementId;
					this.FriendDatasFromAPI[i].Wears.PartsList = data.CategoryElementId;
				}
			}
		}


		// Restores the 3-slot default for containers that came back from a load as null or empty.
		if (this.MultiDistinations == null)
		{
			this.MultiDistinations = new UserMultiDistinationData[3];
		}

		if (this.NpcDatas.Length == 0)
		{
			this.NpcDatas = new UserNPCData[3];
		}
	}

	public void SetupInitialFriendDataFromAPI(NWFriendListGet.NpcList[] friendList)
	{
		// Replaces both arrays with fresh 20-slot arrays; server entries after the 20th are
		// dropped.
		List<UserBoardFriendData> newFriendDatas = new List<UserBoardFriendData>();

		this.FriendDatas = new UserBoardFriendData[20];
		this.FriendDatasFromAPI = new UserBoardFriendData[20];

		for (int j = 0; j < friendList.Length; j++)
		{
			UserBoardFriendData data = new UserBoardFriendData();
			data.UserId = friendList[j].user_id;
			data.IsFriend = (friendList[j].is_friend != 0);
			// map_id packs the cell as x*1000+y, so 12034 becomes x 12, y 34.
			data.Position = new Vector2i(friendList[j].map_id / 1000, friendList[j].map_id % 1000);
			data.CreateDate = friendList[j].create_date;
			data.PassedCount = friendList[j].passed_count;
			data.IsPassed = (friendList[j].passed != 0);
			data.Wears = new UserAvatarWearSetData();
			// At most 10 parts are copied, and the loop index is cast to AvatarDefs.Parts.
			for (int i = 0; i < friendList[j].cordeSet.Length && i < 10; i++)
			{
				data.Wears.SetPartsID((AvatarDefs.Parts)i, friendList[j].cordeSet[i]);
			}
			// Serial starts as the index in the server list; CheckAddFriendData later replaces it
			// with the board's serial for friends already on the board.
			data.Serial = j;
			data.Distination = 0;

			newFriendDatas.Add(data);
		}
		for (int i = 0; i < FriendDatas.Length; i++)
		{
			if (i >= newFriendDatas.Count)
			{
				break;
			}
			// Each object goes into both arrays, so the board and the API copy share it until one
			// of them is replaced.
			this.FriendDatas[i] = newFriendDatas[i];
			this.FriendDatasFromAPI[i] = newFriendDatas[i];
		}
	}

	public void UpdateFriendDataFromAPI(NWFriendListGetByTurn.NpcList[] friendList)
	{
		List<UserBoardFriendData> newFriendDatas = new List<UserBoardFriendData>();

		// Only the API copy is rebuilt; FriendDatas stays as it is until CheckAddFriendData and
		// CheckRemoveFriendData are applied to it.
		this.FriendDatasFromAPI = new UserBoardFriendData[20];

		for (int j = 0; j < friendList.Length; j++)
		{
			UserBoardFriendData data = new UserBoardFriendData();
			data.UserId = friendList[j].user_id;
			data.IsFriend = (friendList[j].is_friend != 0);
			data.Position = new Vector2i(friendList[j].map_id / 1000, friendList[j].map_id % 1000);
			data.CreateDate = friendList[j].create_date;
			data.IsPassed = (friendList[j].passed != 0);
			data.Wears = new UserAvatarWearSetData();
			for (int i = 0; i < friendList[j].cordeSet.Length && i < 10; i++)
			{
				data.Wears.SetPartsID((AvatarDefs.Parts)i, friendList[j].cordeSet[i]);
			}
			data.Serial = j;
			data.Distination = 0;

			newFriendDatas.Add(data);
		}
		for (int i = 0; i < FriendDatasFromAPI.Length; i++)
		{
			if (i >= newFriendDatas.Count)
			{
				break;
			}
			this.FriendDatasFromAPI[i] = newFriendDatas[i];
		}
	}

	public void ClearFriendDatasFromAPI()
	{
		this.FriendDatasFromAPI = new UserBoardFriendData[20];
	}
	public void ClearFriendDatasAll()
	{
		this.FriendDatas = new UserBoardFriendData[20];
		this.FriendDatasFromAPI = new UserBoardFriendData[20];
	}

	public void CreateNewRouteData(MasterData.MasterMapGridDataEntry entry)
	{
		// RouteDatas has just been emptied, so the rebuild below runs whenever entry.NumEvent is
		// not 0.
		this.RouteDatas = new UserBoardRouteData[0];

		if (RouteDatas == null || RouteDatas.Length != entry.NumEvent)
		{
			// Only event grids are kept, in master-data order, and each one gets a
			// UserBoardRouteData for its routeId.
			List<MasterData.MasterMapGridData> newRoute = entry.RouteDatas.FindAll(item => item.type.IsEventGrid());

			this.RouteDatas = new UserBoardRouteData[newRoute.Count];
			for (int i = 0; i < newRoute.Count; i++)
			{
				this.RouteDatas[i] = new UserBoardRouteData(newRoute[i].routeId);
				// Packs the grid position as x*1000+y (for example (12,34) becomes 12034) to match
				// the IDs in StartEventEnd.
				int id = (newRoute[i].pos.x * 1000) + newRoute[i].pos.y;
				if (StartEventEnd.Exists(item => item == id))
				{
					this.RouteDatas[i].eventEnd = true;
				}

				// For station grids eventParamId holds the city ID; the level comes from
				// StartCityRank only when that city has an entry.
				if (newRoute[i].type == MasterData.GridType.Station)
				{
					int cityId = newRoute[i].eventParamId;
					if (StartCityRank.ContainsKey(cityId))
						RouteDatas[i].Level = StartCityRank[cityId];
				}
			}

		}

	}

	public void ResetAllEventEnd()
	{
		for (int i = 0; i < this.RouteDatas.Length; i++)
		{
			this.RouteDatas[i].eventEnd = false;
		}
	}

	public void SetTargetTypeEventEnd(GridType type, bool state = false)
	{
		// Route grids are found through FieldMapController, so nothing changes while the map
		// controller has no instance.
		if (FieldMapController.Instance == null)
		{
			return;
		}
		for (int i = 0 ; i < RouteDatas.Length; i++)
		{
			GridPanel grid = FieldMapController.Instance.SearchTargetRouteIDGrid(RouteDatas[i].RouteId);
			if (grid != null && grid.Data.type == type)
			{
				// With the default state of false this clears the ended flag on every route whose
				// grid has the given type.
				RouteDatas[i].eventEnd = state;
			}
		}
	}

	public UserBoardRouteData FindRouteData(int routeID)
	{
		// Linear scan that returns the first route with this ID, or null when there is none.
		for (int i = 0; i < RouteDatas.Length; i++)
		{
			if (RouteDatas[i].RouteId == routeID)
			{
				return RouteDatas[i];
			}
		}
		return null;
	}

	public void SetEventEndToRouteData(int routeID)
	{
		UserBoardRouteData routeData = FindRouteData(routeID);
		// An unknown route ID is ignored without error.
		if (routeData != null)
		{
			routeData.eventEnd = true;
		}
	}

	public bool IsEventEndRouteData(int routeID)
	{
		UserBoardRouteData routeData = FindRouteData(routeID);
		if (routeData != null)
		{
			return routeData.eventEnd;
		}
		// A route that is not in RouteDatas counts as not ended.
		return false;
	}

	public bool IsDistinationCity(int cityID)
	{
		for(int i = 0; i < Distinations.Length; i++)
		{
			if(cityID == Distinations[i])
			{
				return true;
			}
		}
		return false;
	}

	public bool IsMultiDistinationCity(int cityID)
	{
		// Returns false both when no multi-destination period is open and when any slot has
		// already reached its goal.
		if (IsNowPlayableMultiDistination())
		{
			for (int i = 0; i < MultiDistinations.Length; i++)
			{
				if (MultiDistinations[i] != null && cityID == MultiDistinations[i].CityId)
				{
					return true;
				}
			}
		}
		return false;
	}

	public UserMultiDistinationData GetMultiDistinationCityData(int cityID)
	{
		// Checks only the open flag, so unlike IsMultiDistinationCity it still returns a slot
		// after the goal has been reached.
		if (!MultiDistinationsNowOpen)
		{
			return null;
		}
		for (int i = 0; i < MultiDistinations.Length; i++)
		{
			if (MultiDistinations[i] != null && cityID == MultiDistinations[i].CityId)
			{
				return MultiDistinations[i];
			}
		}
		return null;
	}

	public void SetMultiDistinationArrivalResult(int cityID, int rank)
	{
		if (!MultiDistinationsNowOpen)
		{
			return;
		}
		for (int i = 0; i < MultiDistinations.Length; i++)
		{
			// Writes the rank into every slot with this city ID, not only the first one.
			if (MultiDistinations[i] != null && cityID == MultiDistinations[i].CityId)
			{
				MultiDistinations[i].Ranking = rank;
			}
		}
	}

	public int[] GetActiveMultiDistinationCityID()
	{
		List<int> actives = new List<int>();

		for (int i = 0; i < MultiDistinations.Length; i++)
		{
			// A slot is active when it exists, has a positive city ID and has not reached its
			// goal.
			if (MultiDistinations[i] != null && MultiDistinations[i].CityId > 0 && !MultiDistinations[i].GoalIn)
			{
				actives.Add(MultiDistinations[i].CityId);
			}
		}
		return actives.ToArray();
	}

	public DateTime CloseTime
	{
		get
		{
			// Recomputed on every get from today's in-game date plus the stored time of day, for
			// example end time "21:00" gives 21:00 today. MultiDistinationsDeactiveTimeFull
			// instead keeps the date on which it was parsed.
			DateTime now = InGameDateTime.Instance.now;
			string timeStr = now.ToString("yyyy/MM/dd ") + this.MultiDistinationsDeactiveTime;
			DateTime closeTime = DateTime.Parse(timeStr);
			Debug.Log("############################closeTime : " + closeTime.ToString());
			return closeTime;
		}
	}

	public int[] CheckAndOpenMultiDistination()
	{
		List<int> data = new List<int>();
		// Reports only the closed-to-open transition made by the last UpdateMultiDistination call,
		// and relies on that call having filled every slot, padded slots included.
		if (MultiDistinationsNowOpen && !MultiDistinationsPrevOpen)
		{
			for (int i = 0; i < MultiDistinations.Length; i++)
			{
				data.Add(MultiDistinations[i].CityId);
			}
		}
		return data.ToArray();
	}

	public int[] CheckAndCloseMultiDistination()
	{
		List<int> data = new List<int>();
		// On the open-to-closed transition this returns every slot's city ID, or an empty array
		// when any slot reached its goal, because the first GoalIn slot clears the list and stops
		// the loop.
		if (!MultiDistinationsNowOpen && MultiDistinationsPrevOpen)
		{
			for (int i = 0; i < MultiDistinations.Length; i++)
			{
				if (MultiDistinations[i].GoalIn)
				{
					data.Clear();
					break;
				}
				else
				{
					data.Add(MultiDistinations[i].CityId);
				}
			}
		}
		return data.ToArray();
	}

	public int[] ForceGetOpenMultiDistination()
	{
		List<int> data = new List<int>();
		// Same as CheckAndOpenMultiDistination without the transition check; every slot must be
		// non-null.
		for (int i = 0; i < MultiDistinations.Length; i++)
		{
			data.Add(MultiDistinations[i].CityId);
		}
		return data.ToArray();
	}

	public int[] ForceGetCloseMultiDistination()
	{
		List<int> data = new List<int>();
		for (int i = 0; i < MultiDistinations.Length; i++)
		{
			// Same as CheckAndCloseMultiDistination without the transition check: any GoalIn slot
			// makes the result empty.
			if (MultiDistinations[i].GoalIn)
			{
				data.Clear();
				break;
			}
			else
			{
				data.Add(MultiDistinations[i].CityId);
			}
		}
		return data.ToArray();
	}

	/// <summary>
	/// マルチ目的地の移動状況の更新
	/// </summary>
	/// <param name="nowInfo"> 現在のスケジュール情報 </param>
	/// <param name="isGoal"> ゴール済みかどうか </param>
	public void UpdateMultiDistination(NWMultiGoalTodaySchedule.TodaySchedule nowInfo = null, bool isGoal = false)
	{
		// The shift must come first so that Prev holds the state from the previous call when the
		// CheckAndOpen and CheckAndClose methods compare the pair.
		MultiDistinationsPrevOpen = MultiDistinationsNowOpen;

		DateTime now = InGameDateTime.Instance.now;

		string closeTimeStr = string.Empty;


		// The period counts as open only when a schedule with goal cities is given; with no
		// schedule it closes, and MultiDistinationRewardUp keeps its old value.
		if (nowInfo != null && nowInfo.goal_city != null)
		{
			MultiDistinationsNowOpen = true;
			
			Debug.Log("MultiDistinationsPrevOpen:" + MultiDistinationsPrevOpen.ToString() + " MultiDistinationsNowOpen:" + MultiDistinationsNowOpen.ToString());
			// Now is true at this point, so this branch runs on the first call after a closed
			// state and loads the end time and goal cities.
			if (MultiDistinationsPrevOpen != MultiDistinationsNowOpen && MultiDistinationsNowOpen)
			{
				NWMultiGoalTodaySchedule.TodaySchedule info = nowInfo;
				MultiDistinationsDeactiveTime = info.end_time;
				// A null end_time leaves the previously parsed full close time unchanged.
				if (MultiDistinationsDeactiveTime != null)
				{
					closeTimeStr = now.ToString("yyyy/MM/dd ") + this.MultiDistinationsDeactiveTime;
					MultiDistinationsDeactiveTimeFull = DateTime.Parse(closeTimeStr);
					Debug.Log("############################MultiDistinationsDeactiveTimeFull : " + MultiDistinationsDeactiveTimeFull);
				}
				for (int i = 0; i < this.MultiDistinations.Length; i++)
				{
					// Server cities after the third are ignored, and missing ones are padded with
					// UserMultiDistinationData(null) so every slot is non-null after this loop.
					if (info != null && i < info.goal_city.Length)
					{
						MultiDistinations[i] = new UserMultiDistinationData(info.goal_city[i]);
						// Every filled slot gets the same isGoal flag.
						MultiDistinations[i].GoalIn = isGoal;
					}
					else
					{
						MultiDistinations[i] = new UserMultiDistinationData(null);
					}
				}
			}
			else if (MultiDistinationsPrevOpen && MultiDistinationsNowOpen && !IsGoalTimeCorrect())///15/2/23 check gaps
			{
				// Already open on the previous call: the slots and end time are reloaded the same
				// way only when IsGoalTimeCorrect is false, that is, when the in-game clock is at
				// least an hour past the stored close time.
				NWMultiGoalTodaySchedule.TodaySchedule info = nowInfo;
				MultiDistinationsDeactiveTime = info.end_time;
				if (MultiDistinationsDeactiveTime != null)
				{
					closeTimeStr = now.ToString("yyyy/MM/dd ") + this.MultiDistinationsDeactiveTime;
					MultiDistinationsDeactiveTimeFull = DateTime.Parse(closeTimeStr);
					Debug.Log("############################MultiDistinationsDeactiveTimeFull : " + MultiDistinationsDeactiveTimeFull);
				}
				for (int i = 0; i < this.MultiDistinations.Length; i++)
				{
					if (info != null && i < info.goal_city.Length)
					{
						MultiDistinations[i] = new UserMultiDistinationData(info.goal_city[i]);
						MultiDistinations[i].GoalIn = isGoal;
					}
					else
					{
						MultiDistinations[i] = new UserMultiDistinationData(null);
					}
				}
			}

			// Evaluated on every open call; for example a bonus of 2 sets the flag and a bonus of
			// 1 clears it.
			MultiDistinationRewardUp = (nowInfo.bonus > 1);
		}
		else
		{
			MultiDistinationsNowOpen = false;
		}
	}

	public void SetPrevStateFromNowState()
	{
		// Makes Prev equal to Now, so until the next UpdateMultiDistination both CheckAndOpen and
		// CheckAndClose return empty arrays.
		MultiDistinationsPrevOpen = MultiDistinationsNowOpen;
	}

	public bool IsNowOpenMultiDistination()
	{
		return MultiDistinationsNowOpen;
	}

	public bool IsNowRewardUpMultiDistination()
	{
		return MultiDistinationRewardUp;
	}

	public bool IsNowPlayableMultiDistination()
	{
		// Playable means the period is open and no slot has reached its goal.
		if (!MultiDistinationsNowOpen)
		{
			return false;
		}
		bool useTrue = false;
		for (int i = 0; i < this.MultiDistinations.Length; i++)
		{
			if (this.MultiDistinations[i] != null && this.MultiDistinations[i].GoalIn)
			{
				useTrue = true;
			}
		}
		if (useTrue)
		{
			return false;
		}

		return true;
	}

	public bool IsNowScheduleGoalIn()
	{
		// Returns false when any slot has GoalIn and true otherwise, without looking at the open
		// flag; it is IsNowPlayableMultiDistination without the open check.
		bool useTrue = false;
		for (int i = 0; i < this.MultiDistinations.Length; i++)
		{
			if (this.MultiDistinations[i] != null && this.MultiDistinations[i].GoalIn)
			{
				useTrue = true;
			}
		}
		if (useTrue)
		{
			return false;
		}

		return true;
	}

	public bool IsGoalCityCorrect(NWMultiGoalTodaySchedule.GoalCity[] goal_city)
	{
		// Null or empty input gives false; otherwise it compares index by index and returns true
		// on the first matching pair, so one match among three is enough.
		if (goal_city != null && goal_city.Length > 0)
		{
			for (int i = 0; i < goal_city.Length && i < MultiDistinations.Length; i++)
			{
				int city_id = 0;
				// An ID that does not parse as an int is logged and skipped; MultiDistinations
				// slots must be non-null up to the compared index.
				if (int.TryParse(goal_city[i].city_id, out city_id))
				{
					if (city_id == MultiDistinations[i].CityId)
					{
						return true;
					}
				}
				else
				{
					Debug.LogWarning("city id can't parse to int!!! : " + goal_city[i].city_id);
				}
			}
		}
		return false;
	}

	public bool IsGoalTimeCorrect()
	{
		// A default DateTime means no close time was ever parsed, which counts as correct.
		if (MultiDistinationsDeactiveTimeFull.CompareTo(new DateTime()) == 0)
		{
			return true;
		}
		DateTime closeTime = MultiDistinationsDeactiveTimeFull;
		DateTime nowTime = InGameDateTime.Instance.now;
		Debug.Log("closeTime: " + closeTime.ToString() + " nowTime: " + nowTime.ToString());
		TimeSpan JustTimeSpan = nowTime - closeTime;
		Debug.Log("nowTime - closeTime : " + JustTimeSpan.TotalSeconds.ToString() + "s ");
		// Stays true up to one hour past close, and also at any time before close, since the span
		// is then negative. Example: close at 21:00 and now 21:30 gives 1800 s, which is true; now
		// 22:00 gives 3600 s, which is false.
		if ((int)JustTimeSpan.TotalSeconds < 3600)
		{
			return true;
		}
		else
		{
			return false;
		}
	}
	
	public UserBoardFriendData AddFriendData(GridPanel panel)
	{
		for (int i = 0; i < this.FriendDatas.Length; i++)
		{
			// Takes the first slot that is null or has an empty UserId; the caller gets null when
			// all 20 slots are in use.
			if (this.FriendDatas[i] == null || string.IsNullOrEmpty(this.FriendDatas[i].UserId))
			{
				UserBoardFriendData data = new UserBoardFriendData();
				// The user ID is the slot index as text, so slot 4 gets "4", which is the form
				// RemoveFriendData(int) compares against.
				data.UserId = i.ToString();
				data.Position.x = panel.Data.pos.x;
				data.Position.y = panel.Data.pos.y;
				data.IsFriend = false;
				data.Distination = -1;
				data.Serial = i;
				data.Wears = new UserAvatarWearSetData();
				// Needs MasterDataManager.Instance for the random coordinate preset.
				MasterData.MasterCordePresetData mcpd = MasterDataManager.Instance.GetMasterCordePresetData(MasterDataManager.Instance.GetMasterCordePresetIdRandom());
				data.Wears.PartsList = mcpd.CategoryElementId;
				this.FriendDatas[i] = data;
				return data;
			}
		}
		return null;
	}

	public bool AddFriendDataFromAPI(UserBoardFriendData addFriend)
	{
		for (int i = 0; i < this.FriendDatas.Length; i++)
		{
			if (this.FriendDatas[i] == null || string.IsNullOrEmpty(this.FriendDatas[i].UserId))
			{
				// Keeps the caller's object and only sets its Serial to the chosen slot index.
				addFriend.Serial = i;
				this.FriendDatas[i] = addFriend;
				return true;
			}
		}
		Debug.Log("Can't Add Friend because List is Max!");
		return false;
	}

	public bool RemoveFriendDataFromAPI(UserBoardFriendData removeFriend)
	{
		for (int i = 0; i < this.FriendDatas.Length; i++)
		{
			// Removes only the first slot whose UserId equals the given friend's UserId.
			if (this.FriendDatas[i] != null && this.FriendDatas[i].UserId == removeFriend.UserId)
			{
				Debug.Log("Remove ID: " + this.FriendDatas[i].ToString());
				this.FriendDatas[i] = null;
				return true;
			}
		}

		Debug.Log("Can't Remove Friend because not has the friend id!");
		return false;
	}

	public void RemoveMultipleFriendData()
	{
		for (int i = 0; i < this.FriendDatas.Length; i++)
		{
			if (this.FriendDatas[i] == null)
			{
				continue;
			}
			// Keeps the earliest occurrence of each UserId and nulls every later duplicate.
			for (int j = i + 1; j < this.FriendDatas.Length; j++)
			{
				if (this.FriendDatas[i] != null && this.FriendDatas[j] != null && this.FriendDatas[i].UserId == this.FriendDatas[j].UserId)
				{
					Debug.Log("Removed Multiple ID: " + this.FriendDatas[j].ToString());
					this.FriendDatas[j] = null;
				}
			}
		}
	}

	public UserBoardFriendData[] CheckAddFriendData()
	{
		List<UserBoardFriendData> adds = new List<UserBoardFriendData>();

		// For each server entry whose UserId is already on the board, the board slot is replaced
		// by the server object with the board's serial kept. Any other entry is returned as new,
		// once per UserId. Returned entries are not written into FriendDatas here.
		bool isAdd = false;
		for (int i = 0; i < this.FriendDatasFromAPI.Length; i++)
		{
			if (FriendDatasFromAPI[i] == null)
			{
				continue;
			}
			// Reset to true for each server entry, so an empty board marks every server entry as
			// new.
			isAdd = true;
			for (int j = 0; j < this.FriendDatas.Length; j++)
			{
				if (this.FriendDatas[j] == null)
				{
					continue;
				}
				if (this.FriendDatasFromAPI[i].UserId == this.FriendDatas[j].UserId)
				{
					// Keeping the board serial means SearchFriendDataFromSerial still finds the
					// friend after the update.
					this.FriendDatasFromAPI[i].Serial = this.FriendDatas[j].Serial;//serial番号をコピー
					this.FriendDatas[j] = this.FriendDatasFromAPI[i];
					isAdd = false;
					break;
				}
				else
				{
					// isAdd ends true only when no board entry matched.
					isAdd = true;
				}
			}
			if (isAdd)
			{
				// Drops a server UserId that was already collected during this call.
				for (int j = 0; j < adds.Count; j++)
				{
					if (adds[j].UserId == this.FriendDatasFromAPI[i].UserId)
					{
						Debug.Log("Multiple assign has to ignored ... id: " + this.FriendDatasFromAPI[i].UserId);
						isAdd = false;
						break;
					}
				}
				if (isAdd)
				{
					adds.Add(this.FriendDatasFromAPI[i]);
					Debug.Log("CheckAddFriendData... Add: " + this.FriendDatasFromAPI[i].UserId);
					isAdd = false;
				}
			}
		}

		return adds.ToArray();
	}

	public UserBoardFriendData[] CheckRemoveFriendData()
	{
		List<UserBoardFriendData> rems = new List<UserBoardFriendData>();

		// Collects board entries whose UserId matches no non-null server entry; isDel is reset to
		// true after every board entry.
		bool isDel = true;
		for (int i = 0; i < this.FriendDatas.Length; i++)
		{
			if (this.FriendDatas[i] == null)
			{
				continue;
			}
			for (int j = 0; j < this.FriendDatasFromAPI.Length; j++)
			{
				if (this.FriendDatasFromAPI[j] == null)
				{
					continue;
				}
				// A board entry with a null ID is kept, but this check runs only when the server
				// list has at least one non-null entry; with an all-null server list every board
				// entry is returned.
				if (this.FriendDatas[i].UserId == null)
				{
					isDel = false;// IDが無い場合は消さない
					break;
				}
				// A server entry with a null UserId never counts as a match.
				if (this.FriendDatasFromAPI[j].UserId != null && this.FriendDatas[i].UserId == this.FriendDatasFromAPI[j].UserId)
				{
					isDel = false;
					break;
				}
				else
				{
					isDel = true;
				}
			}
			if (isDel)
			{
				rems.Add(this.FriendDatas[i]);
				Debug.Log("CheckRemoveFriendData... Remove: " + this.FriendDatas[i].UserId);
			}
			isDel = true;
		}
		return rems.ToArray();
	}

	public UserBoardFriendData SetFriendData(string userId, Vector2i position, int[] wears)
	{
		for (int i = 0; i < this.FriendDatas.Length; i++)
		{
			// Same slot rule as AddFriendData, but the caller supplies the ID, the position and
			// the parts list.
			if (this.FriendDatas[i] == null || string.IsNullOrEmpty(this.FriendDatas[i].UserId))
			{
				UserBoardFriendData data = new UserBoardFriendData();
				data.UserId = userId;
				data.Position.x = position.x;
				data.Position.y = position.y;
				data.IsFriend = false;
				data.Distination = -1;
				data.Serial = i;
				data.Wears = new UserAvatarWearSetData();
				data.Wears.PartsList = wears;
				this.FriendDatas[i] = data;
				return data;
			}
		}
		return null;
	}

	public void RemoveFriendData(int userID)
	{
		for (int i = 0; i < this.FriendDatas.Length; i++)
		{
			// Compares against the decimal text of userID and clears every matching slot, not just
			// the first one.
			if (this.FriendDatas[i] != null && this.FriendDatas[i].UserId == userID.ToString())
			{
				this.FriendDatas[i] = null;
			}
		}
	}

	public int NumNowFriend()
	{
		int friendCount = 0;
		for (int i = 0; i < this.FriendDatas.Length; i++)
		{
			// Counts every non-null slot, including slots whose UserId is empty.
			if (this.FriendDatas[i] != null)
			{
				++friendCount;
			}
		}
		return friendCount;
	}

	//上から何番目か
	public UserBoardFriendData SearchFriendDataFromSerial(int serial)
	{
		// Returns the first slot with a non-empty ID and this Serial, or null when there is none.
		for (int i = 0; i < this.FriendDatas.Length; i++)
		{
			if (this.FriendDatas[i] != null && !string.IsNullOrEmpty(this.FriendDatas[i].UserId) && this.FriendDatas[i].Serial == serial)
			{
				return FriendDatas[i];
			}
		}
		return null;
	}

	public UserNPCData AddNpcData(GridPanel panel, int npcId)
	{
		for (int i = 0; i < this.NpcDatas.Length; i++)
		{
			// A slot is free when it is null or its MasterId is 0; null is returned when all
			// NpcDatas slots are taken.
			if (this.NpcDatas[i] == null || this.NpcDatas[i].MasterId == 0)
			{
				UserNPCData data = new UserNPCData();
				data.MasterId = npcId;
				data.Position.x = panel.Data.pos.x;
				data.Position.y = panel.Data.pos.y;
				data.NowTurn = 0;
				this.NpcDatas[i] = data;
				return data;
			}
		}
		return null;
	}

	public void RemoveNpcData(int npcID)
	{
		for (int i = 0; i < this.NpcDatas.Length; i++)
		{
			// Clears every slot with this master ID.
			if (this.NpcDatas[i] != null && this.NpcDatas[i].MasterId == npcID)
			{
				this.NpcDatas[i] = null;
			}
		}
	}

	public UserNPCData GetNpcData(int npcID)
	{
		for (int i = 0; i < this.NpcDatas.Length; i++)
		{
			if (this.NpcDatas[i] != null && this.NpcDatas[i].MasterId == npcID)
			{
				return this.NpcDatas[i];
			}
		}
		return null;
	}

	/// <summary>
	/// 地方区分
	/// </summary>
	/// <param name="region"> 指定しなければ全国区から選ぶ </param>
	/// <returns>指定地方で選んだランダム目的地の数</returns>
	public int NumDistinations(AreaDefs.Region region = AreaDefs.Region.Non)
	{
		// Counts positive IDs only. With Region.Non every one counts whatever its world; with a
		// region the city must also exist in master data and belong to the profile's play world,
		// not to the World property.
		int ret = 0;
		int playWorld = UserDataManager.Instance.Profile.m_PlayWorld;
		for (int i = 0; i < this.Distinations.Length; i++)
		{
			if (Distinations[i] > 0)
			{
				if (region == AreaDefs.Region.Non)
				{
					++ret;
				}
				else
				{
					MasterCityData cityData = MasterDataManager.Instance.GetMasterCityData(Distinations[i]);
					if (cityData != null)
					{ 
						if (cityData.WorldId == playWorld && cityData.RegionId == region)
						{
							++ret;
						}
					}
				}
			}
		}
		return ret;
	}

	/// <summary>
	/// 地方区分
	/// </summary>
	/// <param name="region"> 指定しなければ全国区から取得 </param>
	/// <returns>指定地方のランダム目的地のリスト</returns>
	public int[] GetDistinations(AreaDefs.Region region = AreaDefs.Region.Non)
	{
		// Uses the same filter as NumDistinations but returns the IDs in array order.
		List<int> dists = new List<int>();
		int playWorld = UserDataManager.Instance.Profile.m_PlayWorld;
		for (int i = 0; i < this.Distinations.Length; i++)
		{
			if (Distinations[i] > 0)
			{
				if (region == AreaDefs.Region.Non)
				{
					dists.Add(Distinations[i]);
				}
				else
				{
					MasterCityData cityData = MasterDataManager.Instance.GetMasterCityData(Distinations[i]);
					if (cityData != null)
					{
						if (cityData.WorldId == playWorld && cityData.RegionId == region)
						{
							dists.Add(Distinations[i]);
						}
					}
				}
			}
		}
		return dists.ToArray();
	}

	/// <summary>
	/// 目的地の入替え、入れ替え
	/// </summary>
	public void ReplaceDistinations(AreaDefs.Region region, int[] newDists)
	{
		// Removes the region's current destinations and compacts the array, then appends the new
		// ones at the end, so the replaced cities do not keep their old positions.
		int[] olds = GetDistinations(region);
		DelDistinations(olds);
		AddDistinations(newDists);
	}

	public int RenewDistination(int removeCityID)
	{
		// Tutorial special case: while the tutorial number is below 1000, this one city is swapped
		// for a fixed replacement with no random draw, and -1 is returned when it is not a
		// destination.
		if (TutorialManager.Instance != null && TutorialManager.Instance.NowPrevTutorialNumber < 1000 && removeCityID == 1100001) //チュートリアル中、入国時強制ワープ探偵事務所置き換え→ NYデパート
		{
			for (int i = 0; i < Distinations.Length; i++)
			{
				if (Distinations[i] == removeCityID)
				{
					Distinations[i] = 1100007;
					return 1100007;
				}
			}

			return -1;
		}

		// The candidate pool holds cities in the play world that are not current destinations, are
		// in the removed city's region when that city is known, are not playable multi-destination
		// cities, and lie in an opened area.
		MasterData.MasterCityData[] datas = MasterDataManager.Instance.GetMasterCityDataList();
		List<MasterData.MasterCityData> renewcity = new List<MasterData.MasterCityData>();
		renewcity.AddRange(datas);
		renewcity.RemoveAll(city => city.WorldId != UserDataManager.Instance.Profile.m_PlayWorld);
		for (int i = 0; i < this.Distinations.Length; i++)
		{
			renewcity.RemoveAll(city => city.Id == Distinations[i]);
		}
		MasterData.MasterCityData removeCityData = MasterDataManager.Instance.GetMasterCityData(removeCityID);
		if (removeCityData != null)
		{
			renewcity.RemoveAll(city => city.RegionId != removeCityData.RegionId);
		}
		if(IsNowPlayableMultiDistination())
		{
			for (int i = 0; i < MultiDistinations.Length; i++)
			{
				if (MultiDistinations[i] == null)
				{
					continue;
				}
				int multiDistCity = MultiDistinations[i].CityId;
				if (multiDistCity > 0)
				{
					renewcity.RemoveAll(city => city.Id == multiDistCity);
				}
			}
		}
		// The open-area check goes through UserDataManager.Instance.Board rather than through this
		// object.
		renewcity.RemoveAll(city => !UserDataManager.Instance.Board.IsAreaOpened(city.RegionId));

		for (int i = 0; i < Distinations.Length; i++)
		{
			if (Distinations[i] == removeCityID)
			{
				// Unity's integer Random.Range excludes the maximum, so any candidate can be
				// picked; the pool must not be empty. Only the first slot that holds removeCityID
				// is replaced, and -1 means the city was not a destination.
				int newId = UnityEngine.Random.Range(0, renewcity.Count);
				Distinations[i] = renewcity[newId].Id;
				return renewcity[newId].Id;
			}
		}
		return -1;
    }

    /// <summary>
    /// Rebuilds Distinations one opened region at a time, keeping each region's current
    /// destinations and topping it up to 3; only the newly added IDs are returned. Destinations
    /// outside every opened region of the current world are not copied into dists, so they drop out
    /// when the array is replaced.
    /// </summary>
    public int[] AreaAddDistination()
    {
        List<int> dists = new List<int>();
        List<int> result = new List<int>();
        int world = UserDataManager.Instance.Profile.m_PlayWorld;
        //現状のマップエリアに沿った目的地データが指定数未満の地域に対して3件になるまで追加。
        for (int i = 1; i < (int)AreaDefs.RegionMax; i++)
        {
            if (!AreaOpened[i])
                continue;
            int regionDistCount = 0;
            for (int arn = 0; arn < Distinations.Length; arn++)
            {
                if (Distinations[arn] == 0)
                    continue;
                MasterData.MasterCityData cityData = MasterDataManager.Instance.GetMasterCityData(Distinations[arn]);
                if (cityData != null)
                {
                    if (cityData.WorldId == world && cityData.RegionId == (AreaDefs.Region)i)
                    {
                        dists.Add(Distinations[arn]);
                        // Zeroing the slot stops the same ID from being counted again while later
                        // regions are scanned.
                        Distinations[arn] = 0;
                        ++regionDistCount;
                    }
                }
            }

            if (regionDistCount >= 3)
                continue;
            MasterData.MasterCityData[] datas = MasterDataManager.Instance.GetMasterCityDataList();
            List<MasterData.MasterCityData> newcity = new List<MasterData.MasterCityData>();
            newcity.AddRange(datas);
            newcity.RemoveAll(city => ((city.WorldId != world) || (city.RegionId != (AreaDefs.Region)i)));
            if(IsNowPlayableMultiDistination())
            {
                for (int m = 0; m < MultiDistinations.Length; m++)
                {
                    if (MultiDistinations[m] == null)
                    {
                        continue;
                    }
                    int multiDistCity = MultiDistinations[m].CityId;
                    if (multiDistCity > 0)
                    {
                        // Multi-destination cities are kept out of the candidates only while the
                        // period is playable.
                        newcity.RemoveAll(city => city.Id == multiDistCity);
                    }
                }
            }
            // Walks the candidates from the end and takes cities with a non-zero InitDist first.
            // Example: a region with 1 existing destination and 1 such city gets that city and
            // then one random pick, giving 3.
            for (int arn = (newcity.Count - 1); arn >= 0 && regionDistCount < 3; arn--)
			{
                if (newcity[arn].InitDist == 0)
				{

				}
                else
				{
                    Debug.Log("Add:" + newcity[arn].Id);
                    dists.Add(newcity[arn].Id);
                    result.Add(newcity[arn].Id);
                    newcity.Remove(newcity[arn]);
                    ++regionDistCount;
				}
            }
            // Fills any remaining places at random; the region needs enough candidates left to
            // reach 3.
            for (; regionDistCount < 3; regionDistCount++)
            {
                int cityNo = UnityEngine.Random.Range(0, newcity.Count);
                dists.Add(newcity[cityNo].Id);
                result.Add(newcity[cityNo].Id);
                newcity.Remove(newcity[cityNo]);
            }
        }
        Distinations = dists.ToArray();

        return result.ToArray();
    }

    public void AddDistinations(int[] newDist)
    {
        // Drops empty (0) slots and appends the new IDs unchanged, without checking for
        // duplicates.
        List<int> dis = new List<int>();
        for (int i = 0; i < this.Distinations.Length; i++)
        {
            if (this.Distinations[i] == 0)
                continue;
            dis.Add(this.Distinations[i]);
        }
        for(int i=0;i<newDist.Length;i++)
        {
            dis.Add(newDist[i]);
        }
        this.Distinations = dis.ToArray();
    }

    public void DelDistinations(int[] oldDist)
    {
        // With an empty list the early return also skips the compaction, so any zero slots stay in
        // place.
        if (oldDist.Length <= 0)
            return;
        for (int i=0;i<oldDist.Length;i++)
        {
            for (int j = 0; j < this.Distinations.Length; j++)
            {
                // Zeroes every slot that matches, so a duplicated ID is removed completely; the
                // second pass then compacts away all zeros.
                if (this.Distinations[j] == oldDist[i])
                    this.Distinations[j] = 0;
            }
        }
        List<int> dis = new List<int>();
        for (int i = 0; i < this.Distinations.Length; i++)
        {
            if (this.Distinations[i] == 0)
                continue;
            dis.Add(this.Distinations[i]);
        }
        this.Distinations = dis.ToArray();
    }

    /// <summary>
    /// その地域の目的地を入替えできるか(金銭払い前)
    /// </summary>
    public bool IsAreaShuffleExecutable(AreaDefs.Region region)
    {
        // Returns false when master data is missing, the region is Non or closed, or the region
        // has no current destinations.
        if ((MasterDataManager.Instance == null) || (region == AreaDefs.Region.Non) || (!IsAreaOpened(region)))
        {
            return false;
        }
        MasterData.MasterCityData[] datas = MasterDataManager.Instance.GetMasterCityDataListFromRegion(UserDataManager.Instance.Profile.m_PlayWorld, region);
        int[] currentDatas = GetDistinations(region);
        if (currentDatas.Length == 0)
        {
            return false;
        }
        // True only when the region has at least 2 more cities than current destinations: 5 cities
        // and 3 destinations gives 2, which is true; 4 cities and 3 destinations gives 1, which is
        // false.
        if (datas.Length - currentDatas.Length > 1)//外れるからはみ出しの可能性がある
        {
            return true;
        }
        return false;
    }

	public void ResetNumTurnToDistination()
	{
		this.NumTurnToDistination = 0;
	}

	public void AddNumTurnToDistination()
	{
		this.NumTurnToDistination++;
	}

	public void CreateDummyData()
	{
		// World 0 falls back to the profile's play world in the getter; the position (-1,-1)
		// points to no grid, so OnArea gives Non and OnStation gives 0.
		World = 0;
	Position.x = -1;
	Position.y = -1;
		NumTurnToDistination = 0;
		MultiDistinations = new UserMultiDistinationData[3];
		AreaOpenLvSet(1);
	}

	public bool IsAreaOpened(AreaDefs.Region region)
	{
		// The valid range depends on the current world's region count, not on the size of
		// AreaOpened.
		if ((int)region < 0 || (int)region >= (int)AreaDefs.RegionMaxOnWorld(World))
		{
			return false;
		}
		return AreaOpened[(int)region];
	}

	public void AreaOpenSet(AreaDefs.Region region, bool open)
	{
		if ((int)region < 0 || (int)region >= (int)AreaDefs.RegionMaxOnWorld(World))
		{
			return;
		}
		AreaOpened[(int)region] = open;
	}

	public void WorldSet(int world)
	{
	}

	public bool AreaOpenLvSet(int lv)
	{
		bool add = false;
		// Opens regions 1 through lv, capped by the world's region count; region 0 is handled
		// separately below. The return value is true if any region was closed before the call.
		for (int i = 1; i < (int)AreaDefs.RegionMaxOnWorld(World); i++)
		{
			if (i <= lv)
			{
				if (!AreaOpened[i])
				{
					add = true;
				}
				AreaOpened[i] = true;
			}
		}

		// Region 0 opens once the world's last region is open; this method never closes it again.
		// Example: with 4 regions, lv 2 opens 1 and 2, so region 0 stays as it was.
		if (AreaOpened[(int)AreaDefs.RegionMaxOnWorld(World) - 1])
		{
			AreaOpened[0] = true;
		}

		if (PushNotificationController.Instance != null)
		{
			// Multi-destination notifications are masked while region 0 is still closed.
			PushNotificationController.Instance.MessageMask(PushNotificationController.Category.MultiDistination, !AreaOpened[0]);
		}
		return add;
	}

	public void AreaOpenReset()
	{
		AreaOpened = new bool[9];
	}

	public AreaDefs.Region OnArea
	{
		get
		{
			// Gives Non when there is no map controller or no grid at the position.
			if (FieldMapController.Instance != null)
			{
				GridPanel grid = FieldMapController.Instance.GetGrid(this.Position.x, this.Position.y);
				if (grid != null)
				{
					return grid.Data.Region;
				}
			}
			return AreaDefs.Region.Non;
		}
	}

	/// <summary>
	/// nullなら0を返します
	/// </summary>
	public int OnStation
	{
		get
		{
			// For a station grid eventParamId holds the city ID; every other case gives 0.
			if (FieldMapController.Instance != null)
			{
				GridPanel grid = FieldMapController.Instance.GetGrid(this.Position.x, this.Position.y);
				if (grid != null)
				{
					if (grid.Data.type == MasterData.GridType.Station)
					{
						return grid.Data.eventParamId;
					}
					else
					{
						return 0;
					}
				}
			}
			return 0;
		}
	}
	////////////////////////////////////////////////////////////////////////////////////
	#region 保有系

	public void ClearFieldOwnership()
	{
		this.FieldDataDictionary.Clear();
	}

	public void AddFieldOwnership(int id)
	{
		// Adding an ID that is already owned does nothing.
		if (!this.FieldDataDictionary.ContainsKey(id))
		{
			this.FieldDataDictionary.Add(id, new UserBoardFieldData(id));
		}
	}

	public void AddFieldOwnership(int x, int y)
	{
		// Packs the cell as x*1000+y, so (12,34) becomes 12034; this assumes y is below 1000.
		AddFieldOwnership((x * 1000) + y);
	}

	public bool IsHaveFieldOwnership(int id)
	{
		return this.FieldDataDictionary.ContainsKey(id);
	}


	public bool IsHaveFieldOwnership(int x, int y)
	{
		return IsHaveFieldOwnership((x * 1000) + y);
	}

	#endregion

	#region 担当系

	public void ClearFieldDevelopment()
	{
		this.DevelopmentDataDictionary.Clear();
	}

	public void AddFieldDevelopment(int mapId)
	{
		if (!this.DevelopmentDataDictionary.ContainsKey(mapId))
		{
			this.DevelopmentDataDictionary.Add(mapId, new UserBoardDevelopmentData(mapId));
		}
	}

	public UserBoardDevelopmentData GetFieldDevelopment(int mapId)
	{
		// Returns null for a map ID that has no development entry.
		if (this.DevelopmentDataDictionary.ContainsKey(mapId))
		{
			return this.DevelopmentDataDictionary[mapId];
		}
		return null;
	}

	public bool IsFieldDevelopment(int mapId)
	{
		return this.DevelopmentDataDictionary.ContainsKey(mapId);
	}


	public bool IsFieldDevelopment(int x, int y)
	{
		return IsFieldDevelopment((x * 1000) + y);
	}

	public int GetFieldDevelopmentCount()
	{
		return this.DevelopmentDataDictionary.Count;
	}

	#endregion
	////////////////////////////////////////////////////////////////////////////////////
	#region Ad Campaign

	/// <summary>
	/// 渡したエリアにアドキャンペーンが存在するか
	/// </summary>
	public bool IsContainsAd(int map_id)
	{
		// Linear scan by MapId; GetAdStatus returns the first matching entry in the same way.
		for (int i = 0; i < this.AdStatusDatas.Count; i++)
		{
			if (this.AdStatusDatas[i].MapId == map_id)
			{
				return true;
			}
		}
		return false;
	}

	public UserAdStatusData GetAdStatus(int map_id)
	{
		for (int i = 0; i < this.AdStatusDatas.Count; i++)
		{
			if (this.AdStatusDatas[i].MapId == map_id)
			{
				return this.AdStatusDatas[i];
			}
		}
		return null;
	}

	public UserAdStatusData GetAdStatusFromCmId(int cm_id)
	{
		for (int i = 0; i < this.AdStatusDatas.Count; i++)
		{
			if (this.AdStatusDatas[i].CmId == cm_id)
			{
				return this.AdStatusDatas[i];
			}
		}
		return null;
	}

	public UserAdStatusData AddAdStatus(int cm_id, bool is_playable, int category, int item_id, int count, int send_to, int usage)
	{
		// An existing entry, matched by cm_id, only has IsPlayable updated and the other arguments
		// are ignored; a new entry is appended and then looked up again so the stored object is
		// returned.
		UserAdStatusData status = this.GetAdStatusFromCmId(cm_id);
		if (status == null)
		{
			AdStatusDatas.Add(new UserAdStatusData(cm_id, is_playable, 0, category, item_id, count, send_to, usage));
			status = this.GetAdStatusFromCmId(cm_id);
		}
		else
		{
			status.IsPlayable = is_playable;
		}
		return status;
	}

	public UserAdStatusData[] GetAdInfoList(int usage)
	{
		List<UserAdStatusData> data = new List<UserAdStatusData>();

		for (int i = 0; i < AdStatusDatas.Count; i++)
		{
			// Filters by usage and keeps list order.
			if (AdStatusDatas[i].Usage == usage)
			{
				data.Add(AdStatusDatas[i]);
			}
		}
		return data.ToArray();
	}

	#endregion
	////////////////////////////////////////////////////////////////////////////////////
	#region Serialize
	public void SaveData()
	{
		// Only the dictionary values are saved; LoadData rebuilds the keys from each entry's
		// LandId.
		UserBoardFieldData[] fieldData = this.FieldDataDictionary.Values.ToArray();
		UserBoardFieldDataArray data = new UserBoardFieldDataArray(fieldData);
		PlayerPrefsUtils.SetObject<UserBoardFieldDataArray>("boardField", data);

		UserBoardDevelopmentData[] developData = this.DevelopmentDataDictionary.Values.ToArray();
		UserBoardDevelopmentDataArray data2 = new UserBoardDevelopmentDataArray(developData);
		PlayerPrefsUtils.SetObject<UserBoardDevelopmentDataArray>("boardDevelopment", data2);
	}

	
	public void LoadData()
	{
		UserBoardFieldDataArray fieldData = PlayerPrefsUtils.GetObject<UserBoardFieldDataArray>("boardField");
		// When nothing was saved under a key, the in-memory dictionary is kept as it is; LINQ's
		// ToDictionary throws on a duplicate LandId.
		if (fieldData != null)
		{
			this.FieldDataDictionary = fieldData.Array.ToDictionary(data => data.LandId, data => data);
		}

		UserBoardDevelopmentDataArray developData = PlayerPrefsUtils.GetObject<UserBoardDevelopmentDataArray>("boardDevelopment");
		if (developData != null)
		{
			this.DevelopmentDataDictionary = developData.Array.ToDictionary(data => data.LandId, data => data);
		}
	}
	#endregion
} // class UserBoardData
