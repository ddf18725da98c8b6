using UnityEngine;

/// <summary>
/// クエスト一覧で扱うソートを扱う場合の定義
/// </summary>
public class SortDefs
{
	// リスト種別
	public enum ListType
	{
		None = 0,
		/// <summary>
		/// Members after None count up from 1, so adding a member in the middle shifts every later
		/// value.
		/// </summary>
		Sylph,				// シルフ
		Spirit,				// スピリット

		WeaponBox,      // 武器箱

		WeaponBook,      // 武器図鑑

		Rival,	// ライバル.
	}
}
