using System;

namespace MasterData
{
    /// <summary>
    /// チェックポイントデータ
    /// </summary>
    [Serializable]
    public class MasterCheckPointData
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
        /// キャラクターID
        /// </summary>
        public int CharacterId;
        /// <summary>
        /// チェックポイントタイプ
        /// </summary>
        public GameDefs.CheckPointType CheckPointType;
        /// <summary>
        /// チェックポイントネクスト
        /// </summary>
        public int CheckPointNext;
        /// <summary>
        /// 開始時刻
        /// </summary>
        public string SpanStart;
        /// <summary>
        /// 終了時刻
        /// </summary>
        public string SpanEnd;
    }
}
