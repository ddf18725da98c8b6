using System;

namespace MasterData
{
	/// <summary>
	/// GPGSリワードデータ
	/// </summary>
	[Serializable]
	public class MasterGoogleRewardData
	{
		/// <summary>
		/// Row id. Rank and the unique ids identify the Google Play Games achievement.
		/// </summary>
		public int Id;
		/// <summary>
		/// ランク
		/// </summary>
		public int Rank;	
		/// <summary>
		/// 実績名
		/// </summary>
		public string UniqueID;	
		/// <summary>
		/// 累計実績名
		/// </summary>
		public string UniqueIDProduct;	
	}
}
