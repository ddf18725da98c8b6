using UnityEngine;

/// <summary>
/// ソート種別データを保持するクラス
/// </summary>
public class SortTypeData
{
	/// <summary>
	/// Both values are stored exactly as passed in, with no range check.
	/// </summary>
	public int SortType;	// ソートタイプ
	public int TextId;		// 表示テキストID

	/// <summary>
	/// コンストラクタ
	/// </summary>
	/// <param name="sortType">ソート種別</param>
	/// <param name="textId">テキストID</param>
	public SortTypeData(int sortType, int textId)
	{
		this.SortType = sortType;
		this.TextId = textId;
	}
}
