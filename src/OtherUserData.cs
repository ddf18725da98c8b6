/*
 * Holds one other user's cached state: profile, board, decoration parts keyed by their unique id,
 * friend status, whether a good can be given, and the decoration ids already harvested today. The
 * constructor and DataUpdate both rebuild the parts dictionary and the harvested list from arrays,
 * so each call replaces them whole rather than merging. AddHarvestedDecoID is the only incremental
 * change. The query methods copy the dictionary values into fresh arrays, so callers can filter or
 * keep the results without touching the stored collections.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

public class OtherUserData
{
	#region property and variable

	/// <summary>
	/// LastHarvestCount subtracts the number of harvested ids from this cap.
	/// </summary>
	private const int MAX_HARVEST_COUNT = 5;

	private UserProfileData m_Profile;					// プロフィールデータ
	private UserBoardData m_Board;						// ボードデータ
	private int m_FriendStatus;     // フレンド状態
	private bool m_GoodEnable;      // 拍手出来るか？

	// UNIQUE IDをキー値にしたDictionary
	Dictionary<int, UserDecopartsData> m_DecopartsDictionary = new Dictionary<int, UserDecopartsData>();
	List<int> m_HarvestedId = new List<int>();					// 本日すでに収穫済みのdecoId
	#endregion

	#region property
	public UserProfileData Profile
	{
		get
		{
			return m_Profile;
		}
		private set
		{
			m_Profile = value;
		}
	}
	public UserBoardData Board
	{
		get
		{
			return m_Board;
		}
		private set
		{
			m_Board = value;
		}
	}
	public Dictionary<int, UserDecopartsData> DecopartsDictionary
	{
		get
		{
			return m_DecopartsDictionary;
		}
		private set
		{
			m_DecopartsDictionary = value;
		}
	}

	public bool IsFriend
	{
		get {
			// Only status value 1 counts as a friend; any other value, including one set through
			// SetFriendStatus, reads as not a friend.
			return m_FriendStatus == 1;
		}
	}
	public int FriendStatus
	{
		get
		{
			return m_FriendStatus;
		}
	}
	public bool IsGoodEnable
	{
		get { return m_GoodEnable; }
		set { m_GoodEnable = value; }
	}
	public List<int> HarvestedDecoID
	{
		get
		{
			// Returns the live list, so changes made by callers affect LastHarvestCount directly.
			return m_HarvestedId;
		}
		private set
		{
			m_HarvestedId = value;
		}
	}
	public int LastHarvestCount
	{
		get
		{
			// Example: 3 harvested ids leave 5 - 3 = 2; 7 ids would give -2, which the clamp below
			// turns into 0.
			int lastCount = MAX_HARVEST_COUNT - m_HarvestedId.Count;
			if (lastCount < 0)
			{
				lastCount = 0;
			}
			return lastCount;
		}
	}
	#endregion

	#region constructor
	public OtherUserData(UserProfileData profile, int friendStatus, bool isGoodEnable, UserBoardData board, UserDecopartsData[] deco, int[] harvestList)
	{

		m_Profile = profile;
		m_Board = board;
		// A null deco array leaves the empty dictionary from the field initializer in place;
		// ToDictionary throws if two parts share a UniqueId.
		if (deco != null)
		{
			m_DecopartsDictionary = deco.ToDictionary(
					n => n.UniqueId,
					n => n);
		}
		m_FriendStatus = friendStatus;
		m_GoodEnable = isGoodEnable;
		if(harvestList != null)
		{
			// ToList makes a new list, so later AddHarvestedDecoID calls do not write into the
			// caller's array.
			m_HarvestedId = harvestList.ToList();
		}
	}
	#endregion

	#region public function
	/// <summary>
	/// 基本情報を更新
	/// </summary>
	/// <param name="profile"></param>
	/// <param name="friendStatus"></param>
	/// <param name="isGoodEnable"></param>
	/// <param name="board"></param>
	/// <param name="deco"></param>
	/// <param name="harvestList"></param>
	public void DataUpdate(UserProfileData profile, int friendStatus, bool isGoodEnable, UserBoardData board, UserDecopartsData[] deco, int[] harvestList)
	{
		// A null profile, board, deco or harvest argument keeps the current value, which lets the
		// manager refresh only the map data. Friend status and the good flag are always
		// overwritten, so callers must pass the current values to keep them.
		if(profile!=null)
		{
			m_Profile = profile;
		}

		m_FriendStatus = friendStatus;
		m_GoodEnable = isGoodEnable;

		if(board != null)
		{
			m_Board = board;
		}

		if (deco != null)
		{
			m_DecopartsDictionary = deco.ToDictionary(
					n => n.UniqueId,
					n => n);
		}
		if(harvestList != null)
		{
			m_HarvestedId = harvestList.ToList();
		}
	}
	/// <summary>
	/// 友達状態を設定
	/// </summary>
	/// <param name="status"></param>
	public int SetFriendStatus(int status)
	{
		// Returns the status after the call, which always equals the argument.
		if (m_FriendStatus != status)
		{
			m_FriendStatus = status;
		}
		return m_FriendStatus;
	}
    public UserDecopartsData[] GetDecopartsDataAllList()
    {
        return m_DecopartsDictionary.Values.ToArray();
    }
        /// <summary>
        /// デコパーツデータを取得
        /// </summary>
        /// <param name="uniqueID">Uniqueのid</param>
        /// <returns></returns>
        public UserDecopartsData GetDecopartsData(int uniqueID)
	{
		UserDecopartsData res = null;
		if (m_DecopartsDictionary.TryGetValue(uniqueID, out res))
		{
			return res;
		}
		else
		{
			return null;
		}
	}
	/// <summary>
	/// デコパーツデータリストを取得(エリア)
	/// </summary>
	/// <param name="worldId">ワールドのid</param>
	/// <returns></returns>
	public UserDecopartsData[] GetDecopartsDataListWorldID(int worldId)
	{
		// Values are copied before filtering, and the result keeps the dictionary's enumeration
		// order.
		UserDecopartsData[] temp = m_DecopartsDictionary.Values.ToArray();
		return temp.Where(item => item.World == worldId).ToArray();
	}
	/// <summary>
	/// デコパーツデータリストを取得(表示エリア)
	/// </summary>
	/// <param name="worldId">ワールドのid</param>
	/// <param name="region">リージョン</param>
	/// <returns></returns>
	public UserDecopartsData[] GetDecopartsDataListWorldIDOnRegion(int worldId, AreaDefs.Region region)
	{
		UserDecopartsData[] temp = m_DecopartsDictionary.Values.ToArray();
		return temp.Where(item => item.World == worldId && item.Region == region).ToArray();
	}
	/// <summary>
	/// 収穫済みとして情報を登録
	/// </summary>
	/// <param name="uniqueIds"></param>
	public void AddHarvestedDecoID(int[] uniqueIds)
	{
		var length = uniqueIds.Length;
		for (int i = 0; i < length; ++i)
		{
			// Skips ids already present, including repeats within the same input array; a null
			// array throws on Length.
			if (!m_HarvestedId.Contains(uniqueIds[i]))
			{
				m_HarvestedId.Add(uniqueIds[i]);
			}
		}
	}

	#endregion
}
