using System;

namespace MasterData
{
    /// <summary>
    /// 都市ランクマスタ
    /// </summary>
    [Serializable]
    public class MasterFieldRankData
	{
        /// <summary>
        /// 区画ランク
        /// </summary>
        public int Rank;
        /// <summary>
        /// 金額
        /// </summary>
        public int Price;
        /// <summary>
        /// 下地色．0→白，1→黒
        /// </summary>
        public int Color;
    }
}
