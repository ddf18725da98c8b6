/*
 * Horizontal table of FriendItemData rows. LoadData replaces the row list and rebuilds the
 * contents, and the other members set the scroll position, the elasticity and whether the content
 * is visible.
 */
using UnityEngine;
using System.Collections.Generic;

public class FriendScroll : UITableViewHorizontalController<FriendItemData> 
{
	public virtual void LoadData(FriendItemData[] dataList)
	{
		// The old list is cleared before a new one is created, so anything else still holding the
		// old list sees it empty.
		if(m_TableData != null)
		{
			m_TableData.Clear();
		}

		m_TableData = new List<FriendItemData>();
		
		// dataList must be non-null; an empty array gives an empty table.
		foreach(FriendItemData item in dataList)
		{
			m_TableData.Add(item);
		}
		InitializeContents();
		UpdateContents();
	}

	//SetScrollrectPosition（Vector3）だと、横スクロールのときに上にあるボタンまで押せなくなっちゃう。Unity5.2.1のバグかも
	public void SetScrollbarValue(float value)
	{
		if (CachedScrollrect != null)
		{
			// Sets each scrollbar that exists to the same value; a Unity Scrollbar value runs from
			// 0 to 1.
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
		InitializeContents();
		UpdateContents();
	}

	public void OnScroll()
	{
		if (CachedRectTransform != null) 
		{
			CachedScrollrect.movementType = UnityEngine.UI.ScrollRect.MovementType.Elastic;
		}
	}


	public void SetItemsActive(bool isActive)
	{
		if (m_ScrollContent != null) 
		{
			m_ScrollContent.SetActive (isActive);
		}
	}
}
