using System;

namespace MasterData
{
    /// <summary>
    /// 称号マスタデータ
    /// </summary>
	[Serializable]
	public class MasterHonorData
	{
		/// <summary>
		/// ID.
		/// </summary>
		public int Id;
		/// <summary>
		/// 称号名
		/// </summary>
		public int NameId;
		/// <summary>
		/// 称号説明文
		/// </summary>
		public int DescriptionId;
		/// <summary>
		/// 称号分類（解放条件に応じて分類）
		/// </summary>
		public int Category;
		/// <summary>
		/// 評価対象全体の分類
		/// 0：りんごジュース杯は対象外
		/// 1：りんごジュース杯は対象内
		/// </summary>
		public int TargetType;
		/// <summary>
		/// 評価対象(IDを指定しないとの場合は0)
		/// </summary>
		public int TargetId;
		/// <summary>
		/// 解放に必要な個数
		/// </summary>
		public int TargetValue;
		/// <summary>
		/// 称号報酬ID
		/// </summary>
		public int RewardId;
        /// <summary>
        /// 称号ステータス終了判定(ローディング遷移時適用)
        /// </summary>
        public int Status;

    }
}
