/*
 * Horizontal scroll of win rewards, packed two per page. It shows a coming-soon message when there
 * is no data and rebuilds the table contents after each load.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// 入手アイテムのスクロール制御
/// </summary>
public class LimitedEventWinRewardScroll : UITableViewHorizontalController<LimitedEventWinRewardScrollData>
{
	/// <summary>
	/// 報酬無しの場合のメッセージ
	/// </summary>
	[SerializeField]
	private GameObject ComingSoonRoot;

    public virtual void LoadData(LimitedEventWinRewardData[] dataList)
    {
        // 初期データをクリア
        if (m_TableData != null)
        {
            m_TableData.Clear();
        }

        m_TableData = new List<LimitedEventWinRewardScrollData>();

        // Null or empty data shows only the coming-soon message and still rebuilds the table,
        // leaving it empty.
        if(dataList == null || (dataList != null && dataList.Length == 0))
        {
            // requestをしていない場合 または dataListがからの場合
            this.ComingSoonRoot.SetActive(true);
        }
        else
        {
            // 1ページ毎にリストを作り直して作成する。１ページ = １ブロック
            this.ComingSoonRoot.SetActive(false);

            LimitedEventWinRewardData[] createArray = new LimitedEventWinRewardData[2];

            // Each pass takes two entries: 5 rewards give pages [0,1], [2,3] and [4, null].
            // Reusing createArray works because LimitedEventWinRewardScrollData copies its
            // entries.
            for (int dataCount = 0; dataCount < dataList.Length; dataCount++)
            {
                createArray[0] = dataList[dataCount];
                dataCount++;
                createArray[1] = dataCount < dataList.Length ? dataList[dataCount] : null;

                m_TableData.Add(new LimitedEventWinRewardScrollData(createArray));
            }
        }

        // Contentの初期化
        InitializeContents();

        // リストを設定
        UpdateContents();
    }

    /// <summary>
    /// Sets whichever scrollbars exist to the same value; a Unity scrollbar takes 0 to 1.
    /// </summary>
    public void SetScrollbarValue(float value)
    {
        // スクロールビューの初期化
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

    public void UpdateScrollItems()
    {
        // Contentの初期化
        InitializeContents();

        // リストを設定
        UpdateContents();
    }

    /// <summary>
    /// Puts the scroll rect back to elastic movement.
    /// </summary>
    public void OnScroll()
    {
        if (CachedRectTransform != null)
        {
            // スナップの設定
            CachedScrollrect.movementType = ScrollRect.MovementType.Elastic;
        }
    }
}
