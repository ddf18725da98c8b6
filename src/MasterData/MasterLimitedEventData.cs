using System;

namespace MasterData
{
    /// <summary>
    /// 期間限定データマスタ
    /// </summary>
    [Serializable]
    public class MasterLimitedEventData
    {
        /// <summary>
        /// ID.
        /// </summary>
        public int Id;
        /// <summary>
        /// 期間限定名文字列.
        /// </summary>
        public int NameTextId;
        /// <summary>
        /// 遷移先ＵＲＬ文字列.
        /// </summary>
        public int UrlTextId;
        /// <summary>
        /// 期間限定バナー画像.
        /// </summary>
        public int BannerImageId;
        /// <summary>
        /// イベントカテゴリ
        /// </summary>
        public GameDefs.LimitedEventCategory EventCategory;
        /// <summary>
        /// 該当期間限定イベントのワールド.
        /// </summary>
        public int TargetWorldId;
		/// <summary>
        /// ポイント表示のICON
		/// 現状イベント起点だと本データになって使用していませんが、
		/// イベントバナー起点で使用する場合は使用します。
        /// </summary>
		public int PointIconId;
		/// <summary>
		/// 期間限定イベント開始日時.
		/// </summary>
        public string LimitedEventStart;
		/// <summary>
		/// 期間限定イベント終了日時.
		/// </summary>
        public string LimitedEventEnd;
    }
}
