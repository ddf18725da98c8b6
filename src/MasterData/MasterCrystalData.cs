using System;

namespace MasterData
{
    /// <summary>
    /// クリスタル管理データ
    /// </summary>
    [Serializable]
    public class MasterCrystalData
    {
        /// <summary>
        /// ID.
        /// </summary>
        public int Id;

        /// <summary>
        /// 名称
        /// </summary>
        public int NameId;
        /// <summary>
        /// 説明文
        /// </summary>
        public int DescriptionId;
    }
}
