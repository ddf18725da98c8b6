/*
 * Declares one concrete entry class per master table row type, each a MasterDataEntry over that
 * row so a table's DataList can be stored as its own asset. Three entries add converters that key
 * their rows by ParamId or Rank, and two carry a hidden file-name string. MasterMapGridDataEntry
 * stands apart: it derives from ScriptableObject directly and stores map size, feature counts and
 * two grid lists instead of a DataList.
 */
using System.Collections.Generic;
using UnityEngine;
using MasterData;


/// <summary>
/// Most entries add nothing; they only fix the generic argument so each table has its own asset
/// type.
/// </summary>
public class MasterBoardItemDataEntry : MasterDataEntry<MasterData.MasterBoardItemData> {}
public class MasterCharacterDataEntry : MasterDataEntry<MasterData.MasterCharacterData> {}
public class MasterCharacterMessageDataEntry : MasterDataEntry<MasterData.MasterCharacterMessageData> {}
public class MasterCheckPointContentsDataEntry : MasterDataEntry<MasterData.MasterCheckPointContentsData> {}
public class MasterCheckPointDataEntry : MasterDataEntry<MasterData.MasterCheckPointData> {}
public class MasterCityBonusDataEntry : MasterDataEntry<MasterData.MasterCityBonusData> {}
public class MasterCityDataEntry : MasterDataEntry<MasterData.MasterCityData> {}
public class MasterCityMultiBonusDataEntry : MasterDataEntry<MasterData.MasterCityMultiBonusData> {}
public class MasterCordeDataEntry : MasterDataEntry<MasterData.MasterCordeData> {}
public class MasterCordeDressPointDataEntry : MasterDataEntry<MasterData.MasterCordeDressPointData> {}
public class MasterCordeEventBonusDataEntry : MasterDataEntry<MasterData.MasterCordeEventBonusData> {}
public class MasterCordePresetDataEntry : MasterDataEntry<MasterData.MasterCordePresetData> {}
public class MasterCordeSerieseDataEntry : MasterDataEntry<MasterData.MasterCordeSerieseData> {}
public class MasterCordeShopItemsDataEntry : MasterDataEntry<MasterData.MasterCordeShopItemsData> {}
public class MasterCrystalDataEntry : MasterDataEntry<MasterData.MasterCrystalData> {}
public class MasterDecopartsDataEntry : MasterDataEntry<MasterData.MasterDecopartsData> {}
public class MasterDecopartsHappyPointRateDataEntry : MasterDataEntry<MasterData.MasterDecopartsHappyPointRateData> {}
public class MasterEkidenCharacterDataEntry : MasterDataEntry<MasterData.MasterEkidenCharacterData> {}
public class MasterEkidenDataEntry : MasterDataEntry<MasterData.MasterEkidenData> {}
public class MasterEkidenRouteDataEntry : MasterDataEntry<MasterData.MasterEkidenRouteData> {}
public class MasterEnemyDataEntry : MasterDataEntry<MasterData.MasterEnemyData> {}
public class MasterEnemyGroupDataEntry : MasterDataEntry<MasterData.MasterEnemyGroupData> {}

/// <summary>
/// Unlike the base ToDictionary, this keys rows by ParamId rather than Id and uses Dictionary.Add,
/// so two rows with the same ParamId throw ArgumentException instead of being logged and skipped.
/// </summary>
public class MasterFieldDevelopmentDataEntry : MasterDataEntry<MasterData.MasterFieldDevelopmentData>
{
    /// <summary>
    /// Dictionary変換
    /// </summary>
    /// <returns></returns>
    public Dictionary<int, MasterData.MasterFieldDevelopmentData> ToDictionaryDevelopmentData()
    {
        // Each call builds a fresh dictionary from the current DataList, so later changes to
        // DataList do not show up in a result already returned.
        Dictionary<int, MasterData.MasterFieldDevelopmentData> Dicts = new Dictionary<int, MasterData.MasterFieldDevelopmentData>();

        foreach (MasterData.MasterFieldDevelopmentData Data in DataList)
        {
            Dicts.Add(Data.ParamId, Data);
        }

        return Dicts;
    }
}

/// <summary>
/// Keys rows by Rank; a repeated Rank throws ArgumentException from Dictionary.Add, and an empty
/// DataList yields an empty dictionary.
/// </summary>
public class MasterFieldRankDataEntry : MasterDataEntry<MasterData.MasterFieldRankData>
{
    /// <summary>
    /// Dictionary変換
    /// </summary>
    /// <returns></returns>
    public Dictionary<int, MasterData.MasterFieldRankData> ToDictionaryRankData()
    {
        Dictionary<int, MasterData.MasterFieldRankData> Dicts = new Dictionary<int, MasterData.MasterFieldRankData>();

        foreach (MasterData.MasterFieldRankData Data in DataList)
        {
            Dicts.Add(Data.Rank, Data);
        }

        return Dicts;
    }
}

