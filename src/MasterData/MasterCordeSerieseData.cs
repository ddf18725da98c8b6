using System;
using static AvatarDefs;

namespace MasterData
{
    /// <summary>
    /// コーデシリーズデータ
    /// </summary>
    [Serializable]
    public class MasterCordeSerieseData
    {
        /// <summary>
        /// ID.
        /// </summary>
        public int Id;
        /// <summary>
        /// シリーズ名
        /// </summary>
        public int NameId;
        /// <summary>
        /// シリーズ説明
        /// </summary>
        public int DescriptionId;

        /// <summary>
        /// シリーズボーナスID
        /// </summary>
        public int SeriesBonusId;

        /// <summary>
        /// コーデの各パーツ配列で保持
        /// </summary>
        public int[] CategoryElementId = new int[10];

        /// <summary>
        /// コーデの各パーツ補正値配列で保持
        /// </summary>
        public int[] ParamaterCorrectValue = new int[10];
    }
}
