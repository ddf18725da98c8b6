/*
 * Defines the region and world enums and finds the last region of the player's world: RegionMax
 * takes the world from the loaded user profile and passes it to RegionMaxOnWorld, which reads that
 * world's master data.
 */
using App;
using UnityEngine;

/// <summary>
/// エリア定義クラス
/// </summary>
public class AreaDefs
{
	/// <summary>エリア</summary>
	public enum Region {
		Non ,
		Hokkaido,
		Tohoku,
		Kanto,
		Chubu,
		Kinki,
		Chugoku,
		Shikoku,
		Kyusyu,
		Num ,
		All = Non,		// MasterDataのDBで利用されます
	};

	/// <summary>ワールド (World 0 marks a deco part that is not placed, UserDecopartsData.Scrap)</summary>
	public enum WorldType {
		Invalid = 0,
	};

	

	/// <summary>
	/// エリアの数を返す
	/// </summary>
	public static Region RegionMax
	{
		get {
			if (SingletonMonoBehaviour<UserDataManager>.Instance != null &&
				SingletonMonoBehaviour<UserDataManager>.Instance.Profile != null)
			{
				return RegionMaxOnWorld(SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_PlayWorld);
			}
			else{
				// おかしい時はNum
				return Region.Num;
			}
		}
	}

	/// <summary>
	/// World指定時の最大エリアを取ります
	/// </summary>
	public static Region RegionMaxOnWorld(int worldId)
	{
		if (SingletonMonoBehaviour<MasterDataManager>.Instance != null)
		{
			MasterData.MasterWorldData masterWorldData = null;
			masterWorldData = SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterWorldData(worldId);
			
			// A RegionNum of 7, for example, casts to 8, which is Kyusyu.
			if (masterWorldData != null)
			{
				// MasterのRegionNumは0始まりなので+1する
				return (Region)(masterWorldData.RegionNum + 1);
			}
		}
		// Missing master data or a missing world entry falls back to Num, as RegionMax does when
		// no profile is loaded.
		return Region.Num;
	}
	
}
