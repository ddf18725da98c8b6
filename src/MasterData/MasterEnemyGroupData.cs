using System;

namespace MasterData
{
    /// <summary>
    /// 敵データのグループ。
    /// </summary>
    [Serializable]
    public class MasterEnemyGroupData
    {
        #region Constant members.

        /// <summary>
        /// ID.
        /// </summary>
        public int Id;
        /// <summary>
        /// データ群.
        /// </summary>
        public int[] EnemyDataIds;

        #endregion
    }
}
