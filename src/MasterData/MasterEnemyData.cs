using System;

namespace MasterData
{
    /// <summary>
    /// 敵データ。
    /// </summary>
    [Serializable]
    public class MasterEnemyData
    {
        #region Constant members.

        /// <summary>
        /// ID.
        /// </summary>
        public int Id;
        /// <summary>
        /// キャラの画像ＩＤ.
        /// </summary>
        public int ImageID;
        /// <summary>
        /// HP.
        /// </summary>
        public int HP;
        /// <summary>
        /// 攻撃力.
        /// </summary>
        public int Attack;
        /// <summary>
        /// 防御力.
        /// </summary>
        public int Defence;
        /// <summary>
        /// 先制攻撃のターン数.
        /// </summary>
        public int FirstAttackTurn;
        /// <summary>
        /// 攻撃ターン数.
        /// </summary>
        public int AttackTurn;
        /// <summary>
        /// 特殊技.
        /// </summary>
        public int SkillId;

        #endregion
    }
}
