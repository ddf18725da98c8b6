/*
 * Loads ranking rows into the inherited table view and controls its scroll position. LoadData
 * replaces the table data with a fresh list copied from the array. It then sizes the content with
 * InitializeContents before UpdateContents refreshes the cells. UpdateScrollItems repeats those
 * two steps on the existing data.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 限定イベントランキングのスクロールランキング.
/// </summary>
public class LimitedEventRankingScroll : UITableViewController<LimitedEventRankingScrollData>
{
    /// <summary>
    /// ランキング一覧のデータを読み込む.
    /// </summary>
    /// <param name="dataList">設定するデータ.</param>
    public virtual void LoadData(LimitedEventRankingScrollData[] dataList)
    {
        if (m_TableData != null)
        {
            m_TableData.Clear();
        }

        // 現在のリストデータへ代入
        m_TableData = new List<LimitedEventRankingScrollData>();
        // Each array element is added as it is, including null ones; an empty array leaves an
        // empty table.
        for (int i = 0; i < dataList.Length; ++i)
        {
            m_TableData.Add(dataList[i]);
        }

        // サイズ設定
        InitializeContents();

        // テーブルコンテンツの更新イベント発火
        UpdateContents();
    }

    /// <summary>
    /// スクローバーの値を設定（0：一番下、1：一番上）.
    /// </summary>
    /// <param name="value">値.</param>
    public void SetScrollbarValue(float value)
    {
        // The same value is written to whichever of the two scrollbars exist.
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
    /// 再更新.
    /// </summary>
    public void UpdateScrollItems()
    {
        // サイズ設定
        InitializeContents();

        // テーブルコンテンツの更新イベント発火
        UpdateContents();
    }

    /// <summary>
    /// スクロール時に呼ばれるコールバック.
    /// </summary>
    public void OnScroll()
    {
        if (CachedRectTransform != null)
        {
            CachedScrollrect.movementType = UnityEngine.UI.ScrollRect.MovementType.Elastic;
        }
    }
}
