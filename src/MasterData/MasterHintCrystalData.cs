using static AreaDefs;
using System;

namespace MasterData
{
    /// <summary>
    /// ヒントクリスタルマスタデータ
    /// </summary>
    [Serializable]
    public class MasterHintCrystalData
    {
        /// <summary>
        /// ID.
        /// </summary>
        public int Id;
        /// <summary>
        /// 紹介コメント
        /// </summary>
        public int DescriptionId;
        /// <summary>
        /// エレメントフィールド
        /// </summary>
        public Region RegionId;
        /// <summary>
        /// 表示アイテムID
        /// </summary>
        public int ItemId;
    }
}
