/*
 * Table view that packs a flat present list into two-slot PresentBoxItemData rows, attaching one
 * click handler to every present. LoadData rebuilds and redraws the whole table; SetScrollbarValue
 * writes one value to whichever scrollbars exist.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;

public class PresentBoxScroll : UITableViewController<PresentBoxItemData>
{
	public void Initialize()
	{
		//リストの最大数をセット
		//基本は情報を持たないセルを作成
		//2つとびにする
		InitializeContents();
	}

	public virtual void LoadData(PresentItemData[] dataList, Action<PresentItemData> clickAction)
	{
		m_TableData = new List<PresentBoxItemData>();

		//2つづつセルに持たせる
		for(int dataIdx = 0; dataIdx < dataList.Length; dataIdx++)
		{
			var itemData = new PresentItemData[2];
			itemData[0] = dataList[dataIdx];
			//次の要素が存在する場合、次の要素を値に入れる
			dataIdx++;
			if(dataIdx < dataList.Length)
			{
				itemData[1] = dataList[dataIdx];
			}

			var presentBoxItemData = new PresentBoxItemData(itemData, clickAction);
			m_TableData.Add(presentBoxItemData);
		}

		InitializeContents();
		UpdateContents();
	}

	//スクロールバーの位置を変更
	public void SetScrollbarValue(float value)
	{
		if(CachedScrollrect != null)
		{
			if(CachedScrollrect.horizontalScrollbar)
				CachedScrollrect.horizontalScrollbar.value = value;
			if(CachedScrollrect.verticalScrollbar)
				CachedScrollrect.verticalScrollbar.value = value;
		}
	}

	//アイテムの再描画
	public void UpdateItems()
	{
		UpdateContents();
	}

}
