using System;

namespace MasterData
{
    /// <summary>
    /// 称号報酬マスタデータ
    /// </summary>
    [Serializable]
    public class MasterHonorRewardData
    {
        // 報酬列挙
        [Serializable]
        public class ItemData
        {
            /// <summary>
            /// Reward piece id paired with its quantity.
            /// </summary>
            public int Id;    // ピースＩＤ
            public int Value;
        }

        /// <summary>
        /// アイテム配列
        /// </summary>
        public ItemData[] Rewards;
    }
}
