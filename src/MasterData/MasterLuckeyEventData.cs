using System;

namespace MasterData
{
    /// <summary>
    /// 宝くじイベントマスタデータ。
    /// </summary>
    [Serializable]
    public class MasterLuckeyEventData
    {
        #region Constant members.

        /// <summary>
        /// ID.
        /// </summary>
        public int EventId;

        /// <summary>
        /// 出目の値範囲最小値.
        /// </summary>
        public int ValueMin;

        /// <summary>
        /// 出目の値範囲最大値.
        /// </summary>
        public int ValueMax;

        /// <summary>
        /// マス移動世の範囲最小値.
        /// </summary>
        public int RangeMin;

        /// <summary>
        /// マス移動世の範囲最大値.
        /// </summary>
        public int RangeMax;

        /// <summary>
        /// ボードアイテムＮｏ.
        /// </summary>
        public int BoardItemNo;

        #endregion
    }
}
