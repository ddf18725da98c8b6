using System;
using System.Globalization;

namespace MasterData
{
    /// <summary>
    /// デコパーツマスタデータ
    /// </summary>
    [Serializable]
    public class MasterDecopartsData
    {
        /// <summary>
        /// ID.
        /// </summary>
        public int Id;
        /// <summary>
        /// パーツ名
        /// </summary>
        public int NameId;
        /// <summary>
        /// パーツ説明文
        /// </summary>
        public int DescriptionId;
        /// <summary>
        /// パーツ種別
        /// </summary>
        public DecopartsDefs.Category CategoryId;
        /// <summary>
        /// パーツのシリーズId
        /// <para>0が配置されていない場合はシリーズ非表示が表示されます。</para>
        /// <para>1以上の場合はシリーズ表示が表示されます。</para>
        /// </summary>
        public int SeriesId;
        /// <summary>
        /// パーツの反転設定が有効
        /// </summary>
        public bool EnableInvert;
        /// <summary>
        /// スロットサイズX
        /// </summary>
        public int SizeX;
        /// <summary>
        /// スロットサイズY
        /// </summary>
        public int SizeY;
        /// <summary>
        /// パーツ強さ表現
        /// </summary>
        public int Rarity;

        /// <summary>
        /// 最大レベル
        /// </summary>
        public int MaxLevel;
        /// <summary>
        /// 地味りんごID
        /// </summary>
        public int NormalHarvestItemId;
        /// <summary>
        /// 地味りんご収穫最大値
        /// </summary>
        public int NormalHarvestMaxValue;
        /// <summary>
        /// 地味りんご収穫速度（秒）
        /// </summary>
        public int NormalHarvestAddingSpeed_s;
        /// <summary>
        /// 地味りんご収穫加算数
        /// </summary>
        public int NormalHarvestAmount;

