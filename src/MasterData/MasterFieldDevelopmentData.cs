using System;

namespace MasterData
{
    /// <summary>
    /// 区画開発マスタ
    /// </summary>
    [Serializable]
    public class MasterFieldDevelopmentData
    {
        /// <summary>
        /// Type の値: 1 is the block opened by handing over items (LevelingGroundWindow).
        /// </summary>
        public enum DevType
        {
            Elastic = 1,
        }

        #region Constant
        /// <summary>
        /// ID.
        /// </summary>
        public int ParamId;

        /// <summary>
        /// 区画ランク
        /// </summary>
        public int Rank;
        /// <summary>
        /// 金額
        /// </summary>
        public int Price;
		/// <summary>
		/// パターン
		/// 0=>下取り出現
		/// 1=>需要解除
		/// </summary>
		public int Type;

        // 追加通貨
        public int PriceGem;            // ジェム個数

        // 追加アイテム
        public int NeedItemType;        // 必要アイテム種別. RewardItemType
        /// <summary>
        /// Meaning depends on NeedItemType, which is a RewardItemType stored as an int.
        /// </summary>
        public int NeedItemId;          // 必要アイテムID
        public int NeedItemNum;         // 必要アイテム数

		/// <summary>
		/// Unlike the other fields, this has no documented meaning in this table.
		/// </summary>
		public int ObjType;
        #endregion // Constant
    }
}
