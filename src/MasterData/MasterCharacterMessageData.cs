using System;

// Character message master data.
namespace MasterData
{
    /// <summary>
    /// キャラクターメッセージマスタ
    /// </summary>
    [Serializable]
    public class MasterCharacterMessageData
    {
        /// <summary>
        /// ID.
        /// </summary>
        public int Id;
        /// <summary>
        /// カテゴリ
        /// </summary>
        public CharacterMessageDefs.MessageCategory Category;
        /// <summary>
        /// キャラクターID
        /// </summary>
        public int CharacterId;
        /// <summary>
        /// 次のメッセージマスタID
        /// </summary>
        public int NextMasterId;
        /// <summary>
        /// キャラクターの口パクキー
        /// </summary>
        public CharacterPieceBase.MotionType MotionType = CharacterPieceBase.MotionType.DemoIdle;
        /// <summary>
        /// 次のマスタIDが登録されてから次の話をするまでのディレイ時間。
        /// </summary>
        public float DelayTime;
        /// <summary>
        /// オプションのタイプ[0:なし / 1:フォワード / 2:バックリセット / 3 : バック]
        /// </summary>
        public TutorialDefs.Option Option;
    }
}
