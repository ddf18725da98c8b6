/*
 * Horizontal table controller that fills its rows from an array of ShopItemData, gives every item
 * the same selection predicate, and can set a value on whichever scrollbars its scroll rect has.
 */
using UnityEngine;
using System.Collections.Generic;

//アイテムスクロールクラス
public class ShopItemScroll : UITableViewHorizontalController<ShopItemData> {

	public virtual void LoadData(ShopItemData[] dataList,System.Func<int,bool> isSelect = null)
	{
		//データリストリセット
		m_TableData = new List<ShopItemData>();

		//データリストにコピー
		foreach (ShopItemData data in dataList)
		{
			// isSelect replaces each item's previous predicate, with null when it is omitted. The
			// table is then initialized before its contents are updated.
			data.IsSelect = isSelect;
			m_TableData.Add(data);
		}
		
		//コンテンツ初期化
		InitializeContents();
		
		//コンテンツ更新
		UpdateContents();
	}

	public void SetScrollbarValue(float value)
	{
		//スクロールレクトがあるとき
		if(CachedScrollrect != null)
		{
			//スクロールバー
			if(CachedScrollrect.horizontalScrollbar)
			{
				CachedScrollrect.horizontalScrollbar.value = value;
			}
			if(CachedScrollrect.verticalScrollbar)
			{
				CachedScrollrect.verticalScrollbar.value = value;
			}
		}
	}

	public void UpdateItems()
	{
		//コンテンツ更新
		UpdateContents();
	}
}
