using System;
using static GameDefs;

namespace MasterData
{
    /// <summary>
    /// ゲーム制御パラメーターデータ
    /// </summary>
    [Serializable]
    public class MasterGameControlParametersData
    {
        /// <summary>
        /// ID.
        /// </summary>
        public int Id;

        /// <summary>
        /// ゲーム制御パラメーターの値
        /// </summary>
        public float Value;
    }
}
