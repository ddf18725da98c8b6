using System;
using static AvatarDefs;

namespace MasterData
{
    /// <summary>
    /// コーデプリセットマスタ
    /// </summary>
    [Serializable]
    public class MasterCordePresetData
    {
        /// <summary>
        /// ID.
        /// </summary>
        public int Id;

        /// <summary>
        /// コーデの各パーツ配列で保持
        /// </summary>
        public int[] CategoryElementId = new int[10];
    }
}
