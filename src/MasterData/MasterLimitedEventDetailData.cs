using System;

namespace MasterData
{
    /// <summary>
    /// 期間限定データ詳細マスタ
    /// </summary>
	[Serializable]
	public class MasterLimitedEventDetailData
	{
		/// <summary>
		/// ID.
		/// </summary>
        public int LimitedEventDetailId;
		/// <summary>
		/// 期間限定イベントのId.
		/// </summary>
        public int LimitedEventId;
		/// <summary>
		/// 期間構成Id.
		/// </summary>
        public int DetailSpan;
		/// <summary>
		/// 期間限定イベント期間開始日時.
		/// </summary>
        public string DetailSpanStart;
		/// <summary>
		/// 期間限定イベント期間終了日時.
		/// </summary>
        public string DetailSpanEnd;
		/// <summary>
		/// 説明文の文言Id.
		/// </summary>
        public int MessageId;
        /// <summary>
        /// ポップアップの上のテクスチャID
        /// </summary>
        public int TopImageId;
        /// <summary>
        /// アイコン1の種類
        /// </summary>
        public GameDefs.RewardItemType IconType_1;
        /// <summary>
        /// アイコン1のId
        /// </summary>
        public int IconId_1;
        /// <summary>
        /// アイコン2の種類
        /// </summary>
        public GameDefs.RewardItemType IconType_2;
        /// <summary>
        /// アイコン2のId
        /// </summary>
        public int IconId_2;

        /// <summary>
        /// 開催状態
        /// </summary>
		public GameDefs.LimitedEventStatus EventStatus;
	}
}
