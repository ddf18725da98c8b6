/*
 * Horizontal table controller for the gacha list. LoadData first shifts the scroll view so that
 * one or two items sit centred. It then assigns one shared buy callback to every GachaItemData,
 * copies the items into the table data, and rebuilds and refreshes the cells. Awake records the
 * starting x that the centring math uses as its base.
 */
using MasterData;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GachaItemScroll : UITableViewHorizontalController<GachaItemData>
{
    /// <summary>
    /// Local x taken in Awake; for one or two items the offset is added to this rather than to the
    /// current position, so repeated loads do not pile up shifts.
    /// </summary>
    private float m_DefaultPosX = 0;

    protected override void Awake()
    {
        base.Awake();

        m_DefaultPosX = this.transform.localPosition.x;
    }
    /// <summary>
    /// ガチャのデータ読み込み (継承先から呼ぶ)
    /// </summary>
    public virtual void LoadData(GachaItemData[] dataList, Action<MasterGachaData.GachaButtonData, GachaItem.BuyButtonType> buyAction)
    {
        if(dataList == null)
        {
            return;
        }

        //スクロール領域をキーに合わせて余白を作る
        if(dataList.Length <= 2)        // 1 2個はスクロール領域のサイズが固定なので表示領域にフィットさせる
        {
            RectTransform scrollRect = this.transform.GetComponent<RectTransform>();
            RectTransform gachaItemRect = m_CellPrefab.GetComponent<RectTransform>();

            if(scrollRect != null && gachaItemRect != null)
            {
                //表示可能領域-スクロール領域＝余白
                float leftSpace = scrollRect.sizeDelta.x * 0.5f;
                // Half the width taken by the items and the gaps between them. Example: scroll
                // width 1000, cell width 300, spacing 20 and two items give leftSpace 500 and
                // scrollSpace 300 + 10 = 310, so x moves right by 190 from the default.
                float scrollSpace = gachaItemRect.sizeDelta.x * dataList.Length * 0.5f + m_SpacingWidth*(dataList.Length-1)*0.5f;
                float spaceWidth = leftSpace - scrollSpace;

                Vector3 localPos = this.transform.localPosition;
                localPos.x = m_DefaultPosX + spaceWidth;
                this.transform.localPosition = localPos;
            }
        }
        else if(dataList.Length >= 3)   //3個は画面いっぱいなので、位置はプレハブのデフォルトに依存させる
        {
            Vector3 localPos = this.transform.localPosition;
            // Three or more items reset x to 0, not to the Awake position.
            localPos.x = 0;
            this.transform.localPosition = localPos;
        }

        m_TableData = new List<GachaItemData>();
        foreach(GachaItemData item in dataList)
        {
            // The same callback instance is stored on every item; GachaItem.OnBuyButton calls it.
            item.BuyAction = buyAction;                  // 購入ボタン押下した時の動作登録
            m_TableData.Add(item);
        }

        // This runs after m_TableData is replaced, so the cells are built for the new list.
        InitializeContents();

        // 表示更新
        UpdateContents();
    }

    public void SetScrollbarValue(float value)
    {
        if (CachedScrollrect != null)
        {
            if (CachedScrollrect.horizontalScrollbar)
            {
                // The same value goes to whichever scrollbars are assigned.
                CachedScrollrect.horizontalScrollbar.value = value;
            }
            if (CachedScrollrect.verticalScrollbar)
            {
                CachedScrollrect.verticalScrollbar.value = value;
            }
        }
    }

    // 表示更新
    public void UpdateItems()
    {
        UpdateContents();
    }

}
