using System;

namespace MasterData
{
    /// <summary>
    /// Board item master row. StartTime and EndTime are date strings parsed with DateTime.Parse
    /// under the current culture, so their format must match the device locale.
    /// </summary>
    [Serializable]
    public class MasterBoardItemData
    {
        /// <summary>
        /// ID.
        /// </summary>
        public int Id;
        /// <summary>
        /// 名前.
        /// </summary>
        public int NameId;
        /// <summary>
        /// 説明.
        /// </summary>
        public int DescriptionId;
        /// <summary>
        /// カテゴリ.
        /// </summary>
        public GameDefs.BoardItemCategory Category;
        /// <summary>
        /// イベント別枠.
        /// </summary>
        public GameDefs.BoardItemType ItemType;
        /// <summary>
        /// 実り方.
        /// </summary>
        public int RipenType;
        /// <summary>
        /// 効果時間.
        /// </summary>
        public int DurationTime;
        /// <summary>
        /// 販売.
        /// </summary>
        public bool Saleable;
        /// <summary>
        /// 目的地リセット.
        /// </summary>
        public bool ResetDestination;
        /// <summary>
        /// 開始時間.
        /// </summary>
        public string StartTime;
        /// <summary>
        /// 終了時間.
        /// </summary>
        public string EndTime;
        /// <summary>
        /// ワールドID.
        /// </summary>
        public int WorldId;

        #region For Event
        /// <summary>
        /// イベント用日時変換
        /// </summary>
        private DateTime ConvDateTime(string time)
        {
            // Fallback for an empty string is the local 1970-01-01 midnight, not UTC. A malformed
            // non-empty string makes DateTime.Parse throw instead.
            DateTime defDate = new DateTime(1970, 01, 01, 0, 0, 0, DateTimeKind.Local);
            if (!string.IsNullOrEmpty(time))
            {
                defDate = DateTime.Parse(time);
            }
            return defDate;
        }
        /// <summary>
        /// BoardEventで利用する開始時間。
        /// </summary>
        /// <value>The event start time.</value>
        public DateTime EventStartTime
        {
            // Parses again on every read, so callers that use this in a loop pay for a Parse each
            // time.
            get
            {
                return ConvDateTime(StartTime);
            }
        }
        /// <summary>
        /// BoardEventで利用する終了時間。
        /// </summary>
        /// <value>The event end time.</value>
        public DateTime EventEndTime
        {
            get
            {
                return ConvDateTime(EndTime);
            }
        }

        /// <summary>
        /// イベント有効かどうか.
        /// </summary>
        public bool IsActive
        {
            // An empty StartTime or EndTime means that side is open. Both bounds are inclusive, so
            // the item is active at exactly the start or end instant.
            get
            {
                bool isActive = true;
                // The emptiness check is needed because the 1970 fallback would otherwise be
                // compared against the in-game clock.
                if (!string.IsNullOrEmpty(StartTime)
                    && App.SingletonMonoBehaviour<InGameDateTime>.Instance.now < EventStartTime)
                {
                    return false;
                }
                if (!string.IsNullOrEmpty(EndTime)
                    && EventEndTime < App.SingletonMonoBehaviour<InGameDateTime>.Instance.now)
                {
                    return false;
                }
                return isActive;
            }
        }
        #endregion
    }
}
