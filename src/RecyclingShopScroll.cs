/*
 * Loads shop entries into the horizontal table: sorts them by DisplayNum, attaches both callbacks
 * to each entry, rebuilds the table data, then initializes and refreshes the cells.
 */
using System;
using System.Collections.Generic;

public class RecyclingShopScroll : UITableViewHorizontalController<RecycleShopItemData>
{
    public virtual void LoadData(RecycleShopItemData[] dataList, Action<object> clickAction, Action<object> LongPress)
    {
        if (dataList == null)
        {
            return;
        }

		// Sorts the caller's array in place; Array.Sort is unstable, so entries sharing a
		// DisplayNum may come out in any order.
		System.Array.Sort (dataList, (RecycleShopItemData x, RecycleShopItemData y) => { return x.DisplayNum.CompareTo(y.DisplayNum); } );

        m_TableData = new List<RecycleShopItemData>();
		for (var i = 0; i < dataList.Length; ++i)
        {
			dataList[i].ClickAction = clickAction;
            dataList[i].LongPressAction = LongPress;
            m_TableData.Add(dataList[i]);
        }

        InitializeContents();
        UpdateContents();
    }
}
