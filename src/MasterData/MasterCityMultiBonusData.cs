/*
 * Holds four per-rank arrays of item/value bonuses, and GetData picks one of them by rank.
 */
using System;
using UnityEngine;

namespace MasterData
{
    /// <summary>
    /// 都市複数ボーナスマスタデータ。
    /// </summary>
    [Serializable]
    public class MasterCityMultiBonusData
    {
        [Serializable]
        public class ItemData
        {
            public int ItemId;
            public int Value;
        }

        /// <summary>
        /// ID.
        /// </summary>
        public int Id;

        public ItemData[] Item1st;
        public ItemData[] Item2nd;
        public ItemData[] Item3rd;
        public ItemData[] Item4th;

        /// <summary>
        /// 区画ランクに対応したボーナスを取得します。
        /// </summary>
        /// <returns>The data.</returns>
        /// <param name="rank">Rank.</param>
        public ItemData[] GetData(int rank)
        {
            // Rank is 1-based: subtracting one maps rank 1 to Item1st and rank 4 to Item4th, and
            // the clamp pins out-of-range ranks to the ends, e.g. rank 0 gives index 0 (Item1st)
            // and rank 7 gives index 3 (Item4th).
            rank = Mathf.Clamp(rank - 1, 0, 3);
            switch (rank)
            {
                case 0: return Item1st;
                case 1: return Item2nd;
                case 2: return Item3rd;
                case 3: return Item4th;
            }
            return null;
        }
    }
}
