using System;
using static AreaDefs;

namespace MasterData
{
    /// <summary>
    /// 都市マスタデータ
    /// </summary>
    [Serializable]
    public class MasterCityData
    {
        /// <summary>
        /// ID.
        /// </summary>
        public int Id;

        /// <summary>
        /// 都市名
        /// </summary>
        public int NameId;
        /// <summary>
        /// 都市の位置するrefion
        /// </summary>
        public Region RegionId;
        /// <summary>
        /// 都市の位置するworld
        /// </summary>
        public int WorldId;
        /// <summary>
        /// 初期発生距離
        /// </summary>
        public int InitDist;

        /// <summary>
        /// 区画の最大状態
        /// </summary>
        public int Rank;

        /// <summary>
        /// 購入表示アイテム
        /// </summary>
        public ShopItemData[] ShopItems;

        #region Bonus Data

        // カテゴリ計算ボーナスID（個別ボーナス）
        public int NormalBonusId;

        // 区画ランク計算ボーナスID（個別ボーナス）
        public int FirstBonusId;

        // 訪問順補正ボーナスID（個別ボーナス）
        public int EarlyBonusId;

        // 各区画ランク時の訪問報酬ID(複数ボーナス)
        public int MultiBonusId;

        #endregion 
    }

    /// <summary>
    /// A decoration part offered in a city's shop. It becomes available once the city's area rank
    /// reaches UnlockRank.
    /// </summary>
    [Serializable]
    public class ShopItemData
    {
        /// <summary>
        /// デコパーツID
        /// </summary>
        public int Id;
        /// <summary>
        /// 解放区画ランク
        /// </summary>
        public int UnlockRank;
    }

}
