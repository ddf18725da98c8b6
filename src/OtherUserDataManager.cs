/*
 * Caches OtherUserData per user id and fetches each user's map data from the server in a
 * coroutine. Every LoadUserData overload first drops a cached entry when force_reload is set.
 * Then, if the id is neither cached nor listed in m_LoadingList, it starts LoadUserDataFromAPI and
 * records the id as loading. The overloads that receive profile data store a partial entry right
 * away, which the coroutine later completes through DataUpdate; the string overload leaves the
 * dictionary without an entry until the response arrives. A failed response removes the entry.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class OtherUserDataManager : App.SingletonMonoBehaviour<OtherUserDataManager>
{
	// 他ユーザー用 ユーザー情報保存辞書
	#region property and variable

	private Dictionary<string, OtherUserData> m_UserDataDictionary = new Dictionary<string, OtherUserData>();
	/// <summary>
	/// Ids whose server fetch is in progress; this list keeps a second coroutine from starting for
	/// the same id, and the coroutine removes the id when it ends.
	/// </summary>
	private List<string> m_LoadingList = new List<string>();
	#endregion

	#region mono process
	protected override void OnAwake()
	{
		// Keeps the cache alive across scene loads.
		GameObject.DontDestroyOnLoad( this );
	}
	public void Update()
	{
		
	}
	#endregion

	public void Initialize()
	{
	}
	#region public function
	/// <summary>
	/// ユーザーデータ読み込み
	/// </summary>
	/// <param name="user_id"></param>
	public bool LoadUserData(String user_id, bool force_reload = false)
	{
		// A forced reload only discards the cached entry. If the id is still in the loading list,
		// no new fetch starts, and the running fetch recreates the entry.
		if (m_UserDataDictionary.ContainsKey(user_id) && force_reload)
		{
			m_UserDataDictionary.Remove(user_id);
		}

		if (!m_UserDataDictionary.ContainsKey(user_id))
		{
			if (!m_LoadingList.Contains(user_id))
			{
				StartCoroutine(LoadUserDataFromAPI(user_id));
				m_LoadingList.Add(user_id);
			}
			// Returns true on every path, so the result does not tell whether a fetch started.
			return true;
		}
		return true;
	}
	/// <summary>
	///	ユーザーデータ読み込み
	/// </summary>
	/// <param name="user_data">ユーザーデータ</param>
	public bool LoadUserData(NetworkRequestUserProfileGet.Response user_data, bool force_reload = false)
	{
		if (m_UserDataDictionary.ContainsKey(user_data.user_info.user_id) && force_reload)
		{
			m_UserDataDictionary.Remove(user_data.user_info.user_id);
		}

		if (!m_UserDataDictionary.ContainsKey(user_data.user_info.user_id))
		{
			if (!m_LoadingList.Contains(user_data.user_info.user_id))
			{
				/// UserProfileData
				var profile = new UserProfileData();
				profile.m_UserID = user_data.user_info.user_id;
				profile.m_UserDisplayID = user_data.user_info.display_id;
				profile.m_UserName = user_data.user_info.user_name;
				profile.m_UserLevel = user_data.user_info.user_level;
				profile.m_HappyPoint[0] = user_data.user_info.happy_point;
				profile.m_UserMessage = user_data.user_info.mutter;
				profile.m_FriendPoint = user_data.user_info.friend_point;
				profile.m_SelectedWear = user_data.user_info.corde_set_id;
				profile.m_PlayWorld = user_data.user_info.current_world_no;
				profile.m_GoodPoint = user_data.good_count;
				NWUserProfileGet.CordeInfo corde_data = user_data.corde_info;
				// Each CordeList entry's SetId string is parsed as the index into m_Wears; a
				// non-numeric SetId makes int.Parse throw.
				for (int i = 0; i < corde_data.CordeList.Length; ++i)
				{
					profile.m_Wears[int.Parse(corde_data.CordeList[i].SetId)].PartsList = corde_data.CordeList[i].CordeSet;
				}

				// Board, parts and harvest list are null here, so the entry starts with no board
				// and empty parts and harvest collections until the fetch fills them.
				OtherUserData data = new OtherUserData(
					profile,
					user_data.FriendStatus,
					user_data.good_Enable,
					null,null,null);
				m_UserDataDictionary.Add(profile.m_UserID, data);
				StartCoroutine(LoadUserDataFromAPI(profile.m_UserID));
				m_LoadingList.Add(profile.m_UserID);
			}
			return true;
		}
		return true;
	}

	/// <summary>
	///	ユーザーデータ読み込み
	/// </summary>
	/// <param name="user_data">ユーザーデータ</param>
	public bool LoadUserData(UserProfileData user_data, int friendStatus, bool good_Enable, bool force_reload = false)
	{
		if (m_UserDataDictionary.ContainsKey(user_data.m_UserID) && force_reload)
		{
			m_UserDataDictionary.Remove(user_data.m_UserID);
		}

		if (!m_UserDataDictionary.ContainsKey(user_data.m_UserID))
		{
			if (!m_LoadingList.Contains(user_data.m_UserID))
			{

				OtherUserData data = new OtherUserData(
				user_data,
				friendStatus,
				good_Enable,
				null, null, null);

				m_UserDataDictionary.Add(user_data.m_UserID, data);
				StartCoroutine(LoadUserDataFromAPI(user_data.m_UserID));
				m_LoadingList.Add(user_data.m_UserID);
			}
			return true;
		}
		return true;
	}

	public bool IsLoadedUserData(String user_id)
	{
		// An entry placed by the profile overloads exists while its fetch runs, which is why the
		// loading list is checked as well.
		return (m_UserDataDictionary.ContainsKey(user_id) && !m_LoadingList.Contains(user_id));
	}
	/// <summary>
	/// UserDataをサーバーから取得処理
	/// </summary>
	/// <param name="user_id"></param>
	/// <returns></returns>
	private IEnumerator LoadUserDataFromAPI(string user_id)
	{
		int request_handle = NetworkManager.Instance.Request(new NetworkRequestFriendMapGet(user_id));
		// A zero handle is taken as a failed request, and the body below is skipped.
		if (request_handle != 0)
		{
			// Polls once per frame until the request completes.
			while (!NetworkManager.Instance.RequestIsDone(request_handle))
			{
				yield return null;
			}
			var result = NetworkManager.Instance.GetRequestObj(request_handle) as NetworkRequestFriendMapGet;
			if (result != null && result.response.result_code == NetworkDefine.ResultCode.OK)
			{
				// UserBoardData
				UserBoardData board = new UserBoardData();
				board.World = result.response.profile.m_PlayWorld;
				// Sets the open level to one less than the region count for the board's world.
				board.AreaOpenLvSet((int)AreaDefs.RegionMaxOnWorld(board.World) - 1);
				board.Position = result.response.FriendPosition;
				// Marks each decoration's position as owned on the board.
				for (int i = 0; i < result.response.decoInfo.Length; i++)
				{
					App.Vector2i pos = result.response.decoInfo[i].Position;
					board.AddFieldOwnership(pos.x, pos.y);
				}

				OtherUserData userData = GetUserData(user_id);
				// No entry exists when the string overload started the fetch or when the entry was
				// removed meanwhile; the good flag is then derived from friend status 1.
				if (userData == null)
				{
					userData = new OtherUserData(
					result.response.profile,
					(result.response.FriendStatus),
					(result.response.FriendStatus == 1) ? true : false, board,
					result.response.decoInfo,
					result.response.harvestList);
					m_UserDataDictionary.Add(user_id, userData);
				}
				else
				{
					// Passes a null profile and the entry's own friend status and good flag, so
					// only board, parts and harvest list change, and the values set by the profile
					// overloads survive.
					userData.DataUpdate(null, userData.FriendStatus, userData.IsGoodEnable, board, result.response.decoInfo, result.response.harvestList);
				}
				
			}
			else
			{
				// On failure the partial entry is dropped, so GetUserData returns null for this
				// id.
				if (m_UserDataDictionary.ContainsKey(user_id))
				{
					UnloadUserData(user_id);
				}
			}

			// The handle is released and the loading mark cleared only after the entry is final,
			// so IsLoadedUserData does not report true for a partial entry.
			NetworkManager.Instance.Destroy(request_handle);
			m_LoadingList.Remove(user_id);
		}
		yield return null;
	}
	/// <summary>
	/// ユーザーデータ削除
	/// </summary>
	/// <param name="user_id"></param>
	public bool UnloadUserData(String user_id)
	{
		if (m_UserDataDictionary.ContainsKey(user_id))
		{
			m_UserDataDictionary.Remove(user_id);
			return true;
		}
		return false;
	}
	/// <summary>
	/// 全削除
	/// </summary>
	public void AllClear()
	{
		// Replaces the dictionary; m_LoadingList is untouched, so running fetches still add their
		// entries when they succeed.
		m_UserDataDictionary = new Dictionary<string, OtherUserData>();
	}

	public OtherUserData GetUserData(string user_id)
	{
		if (m_UserDataDictionary.ContainsKey(user_id))
		{
			return m_UserDataDictionary[user_id];
		}
		return null;
	}

	public string[] GetLoadedUserDataId()
	{
		return m_UserDataDictionary.Keys.ToArray();
	}

	public bool IsFriendUser(string user_id)
	{
		if (!m_UserDataDictionary.ContainsKey(user_id))
		{
			return false;
		}
		return m_UserDataDictionary[user_id].IsFriend;
	}
	#endregion
}
