using System;
using static GameDefs;

namespace MasterData
{
    /// <summary>
    /// チェックポイントコンテンツデータ
    /// </summary>
    [Serializable]
    public class MasterCheckPointContentsData
    {
        /// <summary>
        /// ID.
        /// </summary>
        public int Id;
        /// <summary>
        /// チェックポイントグループ
        /// </summary>
        public int CheckPointGroup;
        /// <summary>
        /// 開始時刻
        /// </summary>
        public string SpanStart;
        /// <summary>
        /// 終了時刻
        /// </summary>
        public string SpanEnd;
        /// <summary>
        /// 報酬アイテムのタイプ
        /// </summary>
        public RewardItemType DeliveryItemType;
        /// <summary>
        /// 報酬アイテムのID
        /// </summary>
        public int DeliveryItemId;
        /// <summary>
        /// エールの当選MAX値
        /// </summary>
        public int ReceiveValue;
        /// <summary>
        /// エールの当選のCheck値（1番荷物-4番荷物）
        /// </summary>
        public int[] TargetValue;
        /// <summary>
        /// エールの当選のCheck値（1人参加）
        /// </summary>
        public int TargetValueSolo;
        /// <summary>
        /// エールの報酬
        /// </summary>
        public CheckPointRewardData[] RewardItem;
        /// <summary>
        /// エールの報酬（一人参加の時に受け取れる追加報酬）
        /// </summary>
        public CheckPointRewardData[] RewardItemSolo;
    }

    /// <summary>
    /// エールの報酬データ
    /// </summary>
    [Serializable]
    public class CheckPointRewardData
    {
        /// <summary>
        /// アイテム種別
        /// </summary>
        public RewardItemType Type;
        /// <summary>
        /// 報酬ID
        /// </summary>
        public int Id;
        /// <summary>
        /// 報酬アマウント（数量）
        /// </summary>
        public int Value;
    }
}
