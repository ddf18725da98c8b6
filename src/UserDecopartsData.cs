/*
 * Holds one player-owned decoration part: its master id, where it is placed, its level, how many
 * times it was built and when it was last harvested. Master data is looked up lazily and cached,
 * and the harvest properties derive a cap, lot and interval from it, falling back to zero or
 * defaults when it is unavailable. NowResource, NowResourceLot and NextHarvest all measure in-game
 * seconds since BeforeHarvest, capped at the time needed to fill HarvestMax. HarvestResource reads
 * the amount and then resets that time. PlayerPrefsUtils stores any object as JsonUtility JSON
 * under a PlayerPrefs key.
 */
using UnityEngine;
using System;

using MasterData;
using App;
using static AreaDefs;

/// <summary>
/// プレイヤーパーツデータ
/// </summary>
[Serializable]
public class UserDecopartsData {
	/// <summary>
	/// パーツの固有ID
	/// </summary>
	public int      MasterId;
	/// <summary>
	/// このユーザーが保持するパーツの固有ID
	/// </summary>
	public int      UniqueId;
	/// <summary>
	/// ワールドのポジションX
	/// </summary>
	public int      World;
	/// <summary>
	/// リージョンのポジション
	/// </summary>
	public Region   Region;
	/// <summary>
	/// X方向に逆転するか
	/// </summary>
	public bool     Invert;
	/// <summary>
	/// リージョン内でのポジション
	/// </summary>
	public Vector2i Position;
	/// <summary>
	/// レベル
	/// </summary>
	public int      Level;
	/// <summary>
	/// このパーツを建てた回数
	/// </summary>
	public int      BuildCount;
	/// <summary>
	/// 前回素材回収日時
	/// </summary>
	public long     BeforeHarvest;

	private MasterData.MasterDecopartsData m_MasterData = null;

	public UserDecopartsData(int masterID , int uniqueID)
	{
		this.Level = 1;
		this.MasterId = masterID;
		this.UniqueId = uniqueID;

		// Ticks are 100 ns units, so dividing by 10,000,000 stores whole seconds, the same unit
		// the harvest math compares against.
		this.BeforeHarvest = System.DateTime.Now.Ticks / 10000000;
		this.BuildCount = 0;
	}

	/// <summary>
	/// マスターデータを取得
	/// </summary>
	public MasterData.MasterDecopartsData MasterData
	{
		get {

			// Returns null without caching, so a later call can still resolve the data once the
			// manager exists.
			if(MasterDataManager.Instance == null) return null;

			// A null lookup result is not cached, so the lookup is retried on each access until it
			// succeeds.
			if(this.m_MasterData == null) {
				this.m_MasterData = MasterDataManager.Instance.GetMasterDecopartsData(this.MasterId);
			}
			return this.m_MasterData;
		}
		private set {
			this.m_MasterData = value;
		}
	}
	/// <summary>
	/// レア度を取得
	/// </summary>
	public int Rarity {
		get {
			if(MasterData == null) return 1;
			return MasterData.Rarity;
		}
	}
	/// <summary>
	/// キャラクターのIDを取得
	/// </summary>
	public int CharacterId {
		get {
			if(MasterData == null) return 0;
			return MasterData.CharacterID;
		}
	}
	/// <summary>
	/// 回収済みアイテム数
	/// </summary>
	public int HarvestResource { get {
		// Reading this property has a side effect: it moves BeforeHarvest to now, so an immediate
		// second read yields 0.
		var resultVal = this.NowResource;
		this.ResetResource();
		return resultVal;
	}}

	/// <summary>
	/// 配置処理
	/// </summary>
	/// <param name="world"></param>
	/// <param name="region"></param>
	/// <param name="invert"></param>
	/// <param name="position"></param>
	public void Build(int world , Region region , bool invert , Vector2i position)
	{
		// 配置
		if(world != 0 && this.World == 0) {
			// buildCountを増やす
			++this.BuildCount;
		}
		// World 0 means not placed, so BuildCount rises only on the move from unplaced to placed,
		// not on relocation.
		this.World = world;
		this.Region = region;
		this.Invert = invert;
		this.Position = position;
	}
	/// <summary>
	/// 回収処理
	/// </summary>
	public void Scrap() {
		// Region and Level are kept, and the zero World lets the next Build count again.
		this.World = 0;
		this.Invert = false;
		this.Position = new Vector2i(0,0);
	}
	/// <summary>
	/// 回収アイテムの上限
	/// </summary>
	public long HarvestMax { get {
		if(MasterData == null) return 0;
		// Grows with the square of level: base 100 at level 3 gives 100 + 100*4*0.2 = 180, and
		// level 1 gives the base.
		return MasterData.HarvestMaxValue + (long)(MasterData.HarvestMaxValue * (float)Mathf.Pow(this.Level - 1, 2f) * 0.2f );
	}}
	/// <summary>
	/// 回収ロット
	/// </summary>
	public long HarvestLot{ get {
		if(MasterData == null) return 0;

		return MasterData.HarvestAmount;
	}}
	/// <summary>
	/// 回収速度
	/// </summary>
	public long HarvestSpeed { get {
		if(MasterData == null) return 0;
		// Seconds per lot, shrinking 2.6% of base per level: base 600 at level 11 gives 600 - 156
		// = 444.
		return MasterData.HarvestAddingSpeed_s - (long)(MasterData.HarvestAddingSpeed_s * (Level - 1) * 0.026f );
	}}

