using System;
//==========================================================================
namespace MasterData
{
	//==========================================================================
	/// <summary>
	/// カラーカテゴリの定義
	/// </summary>
	[Serializable]
	public class MasterLoginBonusColorData
	{
		#region Constant members.
		/// <summary>
		/// ID.
		/// </summary>
		public int Id;
		/// <summary>
		/// TermOverColor
		/// </summary>
		public string TermOverColor16;
		/// <summary>
		/// TermUnderColor
		/// </summary>
		public string TermUnderColor16;
		/// <summary>
		/// TermTextColor
		/// </summary>
		public string TermTextColor16;
		/// <summary>
		/// BackgroundColor
		/// </summary>
		public string BackgroundColor16;
		/// <summary>
		/// BackgroundDesignColor
		/// </summary>
		public string BackgroundDesignColor16;
		/// <summary>
		/// LaceOverColor
		/// </summary>
		public string LaceOverColor16;
		/// <summary>
		/// LaceUnderColor
		/// </summary>
		public string LaceUnderColor16;
		/// <summary>
		/// RewardFrameOverColor
		/// </summary>
		public string RewardFrameOverColor16;
		/// <summary>
		/// RewardFrameUnderColor
		/// </summary>
		public string RewardFrameUnderColor16;
		/// <summary>
		/// RewardDayFrameColor
		/// </summary>
		public string RewardDayFrameColor16;
		/// <summary>
		/// RewardDayTextColor
		/// </summary>
		public string RewardDayTextColor16;
		/// <summary>
		/// RewardValueFrameColor
		/// </summary>
		public string RewardValueFrameColor16;
		/// <summary>
		/// RewardValueTextColor
		/// </summary>
		public string RewardValueTextColor16;

		#endregion
	}
}