        /// <summary>
        /// イベントりんごID
        /// </summary>
        public int EventHarvestItemId;
        /// <summary>
        /// イベントりんご収穫最大値
        /// </summary>
        public int EventHarvestMaxValue;
        /// <summary>
        /// イベントりんご収穫速度（秒）
        /// </summary>
        public int EventHarvestAddingSpeed_s;
        /// <summary>
        /// イベントりんご収穫加算数
        /// </summary>
        public int EventHarvestAmount;
        /// <summary>
        /// イベント開始日時
        /// </summary>
        public string EventSerialStartTime;
        /// <summary>
        /// イベント終了日時
        /// </summary>
        public string EventSerialEndTime;
        /// <summary>
        /// 御願度加算数
        /// </summary>
        public int HappyPoint;
        /// <summary>
        /// りんごゲージ加算数
        /// </summary>
        public int AppleLimitAdd;
        /// <summary>
        /// 効果がないかどうか
        /// <para>効果がない場合はAbility = nullとする</para>
        /// <para>DecorationDatasManager.csより利用</para>
        /// </summary>
        public bool NoEffect;
        /// <summary>
        /// 直接購入不可かどうか.
        /// </summary>
        /// <value><c>true</c> if it is not for sale; otherwise, <c>false</c>.</value>
        public bool NotForSale;
        /// <summary>
        /// 所属キャラクターID.
        /// </summary>
        public int CharacterID;
        /// <summary>
        /// 対象果物ID
        /// </summary>
        public int RipenID;
        /// <summary>
        /// 駅伝ボーナス値
        /// </summary>
        public int EkidenBonus;
        /// <summary>
        /// 使用出来るワールドID。
        /// #MAX数を増やす場合はGetAccessoryListのパーツ区分変更処理も調整必要。
        /// </summary>
        public int[] UseWorld = new int[10];
        #region For Event
        /// <summary>
        /// システム情報を元に開始日時を返す.
        /// </summary>
        private DateTime ConvDateTime(string tick)
        {
            // Same serial conversion as the event bonus table. With an empty string the result is
            // in 1899, so IsInEvent stays false.
            double serial = 0.0f;
            if (!string.IsNullOrEmpty(tick))
            {
                serial = double.Parse(tick, CultureInfo.InvariantCulture);
            }
            DateTime defDate = new DateTime(1970, 01, 01, 0, 0, 0, DateTimeKind.Local);
            // 25569 days is the offset from the serial origin to 1970-01-01. It is multiplied by
            // 86400 seconds per day.
            const long tickConversionFactor = 25569L;
            const long daysToSeconds = 86400L;
            double newTime = (serial - tickConversionFactor) * daysToSeconds;
            return defDate.AddSeconds(newTime);
        }
        /// <summary>
        /// イベント開始時間。
        /// </summary>
        /// <value>The event start time.</value>
        public DateTime EventStartTime
        {
            get
            {
                return ConvDateTime(EventSerialStartTime);
            }
        }
        /// <summary>
        /// イベント終了時間。
        /// </summary>
        /// <value>The event end time.</value>
        public DateTime EventEndTime
        {
            get
            {
                return ConvDateTime(EventSerialEndTime);
            }
        }
        /// <summary>
        /// イベント中のミカンかどうか。
        /// </summary>
        /// <value><c>true</c> if in event; otherwise, <c>false</c>.</value>
        public bool IsInEvent
        {
            // The event window is half-open: the start is inclusive and the end is exclusive. A
            // zero EventHarvestItemId disables the event whatever the dates are.
            get
            {
                if (EventHarvestItemId != 0
                    && EventStartTime <= App.SingletonMonoBehaviour<InGameDateTime>.Instance.now
                    && App.SingletonMonoBehaviour<InGameDateTime>.Instance.now < EventEndTime)
                {
                    return true;
                }
                return false;
            }
        }
        /// <summary>
        /// 参照すべきりんごＩＤ。
        /// </summary>
        /// <value>The harvest item identifier.</value>
        public int HarvestItemId
        {
            get
            {
                // Each Harvest* getter re-evaluates IsInEvent on its own. A read that spans the
                // boundary instant can therefore mix event values with normal values.
                if (IsInEvent)
                {
                    return EventHarvestItemId;
                }
                return NormalHarvestItemId;
            }
        }
        /// <summary>
        /// 参照すべき収穫最大値。
        /// </summary>
        /// <value>The harvest max value.</value>
        public int HarvestMaxValue
        {
            get
            {
                if (IsInEvent)
                {
                    return EventHarvestMaxValue;
                }
                return NormalHarvestMaxValue;
            }
        }
        /// <summary>
        /// 参照すべき収穫速度。
        /// </summary>
        /// <value>The harvest adding speed seconds.</value>
        public int HarvestAddingSpeed_s
        {
            get
            {
                if (IsInEvent)
                {
                    return EventHarvestAddingSpeed_s;
                }
                return NormalHarvestAddingSpeed_s;
            }
        }
        /// <summary>
        /// 収穫加算数。
        /// </summary>
        /// <value>The harvest amount.</value>
        public int HarvestAmount
        {
            get
            {
                if (IsInEvent)
                {
                    return EventHarvestAmount;
                }
                return NormalHarvestAmount;
            }
        }

        #endregion

        /// <summary>
        /// 使用できるワールドかどうかを判定。
        /// </summary>
        /// <param name="worldId"></param>
        public bool EnabledOnWorld(int worldId)
        {
            // worldId is 1-based, and UseWorld[worldId - 1] is its slot, so the usable ids are 1 to
            // UseWorld.Length.
            if (worldId <= 0 || worldId > UseWorld.Length)
            {
                return false;
            }
            // Any positive slot value enables the world.
            return (0 < UseWorld[worldId - 1]);
        }
        /// <summary>
        /// 使用できるワールド上のコンボの種類を返します。
        /// </summary>
        /// <param name="worldId"></param>
        public int ComboTypeOnWorld(int worldId)
        {
            // Same 1-based range check as EnabledOnWorld.
            if (worldId <= 0 || worldId > UseWorld.Length)
            {
                return 0;
            }
            // The slot value minus one is the combo type. For example, 3 gives type 2, while 1 or
            // 0 gives 0, so "enabled with no combo" and "disabled" both return 0.
            int typeId = UseWorld[worldId - 1] - 1;
            return (0 < typeId) ? typeId : 0;
        }
    }
}
