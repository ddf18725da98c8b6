using System;

[System.Serializable]
public class UserNPCData
{
	public int		MasterId;
	public int		NowTurn;		//今どこかを通ってるターン
	public App.Vector2i	Position;	//ターン移動終了時の場所。ここではない場所を通ってるかもしれない。

	public UserNPCData()
	{
	}
}

[System.Serializable]
public class UserBoardFriendData
{
	public int			Serial;
	public string				UserId;
	public bool					IsFriend;
	public App.Vector2i			Position;		//ターン移動終了時の場所。必ずしもここを通ってるとは限らない。途中で戻ってくる事もある。
	public int					Distination;	//なにかのマスを通っていたら その方向
	public UserAvatarWearSetData	Wears;

	public bool					IsPassed;		//冒険中にすれ違ったか
	public int					PassedCount;	//冒険中にすれ違った回数
	public string				CreateDate;		//友達申請日時の文字列
	public bool					IsPassedInTurn;	//このターン中にすれ違ったか


	//セーブして復元したりする用コンストラクタ必須

	public UserBoardFriendData()
	{
	}
}

[System.Serializable]
public class UserBoardEkidenFlagData
{
	public int RouteId;
	public int CharacterId;

	public UserBoardEkidenFlagData()
	{
	}
}

[System.Serializable]
public class UserMultiDistinationData
{
	public int						CityId;	// int
	public bool						GoalIn;
	public int						Ranking;
	public NWMultiGoalTodaySchedule.BonusList[]	Bonus;

	/// <summary>
	/// With a non-null argument, CityId is parsed from the city's string id, so a non-numeric id
	/// makes int.Parse throw; Bonus shares the same array as city_data rather than a copy. With
	/// null, every field keeps its default (0, false, null), which is how Copy builds its empty
	/// target.
	/// </summary>
	public UserMultiDistinationData(NWMultiGoalTodaySchedule.GoalCity city_data = null)
	{
		if(city_data != null)
		{
			this.CityId	= int.Parse(city_data.city_id);
			this.GoalIn	= false;
			this.Ranking = 0;
			this.Bonus	= city_data.bonus_list;
		}
	}

	/// <summary>
	/// Returns the object to the same state as the null-argument constructor.
	/// </summary>
	public void Reset()
	{
		this.CityId	= 0;
		this.GoalIn	= false;
		this.Ranking = 0;
		this.Bonus	= null;
	}

	/// <summary>
	/// Makes a deep copy, so later changes to the original's bonus or reward entries do not reach
	/// the copy. A null Bonus or reward array stays null in the copy.
	/// </summary>
	public UserMultiDistinationData Copy()
	{
		UserMultiDistinationData copy = new UserMultiDistinationData();

		copy.CityId	 = CityId;
		copy.GoalIn	 = GoalIn;
		copy.Ranking = Ranking;

		if(Bonus != null)
		{
			// Each BonusList and Reward is rebuilt field by field instead of copying references.
			copy.Bonus	= new NWMultiGoalTodaySchedule.BonusList[Bonus.Length];
			for(int i=0; i<Bonus.Length; ++i)
			{
				copy.Bonus[i] = new NWMultiGoalTodaySchedule.BonusList();
				copy.Bonus[i].start_rank = Bonus[i].start_rank;
				copy.Bonus[i].end_rank = Bonus[i].end_rank;
				if(Bonus[i].reward != null)
				{
					copy.Bonus[i].reward = new NWMultiGoalTodaySchedule.Reward[Bonus[i].reward.Length];
					for (int j=0; j<Bonus[i].reward.Length; ++j)
					{
						copy.Bonus[i].reward[j] = new NWMultiGoalTodaySchedule.Reward();
						copy.Bonus[i].reward[j].reward_item_id = Bonus[i].reward[j].reward_item_id;
						copy.Bonus[i].reward[j].reward_item_type = Bonus[i].reward[j].reward_item_type;
						copy.Bonus[i].reward[j].reward_item_num = Bonus[i].reward[j].reward_item_num;
						copy.Bonus[i].reward[j].is_present = Bonus[i].reward[j].is_present;
					}
				}
			}
		}

		return copy;
	}

	public void PlayerArrived()
	{
		//目的地まできた
		this.GoalIn = true;
	}
}

/// <summary>
/// ルート情報.
/// </summary>
[System.Serializable]
public class UserBoardRouteData
{
	public int	RouteId;	// 経路ID.
	public bool	eventEnd;	// CIでルート切り替えイベント見た.

	public int	Level;		// 今の進行状況.

