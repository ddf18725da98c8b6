using System;
//==========================================================================
namespace MasterData
{
	//==========================================================================
	/// <summary>
	/// カラーカテゴリの定義
	/// </summary>
	[Serializable]
	public class MasterLimitedEventColorData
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
		/// MenuFrameOverColor
		/// </summary>
		public string MenuFrameOverColor16;
		/// <summary>
		/// MenuFrameUnderColor
		/// </summary>
		public string MenuFrameUnderColor16;
		/// <summary>
		/// MenuAccesaryColor
		/// </summary>
		public string MenuAccesaryColor16;
		/// <summary>
		/// MenuBorderLineColor
		/// </summary>
		public string MenuBorderLineColor16;

		#endregion
	}
}
