/*
 * Base holder for a chosen sort: a sort type index plus a mask of colour flags. m_SortTypeDataList
 * is not set here, so it stays null unless a subclass assigns it.
 */
using System;
using UnityEngine;

/// <summary>
/// ソートデータの基底クラス
/// </summary>
public class SortData
{

#region ビット演算用ベース定義

	// マスク用基準となる定義
	[Flags]
	public enum MaskFlagBase
	{
		Red       = 0x20,
		Blue      = 0x40,
		Yellow    = 0x80,
		/// <summary>
		/// AllColor is the union of the three colours: 0x20 | 0x40 | 0x80 = 0xE0.
		/// </summary>
		AllColor  = 0xE0,
	}

#endregion
#region プロパティ

	public int sortType { get; set; }		// ソートタイプ
	public int maskFlag { get; set; }		// マスクフラグ

#endregion

	// ソートタイプ定義
	protected SortTypeData[]	m_SortTypeDataList;

	// コンストラクタ
	public SortData(int sortType, int maskFlag)
	{
		this.sortType = sortType;
		this.maskFlag = maskFlag;
	}

	// ソートタイプのリストを取得
	public virtual SortTypeData[] GetSortTypeDataList()
	{
		return m_SortTypeDataList;
	}

	// ソートタイプを取得
	public virtual SortTypeData GetSortTypeData(int sortType)
	{
		return m_SortTypeDataList[sortType];
	}
}