	/// <summary>
	/// A new route starts at Level 1, not 0, with its event flag cleared.
	/// </summary>
	public UserBoardRouteData(int id)
	{
		this.RouteId	= id;
		this.eventEnd	= false;
		this.Level		= 1;
	}

	/// <summary>
	/// Returns Level unchanged; nothing is computed here.
	/// </summary>
	public int CalcLevel
	{
		get{ return this.Level; }
	}

	public void AddLevel()
	{
		this.Level++;
	}
}

[System.Serializable]
public class UserBoardFieldData
{
	public int		LandId;
	public App.Vector2i		pos;
	/// <summary>
	/// The id packs both coordinates as x*1000 + y. For example, 12034 gives pos (12, 34), because
	/// 12034 / 1000 = 12 and 12034 % 1000 = 34.
	/// </summary>
	public UserBoardFieldData(int id)
	{
		this.LandId = id;
		this.pos = new App.Vector2i(id / 1000 , id % 1000);
	}
}

[UnityEngine.SerializeField]
public class UserBoardFieldDataArray
{
	public UserBoardFieldData[]	Array;

	/// <summary>
	/// Keeps the caller's array reference without copying it.
	/// </summary>
	public UserBoardFieldDataArray(UserBoardFieldData[] array)
	{
		Array	= array;
	}
}


[System.Serializable]
public class UserBoardDevelopmentData
{
	public int			LandId;
	public App.Vector2i pos;
	
	/// <summary>
	/// Splits land_id into a position the same way UserBoardFieldData does: 5007 becomes (5, 7).
	/// </summary>
	public UserBoardDevelopmentData(int land_id)
	{
		LandId	= land_id;
		this.pos = new App.Vector2i(land_id / 1000 , land_id % 1000);
	}
}

[UnityEngine.SerializeField]
public class UserBoardDevelopmentDataArray
{
	public UserBoardDevelopmentData[]	Array;
	
	public UserBoardDevelopmentDataArray(UserBoardDevelopmentData[] array)
	{
		Array	= array;
	}
}

[System.Serializable]
public class UserAdStatusData
{
	public int	CmId;
	public int	MapId;
	public bool	IsPlayable;
	public int	BonusCategory;
	public int	BonusItemId;
	public int	BonusCount;
	/// <summary>
	/// SendTo and Usage are stored as plain ints whose values match the SendTarget and UsageTarget
	/// enums below.
	/// </summary>
	public int  SendTo;
	public int  Usage;

	public enum SendTarget
	{
		MailBox		= 0,
		UserData	= 1,
	}
	public enum  UsageTarget
	{
		OnMap		= 0,
		Recovery	= 1,
	}

	public UserAdStatusData(int cm_id, bool state, int map_id, int bonusCategory, int bonusId, int bonusCount, int sendTo, int usage)
	{
		CmId			= cm_id;
		IsPlayable		= state;
		MapId			= map_id;
		BonusCategory	= bonusCategory;
		BonusItemId		= bonusId;
		BonusCount		= bonusCount;
		SendTo			= sendTo;
		Usage			= usage;
	}
}

[UnityEngine.SerializeField]
public class UserAdStatusDataArray
{
	public UserAdStatusData[]	Array;

	public UserAdStatusDataArray(UserAdStatusData[] array)
	{
		Array	= array;
	}
}

[System.Serializable]
public class UserBoardItemData
{
	public int	MasterId;
	public int	Num;
	public int	LeftTurn;

	/// <summary>
	/// leftTurn defaults to 0 when omitted.
	/// </summary>
	public UserBoardItemData(int masterID, int num, int leftTurn = 0)
	{
		MasterId = masterID;
		Num = num;
		LeftTurn = leftTurn;
	}
}

[System.Serializable]
public class UserCrystalData
{
	public int	MasterId;
	private int	m_Num;
	/// <summary>
	/// The setter ignores any value above 999 and keeps the previous count. Zero or negative
	/// results are stored as 0. For example, with 5 stored, setting 1200 leaves 5, and setting -3
	/// gives 0.
	/// </summary>
	public int	Num
	{
		get{ return m_Num; }
		set{
			int crystalLimit = 999;
			int num = value <= crystalLimit ? value : m_Num;
			m_Num = num > 0 ? num : 0;
		}
	}

	public UserCrystalData(int masterID, int num)
	{
		MasterId	= masterID;
		// The constructor goes through the setter, where m_Num is still 0, so passing 1200 yields
		// 0 rather than 999.
		Num			= num;
	}
}
