/*
 * Table view that shows honors three to a row. LoadData groups them into HonorScrollItemData rows
 * and rebuilds the table, while SetScrollbarValue and UpdateItems adjust the existing view.
 */
using UnityEngine;
using System.Collections.Generic;

public class HonorScroll : UITableViewController<HonorScrollItemData>
{
	public void Initialize()
	{
		InitializeContents();
	}
	
	public virtual void LoadData(HonorItemData[] dataList, System.Action<HonorItemData> clickAction)
	{
		m_TableData = new List<HonorScrollItemData>();

		//3つ並べておく
		HonorItemData[] honorDataArray = new HonorItemData[3];
		// The body advances i twice more, so each pass consumes three entries. Seven honors give
		// rows [0,1,2], [3,4,5] and [6,null,null], and an empty array gives no rows.
		for (int i = 0; i < dataList.Length; ++i)
		{
			honorDataArray[0] = dataList[i];
			++i;
			honorDataArray[1] = (i < dataList.Length) ? dataList[i] : null;
			++i;
			honorDataArray[2] = (i < dataList.Length) ? dataList[i] : null;
			m_TableData.Add(new HonorScrollItemData(honorDataArray, clickAction));
		}
		
		InitializeContents();
		UpdateContents();
	}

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

	public void UpdateItems()
	{
		UpdateContents();
	}
}
