using static AvatarDefs;
using System;
using System.Globalization;

namespace MasterData
{
    /// <summary>
    /// コーデイベントボーナスデータ
    /// </summary>
    [Serializable]
    public class MasterCordeEventBonusData
    {
        /// <summary>
        /// ID.
        /// </summary>
        public int Id;
        /// <summary>
        /// 説明文ID
        /// </summary>
        public int DescriptionId;
        /// <summary>
        /// ボーナスの対象
        /// </summary>
        public EventBonusType BonusType;
        /// <summary>
        /// ターゲット
        /// <para>ボーナスタイプがGENRの時、 GenreDefs.Genre</para>
        /// <para>ボーナスタイプがCITYの時、 City.No</para>
        /// </summary>
        public int TargetId;

        /// <summary>
        /// 開始時間
        /// </summary>
        public string SerialStartTime;
        /// <summary>
        /// 終了時間
        /// </summary>
        public string SerialEndTime;

        #region For Event
        /// <summary>
        /// システム情報を元に開始日時を返す.
        /// </summary>
        private DateTime ConvDateTime(string tick)
        {
            // Start and end are spreadsheet day serials stored as strings, not date strings. An
            // empty value gives serial 0.
            double serial = 0.0f;
            if (!string.IsNullOrEmpty(tick))
            {
                // Parsed with the invariant culture, so the fraction separator is always a dot
                // regardless of the device locale.
                serial = double.Parse(tick, CultureInfo.InvariantCulture);
            }
            DateTime defDate = new DateTime(1970, 01, 01, 0, 0, 0, DateTimeKind.Local);
            // 25569 is the serial day number of 1970-01-01. For example, serial 25570.5 becomes
            // 1.5 days, which is 129600 seconds after the local epoch, so 1970-01-02 12:00. Serial
            // 0 gives a date in late 1899.
            const long tickConversionFactor = 25569L;
            const long daysToSeconds = 86400L;
            double newTime = (serial - tickConversionFactor) * daysToSeconds;
            return defDate.AddSeconds(newTime);
        }
        /// <summary>
        /// 開始時間。
        /// </summary>
        /// <value>The event start time.</value>
        public DateTime StartTime
        {
            get
            {
                return ConvDateTime(SerialStartTime);
            }
        }
        /// <summary>
        /// 終了時間。
        /// </summary>
        /// <value>The event end time.</value>
        public DateTime EndTime
        {
            get
            {
                return ConvDateTime(SerialEndTime);
            }
        }
        #endregion
    }
}
