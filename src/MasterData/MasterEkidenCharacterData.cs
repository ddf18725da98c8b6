using System;

namespace MasterData
{
    /// <summary>
    /// 駅伝マスタキャラクターデータ
    /// </summary>
    [Serializable]
    public class MasterEkidenCharacterData
    {
        /// <summary>
        /// ID.
        /// </summary>
        public int Id;
        /// <summary>
        /// 駅伝のグループ
        /// </summary>
        public int EkidenId;
        /// <summary>
        /// 登場するキャラクター
        /// </summary>
        public int CharacterId;
        /// <summary>
        /// 駅伝のきゃらと自キャラが同じチームかどうか
        /// 1：同じ、0：違う
        /// </summary>
        public int IsSameTeam;
        /// <summary>
        /// 初期駅伝ルート
        /// </summary>
        public int InitRrouteId;
        /// <summary>
        /// 駅伝のきゃらと対戦して得られるポイント
        /// </summary>
        public int EkidenPoint;
    }
}
