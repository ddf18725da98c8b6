/*
 * Keeps a player's item inventory: board items, crystals, event points and avatar parts in arrays,
 * and decoration parts in a dictionary keyed by unique ID. The query methods filter that
 * dictionary by master ID, world, region, level and rarity. An argument of 0 usually turns a
 * filter off, and a World of 0 marks a part as not placed. The harvest methods take the current
 * play world's parts through the UserDataManager singleton, check them against capacity caps, and
 * then reset their resources or credit coins, apples, crystals and event points. SaveData and
 * LoadData store the arrays under one key and the dictionary under a second key, so the two must
 * be written and read as a pair.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Unity-serializable container for the inventory. Only the fields marked SerializeField take part
/// in serializing the object itself; the dictionary field is not marked, so SaveData writes it
/// under its own key.
/// </summary>
[Serializable]
public class UserItemData
{
	/// <summary>
	/// These getters return the live arrays, so changing an element changes the inventory. The
	/// insert and add methods replace an array with a new one, so a reference taken earlier does
	/// not see later additions.
	/// </summary>
	public UserBoardItemData[] BoardItemList { get { return BoardItems; } }
	public UserCrystalData[] CrystalList { get { return Crystals; } }
	public UserEventPointData[] EventPointList { get { return EventPoints; } }

	/// <summary>
	/// Cap on the total number of decoration part records. Both add methods return -1 once the
	/// dictionary holds this many; RestoreUserDecopartsData does not check it.
	/// </summary>
	public const int NumMaxDecopartsData = 9999;
	// 同一マスターIDデータ数の最大
	public const int NumMaxSameIDDecoparts = 999;
	// 非売品アイテムの最大数
	public const int NumMaxBoardItem = 99;
	// 結晶の最大数
    public const int NumMaxCrystal = 999;
	// シーズンポイント最大数
	public const int NumMaxEventPoint = 999999999;

	/// <summary>
	/// Board item records, searched linearly by MasterId. Slots may be null, and GetBoardItem skips
	/// them.
	/// </summary>
	[SerializeField]
	private UserBoardItemData[] BoardItems = new UserBoardItemData[0];
	
	/// <summary>
	/// Each key equals the UniqueId of the record it holds. The add and restore methods keep that
	/// pairing, and LoadData rebuilds it from the saved array.
	/// </summary>
	Dictionary<int, UserDecopartsData> DecopartsDictionary = new Dictionary<int, UserDecopartsData>();
	

	/// <summary>
	/// One record per crystal master ID. The array only grows, by copying into a new array when an
	/// unknown ID is first added.
	/// </summary>
	[SerializeField]
	UserCrystalData[] Crystals = new UserCrystalData[0];

	[SerializeField]
	UserAvatarItemData[] Avatars = new UserAvatarItemData[0];

	/// <summary>
	/// Starts empty, and AddEventPointData creates records on demand.
	/// </summary>
	[SerializeField]
	UserEventPointData[] EventPoints = new UserEventPointData[0];

	public void Initialize_BoardItem()
	{
		const int DEFAULT_NUM = 0;

		// The length must equal the number of assignments below, which is 33 (8 + 21 + 4). Adding
		// an ID without raising the length throws IndexOutOfRangeException. A larger length leaves
		// null slots, which GetBoardItem skips.
		BoardItems = new UserBoardItemData[33];
		int i = 0;


		this.BoardItems[i++] = new UserBoardItemData(100011, DEFAULT_NUM);
		this.BoardItems[i++] = new UserBoardItemData(100012, DEFAULT_NUM);
		this.BoardItems[i++] = new UserBoardItemData(100013, DEFAULT_NUM);
		this.BoardItems[i++] = new UserBoardItemData(100014, DEFAULT_NUM);
		this.BoardItems[i++] = new UserBoardItemData(100015, DEFAULT_NUM);
		this.BoardItems[i++] = new UserBoardItemData(100016, DEFAULT_NUM);
		this.BoardItems[i++] = new UserBoardItemData(100017, DEFAULT_NUM);
		this.BoardItems[i++] = new UserBoardItemData(100018, DEFAULT_NUM);

		this.BoardItems[i++] = new UserBoardItemData(100021, DEFAULT_NUM);
		this.BoardItems[i++] = new UserBoardItemData(100022, DEFAULT_NUM);
		this.BoardItems[i++] = new UserBoardItemData(100023, DEFAULT_NUM);
		this.BoardItems[i++] = new UserBoardItemData(100024, DEFAULT_NUM);
		this.BoardItems[i++] = new UserBoardItemData(100025, DEFAULT_NUM);
		this.BoardItems[i++] = new UserBoardItemData(100026, DEFAULT_NUM);
		this.BoardItems[i++] = new UserBoardItemData(100027, DEFAULT_NUM);
		this.BoardItems[i++] = new UserBoardItemData(100028, DEFAULT_NUM);
		this.BoardItems[i++] = new UserBoardItemData(100029, DEFAULT_NUM);
		this.BoardItems[i++] = new UserBoardItemData(100030, DEFAULT_NUM);
		this.BoardItems[i++] = new UserBoardItemData(100031, DEFAULT_NUM);
		this.BoardItems[i++] = new UserBoardItemData(100032, DEFAULT_NUM);
		this.BoardItems[i++] = new UserBoardItemData(100033, DEFAULT_NUM);
		this.BoardItems[i++] = new UserBoardItemData(100034, DEFAULT_NUM);
		this.BoardItems[i++] = new UserBoardItemData(100035, DEFAULT_NUM);
		this.BoardItems[i++] = new UserBoardItemData(100036, DEFAULT_NUM);
		this.BoardItems[i++] = new UserBoardItemData(100037, DEFAULT_NUM);
		this.BoardItems[i++] = new UserBoardItemData(100038, DEFAULT_NUM);
		this.BoardItems[i++] = new UserBoardItemData(100039, DEFAULT_NUM);
		this.BoardItems[i++] = new UserBoardItemData(100040, DEFAULT_NUM);
		this.BoardItems[i++] = new UserBoardItemData(100041, DEFAULT_NUM);

		this.BoardItems[i++] = new UserBoardItemData(100052, DEFAULT_NUM);
		this.BoardItems[i++] = new UserBoardItemData(100053, DEFAULT_NUM);
		this.BoardItems[i++] = new UserBoardItemData(100054, DEFAULT_NUM);
		this.BoardItems[i++] = new UserBoardItemData(100055, DEFAULT_NUM);

	}

	// 結晶所持データの初期化
	// 一旦基本所持
	public void Initialize_Crystal()
	{
		const int DEFAULT_NUM = 0;

		// The length must match the 23 assignments below (7 + 8 + 8). SetCrystalData,
		// AddCrystalData and DeleteCrystalData read MasterId without a null check, so a leftover
		// null slot would make them throw.
		Crystals = new UserCrystalData[23];

		int i = 0;

		Crystals[i++] = new UserCrystalData( 400001, DEFAULT_NUM );
		Crystals[i++] = new UserCrystalData( 400002, DEFAULT_NUM );
		Crystals[i++] = new UserCrystalData( 400003, DEFAULT_NUM );
		Crystals[i++] = new UserCrystalData( 400004, DEFAULT_NUM );
		Crystals[i++] = new UserCrystalData( 400005, DEFAULT_NUM );
		Crystals[i++] = new UserCrystalData( 400006, DEFAULT_NUM );
		Crystals[i++] = new UserCrystalData( 400007, DEFAULT_NUM );
		Crystals[i++] = new UserCrystalData( 410001, DEFAULT_NUM );
		Crystals[i++] = new UserCrystalData( 410002, DEFAULT_NUM );
		Crystals[i++] = new UserCrystalData( 410003, DEFAULT_NUM );
		Crystals[i++] = new UserCrystalData( 410006, DEFAULT_NUM );
		Crystals[i++] = new UserCrystalData( 410007, DEFAULT_NUM );
		Crystals[i++] = new UserCrystalData( 410008, DEFAULT_NUM );
		Crystals[i++] = new UserCrystalData( 410009, DEFAULT_NUM );
		Crystals[i++] = new UserCrystalData( 410010, DEFAULT_NUM );
		Crystals[i++] = new UserCrystalData( 420001, DEFAULT_NUM );
		Crystals[i++] = new UserCrystalData( 420002, DEFAULT_NUM );
		Crystals[i++] = new UserCrystalData( 420003, DEFAULT_NUM );
		Crystals[i++] = new UserCrystalData( 420004, DEFAULT_NUM );
		Crystals[i++] = new UserCrystalData( 420005, DEFAULT_NUM );
		Crystals[i++] = new UserCrystalData( 420006, DEFAULT_NUM );
		Crystals[i++] = new UserCrystalData( 420007, DEFAULT_NUM );
		Crystals[i++] = new UserCrystalData( 420008, DEFAULT_NUM );

	}

	public void Initialize_EventPoint()
	{
		// Drops every season point record; later additions rebuild the array one entry at a time.
		EventPoints = new UserEventPointData[0];
	}

	// デコパーツの全データを取得
	public UserDecopartsData[] GetDecopartsDataAllList()
	{
		// Records whose MasterData is null are left out. This list can therefore be shorter than
		// the count from GetDecopartsTotalNum, which includes them.
		return DecopartsDictionary.Values.Where( x => x.MasterData != null ).ToArray();
	}

	// デコパーツの全データの数を取得
	public int GetDecopartsTotalNum()
	{
		// Counts every record, including those without master data. This is the figure the add
		// methods compare with NumMaxDecopartsData.
		return DecopartsDictionary.Count;
	}

	/// <summary>
	/// デコパーツのデータを１つ取り出す
	/// </summary>
	/// <param name="uniqueID"></param>
	/// <returns></returns>
	public UserDecopartsData GetDecopartsData( int uniqueID )
	{
		UserDecopartsData result = null;
		
		// An unknown ID returns null instead of throwing. AddUserDecopartsDataFromUniqueID and
		// DeleteUserDecopartsData rely on that null to detect missing keys.
		if (DecopartsDictionary.TryGetValue(uniqueID,out result))
		{
			return result ; 
		}

		return null;
	}

	/// <summary>
	/// データデコパーツの全リストを取得
	/// </summary>
	public UserDecopartsData[] GetDecopartsDataList( DecopartsDefs.Category category )
	{
		UserDecopartsData[] datas = DecopartsDictionary.Values.ToArray();

		// The category comes from master data, so records with null MasterData are filtered out
		// before CategoryId is read.
		return datas.Where( item => item.MasterData != null && item.MasterData.CategoryId == category ).ToArray();
	}

	/// <summary>
	/// デコパーツの所持データリストを取得
	/// </summary>
	/// <returns></returns>
	public UserDecopartsData[] GetUnuseDecopartsList( int masterId )
	{		
		// Keeps only unplaced copies (World 0) of one master ID that also have master data.
		return DecopartsDictionary.Values.Where(item => item.MasterData != null && item.MasterData.Id == masterId && item.World == 0 ).ToArray();
	}

	/// <summary>
	/// 指定したマスターデータを持つデコパーツのデータリストを取得
	/// </summary>
	public UserDecopartsData[] GetDecopartsDataListMasterID( int masterId )
	{
		UserDecopartsData[] datas = DecopartsDictionary.Values.ToArray();
		
		// Unlike the category and unplaced lists, this list has no MasterData check, so records
		// whose master data failed to resolve are still returned.
		return datas.Where( item => item.MasterId == masterId ).ToArray();
	}
	
	/// <summary>
	/// デコパーツのデータリストを取得
	/// </summary>
	/// <param name="worldId">遊んでいるワールド . 0 なら全ワールド対象</param>
	/// <param name="MasterId">マスターデータ . 0 なら全データ対象</param>
	/// <returns></returns>
	public UserDecopartsData[] GetDecopartsDataListWorldID( int worldId, int masterId = 0 )
	{
		UserDecopartsData[] datas = DecopartsDictionary.Values.ToArray();
		
		// masterId 0 only drops the master filter. The world filter always compares World with
		// worldId exactly, so passing worldId 0 returns the unplaced parts.
		if ( masterId != 0 )
		{
			return datas.Where( item => item.World == worldId && item.MasterId == masterId ).ToArray();
		}
		else
		{
			return datas.Where( item => item.World == worldId ).ToArray();
		}
	}

	// デコパーツのワールド以下リージョンのデータリストを取得
	public UserDecopartsData[] GetDecopartsDataListWorldIDOnRegion( int worldId, AreaDefs.Region region )
	{
		UserDecopartsData[] datas = DecopartsDictionary.Values.ToArray();

		// Both world and region must match. Region values are compared as stored, with no special
		// handling for All.
		return datas.Where( item => item.World == worldId && item.Region == region ).ToArray();
	}

	// 同じマスターIDを持つデータ数を取得
	public int NumDataDecopartsEqualsMasterID( int masterID )
	{
		// Both add methods use this count to enforce the per-master cap of 999 copies.
		return DecopartsDictionary.Count( item => item.Value.MasterId == masterID );
	}

	// データを保存するために空いているuniqueIDを探す
	int FindEmptyDecopartsUserData()
	{
		// Returns one more than the highest UniqueId, or 1 when the dictionary is empty. For
		// example, keys {1, 2, 5} give 6; gaps such as 3 and 4 are not reused, so the result never
		// collides with an existing key.
		int result = 1;

		foreach( UserDecopartsData data in DecopartsDictionary.Values )
		{
			if ( result <= data.UniqueId )
			{
				result = data.UniqueId + 1; 
			}
		}
		
		return result;
	}


	// masterIDに合致する配置していないデコパーツを取得
	public UserDecopartsData GetUnusedDecoPartsData( int masterID, int level = 1 )
	{
		// Returns the first match in dictionary enumeration order, and level must match exactly
		// (default 1). Null means no unplaced copy at that level exists.
		foreach( UserDecopartsData data in DecopartsDictionary.Values )
		{
			if ( data.MasterId == masterID && data.World == 0 && data.Level == level )
			{
				return data;
			}
		}

		return null;
	}

	// masterIDに合致する配置していないデコパーツのデータ数をを取得
	public int GetUnusedDecoPartsNum( int masterID, int level = 0, int rarity = 0 )
	{
		// Each argument set to 0 disables its filter, and level is only consulted when masterID is
		// nonzero. A nonzero rarity keeps parts whose Rarity is at least that value: rarity 3
		// counts Rarity 3 and 4 but not 2.
		if ( rarity == 0 )
		{
			if ( masterID == 0 )
			{
				// 未配置のデコパーツを返す
				return DecopartsDictionary.Count( item => item.Value.World == 0 );
			}
			else
			{
				if ( level == 0 )
				{
					return DecopartsDictionary.Count( item => item.Value.MasterId == masterID && item.Value.World == 0 );
				}
				else
				{
					return DecopartsDictionary.Count( item => item.Value.MasterId == masterID && item.Value.Level == level && item.Value.World == 0 );
				}
			}
		}
		else
		{
			if ( masterID == 0 )
			{
				// 未配置のレアリティ以上のデコパーツを返す
				return DecopartsDictionary.Count( item => item.Value.World == 0 && !(item.Value.Rarity < rarity ) );
			}
			else
			{
				if ( level == 0 )
				{
					return DecopartsDictionary.Count( item => item.Value.MasterId == masterID && item.Value.World == 0 && !(item.Value.Rarity < rarity ) );
				}
				else
				{
					return DecopartsDictionary.Count( item => item.Value.MasterId == masterID && item.Value.Level == level && item.Value.World == 0 && !(item.Value.Rarity < rarity ) );
				}
			}
		}
	}
	/// <summary>
	/// Counts placed copies of one master ID (any nonzero World). Together with
	/// GetUnusedDecoPartsNum at default arguments, this accounts for every copy of that ID.
	/// </summary>
	public int GetUsedDecoPartsNum( int masterID )
	{
			return DecopartsDictionary.Count( item => item.Value.MasterId == masterID && item.Value.World != 0 );
	}


	// masterIDに合致するデコパーツのデータ数を取得
	public int GetDecoPartsNum( int masterID, int rarity = 0 )
	{
		if ( rarity == 0)
		{
			if ( masterID == 0 )
			{
				// 全てのデコパーツ数を返す
				return DecopartsDictionary.Count;
			}
			// IDs in this range are matched against CharacterId instead of MasterId. For example,
			// 300005 counts every part whose CharacterId is 300005, whatever their MasterId.
			if ( masterID >= 300001 && masterID <= 399999 )
			{
				return DecopartsDictionary.Count( item => item.Value.CharacterId == masterID);
			}
			else
			{
				return DecopartsDictionary.Count( item => item.Value.MasterId == masterID );
			}
		}
		else
		{
			if ( masterID == 0 )
			{
				// レアリティ以上のデコパーツ数を返す
				return DecopartsDictionary.Count( item => !(item.Value.Rarity < rarity) );
			}			
			else if ( masterID >= 300001 && masterID <= 399999 )
			{
				return DecopartsDictionary.Count( item => item.Value.CharacterId == masterID && !(item.Value.Rarity < rarity) );
			}
			else
			{
				return DecopartsDictionary.Count( item => item.Value.MasterId == masterID && !(item.Value.Rarity < rarity) );
			}
		}
	}

	// masterIDに合致する指定リージョン上のデコパーツを取得
	public int GetOnRegionDecoPartsNum ( int worldId, AreaDefs.Region region = AreaDefs.Region.Non, int masterId = 0, int rarity = 0 )
	{
		// Fast path when neither master ID nor rarity filters apply. The default region Non is a
		// real filter value; only AreaDefs.Region.All widens the count to the whole world.
		if ( masterId == 0 && rarity == 0 )
		{
			if ( region == AreaDefs.Region.All )
			{
				return DecopartsDictionary.Count( item => item.Value.World == worldId );
			}
			else
			{
				return DecopartsDictionary.Count( item => item.Value.World == worldId && item.Value.Region == region );
			}
		}
		else
		{
			int matchCount = 0;
			// Decides once whether masterId is compared with CharacterId (IDs 300001–399999) or
			// with MasterId. This is the same split GetDecoPartsNum uses.
			bool IsCharaFlg = ( masterId != 0 && masterId >= 300001 && masterId <= 399999 ) ? true : false;
			foreach( UserDecopartsData data in DecopartsDictionary.Values )
			{
				// Each test rejects a part with continue. A part is counted only after it passes,
				// in order, the world, region, ID and rarity filters. Region All and zero masterId
				// or rarity skip their tests.
				if ( data.World != worldId )
				{
					continue;
				}
				if ( region != AreaDefs.Region.All )
				{
					if ( data.Region != region )
					{
						continue;
					}
				}
				if ( masterId != 0 )
				{
					if ( IsCharaFlg )
					{
						if ( data.CharacterId != masterId )
						{
							continue;
						}
					}
					else
					{
						if ( data.MasterId != masterId )
						{
							continue;
						}
					}
				}
				if ( rarity != 0 )
				{
					if ( data.Rarity < rarity )
					{
						continue;
					}
				}

				matchCount++;
			}

			return matchCount;
		}
	}

	/// <summary>
	/// 所持結晶の数を調べる
	/// </summary>
	/// <param name="masterID"></param>
	public int GetCrystalNum( int masterID )
	{
		// A crystal with no record counts as 0 rather than causing an error.
		UserCrystalData crystalData = GetCrystalData( masterID );

		if ( crystalData != null )
		{
			return crystalData.Num;
		}
		else
		{
			return 0;
		}
	
	}

	// デコパーツを追加する
	public int AddUserDecopartsData( int masterID, int level = 1 )
	{
		// すでにデータが最大値以上の場合はエラー
        if ( DecopartsDictionary.Count >= NumMaxDecopartsData )
        {
            // Both caps report failure as -1, which never collides with a real key because
            // FindEmptyDecopartsUserData returns at least 1. The total cap is checked before the
            // per-master cap.
            return -1;
        }
        
        // 同一マスターIDのデータが最大数を超えないか確認
        if( NumDataDecopartsEqualsMasterID( masterID ) >= NumMaxSameIDDecoparts )
        {
            return -1;
        }
				
		// データが入っていない箇所を調べて空いているuniqueIDを見つける
		int uniqueID = FindEmptyDecopartsUserData();
		// インスタンスを作る
		UserDecopartsData instanceData = new UserDecopartsData( masterID, uniqueID );
		// The constructor only takes master and unique ID, so the level is set afterwards, before
		// the record is stored.
		instanceData.Level = level;
		// リストに加える
		DecopartsDictionary.Add( uniqueID, instanceData );

		// Returns the new key so the caller can fetch or place the record.
		return uniqueID;
	}

	// デコパーツを追加する(UniqueIDを指定)
	public int AddUserDecopartsDataFromUniqueID( int uniqueID, int masterID, int level = 1 )
	{
		// すでにデータが最大値以上の場合はエラー
        if ( DecopartsDictionary.Count >= NumMaxDecopartsData )
        {
            return -1;
        }
        
        // 同一マスターIDのデータが最大数を超えないか確認
        if( NumDataDecopartsEqualsMasterID( masterID ) >= NumMaxSameIDDecoparts )
        {
            return -1;
        }

		// Here the caller chooses the key. An existing key returns -1 instead of letting
		// Dictionary.Add throw.
		UserDecopartsData findData = GetDecopartsData(uniqueID);

		// 既に存在しているデータであればエラー
		if (findData != null)
		{
			return -1;
		}

		// インスタンスを作る
		UserDecopartsData instanceData = new UserDecopartsData( masterID, uniqueID );
		instanceData.Level = level;
		// リストに加える
		DecopartsDictionary.Add( uniqueID, instanceData );

		return uniqueID;
	}
	

	/// <summary>
	/// デコパーツを削除する
	/// </summary>
	/// <param name="uniqueID"></param>
	public void DeleteUserDecopartsData( int uniqueID )
	{
		UserDecopartsData findData = GetDecopartsData(uniqueID);

		// 無いデータなら失敗
		if (findData == null)
		{
			// Deleting an unknown or already deleted ID does nothing, so repeated calls are
			// harmless.
			return;
		}

		DecopartsDictionary.Remove( uniqueID );
	}
	

	// データを全て破棄
	public void ClearUserDecopartsData()
	{
		// Empties only the decoration parts; the arrays for other item kinds are left as they are.
		DecopartsDictionary.Clear();
	}

	// デコパーツのデータを復元する
	public int RestoreUserDecopartsData( int masterID, int uniqueID, int worldID, AreaDefs.Region regionID, bool reversal, int pos_x, int pos_y, int level, int count, string beforeHarvestTime = "" )
	{
		// インスタンスを作る
		UserDecopartsData restoreData = new UserDecopartsData( masterID, uniqueID );
		// Rebuilds a placed part from stored fields without checking the caps or duplicates. A
		// uniqueID already in the dictionary makes Dictionary.Add throw ArgumentException.
		restoreData.World = worldID;
		restoreData.Region = regionID;
		restoreData.Invert = reversal;
		restoreData.Position = new App.Vector2i( pos_x, pos_y );
		restoreData.Level = level;
		restoreData.BuildCount = count;

		// With no stored harvest time, the resource is reset with 0 instead of a parsed timestamp.
		if ( string.IsNullOrEmpty( beforeHarvestTime ) )
		{
			restoreData.ResetResource( 0L );
		}
		else
		{
			// 前回採取時刻を秒に変換する
			DateTime harvestTime = DateTime.Parse( beforeHarvestTime );
			// Ticks count 100 ns units from DateTime.MinValue, so TotalSeconds is seconds since
			// that base; for example, 10,000,000 ticks gives 1 second. DateTime.Parse follows the
			// current culture and throws FormatException on a string it cannot read.
			TimeSpan harvestSpan = new TimeSpan( harvestTime.Ticks );
			restoreData.BeforeHarvest = (long)harvestSpan.TotalSeconds;
		}

		// リストに加える
		DecopartsDictionary.Add( uniqueID, restoreData );

		return uniqueID;
	}

	
	/// <summary>
	/// 全デコパーツの採取の残り時間をリセットする
	/// </summary>
	/// <param name="freq">直接採取回数版に変更（-1の場合は、一度で収穫可能な最大回数）</param>
	/// <param name="test">テスト用、実際にはリセットしない</param>
	public int[] ResetHarvestTimeDecopartsData( int freq = -1, bool test = false )
	{
		// Reads the list through the UserDataManager singleton's Items rather than this instance's
		// dictionary, so it acts on whatever object the singleton holds. Only parts with master
		// data come back.
		UserDecopartsData[] datas = App.SingletonMonoBehaviour<UserDataManager>.Instance.Items.GetDecopartsDataAllList();

		List<int> result = new List<int>();
		
		if ( datas != null && datas.Length > 0)
		{
			for ( int i = 0; i < datas.Length; i++)
			{
				UserDecopartsData data = datas[i];
				
				// Only parts in the player's current play world are considered; parts elsewhere,
				// including unplaced ones, are ignored.
				if ( data.World == App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_PlayWorld )
				{
					MasterData.MasterDecopartsData masterData = data.MasterData;
					
					if (masterData == null)
					{
						continue;
					}
					
					// 効果なし
					if (masterData.NoEffect)
					{
						continue;
					}
					
					// 結晶鉱山の場合はアイテム種IDは0なので、この条件式に引っ掛かることは無い
					if ( masterData.HarvestItemId != 0 )
					{
						long freqValue = freq;
						
						// 直接採取回数版に変更
						bool autoflg = true;
						
						// freq -1 becomes HarvestMaxValue / HarvestAmount + 1 using integer
						// division. For example, max 10 and amount 3 give 10 / 3 = 3, plus 1, so
						// 4. An HarvestAmount of 0 throws DivideByZeroException.
						if ( freqValue == -1 )
						{
							// 一度で収穫可能な最大回数
							freqValue = masterData.HarvestMaxValue / masterData.HarvestAmount + 1;
						}
						
						int nowHarvestResource = data.NowResource ;
						
						// Skips parts already at or above the maximum, or already holding freq
						// lots. For example, with amount 3 and freq 4 the threshold is 12, but a
						// maximum of 10 stops a part at 10 first.
						if ( nowHarvestResource >= masterData.HarvestMaxValue  || 
						     nowHarvestResource >= masterData.HarvestAmount * freqValue )
						{
							autoflg = false;
						}
						
						// 現在、採取できるデコパーツのみ処理をする
						if (autoflg)
						{
							// With test set, nothing changes, but the IDs that would be reset are
							// still returned, so callers can preview the effect.
							if (!test)
							{
								// The reset receives the negated product of lots and per-second
								// speed; for example, freq 4 and HarvestAddingSpeed_s 60 pass
								// -240.
								long add = freqValue * masterData.HarvestAddingSpeed_s;
							data.ResetResource( -add );
							}
							// Collects the unique IDs of parts that were reset, or that would be
							// in test mode.
							result.Add(data.UniqueId);
						}
					}
				}
			}
		}
				
		return result.ToArray();
	}
	
	
	/// <summary>
	/// 全デコパーツの採取の残り時間をリセットする（ID指定版）
	/// </summary>
	/// <param name="targetID">生成アイテムとして対象のID</param>
	/// <param name="freq">直接採取回数版に変更（-1の場合は、一度で収穫可能な最大回数）</param>
	/// <param name="test">テスト用、実際にはリセットしない</param>
	public int[] ResetTargetHarvestTimeDecopartsData( int targetID, int freq = -1, bool test = false )
	{
		UserDecopartsData[] datas = App.SingletonMonoBehaviour<UserDataManager>.Instance.Items.GetDecopartsDataAllList();

		List<int> result = new List<int>();
		
		if ( datas != null && datas.Length > 0)
		{
			for ( int i = 0; i < datas.Length; i++)
			{
				UserDecopartsData data = datas[i];
				
				if ( data.World == App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_PlayWorld )
				{
					MasterData.MasterDecopartsData masterData = data.MasterData;
					
					if (masterData == null)
					{
						continue;
					}
					
					// Same procedure as ResetHarvestTimeDecopartsData, limited to parts whose
					// RipenID equals targetID. This variant has no NoEffect check.
					if ( masterData.RipenID == targetID )
					{
						// 結晶鉱山の場合はアイテム種IDは0なので、この条件式に引っ掛かることは無い
						if ( masterData.HarvestItemId != 0 )
						{
							long freqValue = freq;
							
							// 直接採取回数版に変更
							bool autoflg = true;
							
							if ( freqValue == -1 )
							{
								// 一度で収穫可能な最大回数
								freqValue = masterData.HarvestMaxValue / masterData.HarvestAmount + 1;
							}
							
							int nowHarvestResource = data.NowResource ;
							
							if ( nowHarvestResource >= masterData.HarvestMaxValue  || 
							     nowHarvestResource >= masterData.HarvestAmount * freqValue )
							{
								autoflg = false;
							}
							
							// 現在、採取できるデコパーツのみ処理をする
							if (autoflg)
							{
								if (!test)
								{
									long add = freqValue * masterData.HarvestAddingSpeed_s;
									data.ResetResource( -add );
								}
								result.Add(data.UniqueId);
							}
						}
					}
				}
			}
		}
		
		return result.ToArray();
	}

	/// <summary>
	/// 全デコパーツの採取の残り時間をリセットする（アプリ復帰時）
	/// </summary>
	/// <param name="freq">直接採取回数版に変更（-1の場合は、一度で収穫可能な最大回数）</param>
	public void AdjustHarvestTimeDecopartsData( int freq = -1 )
	{
		// Unlike the reset methods, this has no threshold check and returns nothing. Every
		// harvesting part in the play world with effect and master data is reset.
		UserDecopartsData[] datas = App.SingletonMonoBehaviour<UserDataManager>.Instance.Items.GetDecopartsDataAllList();
		
		if ( datas != null && datas.Length > 0)
		{			
			for ( int i = 0; i < datas.Length; i++)
			{
				UserDecopartsData data = datas[i];
				
				if ( data.World == App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_PlayWorld )
				{
					MasterData.MasterDecopartsData masterData = data.MasterData;
					
					if (masterData == null)
					{
						continue;
					}
					
					// 効果なし
					if (masterData.NoEffect)
					{
						continue;
					}
					
					// 結晶鉱山の場合はアイテム種IDは0なので、この条件式に引っ掛かることは無い
					if ( masterData.HarvestItemId != 0 )
					{
						long freqValue = freq;
						
						// An explicit freq adds the part's NowResourceLot, so lots already
						// accumulated carry over. For example, freq 1 with NowResourceLot 2 resets
						// by 3 × HarvestAddingSpeed_s.
						if ( freqValue == -1 )
						{
							// 一度で収穫可能な最大回数
							freqValue = masterData.HarvestMaxValue / masterData.HarvestAmount + 1;
						}
						else
						{
							// 前の回数プラスする
							freqValue += data.NowResourceLot;
						}
						long add = freqValue * masterData.HarvestAddingSpeed_s;
						data.ResetResource( -add );
					}
				}
			}
		}
	}

	/// <summary>
	/// 自動で採取する
	/// </summary>
	public int[] AutoHarvestDecopartsData( bool executeHarvest = false )
	{
		// Takes the play world's parts through the singleton's World filter. This method has no
		// NoEffect check.
		UserDecopartsData[] datas = App.SingletonMonoBehaviour<UserDataManager>.Instance.Items.GetDecopartsDataListWorldID( App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_PlayWorld );
		
		List<int> result = new List<int>();
		// Maps each HarvestItemId to a running total: starting holdings plus resources already
		// accepted in this pass. This makes several parts that produce the same item count against
		// the cap together rather than one at a time.
		Dictionary<int,int> remains = new Dictionary<int, int>();
		
		if ( datas != null && datas.Length > 0)
		{			
			for ( int i = 0; i < datas.Length; i++)
			{
				UserDecopartsData data = datas[i];
				
				MasterData.MasterDecopartsData masterData = data.MasterData;
					
				if (masterData == null)
				{
					continue;
				}
				
				int nowHarvestResource = data.NowResource;
				
				// Only parts that produce an item and currently hold a positive amount take part.
				if ( masterData.HarvestItemId != 0 && nowHarvestResource > 0 )
				{
					// りんごが最大を超えないか
					if ( masterData.HarvestItemId == MenuDefs.IdApple )
					{
						int appleCount = App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_Apple ;
						if ( App.SingletonMonoBehaviour<DecoHarvestCastManager>.Instance != null )
						{
							// Amounts still queued in DecoHarvestCastManager count toward the cap
							// as if already held.
							appleCount += App.SingletonMonoBehaviour<DecoHarvestCastManager>.Instance.GetQueueingItemCount(masterData.HarvestItemId);
						}
						// Once an item has a running total, that total replaces the profile
						// figure, because it was seeded from the profile and queue count.
						if ( remains.ContainsKey( masterData.HarvestItemId ) )
						{
							appleCount = remains[masterData.HarvestItemId];
						}						
						
						// Worked case: max 100, held 90, part A holds 5 and part B holds 8. A
						// passes (10 ≥ 5) and the total becomes 95; B then fails (5 < 8) and is
						// left unharvested.
						if ( App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_MaxApple - appleCount >= nowHarvestResource )
						{
							if ( executeHarvest )
							{
								// The credit uses data.HarvestResource, while the cap check and
								// running total use the NowResource value read above.
								App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.AddApple( data.HarvestResource );
							}
							
							result.Add( data.UniqueId );
							if ( ! remains.ContainsKey( masterData.HarvestItemId ) )
							{
								remains.Add( masterData.HarvestItemId, appleCount );
							}
							remains[masterData.HarvestItemId] += nowHarvestResource;
						}
					}
					// コインが最大を超えないか
					else if ( masterData.HarvestItemId == MenuDefs.IdCoin )
					{
						int coinCount = App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_Coin ;
						if ( App.SingletonMonoBehaviour<DecoHarvestCastManager>.Instance != null )
						{
							coinCount += App.SingletonMonoBehaviour<DecoHarvestCastManager>.Instance.GetQueueingItemCount(masterData.HarvestItemId);
						}
						if ( remains.ContainsKey( masterData.HarvestItemId ) )
						{
							coinCount = remains[masterData.HarvestItemId];
						}	
						
						// Coins are checked against the fixed literal 99999999 instead of a
						// profile field.
						if ( 99999999 - coinCount >= nowHarvestResource )
						{
							if ( executeHarvest )
							{
								App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.AddCoin( data.HarvestResource );
							}
							
							result.Add( data.UniqueId );
							if ( ! remains.ContainsKey( masterData.HarvestItemId ) )
							{
								remains.Add( masterData.HarvestItemId, coinCount );
							}
							remains[masterData.HarvestItemId] += nowHarvestResource;
						}
					}
					// 特殊生成物(結晶)が最大を超えないか
				    else if( 400001 <= masterData.HarvestItemId && masterData.HarvestItemId <= 499999 )
				    {
						UserCrystalData crystalData = GetCrystalData( masterData.HarvestItemId );
						int crystalCount = 0;
						if ( crystalData != null )
						{
                    		crystalCount = crystalData.Num ;
						}
                    	if ( remains.ContainsKey( masterData.HarvestItemId ) )
                    	{
                    		crystalCount = remains[masterData.HarvestItemId];
                    	}
						if ( App.SingletonMonoBehaviour<DecoHarvestCastManager>.Instance != null )
						{
							crystalCount += App.SingletonMonoBehaviour<DecoHarvestCastManager>.Instance.GetQueueingItemCount(masterData.HarvestItemId);
						}
						
						// When the player has no record for this crystal yet, the cap test is
						// skipped and the part is accepted whatever its amount.
						if ( crystalData == null || UserItemData.NumMaxCrystal - crystalCount >= nowHarvestResource )
						{
							if ( executeHarvest )
							{
								// AddCrystalData creates the record if master data knows the ID.
								// It ignores an addition that would exceed NumMaxCrystal instead
								// of clamping it.
								AddCrystalData( masterData.HarvestItemId, data.HarvestResource );
							}
							
							result.Add( data.UniqueId );
							if ( ! remains.ContainsKey( masterData.HarvestItemId ) )
							{
								remains.Add( masterData.HarvestItemId, crystalCount );
							}
							remains[masterData.HarvestItemId] += nowHarvestResource;
						}
					}
					// 特殊生成物(シーズンポイント)が最大を超えないか
				    else if( 800001 <= masterData.HarvestItemId && masterData.HarvestItemId <= 899999 )
				    {
						UserEventPointData eventPointData = GetEventPointData( masterData.HarvestItemId );
						int eventPointCount = 0;
						if ( eventPointData != null )
						{
                    		eventPointCount = eventPointData.Num ;
						}
                    	if ( remains.ContainsKey( masterData.HarvestItemId ) )
                    	{
                    		eventPointCount = remains[masterData.HarvestItemId];
                    	}
						if ( App.SingletonMonoBehaviour<DecoHarvestCastManager>.Instance != null )
						{
							eventPointCount += App.SingletonMonoBehaviour<DecoHarvestCastManager>.Instance.GetQueueingItemCount(masterData.HarvestItemId);
						}
						
						// As with crystals, a missing record bypasses the cap test.
						// AddEventPointData clamps the stored total at NumMaxEventPoint.
						if ( eventPointData == null || UserItemData.NumMaxEventPoint - eventPointCount >= nowHarvestResource )
						{
							if ( executeHarvest )
							{
								AddEventPointData( masterData.HarvestItemId, data.HarvestResource );
							}
							
							result.Add( data.UniqueId );
							if ( ! remains.ContainsKey( masterData.HarvestItemId ) )
							{
								remains.Add( masterData.HarvestItemId, eventPointCount );
							}
							remains[masterData.HarvestItemId] += nowHarvestResource;
						}
					}
				}
			}
		}
				
		// Lists the unique IDs of parts that fit under their caps, whether or not executeHarvest
		// actually credited them.
		return result.ToArray();
	}
	
	/// <summary>
	/// 採取予定の生産物の合計を計算する
	/// </summary>
	/// <returns>The all harvest resource.</returns>
	/// <param name="resourceId">Resource identifier.</param>
	public int CalcAllHarvestResource(int resourceId)
	{
		UserDecopartsData[] datas = App.SingletonMonoBehaviour<UserDataManager>.Instance.Items.GetDecopartsDataListWorldID( App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_PlayWorld );
		
		int arResourceCount = 0;
		if ( datas != null && datas.Length > 0)
		{			
			for ( int i = 0; i < datas.Length; i++)
			{
				UserDecopartsData data = datas[i];
				
				MasterData.MasterDecopartsData masterData = data.MasterData;
					
				if (masterData == null)
				{
					continue;
				}
				
				int nowHarvestResource = data.NowResource;
				
				// Sums NowResource of play-world parts that produce resourceId; parts holding 0 or
				// less add nothing. For example, parts holding 4 and 7 of the same item give 11. A
				// resourceId of 0 always yields 0.
				if ( masterData.HarvestItemId != 0 && nowHarvestResource > 0)
				{
					if(masterData.HarvestItemId == resourceId)
					{
						arResourceCount += nowHarvestResource;
					}
				}
			}
		}
		
		return arResourceCount;
		
		
	}

	
	

	// 非売品アイテムを返す
	public UserBoardItemData GetBoardItem( int masterID )
	{
		// Linear scan that returns the first record with this MasterId; null slots are skipped.
		for( int i = 0; i < BoardItems.Length; i++ )
		{
			// 抜けがある場合は、飛ばして検索を続ける
			if (BoardItems[i] == null)
			{
				continue;
			}

			if ( BoardItems[i].MasterId == masterID )
			{
				return BoardItems[i];
			}
		}

		return null;
	}
	/// <summary>
	/// 指定非売品アイテムの所持数を返す
	/// </summary>
	/// <param name="masterID">指定非売品アイテムID</param>
	/// <returns>指定非売品アイテムの所持数</returns>
	public int GetBoardItemNum(int masterID)
	{
		// FirstOrDefault yields null when no record matches, which is reported as 0.
		UserBoardItemData board = BoardItems.FirstOrDefault(item => item.MasterId == masterID);
		return board != null ? board.Num : 0;
	}
	

	/// <summary>
	/// 非売品アイテムの個数を変更する
	/// </summary>
	/// <param name="masterID"></param>
	/// <param name="num"></param>
	public int AddBoardItem( int masterID, int num )
	{
		UserBoardItemData item = GetBoardItem( masterID );
		
		if (item == null)
		{
			// 新しく作る
			InsertBoardItem(masterID, num);
			// A previously unknown item is inserted with num as given. The return value here is 0,
			// not the new count.
			return 0;
		}
		else
		{
			// An addition that would exceed 99 is ignored entirely rather than clamped, so 95 + 10
			// stays 95. Negative num subtracts, and the next check floors the result, so 3 + (-5)
			// gives -2, which becomes 0.
			if( item.Num + num <= NumMaxBoardItem )
			{
				item.Num += num;
			}
			
			// マイナスの数のアイテムは持てない
			if( item.Num < 0 )
			{
				item.Num = 0;
			}
			
			return item.Num;
		}
	}

	// 非売品アイテムの配列を拡張する (存在してたら何もしない)
	public UserBoardItemData InsertBoardItem( int masterID, int num )
	{
		UserBoardItemData findItem = GetBoardItem( masterID );
		if ( findItem != null )
		{
			return findItem;
		}

		// Grows the array by one and copies existing entries in order, so the new item always
		// lands at the end.
		UserBoardItemData[] resizeArray = new UserBoardItemData[ BoardItems.Length + 1 ];
		int i = 0;
		for( ; i < BoardItems.Length; i++ )
		{
			resizeArray[i] = BoardItems[i];
		}

		resizeArray[i] = new UserBoardItemData( masterID, num );

		BoardItems = resizeArray;
		
		// Returns the newly created record. An existing record is returned unchanged above,
		// without applying num.
		return resizeArray[i];
	}
	
	/// 非売品アイテムを使用する
	/// <summary>
	/// Uses the board item.
	/// </summary>
	/// <returns>The board item.</returns>
	/// <param name="masterID">Master I.</param>
	public int UseBoardItem(int masterID)
	{
		UserBoardItemData item = GetBoardItem( masterID );
		
		if (item == null)
		{
			return 0;
		}
		if( item.Num <= 0)
		{
			return 0;
		}
		
		// Removes one item. The clamp also pulls any count above 99 down into range.
		item.Num = Mathf.Clamp(item.Num - 1, 0, NumMaxBoardItem);
		
		return item.Num;
	}
	
	/// <summary>
	/// 所持結晶のデータを設定する
	///  ( ない場合は所持データを作る )
	/// </summary>
	/// <returns>null:失敗.</returns>
	/// <param name="masterID">Master I.</param>
	public UserCrystalData SetCrystalData( int masterID, int num )
	{
		// Clamps num into 0..999 before storing it, so 1500 becomes 999 and -4 becomes 0.
		num = Mathf.Min(num, NumMaxCrystal);
		if( num < 0)
		{
			num = 0;
		}
		
		// 指定データがあれば、所持数を入れ替えて取得
		for( int i = 0; i < Crystals.Length; i++ )
		{
			if ( Crystals[i].MasterId == masterID )
			{
				Crystals[i].Num = num;
				return Crystals[i];
			}
		}

		// 指定データがマスターデータにあるか確認
		MasterData.MasterCrystalData masterData = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterCrystalData(masterID);
		if (masterData == null)
		{
			return null;
		}
		
		// データ作成して要素追加
		List<UserCrystalData> cryList = Crystals.ToList();
		UserCrystalData newData = new UserCrystalData( masterID, num );
		cryList.Add(newData);
		Crystals = cryList.ToArray();
		return newData;
	}
	
	/// <summary>
	/// 所持結晶のデータを追加する
	///  ( ない場合は所持データを作る )
	/// </summary>
	/// <returns>null:失敗.</returns>
	/// <param name="masterID">Master I.</param>
	/// <param name="num">Number.</param>
	public UserCrystalData AddCrystalData( int masterID, int num )
	{
		for( int i = 0; i < Crystals.Length; i++ )
		{
			if ( Crystals[i].MasterId == masterID )
			{
				// An addition that would exceed 999 is ignored rather than clamped, so 995 + 10
				// stays 995. Negative num subtracts, and the result is floored at 0 below.
				if( Crystals[i].Num + num <= NumMaxCrystal )
				{
					Crystals[i].Num += num;
				}
				// マイナスの数のアイテムは持てない
				if( Crystals[i].Num < 0 )
				{
					Crystals[i].Num = 0;
				}
				
				return Crystals[i];
			}
		}
		
		
		// 指定データがマスターデータにあるか確認
		MasterData.MasterCrystalData masterData = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterCrystalData(masterID);
		if (masterData == null)
		{
			return null;
		}
		
		// データ作成して要素追加
		List<UserCrystalData> cryList = Crystals.ToList();
		// A new record takes num as passed, without the cap check applied to existing records.
		UserCrystalData newData = new UserCrystalData( masterID, num );
		cryList.Add(newData);
		Crystals = cryList.ToArray();
		return newData;
	}
	
	/// <summary>
	/// 結晶の個数を減らす
	/// 下限は 0
	/// </summary>
	/// <param name="masterID"></param>
	public void DeleteCrystalData( int masterID, int num )
	{
		for( int i = 0; i < Crystals.Length; i++ )
		{
			if ( Crystals[i].MasterId == masterID )
			{
								
				// Subtracts and floors at 0, so 3 - 5 gives 0. An ID with no record is ignored.
				Crystals[i].Num = Mathf.Max(Crystals[i].Num - num, 0);
				return;
			}
		}
	}
	
	/// <summary>
	/// 所持結晶のデータを取得する
	/// </summary>
	/// <returns>null 不所持.</returns>
	/// <param name="masterID">Master I.</param>
	public UserCrystalData GetCrystalData( int masterID )
	{
		// Unlike the other crystal methods, this one skips null slots, so it is the lookup the
		// harvest cap checks use.
		for( int i = 0; i < Crystals.Length; i++ )
		{			
			// 抜けがある場合は、飛ばして検索を続ける
			if (Crystals[i] == null)
			{
				continue;
			}
			if ( Crystals[i].MasterId == masterID )
			{
				return Crystals[i];
			}
		}
		
		return null;
	}

	// シーズンポイントの加算
	public UserEventPointData AddEventPointData( int masterID, int num )
	{
		for( int i = 0; i < EventPoints.Length; i++ )
		{
			if ( EventPoints[i].MasterId == masterID )
			{
				// Clamps with Mathf.Min rather than ignoring the addition. Being 5 under the cap
				// and adding 10 therefore lands exactly on the cap.
				EventPoints[i].Num = Mathf.Min( EventPoints[i].Num + num, UserItemData.NumMaxEventPoint );
				return EventPoints[i];
			}
		}

		// Unlike crystals, event point IDs are not checked against master data before a record is
		// created.
		List<UserEventPointData> evList = EventPoints.ToList();
		UserEventPointData newData = new UserEventPointData( masterID, num );
		evList.Add(newData);
		EventPoints = evList.ToArray();
		return newData;
	}

	// シーズンポイントを減らす
	// 下限は 0
	public void DeleteEventPointData( int masterID, int num )
	{
		for( int i = 0; i < EventPoints.Length; i++ )
		{
			if ( EventPoints[i].MasterId == masterID )
			{
								
				// Subtracts and floors at 0; an ID with no record is ignored.
				EventPoints[i].Num = Mathf.Max(EventPoints[i].Num - num, 0);
				return;
			}
		}
	}

	// シーズンポイントのデータ
	public UserEventPointData GetEventPointData( int masterID )
	{
		// Skips null slots; AutoHarvestDecopartsData relies on a null result to bypass the event
		// point cap.
		for( int i = 0; i < EventPoints.Length; i++ )
		{			
			// 抜けがある場合は、飛ばして検索を続ける
			if (EventPoints[i] == null)
			{
				continue;
			}
			if ( EventPoints[i].MasterId == masterID )
			{
				return EventPoints[i];
			}
		}
		
		return null;
	}

	
	// ここで、どのパラメータを出力するかを書いている
	public int GetDecopartsPoint( System.Func<UserDecopartsData, int> decoprts )
	{
		int result = 0;

		// Sums the selector over every record, including those without master data; for example, d
		// => d.Level totals all levels.
		foreach( UserDecopartsData data in DecopartsDictionary.Values )
		{
			result += decoprts(data);
		}

		return result;
	}
	
	/// <summary>
	/// アバターパーツの所持データリストを取得する
	/// </summary>
	/// <returns>アバターパーツの所持データリスト.</returns>
	public UserAvatarItemData[] GetAvatarPartsDataList()
	{
		// Returns the live array, including records with Num 0 that DeleteAvatarPartsData kept.
		return Avatars;
	}

	/// <summary>
	/// ワードローブ用のアバターパーツの所持データリストを取得する
	/// </summary>
	/// <returns></returns>
	public UserAvatarItemData[] GetAvatarPartsWardrobeDataList()
	{
		List<UserAvatarItemData> wardrobeParts = new List<UserAvatarItemData>();

		for (int i = 0; i < Avatars.Length ; i++)
		{
			if ( Avatars[i].MasterData == null )
			{
				continue;
			}
			// Parts without master data, Invalid parts and Face parts are left out of the wardrobe
			// list.
			if( Avatars[i].MasterData.CategoryId == AvatarDefs.Parts.Invalid 
				|| Avatars[i].MasterData.CategoryId == AvatarDefs.Parts.Face )
			{
				continue;
			}

			wardrobeParts.Add( Avatars[i] );
		}

		return wardrobeParts.ToArray();
	}

	/// <summary>
	/// パーツのNewフラグをすべてOFFにする
	/// </summary>
	public void UpdateAvatarPartsDataState()
	{
		for (int i = 0; i < Avatars.Length; i++)
		{
			// Clears IsNew on every record, owned or not.
			Avatars[i].IsNew = false;
		}		
	}

	/// <summary>
	/// アバターパーツを一つ追加する
	/// </summary>
	/// <returns>追加できたか.</returns>
	/// <param name="masterID">Master I.</param>
	public bool AddAvatarPartsData(int masterID, bool isNew = true)
	{
		// The lookup ignores Num, so a record earlier set to 0 is reused: Num becomes 1, true is
		// returned, and its IsNew flag stays as it was. A part already owned returns false.
		UserAvatarItemData parts =  GetAvatarPartsData(masterID, false);
		if( parts != null )
		{
			if( parts.Num > 0 )
			{
				return false;
			}
			parts.Num = 1;
			return true;
		}
		else
		{
			// An unknown ID appends a new record with Num 1 and the given IsNew flag, copying the
			// array to grow it.
			List<UserAvatarItemData> list = Avatars.ToList();
			
			UserAvatarItemData item = new UserAvatarItemData();
			item.MasterId = masterID;
			item.Num = 1;
			item.IsNew = isNew;
			
			list.Add(item);
			
			Avatars = list.ToArray();
		}

		return true;
	}

	public bool DeleteAvatarPartsData(int masterID)
	{
		// Deleting keeps the record and sets Num to 0, so GetAvatarPartsData with inPossession
		// treats the part as absent. Unknown or unowned IDs return false.
		UserAvatarItemData parts =  GetAvatarPartsData(masterID, true);
		if( parts != null )
		{
			if( parts.Num == 0 )
			{
				return false;
			}
			parts.Num = 0;

			return true;
		}
		
		return false;
	}

	/// <summary>
	/// 所持しているパーツの取得
	/// </summary>
	/// <returns>指定したパーツ.</returns>
	/// <param name="masterID">Master I.</param>
	public UserAvatarItemData GetAvatarPartsData(int masterID, bool inPossession = true)
	{
		for( int i = 0; i < Avatars.Length; i++ )
		{
			if ( Avatars[i].MasterId == masterID )
			{
				// With inPossession, a matching record with Num 0 returns null instead of the
				// record.
				if( inPossession )
				{
					if( Avatars[i].Num == 0 )
					{
						return null;
					}
				}
				return Avatars[i];
			}
		}
		
		return null;
	}

	/// <summary>
	/// 指定したカテゴリのを取得する
	/// </summary>
	/// <returns>指定したカテゴリ.</returns>
	/// <param name="category">カテゴリ.</param>
	public int[] GetAvatarPartsIDs(AvatarDefs.Parts category)
	{

		MasterData.MasterCordeData data;

		List<int> ids = new List<int>();

		for(int i=0;i<this.Avatars.Length;i++)
		{

			// Looks up master data for each owned record; records whose master data is missing or
			// in another category are left out.
			data = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterCordeData( Avatars[i].MasterId );

			if( data != null && data.CategoryId == category )
			{
				ids.Add(Avatars[i].MasterId);
			}

		}

		return ids.ToArray();

	}

	// 終了時に、アバターパーツの情報をクリアしたい場合
	public void ClearAvatarPartsData()
	{
		// Replaces the array with an empty one, discarding every record, including IsNew state.
		Avatars = new UserAvatarItemData[0];
	}

	/// <summary>
	/// ダミー用アバターパーツデータを追加する
	/// </summary>
	public void CreateDummyDataAvatarParts()
	{
		MasterData.MasterCordeData data;
		
		int[] masterids = null;
		if ( App.SingletonMonoBehaviour<MasterDataManager>.Instance != null )
		{
			masterids = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterCordeUseInitRegIdListAll();
		}
		
		// A null manager or empty list returns here, before the four fixed IDs below are added.
		if ( masterids == null || masterids.Length <= 0 )
		{
			return ;
		}
		
		for(int i = 0; i < masterids.Length; i++)
		{
			data = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterCordeData( masterids[i] );
			
			if( data != null )
			{
				// AddAvatarPartsData returns false for parts already owned, so IDs repeated in the
				// list are not duplicated.
				AddAvatarPartsData( data.Id, true );
			}
		}

        // These four fixed IDs are added after the master list. Any already added by the loop are
        // left unchanged.
        AddAvatarPartsData(6000001, true);
        AddAvatarPartsData(6000002, true);
        AddAvatarPartsData(6000003, true);
        AddAvatarPartsData(6000004, true);
		
	}

	/// <summary>
	/// ダミー用デコパーツデータを追加する
	/// </summary>
	public void CreateDummyDataDecoparts()
	{
	
	}

	// データの保存
	public void SaveData()
	{
		// Stores this object's serializable arrays under "itemData". The dictionary is stored
		// separately under "itemDecoparts" as an array wrapper.
		PlayerPrefsUtils.SetObject<UserItemData>("itemData", this );

		UserDecopartsData[] datas = DecopartsDictionary.Values.ToArray();
		UserDecopartsDataArray D = new UserDecopartsDataArray(datas);
		PlayerPrefsUtils.SetObject<UserDecopartsDataArray>("itemDecoparts", D);

	}

	// データの読み込み
	public void LoadData()
	{
		// When "itemData" is absent, nothing is replaced, and the decoration parts key is not read
		// either.
		UserItemData user = PlayerPrefsUtils.GetObject<UserItemData>("itemData");
		
		if ( user != null )
		{
			// EventPoints is serialized by SaveData and copied back here with the other arrays.
			BoardItems = user.BoardItems;
			EventPoints = user.EventPoints;
			Crystals = user.Crystals;
			Avatars = user.Avatars;

			UserDecopartsDataArray D = PlayerPrefsUtils.GetObject<UserDecopartsDataArray>("itemDecoparts");
			
			if ( D != null )
			{
                // Rebuilds the dictionary keyed by UniqueId; duplicate UniqueIds in the saved
                // array make ToDictionary throw ArgumentException. A missing "itemDecoparts" keeps
                // the current dictionary.
                DecopartsDictionary = D.Array.ToDictionary( data => data.UniqueId );
			}
			
		}
	}
}
