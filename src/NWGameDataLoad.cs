/*
 * Loads the board game state for one world from "board/gamedata": the map position, turn count,
 * user values, city and map lists, rankings and per-mode data. Connect stores the SendData with
 * the world_id and the callbacks, then starts the post. SetPost adds the access password and
 * serializes with JsonUtility. GetReturnData parses m_JsonText into m_Response after the base
 * handling. Each property then returns one field of m_Response under a shorter name, for example
 * dest_count for DestTurnCount and is_ranking for Ranking.
 */
using System;

/// <summary>
/// ゲーム用オールデータ情報取得
/// </summary>
public class NWGameDataLoad : NetWorkBase
{
	#region サーバ通信用パラメータ
	/// <summary>
	/// 送信データ
	/// </summary>
	[Serializable]
	public class SendData : SendDataCommon
	{
		/// <summary>
		/// Sent as "world_id", the only value in this request besides the fields of SendDataCommon.
		/// </summary>
		public int world_id;
		public SendData(int worldId)
		{
			world_id = worldId;
		}
	}
	
	/// <summary>
	/// 受信データ
	/// </summary>
	[Serializable]
	public class Response
	{
		public int					Status;
		public int					UserMapId;
		public int					DestTurnCount;
		public UserInfo				User_info;
		/// <summary>
		/// GoalCityList, DevelopmentMapList and WhiteMapIdList are plain int arrays, and their
		/// properties return them unchanged.
		/// </summary>
		public int[]				GoalCityList;
		public int[]				DevelopmentMapList;
		public BatchInfo			Batch;
		public CityRankInfo[]		CityRank;
		public int[]				WhiteMapIdList;
		public LilizabethInfo		Lilizabeth;

		public int					CheckPointId;		// チェックポイント拠点Id
		public int					SoloDeliveryCount;	// ソロデリバリーカウント
		public int					CheckPointLaps;		// チェックポイント残周数

		/// <summary>
		/// Ranking is a bool, so JsonUtility expects a JSON true or false for it; it is exposed as
		/// is_ranking.
		/// </summary>
		public bool					Ranking;
		
		public RankingResultListInfo[]	RankingResult;	// ランキング（ランキング、履歴含む）一覧

		public int[]				WorldList;			// ワールド進捗状況
		
		public EkidenCharcterListInfo[]	EkidenCharaList;// エキデンで選んだキャラ、ルート情報
	}
	#endregion
	
	private SendData m_SendData;

	[UnityEngine.SerializeField]
	private Response	m_Response;
	
// エクスポート用パブリックプロパティ
//======================================================
	public int response_code
	{
		get
		{
			return m_Response.Status;
		}
	}
	
	public int map_id
	{
		get
		{
			return m_Response.UserMapId;
		}
	}
	
	public int dest_count
	{
		get 
		{
			return m_Response.DestTurnCount;
		}
		
	}
	
	public UserInfo user_info
	{
		get
		{
			return m_Response.User_info;
		}
	}

	public int[] goal_city_list
	{
		get
		{
			return m_Response.GoalCityList;
		}
	}
	
	public int[] dev_map_list
	{
		get
		{
			return m_Response.DevelopmentMapList;
		}
	}
	
	public BatchInfo batch_info
	{
		get
		{
			return m_Response.Batch;
		}
	}
	
	public CityRankInfo[] city_rank_info
	{
		get
		{
			return m_Response.CityRank;
		}
	}
	
	public int[] white_mapid_list
	{
		get
		{
			return m_Response.WhiteMapIdList;
		}
	}
	
	public LilizabethInfo lilizabeth_info
	{
		get
		{
			return m_Response.Lilizabeth;
		}
	}

	public int check_point_id
	{
		get
		{
			return m_Response.CheckPointId;
		}
	}

	public int check_point_solo_delivery
	{
		get
		{
			return m_Response.SoloDeliveryCount;
		}
	}

	public int check_point_laps
	{
		get
		{
			return m_Response.CheckPointLaps;
		}
	}
	
	public bool is_ranking
	{
		get
		{
			return m_Response.Ranking;
		}
	}

	public int[] world_list
	{
		get
		{
			return m_Response.WorldList;
		}
	}

	public EkidenCharcterListInfo[] ekiden_chara_route_list
	{
		get
		{
			return m_Response.EkidenCharaList;
		}
	}

