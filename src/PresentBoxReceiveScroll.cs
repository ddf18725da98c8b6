/*
 * Table view holding one PresentItemData per cell. LoadData ignores a null array, otherwise
 * rebuilds the table and redraws it; SetScrollbarValue writes the same value to whichever
 * scrollbars exist.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Linq;

public class PresentBoxReceiveScroll : UITableViewController<PresentItemData>
{
	public void Initialize()
	{
		//リストの最大数をセット
		//基本は情報を持たないセルを作成
		InitializeContents();
	}

	public virtual void LoadData(PresentItemData[] dataList)
	{
		if(dataList == null) return;

		m_TableData = new List<PresentItemData>();

		for(int dataIdx = 0; dataIdx < dataList.Length; dataIdx++)
		{
			//同じプレゼントが含まれてたら抜ける
			PresentItemData data = m_TableData.FirstOrDefault(item => item.Category == dataList[dataIdx].Category && item.ItemId == dataList[dataIdx].ItemId);
			if(data != null)
			{
				continue;
			}
			//登録
			m_TableData.Add(dataList[dataIdx]);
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
