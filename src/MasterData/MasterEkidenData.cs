using System;

namespace MasterData
{
    /// <summary>
    /// 駅伝マスタデータ
    /// </summary>
    [Serializable]
    public class MasterEkidenData
    {
        #region Constant members.

        /// <summary>
        /// メンバーＩＤ。
        /// </summary>
        public int Id;
        /// <summary>
        /// 駅伝グループ
        /// </summary>
        public int EkidenGroup;
        /// <summary>
        /// インターバル開始時間
        /// </summary>
        public string IntervalStart;
        /// <summary>
        /// 駅伝開始時間
        /// </summary>
        public string SpanStart;
        /// <summary>
        /// 駅伝終了時間
        /// </summary>
        public string SpanEnd;
        /// <summary>
        /// 駅伝のゴールポイント（駅伝対戦時に+1され、ゴール地点に到達すると駅伝終了時にPlayerResourceのEkidenPointに加算される）
        /// </summary>
        public int GoalPoint;
        /// <summary>
        /// 相手選択に関する特殊ルール
        /// </summary>
        public int TeamSelectType;
        /// <summary>
        /// ２人組１（走る位置）
        /// </summary>
        public int TeamCharacterId1;
        /// <summary>
        /// ２人組２（後ろを走る）
        /// </summary>
        public int TeamCharacterId2;
        /// <summary>
        /// 駅伝集合ポップで表示するキャラクターか（駅伝開始前のマスタID)
        /// </summary>
        public int IntervalMessageId;
        /// <summary>
        /// 駅伝してるときにやりとりするメッセージのマスタID
        /// </summary>
        public int RunningMessageId;
        /// <summary>
        /// 駅伝集合ポップのサブタイトルに出てくるテキストのID
        /// </summary>
        public int IntervalSpanTextId;
        /// <summary>
        /// 駅伝してるときにやりとりするメッセージの場所移動で表示される説明文
        /// </summary>
        public int RunningSpanTextId;
        #endregion
    }
}
