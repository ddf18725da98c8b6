/*
 * Feeds prepared ranking reward rows into a horizontal table view. LoadData copies them into the
 * table data and rebuilds the cells; the other methods set the scrollbar, refresh the cells or
 * switch scrolling to elastic movement.
 */
using System.Collections.Generic;

/// <summary>
/// 試練イベント報酬スクロール
/// </summary>
public class LimitedEventRankingRewardScroll : UITableViewHorizontalController<LimitedEventRankingRewardScrollData>
{
	/// <summary>
	/// データを読み込み
	/// </summary>
	public virtual void LoadData(LimitedEventRankingRewardScrollData[] dataList)
	{
		if (m_TableData != null)
		{
			m_TableData.Clear();
		}

		m_TableData = new List<LimitedEventRankingRewardScrollData>();

		// Unlike the point reward scroll, each element becomes its own row unchanged; dataList
		// must not be null.
		for (int i = 0; i < dataList.Length; ++i)
		{
			m_TableData.Add(dataList[i]);
		}

		InitializeContents();
		UpdateContents();
	}

	/// <summary>
	/// スクロールバーの設定
	/// </summary>
	public void SetScrollbarValue(float value)
	{
		if (CachedScrollrect != null) 
		{
			if (CachedScrollrect.horizontalScrollbar)
			{
				CachedScrollrect.horizontalScrollbar.value = value;
			}
			if (CachedScrollrect.verticalScrollbar)
			{
				CachedScrollrect.verticalScrollbar.value = value;
			}
		}
	}


	/// <summary>
	/// スクロールを更新
	/// </summary>
	public void UpdateScrollItems()
	{
		InitializeContents();
		UpdateContents();
	}

	/// <summary>
	/// スクロールビュー
	/// </summary>
	public void OnScroll() 
	{
		if (CachedRectTransform != null)
		{ 
			CachedScrollrect.movementType = UnityEngine.UI.ScrollRect.MovementType.Elastic;
		}
	}
}