public class MasterGachaDataEntry : MasterDataEntry<MasterData.MasterGachaData> {}
public class MasterGachaDecopartsDataEntry : MasterDataEntry<MasterData.MasterGachaDecopartsData> {
    /// <summary>
    /// HideInInspector only hides this public field in the Inspector; Unity still serializes its
    /// value into the asset.
    /// </summary>
    [HideInInspector]
    public string GuiExcelFileName;
}
public class MasterGameControlParametersDataEntry : MasterDataEntry<MasterData.MasterGameControlParametersData> {}
public class MasterGameMoneyShopItemsDataEntry : MasterDataEntry<MasterData.MasterGameMoneyShopItemsData> {}
/// <summary>
/// Same Rank-keyed conversion as the field rank entry, with the same exception on a repeated Rank.
/// </summary>
public class MasterGoogleRewardDataEntry : MasterDataEntry<MasterData.MasterGoogleRewardData>
{
    /// <summary>
    /// Dictionary変換
    /// </summary>
    /// <returns></returns>
    public Dictionary<int, MasterData.MasterGoogleRewardData> ToDictionaryRankData()
    {
        Dictionary<int, MasterData.MasterGoogleRewardData> Dicts = new Dictionary<int, MasterData.MasterGoogleRewardData>();

        foreach (MasterData.MasterGoogleRewardData Data in DataList)
        {
            Dicts.Add(Data.Rank, Data);
        }

        return Dicts;
    }
   
}
/// <summary>
/// Entries from here to the namespace block are plain wrappers with no extra members.
/// </summary>
public class MasterHappyPointDataEntry : MasterDataEntry<MasterData.MasterHappyPointData> {}
public class MasterHintCrystalDataEntry : MasterDataEntry<MasterData.MasterHintCrystalData> {}
public class MasterHonorDataEntry : MasterDataEntry<MasterData.MasterHonorData> {}
public class MasterHonorRewardDataEntry : MasterDataEntry<MasterData.MasterHonorRewardData> {}
public class MasterLimitedEventColorDataEntry : MasterDataEntry<MasterData.MasterLimitedEventColorData> {}
public class MasterLimitedEventDataEntry : MasterDataEntry<MasterData.MasterLimitedEventData> {}
public class MasterLimitedEventDetailDataEntry : MasterDataEntry<MasterData.MasterLimitedEventDetailData> {}
public class MasterLoginBonusColorDataEntry : MasterDataEntry<MasterData.MasterLoginBonusColorData> {}
public class MasterLuckeyEventDataEntry : MasterDataEntry<MasterData.MasterLuckeyEventData> {}

namespace MasterData
{
    /// <summary>
    /// Not a MasterDataEntry, so it has neither DataList nor ToDictionary; map data is reached
    /// through its own fields.
    /// </summary>
    public class MasterMapGridDataEntry : ScriptableObject
    {
        /// <summary>
        /// Both lists start empty, so callers can add to them without a null check.
        /// </summary>
        public MasterMapGridDataEntry()
        {
            this.RouteDatas     = new List<MasterData.MasterMapGridData>();
            this.FieldDatas     = new List<MasterData.MasterMapGridData>();
        }

        /// <summary>
        /// Width and Height give the grid size; the four counts below are stored values and are not
        /// recomputed from the lists here.
        /// </summary>
        public int Width;
        public int Height;
        public int NumGround;   // マップ上の陸地数
        public int NumRoad;     // マップ上の本路数
        public int NumBranch;   // マップ上の分岐数
        public int NumEvent;    // マップ上のイベント数

        /// <summary>
        /// Route and field cells are kept in separate lists; nothing in this class keeps them
        /// consistent with the counts above.
        /// </summary>
        public List<MasterData.MasterMapGridData> RouteDatas;
        public List<MasterData.MasterMapGridData> FieldDatas;
    }
}

public class MasterMissionDataEntry : MasterDataEntry<MasterData.MasterMissionData> {}
public class MasterPlayerLevelDataEntry : MasterDataEntry<MasterData.MasterPlayerLevelData> {}
public class MasterRouletteDataEntry : MasterDataEntry<MasterData.MasterRouletteData> {}
public class MasterRouletteLilizabethDataEntry : MasterDataEntry<MasterData.MasterRouletteLilizabethData> {}
public class MasterShopItemsDataEntry : MasterDataEntry<MasterData.MasterShopItemsData> {}
public class MasterShopListDataEntry : MasterDataEntry<MasterData.MasterShopListData> {}
/// <summary>
/// Same hidden file-name field as the decoparts gacha entry.
/// </summary>
public class MasterTextDataEntry : MasterDataEntry<MasterData.MasterTextData> {
    [HideInInspector]
    public string GuiExcelFileName;
}

/// <summary>
/// The tutorial row type is declared in MasterEditorDataEntry.cs; this entry only wraps it.
/// </summary>
public class MasterTutorialDataEntry : MasterDataEntry<MasterData.MasterTutorialData>{}
public class MasterTutorialTapDataEntry : MasterDataEntry<MasterData.MasterTutorialTapData> {}
public class MasterUserNameDataEntry : MasterDataEntry<MasterData.MasterUserNameData> {}
public class MasterWorldDataEntry : MasterDataEntry<MasterData.MasterWorldData> {}