	/// <summary>
	/// 現在回収している値
	/// </summary>
	public int NowResource { get {
			var harvestMax = this.HarvestMax;
			var harvestLot = this.HarvestLot;
			if(harvestMax == 0 || harvestLot == 0) return 0;

			var harvestSpeed = this.HarvestSpeed;

			// サーバー時刻をつかう
			var nowTime = (long)InGameDateTime.Instance.nowSec;

			var passTime = nowTime - this.BeforeHarvest;
			if(passTime < 0) passTime = 0;

			// 瞬間的にあつめられた場合は時間的に最大値を超える位の処理にするため。
			if(passTime * harvestLot > harvestMax * harvestSpeed) passTime = harvestMax * harvestSpeed / harvestLot;


			// Integer division drops partial intervals: 130 seconds at speed 60 and lot 2 gives
			// 2*2 = 4, and 300 seconds gives 10.
			var result = (int)(passTime / harvestSpeed * harvestLot );

			var userProfile = UserDataManager.Instance.Profile;

			// 回収したのを使用したアバター補正
			result = userProfile.AvatarWearBonus_DecoHarvestCorrectValue(result, MasterData.HarvestItemId);

			return result;
	}}

	/// <summary>
	/// 独立したエリアの現在の回収
	/// </summary>
	public int NowResourceLot { get {
		var harvestMax = this.HarvestMax;
		var harvestLot = this.HarvestLot;
		if(harvestMax == 0 || harvestLot == 0) return 0;
		
		var harvestSpeed = this.HarvestSpeed;
		
		// サーバー時刻をつかう
		var nowTime = (long)InGameDateTime.Instance.nowSec;
		
		var passTime = nowTime - this.BeforeHarvest;
		if(passTime < 0) passTime = 0;
		
		// 瞬間的にあつめられた場合は時間的に最大値を超える位の処理にするため。
		if(passTime * harvestLot > harvestMax * harvestSpeed) passTime = harvestMax * harvestSpeed / harvestLot;
		
		
		// Same capped elapsed time as NowResource, but counts finished intervals rather than
		// items, with no avatar bonus.
		var result = (int)(passTime / harvestSpeed );

		return result;
	}}

	/// <summary>
	/// 次回の回収予約
	/// </summary>
	public long NextHarvest { get {
		var now = (long)InGameDateTime.Instance.nowSec;

		var harvestMax = this.HarvestMax;
		var harvestLot = this.HarvestLot;
		if(harvestMax == 0 || harvestLot == 0) return now;
		
		var harvestSpeed = this.HarvestSpeed;
		var result = this.BeforeHarvest;
		var addCount = (long)0;
		// Steps forward one interval at a time from the last harvest. With last harvest 1000,
		// speed 60 and now 1130, it stops at 1180.
		while(addCount < harvestMax && result < now) {
			addCount += harvestLot;
			result += harvestSpeed;
		}

		// If the cap was reached before now, the next harvest is reported as now, so the remaining
		// time is 0.
		if(result < now) result = now;

		return result;
	}}
	/// <summary>
	/// 次回回収の差分
	/// </summary>
	public long NextHarvestRemain { get {
		return this.NextHarvest - (long)InGameDateTime.Instance.nowSec;
	}}


	/// <summary>
	/// 回収済みにする
	/// </summary>
	/// <param name="offset"></param>
	public void ResetResource(long offset = 0) {
		var nowTime = (long)InGameDateTime.Instance.nowSec;
		// A positive offset pushes the start into the future. The elapsed time is clamped at 0, so
		// nothing accrues until then.
		this.BeforeHarvest = nowTime + offset;
	}
}

/// <summary>
/// データアレイ
/// </summary>
[UnityEngine.SerializeField]
public class UserDecopartsDataArray {
	/// <summary>
	/// Wraps the array in an object because JsonUtility cannot use a bare array as its root.
	/// </summary>
	public UserDecopartsData[] Array;

	public  UserDecopartsDataArray (UserDecopartsData[] array) {
		this.Array = array;
	}
}

/// <summary>
/// スタンプラリーポイントアイテム
/// アイテムの列挙型はUserInventoryで定義。
/// UserItemData系はパラメータをもとにしたコンストラクトが複雑化しているので直接実装。
/// </summary>
[Serializable]
public class UserEventPointData{ 
	public int MasterId;
	public int Num;
	public UserEventPointData(int masterID ,int num){
		this.MasterId = masterID;
		this.Num = num;
	}
}

public static class PlayerPrefsUtils
{
    public static void SetObject<T>(string key, T obj)
    {
        string save = JsonUtility.ToJson(obj);
        PlayerPrefs.SetString(key, save);            
    }

    public static T GetObject<T>(string key)
    {
        string load = PlayerPrefs.GetString(key);
        T obj = JsonUtility.FromJson<T>(load);
        
        return obj;
    }

    public static bool		HasObject(string key)
    {
        return (PlayerPrefs.HasKey(key));
    }
}