	public RankingResultListInfo[] ranking_result_list
	{
		get
		{
			return m_Response.RankingResult;
		}
	}

	protected override void SetRequestAPI()
	{
		m_RequestAPI = "board/gamedata";
	}
	
	protected override void SetPost()
	{
		m_SendData.password		= App.SingletonMonoBehaviour<UserDataManager>.Instance.AccessPassword;

		m_PostData = UnityEngine.JsonUtility.ToJson(m_SendData);
	}
	
	protected override void GetReturnData()
	{
		//--------------------
		// 共通部分
		//--------------------
		base.GetReturnData();
		
		m_Response			= UnityEngine.JsonUtility.FromJson<Response>(m_JsonText);
	}

	public NWGameDataLoad Connect(SendData sendData, Action<NetWorkError.ErrorStatus, NetWorkBase> onSuccess = null, Action<NetWorkError.ErrorStatus, string, NetWorkBase> onFailure = null)
	{
		m_SendData = sendData;

		SetAction(onSuccess, onFailure);

		Post();
		return this;
	}
	
	
	//===============================================
	// 使いまわしをするとき
	// クラスの中にクラスを作るとき
	// ParceJson で使用する場合は、publicに
	//===============================================
	#region 独自構造体
	/// <summary>
	/// ユーザー情報
	/// </summary>
	[Serializable]
	public class UserInfo
	{
		/// <summary>
		/// This UserInfo differs from the gacha versions in several ways. It has user_id where
		/// those have display_id and corde_set_id where they have current_coordi_no. It also adds
		/// apples_num_max, last_goal_shuffle_date, tutorial_num and tutorial_end.
		/// </summary>
		public string 	user_id 					= null;
		public string	user_name					= null;
		public int 	 	user_level;
		public int		exp_point					= 0;
		public int		happy_point					= 0;
		public int		happy_point_max				= 0;
		public string	last_movable_count_update	= null;
		public string	last_goal_shuffle_date		= null;
		public int		dice_ticket_num				= 0;
		public int		kitty_coins_num				= 0;
		public int		apples_num					= 0;
		public int		apples_num_max				= 0;
		public int		kitty_gems_num				= 0;
		public int		payment_gems_num			= 0;
		public int		movable_count_remain		= 0;
		public int		movable_count_max			= 0;
		public int		corde_set_id				= 0;
		public int		current_world_no			= 0;
		public int		friend_point				= 0;
		public int 		gacha_ticket				= 0;
		public int		tutorial_num				= 0;
		public int		tutorial_end				= 0;
	}
	
	/// <summary>
	/// 送り情報
	/// </summary>
	[Serializable]
	public class BatchInfo
	{
		public int			present;
		public int			friend;
		/// <summary>
		/// gacha_free is a list of GachaInfo entries, each pairing a gacha_id with a free count.
		/// </summary>
		public GachaInfo[]	gacha_free;
	}
	
	[Serializable]
	public class GachaInfo
	{
		/// <summary>
		/// gacha_id is a string here, whereas NWGachaDetail and NWGachaPlay send it as an int, so
		/// comparing the two needs a conversion.
		/// </summary>
		public string	gacha_id;
		public int		free;
	}
	
	/// <summary>
	/// 街格付け情報
	/// </summary>
	[Serializable]
	public class CityRankInfo
	{
		public int	city_id;
		public int	rank;
	}

	/// <summary>
	/// リりザベス情報情報
	/// </summary>
	[Serializable]
	public class LilizabethInfo
	{
		public int	appearance_turn;
		public int	elapsed_turn;
		public int	position_map_id;
		public int	appearance;
		public int	appearance_count;
	}

	/// <summary>
	/// エキデン情報
	/// </summary>
	[Serializable]
	public class EkidenCharcterListInfo
	{
		/// <summary>
		/// Both ids are strings, unlike the int ids used elsewhere in this reply.
		/// </summary>
		public string route_id;
		public string character_id;
	}

	/// <summary>
	/// ランキング情報
	/// </summary>
	[Serializable]
	public class RankingResultListInfo
	{
		/// <summary>
		/// Each entry holds a ranking id, a week id and a rank, all as ints.
		/// </summary>
		public int				ranking_id;
		public int				week_id;
		public int				rank;
	}
	#endregion
}
