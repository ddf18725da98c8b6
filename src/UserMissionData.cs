/*
 * Keeps the player's per-mission progress records, per-character clear counters and event-common
 * span groups, and saves and loads all three together through PlayerPrefsUtils under one key.
 * Mission records are keyed by mission id. The display queries filter the visible records, sort
 * them by ListIndex, and several of them look up each record's master definition through
 * MasterDataManager. Event-common missions are grouped by SpanKind: RefleshSpanEventCommonMission
 * and CheckAndRestoreEventCommonMissions build the groups, CheckEventCommonMissions moves expired
 * picks to drops and flags groups that are short of picks, CheckAndLotteryEventCommonMissions
 * draws new ids, and CheckAndGetDeleteMissionIds drains the drops. Two deletion coroutines remove
 * records locally, then send the removed ids to the server and poll that request once per frame
 * until it is done.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[System.Serializable]
public class UserMissionData
{
	public const int NumMinDispMission = 2;
	public const int NumMaxDispMission = 4;
	public const int NumMaxMissionCount = 99;

	/// <summary>
	/// One mission's progress record. MissionAdd, UpdateUserMissionsData and
	/// RestoreUserMissionsData create these, and the display and notice queries read their flags.
	/// </summary>
	[System.Serializable]
	public class UserMissionInfo
	{
		public int		Id;
		public bool		IsClear;
		public bool		IsRewardReceived;
		public bool		IsVisible;
		public int		ListIndex;
		public int		CurrentValue;
		public int		BaseValue;
		/// <summary>
		/// A plain string. The constructor fills it from the local clock in the current culture's
		/// format, and server updates replace it with the regi_time string as given.
		/// </summary>
		public string	RegestTime;
		/// <summary>
		/// IsNew and IsNotice both start true, so a freshly created record makes NoticeCheck report
		/// true until NoticeReset or MissionRead clears them.
		/// </summary>
		public bool		IsNew;
		public bool		IsNotice;
		/// <summary>
		/// RestoreUserMissionsData sets this to the restored current value. UpdateUserMissionsData
		/// carries the existing value over to the replacement record.
		/// </summary>
		public int		OldValue;
		/// <summary>
		/// RestoreUserMissionsData sets IsRegisted to true and IsDirty to false, and MissionClear
		/// sets IsDirty to true. CheckEventCommonMissions exempts a chosen mission from expiry when
		/// both flags are false.
		/// </summary>
		public bool		IsRegisted;
		public bool		IsDirty;
		
		public UserMissionInfo(int id)
		{
			Id				= id;
			CurrentValue	= 0;
			BaseValue		= 0;
			IsClear			= false;
			IsRewardReceived= false;
			IsVisible		= false;
			ListIndex		= 0;
			IsNew			= true;
			IsNotice		= true;
			// Uses the device clock, not the InGameDateTime clock that the time-window filters
			// below compare against.
			RegestTime		= System.DateTime.Now.ToString();
			OldValue		= 0;
			IsRegisted		= false;
			IsDirty			= false;
		}

		/// <summary>
		/// Looked up again on every access. It is null when no MasterDataManager instance exists or
		/// the lookup finds nothing. Many filters below dereference it without a check, so they
		/// need master data loaded for every stored id.
		/// </summary>
		public MasterData.MasterMissionData MasterData { get { return (App.SingletonMonoBehaviour<MasterDataManager>.Instance != null) ? App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterMissionData(Id) : null; } }
	}

	/// <summary>
	/// A clear counter for one character. Id holds the character id, and Count is raised by
	/// MissionClear through CharacterMissionCountAdd.
	/// </summary>
	[System.Serializable]
	public class UserMissionCountInfo
	{
		public int		Id;
		public int		Count;
		
		public UserMissionCountInfo(int id, int count)
		{
			Id		= id;
			Count	= count;
		}
	}

	/// <summary>
	/// One span group of event-common missions, identified by SpanKind. SpanNum is how many
	/// missions the group should hold as chosen at once, and SpanMethod selects between random and
	/// Loop drawing in the lottery.
	/// </summary>
	[System.Serializable]
	public class EventCommonMissionInfo
	{
		public int											SpanKind;
		public int											SpanNum;
		public MissionDefs.SpanMethodDefine					SpanMethod;
		/// <summary>
		/// Used by the Loop lottery to resume drawing from the pool entry that follows this id.
		/// </summary>
		public int											LastChooseMissionId;
		/// <summary>
		/// ChosenMissions holds the ids currently assigned to the group. DropMissions holds ids
		/// waiting to be deleted; CheckAndGetDeleteMissionIds returns them and empties the list.
		/// </summary>
		public System.Collections.Generic.List<int>			ChosenMissions;
		/// <summary>
		/// Set when the group needs more chosen missions. It is cleared only after a lottery pass
		/// finds a non-empty candidate pool.
		/// </summary>
		public bool											LotteryRequest;
		public System.Collections.Generic.List<int>			DropMissions;

		public EventCommonMissionInfo()
		{
			SpanKind = 0;
			SpanNum = 0;
			SpanMethod = MissionDefs.SpanMethodDefine.None;
			LastChooseMissionId = 0;
			ChosenMissions = new System.Collections.Generic.List<int>();
			LotteryRequest = false;
			DropMissions = new System.Collections.Generic.List<int>();
		}

		/// <summary>
		/// Moves an id from chosen to drop. An id that is not in ChosenMissions is ignored
		/// entirely, so it is never added to DropMissions here. For example, chosen [4,7] and
		/// RemoveChosenMission(7) gives chosen [4] and drop [7].
		/// </summary>
		public void RemoveChosenMission(int RemoveId)
		{
			if (ChosenMissions != null && ChosenMissions.Count > 0 && ChosenMissions.Contains(RemoveId))
			{
				ChosenMissions.Remove(RemoveId);
				if (!DropMissions.Contains(RemoveId))
				{
					DropMissions.Add(RemoveId);
				}
			}
		}

		/// <summary>
		/// Adds to the drop list whether or not the id was chosen, and skips duplicates.
		/// </summary>
		public void SetDropMission(int DropId)
		{
			if (DropMissions != null)
			{
				if (!DropMissions.Contains(DropId))
				{
					DropMissions.Add(DropId);
				}
			}
		}

		/// <summary>
		/// Adds without duplicates. The caller is responsible for any SpanNum limit.
		/// </summary>
		public void SetChosenMission(int ChosenId)
		{
			if (ChosenMissions != null)
			{
				if (!ChosenMissions.Contains(ChosenId))
				{
					ChosenMissions.Add(ChosenId);
				}
			}
		}
	}

	/// <summary>
	/// The snapshot that SaveData writes. The dictionaries are flattened to arrays here and rebuilt
	/// by Id in LoadData.
	/// </summary>
	[SerializeField]
	public class UserMissionDataArray
	{
		public UserMissionInfo[] Array;
		public UserMissionCountInfo[] CountArray;
		public EventCommonMissionInfo[] EventCommonArray;

		public UserMissionDataArray(UserMissionInfo[] array, UserMissionCountInfo[] count, EventCommonMissionInfo[] eventCommon)
		{
			Array = array;
			CountArray = count;
			EventCommonArray = eventCommon;
		}
	}

	/// <summary>
	/// Keyed by mission id. LoadData replaces this dictionary instance.
	/// </summary>
	[SerializeField]
	private Dictionary<int, UserMissionInfo> Missions = new Dictionary<int, UserMissionInfo>();
	
	/// <summary>
	/// Keyed by character id. Entries are created on the first add or set for that character.
	/// </summary>
	[SerializeField]
	private Dictionary<int, UserMissionCountInfo> CharacterMissionCount = new Dictionary<int, UserMissionCountInfo>();

	/// <summary>
	/// Span groups. The callers in this class check for an existing SpanKind before they add a
	/// group, except where a group is created directly through CreateSpanEventCommonMission.
	/// </summary>
	[SerializeField]
	private List<EventCommonMissionInfo> EventCommonMissions = new List<EventCommonMissionInfo>();

	// コンストラクタ
	public UserMissionData()
	{

	}

	// ミッション追加
	public void MissionAdd(int id, int val = 0, bool disp = false, int index = 0)
	{
		// リストに登録する
		UserMissionInfo info = new UserMissionInfo(id);
		// A new record starts at progress 0. val only becomes the BaseValue.
		info.CurrentValue = 0;
		info.BaseValue = val;
		info.IsVisible = disp;
		info.ListIndex = index;

		// A duplicate id keeps the existing record and only logs a warning, and the newly built
		// info is discarded.
		if (!Missions.ContainsKey(id))
		{
			Missions.Add(id, info);
		}
		else
		{
			Debug.LogWarning("Same Mission ID in Missions Dictionary!! : " + id);
		}

		
		// This log line also runs when the add was rejected as a duplicate.
		Debug.Log( "==================================Mission Add ID:" + id );
	}

	// ミッションを取得する
	public UserMissionInfo MissionGet(int id)
	{
		// TryGetValue leaves info null on a miss, and default(UserMissionInfo) is also null. Every
		// caller must therefore check for null.
		UserMissionInfo info = null;
		if (Missions.TryGetValue(id, out info))
		{
			return info;
		}
		return default(UserMissionInfo);
	}

	// ミッションを読む
	public void MissionRead(int id, bool isNew = false)
	{
		// isNew defaults to false, so MissionRead(id) alone marks the mission as read. Unknown ids
		// are ignored.
		UserMissionInfo info = MissionGet(id);
		if ((info != null) ) 
		{
			info.IsNew = isNew;
		}
	}

	// ミッションをクリアにする
	public void MissionClear(int id, bool clear = true)
	{
		UserMissionInfo info = MissionGet(id);

		// The !IsClear guard makes a second call a no-op. Each mission therefore raises its
		// character counter at most once.
		if ((info != null)&& (!info.IsClear) ) 
		{
			info.IsClear = clear;
			info.IsNotice = true;
			info.IsDirty = true;
			// キャラクタークリアミッションのカウンターを計算する
			if (info.MasterData.CaractorId != 0)
			{
				this.CharacterMissionCountAdd(info.MasterData.CaractorId, 1);
			}
			Debug.Log( "Mission Clear ID:" + id );
		}
	}

	// ミッションの報酬を取得する
	public void MissionRewardReceive(int id, bool recive = true)
	{
		// Only sets the flag. It does not hide the mission; visibility changes only through
		// MissionDisplay or a server update.
		UserMissionInfo info = MissionGet(id);
		if ((info != null) ) 
		{
			info.IsRewardReceived = recive;
		}
	}

	// ミッションの報酬を取得するか
	public bool IsMissionRewardReceived(int id)
	{
		// Returns false both for unknown ids and for missions that exist but have not been
		// rewarded.
		UserMissionInfo info = MissionGet(id);
		if ((info != null)&& (info.IsRewardReceived) ) 
		{
			return true;
		}
		return false;
	}

	// ミッションの表示非表示設定
	public void MissionDisplay(int id, bool disp, int index)
	{
		// ListIndex is the sort key that every GetCurrentDisplayList variant orders by.
		UserMissionInfo info = MissionGet(id);
		if ((info != null) ) 
		{
			info.IsVisible = disp;
			info.ListIndex = index;
		}
	}

	public UserMissionInfo[] GetAllList()
	{
		UserMissionInfo[] list;
		// Returns a new array each call, in dictionary enumeration order rather than sorted order.
		list = Missions.Values.ToArray();
		return list;
	}

	public UserMissionInfo[] GetCurrentDisplayList()
	{
		UserMissionInfo[] list;
		// The copy is taken first, so callers may mutate the records, though not the dictionary,
		// while they use the result.
		list = Missions.Values.ToArray();

		UserMissionInfo[] list2;
		list2 = list.Where( (item) => item.IsVisible == true ).ToArray();

		// OrderBy is a stable sort. Visible records with ListIndex 2, 0, 1 come back as 0, 1, 2,
		// and records with equal indexes keep their enumeration order.
		return ( list2.OrderBy( (item) => item.ListIndex ).ToArray() );
	}

	public UserMissionInfo[] GetCurrentDisplayListTimeUsed()
	{
		// The time windows use the in-game clock, not the device clock.
		DateTime nowTime = App.SingletonMonoBehaviour<InGameDateTime>.Instance.now;

		UserMissionInfo[] list;
		list = Missions.Values.ToArray();

		UserMissionInfo[] list2;
		list2 = list.Where( (item) => item.IsVisible == true ).ToArray();

		UserMissionInfo[] list3;
		// Both window bounds are inclusive. Visible missions whose master has UnlockTimeUsed false
		// are excluded here, not passed through.
		list3 = list2.Where( (item) => (item.MasterData.UnlockTimeUsed)&& (nowTime >= item.MasterData.UnlockStartTime)&& (nowTime <= item.MasterData.UnlockEndTime) ).ToArray();

		return ( list3.OrderBy( (item) => item.ListIndex ).ToArray() );
	}

	public UserMissionInfo[] GetCurrentDisplayList(MissionDefs.Category category)
	{
		UserMissionInfo[] list;
		list = Missions.Values.ToArray();

		UserMissionInfo[] list2;
		// Records without master data are dropped before the category is compared.
		list2 = list.Where( (item) => (item.IsVisible == true)&& (item.MasterData != null)&& (item.MasterData.Category == category) ).ToArray();

		return ( list2.OrderBy( (item) => item.ListIndex ).ToArray() );
	}

	public UserMissionInfo[] GetCurrentDisplayListTimeUsed(MissionDefs.Category category)
	{
		DateTime nowTime = App.SingletonMonoBehaviour<InGameDateTime>.Instance.now;

		UserMissionInfo[] list;
		list = Missions.Values.ToArray();

		UserMissionInfo[] list2;
		// The same filter as the category overload above, followed by the inclusive in-game time
		// window.
		list2 = list.Where( (item) => (item.IsVisible == true)&& (item.MasterData != null)&& (item.MasterData.Category == category) ).ToArray();

		UserMissionInfo[] list3;
		list3 = list2.Where( (item) => (item.MasterData.UnlockTimeUsed)&& (nowTime >= item.MasterData.UnlockStartTime)&& (nowTime <= item.MasterData.UnlockEndTime) ).ToArray();

		return ( list3.OrderBy( (item) => item.ListIndex ).ToArray() );
	}

	public UserMissionInfo[] GetCurrentDisplayListEventCommon()
	{
		// 一旦時間関係ない処理
		UserMissionInfo[] list;
		list = Missions.Values.ToArray();

		UserMissionInfo[] list2;
		// Ignores IsVisible and any time window, so hidden Event/Common records are returned too.
		// Every record needs master data for this filter.
		list2 = list.Where( (item) => (item.MasterData.Category == MissionDefs.Category.Event)&&(item.MasterData.SubCategory == MissionDefs.SubCategory.Common) ).ToArray();

		return ( list2.OrderBy( (item) => item.ListIndex ).ToArray() );
	}

	/// <summary>
	/// True when any visible mission in the category still has its notice or new flag set. The loop
	/// does not stop early, but the result is the same.
	/// </summary>
	public bool NoticeCheck(MissionDefs.Category category)
	{
		bool check = false;

		var list = GetCurrentDisplayList(category);
		for (int i = 0; i < list.Length; i++)
		{
			if ((list[i].IsNotice == true) || (list[i].IsNew == true) )
			{
				check = true;
			}
		}

		return check;
	}

	public bool NoticeCheck()
	{
		bool check = false;

		// Considers every visible mission, whatever its category.
		var list = GetCurrentDisplayList();
		for (int i = 0; i < list.Length; i++)
		{
			if ((list[i].IsNotice == true) || (list[i].IsNew == true) )
			{
				check = true;
			}
		}

		return check;
	}

	public bool CanRewardCheck(MissionDefs.Category category)
	{
		bool check = false;

		var list = GetCurrentDisplayList(category);
		for (int i = 0; i < list.Length; i++)
		{
			// Only cleared, unrewarded missions count, and Campaign missions never count. Passing
			// Category.Campaign therefore always yields false.
			if ((list[i].IsClear == true)&&(list[i].IsRewardReceived == false)&&(list[i].MasterData.Category != MissionDefs.Category.Campaign) )
			{
				check = true;
			}
		}

		return check;
	}

	public bool CanRewardCheck()
	{
		bool check = false;

		var list = GetCurrentDisplayList();
		for (int i = 0; i < list.Length; i++)
		{
			// The same rule across all visible missions. Here every visible record needs master
			// data.
			if ((list[i].IsClear == true) && (list[i].IsRewardReceived == false) && (list[i].MasterData.Category != MissionDefs.Category.Campaign) )
			{
				check = true;
			}
		}

		return check;
	}

	/// <summary>
	/// Clears both flags, but only on visible missions of the category. Hidden ones keep their
	/// flags, which NoticeCheck ignores anyway.
	/// </summary>
	public void NoticeReset(MissionDefs.Category category)
	{
		var list = GetCurrentDisplayList(category);
		for (int i = 0; i < list.Length; i++)
		{
			if (list[i].IsNotice == true)
			{
				list[i].IsNotice = false;
			}

			if (list[i].IsNew == true)
			{
				list[i].IsNew = false;
			}
		}
	}

	public void NoticeReset()
	{
		// Clears both flags on all visible missions.
		var list = GetCurrentDisplayList();
		for (int i = 0; i < list.Length; i++)
		{
			if (list[i].IsNotice == true)
			{
				list[i].IsNotice = false;
			}

			if (list[i].IsNew == true)
			{
				list[i].IsNew = false;
			}
		}
	}

	/// <summary>
	/// Removes only the mission records. Character counters and span groups stay in place.
	/// </summary>
	public void ClearUserMissionsData()
	{
		Missions.Clear();
	}

	/// <summary>
	/// Removes the daily missions locally only, with no server request, then lets MissionManager
	/// re-run its open check.
	/// </summary>
	public void DebugRestartDailyMissionData()
	{
		// The keys are copied first because removing from a Dictionary while enumerating it throws
		// InvalidOperationException.
		var keyList = new List<int>(Missions.Keys);
		foreach (var key in keyList)
		{
			if ((Missions[key] != null)&&(Missions[key].MasterData != null)&&(Missions[key].MasterData.DailyMission) )
			{
				Debug.Log("Daily Mission ID: " + Missions[key].Id + " is Cleared");
				Missions.Remove(key);
			}
		}
		App.SingletonMonoBehaviour<MissionManager>.Instance.OpenCheck ();
	}

	/// <summary>
	/// Removes every daily mission locally, then asks the server to delete the same ids. The
	/// profile's daily-reset flag is cleared either when nothing was removed or when the server
	/// reports success.
	/// </summary>
	public IEnumerator RestartDailyMissionDataFlow()
	{
		var missionIdList = new List<int>();
		var keyList = new List<int>(Missions.Keys);
		foreach (var key in keyList)
		{
			if ((Missions[key] != null)&&(Missions[key].MasterData != null)&&(Missions[key].MasterData.DailyMission) )
			{
				missionIdList.Add(Missions[key].Id);
				Debug.Log("Daily Mission ID: " + Missions[key].Id + " is Cleared");
				Missions.Remove(key);
			}
		}

		// The list is never null here. Only an empty list takes the else branch.
		if ((missionIdList != null)&&(missionIdList.Count > 0 ) )
		{
			//本当にミッション削除する
			int requestId = App.SingletonMonoBehaviour<NetworkManager>.Instance.Request( new NetworkRequestMissionDelete( missionIdList.ToArray() ) );
			// A zero request id skips the wait and the result handling, but OpenCheck still runs.
			if ( requestId != 0 )
			{
				// Yields one frame per poll, so the caller must run this as a coroutine.
				while( App.SingletonMonoBehaviour<NetworkManager>.Instance.RequestIsDone(requestId) == false )
				{
					yield return null;
				}
				
				var r = App.SingletonMonoBehaviour<NetworkManager>.Instance.GetRequestObj( requestId ) as NetworkRequestMissionDelete;
				Debug.Log("MissionDelete Result:" + r.response.result_code );
				// result_code 0 counts as success. Only then is m_IsResetDailyMission cleared and
				// the user data saved; on failure the flag stays set.
				if (r.response.result_code == 0)
				{
					Debug.Log("MissionDelete SUCCESS");
					App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_IsResetDailyMission = false;
					App.SingletonMonoBehaviour<UserDataManager>.Instance.SaveData ();
				}
				else
				{
					Debug.Log("MissionDelete ERROR");
				}
			}

			// Runs whatever the request outcome, but only when at least one daily mission was
			// removed.
			App.SingletonMonoBehaviour<MissionManager>.Instance.OpenCheck ();
		}
		else
		{
			//ミッションなくても解除はしないといけないので解除する
			App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_IsResetDailyMission = false;
		}
	}

	/// <summary>
	/// With isOpen true, removes only time-windowed Event/Common missions that are outside their
	/// window, and also files them as drops in their span group. With isOpen false, removes every
	/// time-windowed Event mission of any subcategory, regardless of the current time. The removed
	/// ids are then sent for server deletion.
	/// </summary>
	public IEnumerator DeleteOutOfDateEventMissionFlow( bool isOpen )
	{
		// Without a UserDataManager instance nothing is removed and no request is sent.
		if( App.SingletonMonoBehaviour<UserDataManager>.Instance == null )
		{
			yield break;
		}
		var user = App.SingletonMonoBehaviour<UserDataManager>.Instance.Mission;
		var missionIdList = new List<int>();
		if( isOpen == true )
		{
			var keyList = new List<int>(Missions.Keys);
			foreach (var key in keyList)
			{
				if ((Missions[key] != null)&&(Missions[key].MasterData != null) )
				{
					if( ( Missions[key].MasterData.UnlockTimeUsed == true ) &&
					    ( Missions[key].MasterData.Category == MissionDefs.Category.Event ) &&
					    ( Missions[key].MasterData.SubCategory == MissionDefs.SubCategory.Common ) )
					{
						DateTime startTime = Missions[key].MasterData.UnlockStartTime;
						DateTime endTime = Missions[key].MasterData.UnlockEndTime;
						DateTime nowTime = App.SingletonMonoBehaviour<InGameDateTime>.Instance.now;
						// The window is inclusive, so a mission whose UnlockEndTime equals now is
						// kept.
						if( ( nowTime < startTime )||( nowTime > endTime ) )
						{
							missionIdList.Add( Missions[key].Id );
							Debug.Log( "Event Mission ID: " + Missions[key].Id + " is Cleared" );
							// Looks the span kind up through master data, not through Missions, so
							// it still works after the record is removed below.
							this.SetDeleteEventCommonMission( Missions[key].Id );
							Missions.Remove( key );
						}
					}
				}
			}
		}
		else
		{
			var keyList = new List<int>(Missions.Keys);
			foreach (var key in keyList)
			{
				if ((Missions[key] != null)&&(Missions[key].MasterData != null) )
				{
					// The current time is not checked in this branch.
					if( ( Missions[key].MasterData.UnlockTimeUsed == true ) &&
					    ( Missions[key].MasterData.Category == MissionDefs.Category.Event ) )
					{
						missionIdList.Add( Missions[key].Id );
						Debug.Log( "Event Mission ID: " + Missions[key].Id + " is Cleared" );
						Missions.Remove( key );
					}
				}
			}
		}

		if ((missionIdList != null)&&(missionIdList.Count > 0 ) )
		{
			//本当にミッション削除する
			int requestId = App.SingletonMonoBehaviour<NetworkManager>.Instance.Request( new NetworkRequestMissionDelete( missionIdList.ToArray() ) );
			if ( requestId != 0 )
			{
				while( App.SingletonMonoBehaviour<NetworkManager>.Instance.RequestIsDone(requestId) == false )
				{
					yield return null;
				}
				
				var r = App.SingletonMonoBehaviour<NetworkManager>.Instance.GetRequestObj( requestId ) as NetworkRequestMissionDelete;
				// The result object is null-checked here. A null result is reported as an error.
				if( r != null )
				{
					Debug.Log( "MissionDelete Result:" + r.response.result_code );
				}
				if( ( r != null ) && ( r.response.result_code == 0 ) )
				{
					Debug.Log("MissionDelete SUCCESS");
				}
				else
				{
					Debug.Log("MissionDelete ERROR");
				}
			}
		}
	}

	/// <summary>
	/// Removes locally only. A missing id is ignored.
	/// </summary>
	public void RemoveCommonMissionData( int deleteId )
	{
		if( Missions.ContainsKey( deleteId ) )
		{
			Missions.Remove( deleteId );
		}
	}

	/// <summary>
	/// Removes each listed id that exists locally. deleteIds must not be null.
	/// </summary>
	public void RemoveCommonMissionData( int[] deleteIds )
	{
		for( int i = 0; i < deleteIds.Length; i++ )
		{
			if( Missions.ContainsKey( deleteIds[ i ] ) )
			{
				Missions.Remove( deleteIds[ i ] );
			}
		}
	}

	/// <summary>
	/// Sends only the server delete and does not touch Missions. Pair it with
	/// RemoveCommonMissionData to remove the records locally as well.
	/// </summary>
	public IEnumerator RemoveCommonMissionDataFlow( int[] deleteId )
	{
		int requestId = App.SingletonMonoBehaviour<NetworkManager>.Instance.Request( new NetworkRequestMissionDelete( deleteId ) );
		if ( requestId != 0 )
		{
			while( App.SingletonMonoBehaviour<NetworkManager>.Instance.RequestIsDone(requestId) == false )
			{
				yield return null;
			}
			
			var r = App.SingletonMonoBehaviour<NetworkManager>.Instance.GetRequestObj( requestId ) as NetworkRequestMissionDelete;
			
			Debug.Log("MissionDelete Result:" + r.response.result_code );
			if (r.response.result_code == 0)
			{
				Debug.Log("MissionDelete SUCCESS");
			}
			else
			{
				Debug.Log("MissionDelete ERROR");
			}
		}
	}

	// ミッションを上書き設定する
	public int UpdateUserMissionsData(int missionID, bool achievement, bool rewarded, int current_value, int base_value, string regi_time, bool indicate_new, bool indicate_notice)
	{
		// Replaces a mission record with server values, adding it if it is new. The replacement is
		// visible unless it is both cleared and rewarded, and its ListIndex is reset to 0.
		Debug.Log("Update mission Data......  id: " + missionID + " .... achievement: " + achievement + " ...... rewarded: " + rewarded);

		// id に対応するミッションを取得する
		UserMissionInfo newUserInfo = new UserMissionInfo(missionID);
		newUserInfo.IsClear = achievement;
		newUserInfo.IsRewardReceived = rewarded;
		newUserInfo.CurrentValue = current_value;
		newUserInfo.BaseValue = base_value;
		newUserInfo.RegestTime = regi_time;
		newUserInfo.IsNew = indicate_new;
		newUserInfo.IsNotice = indicate_notice;
		newUserInfo.ListIndex = 0;

		if ((newUserInfo.IsRewardReceived == true)&&(newUserInfo.IsClear == true) )
		{
			newUserInfo.IsVisible = false;
		}
		else
		{
			newUserInfo.IsVisible = true;
		}

		// TryGetValue overwrites info, setting it to null when the id is absent, so the object
		// built on the line above is never kept.
		UserMissionInfo info = new UserMissionInfo(missionID);
		Missions.TryGetValue(missionID, out info);
		
		if (info == null)
		{
			Missions.Add(missionID, newUserInfo);
		}
		else
		{
			Debug.Log("Already exist mission ID : " + missionID);
			// Only the local tracking fields OldValue, IsRegisted and IsDirty survive from the old
			// record. Every other field, including IsVisible, comes from the server data.
			newUserInfo.OldValue = info.OldValue;
			newUserInfo.IsRegisted = info.IsRegisted;
			newUserInfo.IsDirty = info.IsDirty;
			Missions[missionID] = newUserInfo;
		}
		
		return missionID;
	}

	// ミッションを復元設定する。
	public int RestoreUserMissionsData(int missionID, bool achievement, bool rewarded, int current_value, int base_value, string regi_time, bool indicate_new, bool indicate_notice)
	{
		Debug.Log("Restore mission Data......  id: " + missionID + " .... achievement: " + achievement + " ...... rewarded: " + rewarded);
		
		// id に対応するミッションを取得する
		UserMissionInfo newUserInfo = new UserMissionInfo(missionID);
		newUserInfo.IsClear = achievement;
		newUserInfo.IsRewardReceived = rewarded;
		newUserInfo.CurrentValue = current_value;
		newUserInfo.BaseValue = base_value;
		newUserInfo.RegestTime = regi_time;
		newUserInfo.IsNew = indicate_new;
		newUserInfo.IsNotice = indicate_notice;
		newUserInfo.OldValue = current_value;
		newUserInfo.IsRegisted = true;
		newUserInfo.IsDirty = false;
		newUserInfo.ListIndex = 0;
		
		// Uses the same visibility rule as UpdateUserMissionsData: the record is hidden only when
		// it is both cleared and rewarded.
		if ((newUserInfo.IsRewardReceived == true)&&(newUserInfo.IsClear == true) )
		{
			newUserInfo.IsVisible = false;
		}
		else
		{
			newUserInfo.IsVisible = true;
		}
		
		UserMissionInfo info = new UserMissionInfo(missionID);
		Missions.TryGetValue(missionID, out info);
		
		if (info == null)
		{
			Missions.Add(missionID, newUserInfo);
		}
		else
		{
			Debug.Log("Already exist mission ID : " + missionID);
			// Unlike the update path, nothing from an existing record is kept.
			Missions[missionID] = newUserInfo;
		}

		if( App.SingletonMonoBehaviour<MasterDataManager>.Instance != null )
		{
			var masterData = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterMissionData( missionID );
			// An uncleared mission whose master has AppearCharacter above 0 registers itself with
			// MapCharacterController.
			if( ( masterData != null )&&( masterData.AppearCharacter > 0 )&&( newUserInfo.IsClear == false ) )
			{
				App.SingletonMonoBehaviour<MapCharacterController>.Instance.SetNewMapCharacter( missionID );
			}
		}
		
		return missionID;
	}

	public int CharacterMissionCountGet(int characterId)
	{
		UserMissionCountInfo info = null;
		if (CharacterMissionCount.TryGetValue(characterId, out info))
		{
			return info.Count;
		}
		return 0;
	}
	
	public void ClearCharacterMissionCount()
	{
		// Removes only the counters. Mission records stay in place.
		CharacterMissionCount.Clear();
	}
	
	/// <summary>
	/// Overwrites the count, creating the entry when it is missing.
	/// </summary>
	public void CharacterMissionCountSet(int characterId, int count)
	{
		if (CharacterMissionCount.ContainsKey(characterId))
		{
			CharacterMissionCount[characterId].Count	= count;
		}
		else
		{
			CharacterMissionCount.Add(characterId, new UserMissionCountInfo(characterId, count));
		}
	}
	
	/// <summary>
	/// Adds to an existing count or starts a new one at count. Two default calls for a new
	/// character give 2.
	/// </summary>
	public void CharacterMissionCountAdd(int characterId, int count = 1)
	{
		if (CharacterMissionCount.ContainsKey(characterId))
		{
			CharacterMissionCount[characterId].Count	+= count;
		}
		else
		{
			CharacterMissionCount.Add(characterId, new UserMissionCountInfo(characterId, count));
		}
	}
	
	/// <summary>
	/// Returns the ids of every Character/Common mission regardless of visibility. Every stored
	/// record needs master data for this filter.
	/// </summary>
	public int[] CheckAndGetCommonCharacterMissionIds()
	{
		UserMissionInfo[] list;
		list = Missions.Values.ToArray();

		UserMissionInfo[] list2;
		list2 = list.Where( (item) => item.MasterData.Category == MissionDefs.Category.Character && item.MasterData.SubCategory == MissionDefs.SubCategory.Common ).ToArray();

		System.Collections.Generic.List<int> idList = new System.Collections.Generic.List<int>();
		for (int i = 0; i < list2.Length; i++)
		{
			idList.Add(list2[i].Id);
		}

		return idList.ToArray();
	}

	/// <summary>
	/// Finds the first group with the mission's SpanKind and moves the id from chosen to drop. An
	/// id that was not chosen in that group is left untouched.
	/// </summary>
	public void SetDeleteEventCommonMission( int deleteID )
	{
		if( ( EventCommonMissions == null ) || ( EventCommonMissions.Count <= 0 ) )
		{
			return;
		}
		var masterData = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterMissionData( deleteID );
		if( masterData != null )
		{
			for( int i = 0; i < EventCommonMissions.Count; i++ )
			{
				if( EventCommonMissions[ i ].SpanKind == masterData.SpanKind )
				{
					EventCommonMissions[ i ].RemoveChosenMission( deleteID );
					break;
				}
			}
		}
	}
	
	/// <summary>
	/// Syncs the groups with the currently time-enabled Event/Common master entries. The first
	/// master entry seen for each SpanKind supplies that group's SpanNum and SpanMethod. Missing
	/// kinds get new groups that request a lottery, and groups whose kind is gone are removed.
	/// </summary>
	public void RefleshSpanEventCommonMission()
	{
		if( EventCommonMissions == null )
		{
			return;
		}
		
		var masterCommonArray = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterMissionDataListInCategoryTimeUsed(MissionDefs.Category.Event, MissionDefs.SubCategory.Common);
		
		if( ( masterCommonArray == null ) || ( masterCommonArray.Length <= 0 ) )
		{
			// When no time-enabled master entries exist, every group is dropped.
			EventCommonMissions.Clear();
			return;
		}
		
		List<int> spanKindList = new List<int>();
		
		Dictionary<int, int> spanNumDic = new Dictionary<int, int>();
		Dictionary<int, MissionDefs.SpanMethodDefine> spanMethodDic = new Dictionary<int, MissionDefs.SpanMethodDefine>();
		
		for( int i = 0; i < masterCommonArray.Length; i++ )
		{
			if( spanKindList.Contains( masterCommonArray[ i ].SpanKind ) == false )
			{
				spanKindList.Add( masterCommonArray[ i ].SpanKind );
				
				if( spanNumDic.ContainsKey( masterCommonArray[ i ].SpanKind ) == false )
				{
					spanNumDic.Add( masterCommonArray[ i ].SpanKind, masterCommonArray[ i ].SpanNum );
				}
				
				if( spanMethodDic.ContainsKey( masterCommonArray[ i ].SpanKind ) == false )
				{
					spanMethodDic.Add( masterCommonArray[ i ].SpanKind, masterCommonArray[ i ].SpanMethod );
				}
			}
		}
		
		int spanNum = 0;
		MissionDefs.SpanMethodDefine spanMethod = MissionDefs.SpanMethodDefine.None;
		
		if( ( spanKindList != null ) && ( spanKindList.Count > 0 ) )
		{
			// With no groups yet, one group is created per span kind, in master order.
			if( EventCommonMissions.Count <= 0 )
			{
				for( int i = 0; i < spanKindList.Count; i++ )
				{
					// spanNum and spanMethod are reused across iterations, but every kind in
					// spanKindList has an entry in both dictionaries, so these lookups always hit.
					spanNumDic.TryGetValue( spanKindList[ i ], out spanNum );
					spanMethodDic.TryGetValue( spanKindList[ i ], out spanMethod );
					
					CreateSpanEventCommonMission( spanKindList[ i ], spanNum, spanMethod );
				}
			}
			else
			{
				for( int i = 0; i < spanKindList.Count; i++ )
				{
					if( EventCommonMissions.Any( (item) => item.SpanKind == spanKindList[ i ] ) == false )
					{
						spanNumDic.TryGetValue( spanKindList[ i ], out spanNum );
						spanMethodDic.TryGetValue( spanKindList[ i ], out spanMethod );
						
						CreateSpanEventCommonMission( spanKindList[ i ], spanNum, spanMethod );
					}
				}
				
				// Iterates backwards so that removing a group does not shift groups that have not
				// been visited yet.
				for( int i = EventCommonMissions.Count - 1; i >= 0; i-- )
				{
					if( spanKindList.Any( (item) => item == EventCommonMissions[ i ].SpanKind ) == false )
					{
						EventCommonMissions.Remove( EventCommonMissions[ i ] );
					}
				}
			}
		}
		else
		{
			EventCommonMissions.Clear();
		}
	}

	public void DeleteAllSpanEventCommonMission()
	{
		if( EventCommonMissions == null )
		{
			return;
		}
		EventCommonMissions.Clear();
	}

	/// <summary>
	/// A new group starts with empty lists and LotteryRequest true, so the next
	/// CheckAndLotteryEventCommonMissions call fills it.
	/// </summary>
	public void CreateSpanEventCommonMission( int spanKind, int spanNum, MissionDefs.SpanMethodDefine spanMethod )
	{
		EventCommonMissionInfo addInfo = new EventCommonMissionInfo();
		addInfo.SpanKind = spanKind;
		addInfo.SpanNum = spanNum;
		addInfo.SpanMethod = spanMethod;
		addInfo.LotteryRequest = true;
		EventCommonMissions.Add( addInfo );
	}

	/// <summary>
	/// Seeds a group with one existing mission, filed as a drop if it was rewarded and as chosen
	/// otherwise. LotteryRequest stays false until CheckEventCommonMissions finds the group short
	/// of picks.
	/// </summary>
	public void RestoreSpanEventCommonMission( int spanKind, int spanNum, MissionDefs.SpanMethodDefine spanMethod, int setId, bool isRewarded )
	{
		EventCommonMissionInfo addInfo = new EventCommonMissionInfo();
		addInfo.SpanKind = spanKind;
		addInfo.SpanNum = spanNum;
		addInfo.SpanMethod = spanMethod;
		addInfo.LastChooseMissionId = setId;
		if( isRewarded == true )
		{
			addInfo.DropMissions.Add( setId );
		}
		else
		{
			addInfo.ChosenMissions.Add( setId );
		}
		EventCommonMissions.Add( addInfo );
	}

	/// <summary>
	/// Updates the matching group's settings and files the id in it. A SpanKind with no group is
	/// ignored.
	/// </summary>
	public void AddInSpanEventCommonMission( int spanKind, int spanNum, MissionDefs.SpanMethodDefine spanMethod, int setId, bool isRewarded )
	{
		int spanPos = -1;

		for( int i = 0; i < EventCommonMissions.Count; i++ )
		{
			if( EventCommonMissions[ i ].SpanKind == spanKind )
			{
				EventCommonMissions[ i ].SpanNum = spanNum;
				EventCommonMissions[ i ].SpanMethod = spanMethod;
				EventCommonMissions[ i ].LastChooseMissionId = setId;

				spanPos = i;

				break;
			}
		}

		if( spanPos != -1 )
		{
			if( isRewarded == true )
			{
				// RemoveChosenMission already adds the id to the drops when it was chosen.
				// SetDropMission covers an id that was never chosen, and its duplicate check keeps
				// the id listed once.
				EventCommonMissions[ spanPos ].RemoveChosenMission( setId );
				EventCommonMissions[ spanPos ].SetDropMission( setId );
			}
			else
			{
				EventCommonMissions[ spanPos ].SetChosenMission( setId );
			}
		}
	}

	/// <summary>
	/// True when at least one group is waiting for a lottery.
	/// </summary>
	public bool IsNeedLotteryEventCommonMission()
	{
		if( ( EventCommonMissions == null ) || ( EventCommonMissions.Count <= 0 ) )
		{
			return false;
		}

		for( int i = 0; i < EventCommonMissions.Count; i++ )
		{
			if( EventCommonMissions[ i ].LotteryRequest == true ) return true;
		}

		return false;
	}

	/// <summary>
	/// True when any group has ids waiting to be deleted.
	/// </summary>
	public bool IsNeedDeleteEventCommonMission()
	{
		if( ( EventCommonMissions == null ) || ( EventCommonMissions.Count <= 0 ) )
		{
			return false;
		}

		for( int i = 0; i < EventCommonMissions.Count; i++ )
		{
			if( ( EventCommonMissions[ i ].DropMissions.Count > 0 ) ) return true;
		}
		
		return false;
	}

	/// <summary>
	/// Drains every group's drop list: the ids are returned and the lists are emptied, so a second
	/// call returns an empty array. The caller must delete the returned ids, because they are not
	/// kept here. The result is null only when there is no group list at all.
	/// </summary>
	public int[] CheckAndGetDeleteMissionIds()
	{
		if( EventCommonMissions == null )
		{
			return null;
		}

		List<int> deleteList = new List<int>();

		for( int i = 0; i < EventCommonMissions.Count; i++ )
		{
			if( ( EventCommonMissions[ i ].DropMissions == null ) || ( EventCommonMissions[ i ].DropMissions.Count <= 0 ) )
			{
				continue;
			}
			for( int j = 0; j < EventCommonMissions[ i ].DropMissions.Count; j++ )
			{
				deleteList.Add( EventCommonMissions[ i ].DropMissions[ j ] );
			}
			EventCommonMissions[ i ].DropMissions.Clear();
		}

		return deleteList.ToArray();
	}

	public void CheckEventCommonMissions()
	{
		if( EventCommonMissions == null )
		{
			return;
		}
		
		for( int i = 0; i < EventCommonMissions.Count; i++ )
		{
			int spanNum = 0;

			// Iterates backwards because SetDeleteEventCommonMission removes entries from this
			// same ChosenMissions list during the loop.
			for( int j = EventCommonMissions[ i ].ChosenMissions.Count - 1; j >= 0; j-- )
			{
				int missionId = EventCommonMissions[ i ].ChosenMissions[ j ];
				
				//ミッションが期限切れの場合はダメ、ユーザーデータがあるかどうかもチェック
				
				var userInfo = this.MissionGet( missionId );
				if( userInfo != null )
				{
					// Remembers the master SpanNum from the records that have one. The group uses
					// it below to repair a SpanNum that is not positive.
					spanNum = userInfo.MasterData.SpanNum;
					// A record that is neither registered nor dirty is kept as chosen without any
					// expiry check.
					if( ( userInfo.IsRegisted == false ) && ( userInfo.IsDirty == false ) )
					{
						continue;
					}
				}
				else
				{
					//UserDataに存在しない場合もミッションは期限切れとみなす（ダメ
					this.SetDeleteEventCommonMission( missionId );
					continue;
				}
				
				var masterData = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterMissionData( missionId );
				if( masterData != null )
				{
					// Only time-windowed masters can stay chosen, and only while now is inside
					// their inclusive window. A master without a window is always dropped.
					if( masterData.UnlockTimeUsed == true )
					{
						DateTime startTime = masterData.UnlockStartTime;
						DateTime endTime = masterData.UnlockEndTime;
						DateTime nowTime = App.SingletonMonoBehaviour<InGameDateTime>.Instance.now;
						if( ( nowTime < startTime )||( nowTime > endTime ) )
						{
							this.SetDeleteEventCommonMission( missionId );
						}
					}
					else
					{
						this.SetDeleteEventCommonMission( missionId );
					}
				}
				else
				{
					//MasterDataに存在しない場合もミッションは期限切れとみなす（ダメ
					this.SetDeleteEventCommonMission( missionId );
				}
			}

			//範囲数が０以下の場合（正しくないデータがある場合）
			if( EventCommonMissions[ i ].SpanNum <= 0 )
			{
				if( spanNum > 0 )
				{
					// For example, a group stored with SpanNum 0 whose chosen records report
					// SpanNum 3 becomes 3.
					EventCommonMissions[ i ].SpanNum = spanNum;
				}
			}
			
			//ミッション抽選する
			if( EventCommonMissions[ i ].ChosenMissions.Count < EventCommonMissions[ i ].SpanNum )
			{
				EventCommonMissions[ i ].LotteryRequest = true;
			}
		}
	}
	
	/// <summary>
	/// Rebuilds span-group membership from the Event/Common mission records themselves, hidden ones
	/// included. Rewarded records go to the drops and the rest to the chosen list.
	/// </summary>
	public void CheckAndRestoreEventCommonMissions()
	{
		var infoList = this.GetCurrentDisplayListEventCommon();
		if( ( infoList != null ) && ( infoList.Length > 0 ) )
		{
			for( int i = 0; i < infoList.Length; i++ )
			{
				// The first record of a SpanKind creates the group through
				// RestoreSpanEventCommonMission. Later records of the same kind are merged in
				// through AddInSpanEventCommonMission.
				if( EventCommonMissions.Any( (item) => item.SpanKind == infoList[ i ].MasterData.SpanKind ) == false )
				{
					this.RestoreSpanEventCommonMission( infoList[ i ].MasterData.SpanKind, infoList[ i ].MasterData.SpanNum, infoList[ i ].MasterData.SpanMethod, infoList[ i ].Id, infoList[ i ].IsRewardReceived );
				}
				else
				{
					this.AddInSpanEventCommonMission( infoList[ i ].MasterData.SpanKind, infoList[ i ].MasterData.SpanNum, infoList[ i ].MasterData.SpanMethod, infoList[ i ].Id, infoList[ i ].IsRewardReceived );
				}
			}
		}
	}
	
	/// <summary>
	/// Creates an empty group that requests a lottery when the mission's SpanKind has no group yet,
	/// and returns true in that case.
	/// </summary>
	public bool CheckAndOpenSpanEventCommonMissions( int missionId )
	{
		var masterData = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterMissionData( missionId );
		if( ( masterData != null ) && ( EventCommonMissions.Any( (item) => item.SpanKind == masterData.SpanKind ) == false ) )
		{
			this.CreateSpanEventCommonMission( masterData.SpanKind, masterData.SpanNum, masterData.SpanMethod );
			return true;
		}
		return false;
	}

	/// <summary>
	/// For each group that requests a lottery, builds a candidate pool from that span kind's master
	/// entries, filters it, and draws until the group holds SpanNum chosen missions. Returns all
	/// newly drawn ids and saves user data when any were drawn.
	/// </summary>
	public int[] CheckAndLotteryEventCommonMissions()
	{
		if( EventCommonMissions == null )
		{
			return null;
		}
		
		List<int> restoreIdList = new List<int>();
		
		for( int i = 0; i < EventCommonMissions.Count; i++ )
		{
			if( EventCommonMissions[ i ].LotteryRequest == true )
			{
				//スパン種毎のマスタデータ全部取得する
				var masterSpanDataArray = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterMissionDataListInCategorySpanKind( MissionDefs.Category.Event, MissionDefs.SubCategory.Common, EventCommonMissions[ i ].SpanKind );
				
				List<int> idList = new List<int>();
				
				if( ( masterSpanDataArray != null ) && ( masterSpanDataArray.Length > 0 ) )
				{
					for( int j = 0; j < masterSpanDataArray.Length; j++ )
					{
						idList.Add( masterSpanDataArray[ j ].Id );
					}
				}
				
				if( ( idList != null ) && ( idList.Count > 0 ) )
				{
					// In Loop mode the chosen and dropped ids stay in the pool, so the rotation
					// can come back to them.
					if( EventCommonMissions[ i ].SpanMethod == MissionDefs.SpanMethodDefine.Loop )
					{
						//Loop の場合は選択済みを外さない
					}
					else
					{
						//選択したミッションがあれば外す
						var haveIds = EventCommonMissions[ i ].ChosenMissions.ToArray();
						for( int k = 0; k < haveIds.Length; k++ )
						{
							if( idList.Any( (item) => item == haveIds[ k ] ) == true )
							{
								idList.Remove( haveIds[ k ] );
							}
						}
						var dropIds = EventCommonMissions[ i ].DropMissions.ToArray();
						for( int k = 0; k < dropIds.Length; k++ )
						{
							if( idList.Any( (item) => item == dropIds[ k ] ) == true )
							{
								idList.Remove( dropIds[ k ] );
							}
						}
					}
					
					//解放条件を満たさないものを外す
					var checkIds = idList.ToArray();
					for( int j = 0; j < checkIds.Length; j++ )
					{
						var masterData = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterMissionData( checkIds[ j ] );
						if( masterData != null )
						{
							// skipCheck true means the id is eligible, and any unlock entry can
							// reject it. A non-negative Value is a minimum, while a negative Value
							// caps the quantity at -Value. With a Level Value of -10, level 11 is
							// rejected; with a Value of 5, level 4 is rejected.
							bool skipCheck = true;
							for( int k = 0; k < masterData.UnlockDataList.Length; k++ )
							{
								var unlockData = masterData.UnlockDataList[ k ];
								switch( unlockData.Type )
								{
								case MissionDefs.UnlockType.Mission:
										var missionInfo = App.SingletonMonoBehaviour<UserDataManager>.Instance.Mission.MissionGet( unlockData.TableId );
										// A negative Value requires that the target mission has
										// not been rewarded. Otherwise the target must exist and
										// have been rewarded.
										if( unlockData.Value < 0 )
										{
											if( ( missionInfo != null )&&( missionInfo.IsRewardReceived == true ) )
											{
												skipCheck = false;
											}
										}
										else
										{
											if(( missionInfo == null )||( missionInfo.IsRewardReceived == false ) )
											{
												skipCheck = false;
											}
										}
										break;
								case MissionDefs.UnlockType.DecoParts:
										var itemCount = App.SingletonMonoBehaviour<UserDataManager>.Instance.Items.GetDecoPartsNum( unlockData.TableId );
										// A negative Value requires the player to own none of the
										// part. Otherwise at least one must be owned.
										if( unlockData.Value < 0 )
										{
											if( itemCount > 0 )
											{
												skipCheck = false;
											}
										}
										else
										{
											if( itemCount <= 0 )
											{
												skipCheck = false;
											}
										}
										break;
								case MissionDefs.UnlockType.Level:
										if( unlockData.Value < 0 )
										{
											if( App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_UserLevel > ( - unlockData.Value ) )
											{
												skipCheck = false;
											}
										}
										else if( App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_UserLevel < unlockData.Value )
										{
											skipCheck = false;
										}
										break;
								case MissionDefs.UnlockType.Coin:
										if( unlockData.Value < 0 )
										{
											if( App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_Coin > ( - unlockData.Value ) )
											{
												skipCheck = false;
											}
										}
										else if( App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_Coin < unlockData.Value )
										{
											skipCheck = false;
										}
										break;
								case MissionDefs.UnlockType.Apple:
										if( unlockData.Value < 0 )
										{
											if( App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_Apple > ( - unlockData.Value ) )
											{
												skipCheck = false;
											}
										}
										else if( App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_Apple < unlockData.Value )
										{
											skipCheck = false;
										}
										break;
								case MissionDefs.UnlockType.Diamond:
								// Diamond and Money both compare against m_Gem.
								case MissionDefs.UnlockType.Money:
										if( unlockData.Value < 0 )
										{
											if( App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_Gem > ( - unlockData.Value ) )
											{
												skipCheck = false;
											}
										}
										else if( App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_Gem < unlockData.Value )
										{
											skipCheck = false;
										}
										break;
								case MissionDefs.UnlockType.HappyPoint:
								case MissionDefs.UnlockType.HappyPointHokkaido:
								case MissionDefs.UnlockType.HappyPointTohoku:
								case MissionDefs.UnlockType.HappyPointKanto:
								case MissionDefs.UnlockType.HappyPointChubu:
								case MissionDefs.UnlockType.HappyPointKinki:
								case MissionDefs.UnlockType.HappyPointChugoku:
								case MissionDefs.UnlockType.HappyPointShikoku:
								case MissionDefs.UnlockType.HappyPointKyusyu:
										int planeAreaIndex = 0;
										// When m_PlayWorld is 1, the area index comes from the
										// unlock type, from Hokkaido 1 to Kyusyu 8, and plain
										// HappyPoint keeps index 0. In any other world, TableId is
										// the index.
										if( App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_PlayWorld == 1 )
										{
											switch( unlockData.Type )
											{
											case MissionDefs.UnlockType.HappyPointHokkaido:
												planeAreaIndex = 1;
												break;
											case MissionDefs.UnlockType.HappyPointTohoku:
												planeAreaIndex = 2;
												break;
											case MissionDefs.UnlockType.HappyPointKanto:
												planeAreaIndex = 3;
												break;
											case MissionDefs.UnlockType.HappyPointChubu:
												planeAreaIndex = 4;
												break;
											case MissionDefs.UnlockType.HappyPointKinki:
												planeAreaIndex = 5;
												break;
											case MissionDefs.UnlockType.HappyPointChugoku:
												planeAreaIndex = 6;
												break;
											case MissionDefs.UnlockType.HappyPointShikoku:
												planeAreaIndex = 7;
												break;
											case MissionDefs.UnlockType.HappyPointKyusyu:
												planeAreaIndex = 8;
												break;
											}
										}
										else
										{
											planeAreaIndex = unlockData.TableId;
										}
										if( unlockData.Value < 0 )
										{
											if( App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_HappyPoint[ planeAreaIndex ] > ( - unlockData.Value ) )
											{
												skipCheck = false;
											}
										}
										else if( App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_HappyPoint[ planeAreaIndex ] < unlockData.Value )
										{
											skipCheck = false;
										}
										break;
								case MissionDefs.UnlockType.CharacterMission:
										if( unlockData.Value < 0 )
										{
											if( App.SingletonMonoBehaviour<UserDataManager>.Instance.Mission.CharacterMissionCountGet( unlockData.TableId ) > ( - unlockData.Value ) )
											{
												skipCheck = false;
											}
										}
										else if( App.SingletonMonoBehaviour<UserDataManager>.Instance.Mission.CharacterMissionCountGet( unlockData.TableId ) < unlockData.Value )
										{
											skipCheck = false;
										}
										break;
								case MissionDefs.UnlockType.None:
										break;
								// An unknown unlock type rejects the candidate rather than letting
								// it through.
								default:
										Debug.LogWarning( "Unknown Mission Unlock Type! ID:" + masterData.Id );
										skipCheck = false;
										break;
								}
							
								// The first failed condition ends the scan for this candidate.
								if( skipCheck == false ) break;
							}
							
							if( skipCheck == false )
							{
								idList.Remove( checkIds[ j ] );
							}
						}
					}
				}

				// With an empty pool nothing is drawn and LotteryRequest stays true, so the next
				// call tries again.
				if( ( idList != null ) && ( idList.Count > 0 ) )
				{
					//新規抽選分の数字をだし、idListから削除する
					
					//選んだ数ぶんループ
					for( int j = EventCommonMissions[ i ].SpanNum - EventCommonMissions[ i ].ChosenMissions.Count, k = 0; k < j; k++ )
					{
						int newRand = 0;
						if( EventCommonMissions[ i ].SpanMethod == MissionDefs.SpanMethodDefine.Loop )
						{
							//最後取ったIndexから取る
							int checkIndex = 0;
							// Loop mode picks the pool entry after LastChooseMissionId, wrapping
							// to the start. With pool [10,11,12], a last id of 11 gives 12 and a
							// last id of 12 gives 10. When the last id is not in the pool, the
							// first entry is used.
							for( int m = 0; m < idList.Count; m++ )
							{
								if( idList[ m ] == EventCommonMissions[ i ].LastChooseMissionId )
								{
									if( ( m + 1 ) >= idList.Count )
									{
										checkIndex = idList[ 0 ];
									}
									else
									{
										checkIndex = idList[ m + 1 ];
									}
									break;
								}
							}
							if( checkIndex == 0 )
							{
								checkIndex = idList[ 0 ];
							}
							newRand = checkIndex;
						}
						else
						{
							//次に取得するものが0以上かどうかの問題があるのでIndexの話に変えます
							int checkIndex = UnityEngine.Random.Range( 0, idList.Count );
							newRand = idList[ checkIndex ];
						}
						EventCommonMissions[ i ].LastChooseMissionId = newRand;
						restoreIdList.Add( newRand );
						EventCommonMissions[ i ].ChosenMissions.Add( newRand );
						// Removing the picked id keeps later draws in the same pass from repeating
						// it.
						idList.Remove( newRand );
						
						if( idList.Count <= 0 )
						{
							break;
						}
					}
					
					EventCommonMissions[ i ].LotteryRequest = false;
				}
			}
		}

		// Saves only when at least one id was drawn.
		if( restoreIdList.Count > 0 )
		{
			App.SingletonMonoBehaviour<UserDataManager>.Instance.SaveData();
		}

		return restoreIdList.ToArray();
	}

	// ダミーセーブデータの作成
	public void CreateDummyData()
	{

	}

	// セーブ
	public void SaveData()
	{
		// Each save takes a fresh snapshot of all three collections and writes it under the single
		// "missionData" key.
		UserMissionInfo[] array = Missions.Values.ToArray();
		UserMissionCountInfo[] countArray = CharacterMissionCount.Values.ToArray();
		EventCommonMissionInfo[] eventCommonArray = EventCommonMissions.ToArray();
		UserMissionDataArray data = new UserMissionDataArray(array, countArray, eventCommonArray);
		
		PlayerPrefsUtils.SetObject<UserMissionDataArray>("missionData", data);
	}

	// ロード
	public void LoadData()
	{
		UserMissionDataArray data = PlayerPrefsUtils.GetObject<UserMissionDataArray>("missionData");
		if (data != null)
		{
			// Replaces the mission dictionary. ToDictionary throws ArgumentException when two
			// stored records share an Id.
			Missions = data.Array.ToDictionary(( UserMissionInfo item ) => item.Id );
			if (data.CountArray != null)
			{
				// The counters are replaced only when the saved data contains them. Otherwise the
				// in-memory counters stay as they are.
				CharacterMissionCount = data.CountArray.ToDictionary(( UserMissionCountInfo item ) => item.Id );
			}
			if (data.EventCommonArray != null)
			{
				// AddRange appends the stored groups to the groups already in memory rather than
				// replacing them.
				EventCommonMissions.AddRange(data.EventCommonArray);
			}
		}
	}
}
