using System;

namespace MasterData
{
    /// <summary>
    /// デコパーツ御願値上昇補正マスタ
    /// </summary>
    [Serializable]
    public class MasterDecopartsHappyPointRateData
    {
        /// <summary>
        /// ID.
        /// </summary>
        public int Id;
        /// <summary>
        /// 上昇差分テーブル
        /// </summary>
        public HappyPointRateData[] RateList;

        /// <summary>
        /// 個別の差分定義
        /// </summary>
        [Serializable]
        public class HappyPointRateData
        {
            /// <summary>
            /// 台数
            /// </summary>
            public int Amount;  // ~X台
            /// <summary>
            /// レート
            /// </summary>
            public int Rate;    // X台の場合適用するレート 100 = x 100%

            /// <summary>
            /// The defaults are an amount of 0 and a rate of 100, which means the value is
            /// unchanged at x100%.
            /// </summary>
            public HappyPointRateData()
            {
                Amount = 0;
                Rate = 100;
            }
        }
    }
}
