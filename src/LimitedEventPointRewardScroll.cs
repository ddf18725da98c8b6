/*
 * Lays out point rewards in a horizontal table view, two rewards per row. LoadData groups the flat
 * reward array into LimitedEventPointRewardScrollData rows and has the base controller rebuild its
 * cells. Each LimitedEventPointRewardScrollItem cell then hands every entry of its row to one
 * LimitedEventPointRewardItem and hides unused slots. Create rebuilds a cell's item objects from a
 * prefab, one per configured slot, while the other controller methods set the scrollbar, refresh
 * cells or toggle the scroll content.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 試練ポイント報酬スクロール
/// </summary>
public class LimitedEventPointRewardScroll : UITableViewHorizontalController<LimitedEventPointRewardScrollData>
{
	/// <summary>
	/// データを読み込み
	/// </summary>
	public virtual void LoadData(LimitedEventPointRewardData[] dataList)
	{
		// The old rows are cleared before a new list replaces them; dataList must not be null,
		// since its Length is read.
		if (m_TableData != null)
		{
			m_TableData.Clear();
		}

		m_TableData = new List<LimitedEventPointRewardScrollData>();

		var pointList = new LimitedEventPointRewardData[2];
		// Rewards are packed two per row because the loop advances i a second time inside the
		// body: 5 rewards give rows (0,1), (2,3) and (4,null), and an empty array gives no rows.
		for (int i = 0; i < dataList.Length; ++i)
		{
			pointList[0] = dataList[i];
			i++;
			pointList[1] = (i < dataList.Length) ? dataList[i] : null;
			// pointList is reused on every pass; the row constructor copies both entries into its
			// own array, so earlier rows are not overwritten.
			m_TableData.Add(new LimitedEventPointRewardScrollData(pointList));
		}

		// The base table view rebuilds its cells from m_TableData through InitializeContents and
		// then UpdateContents, the same pair UpdateScrollItems calls.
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

	/// <summary>
	/// スクロール部分のアイテムのActive設定
	/// </summary>
	public void SetItemsActive(bool isActive)
	{
		if (m_ScrollContent != null)
		{
			m_ScrollContent.SetActive(isActive);
		}
	}
}

/// <summary>
/// 試練ポイント報酬スクロールデータ
/// </summary>
public class LimitedEventPointRewardScrollData
{
	public LimitedEventPointRewardData[] ItemDataList;

	/// <summary>
	/// コンストラクタ
	/// </summary>
	public LimitedEventPointRewardScrollData(LimitedEventPointRewardData[] dataList)
	{
		// Null or empty input leaves ItemDataList null, which UpdateContent treats as nothing to
		// draw.
		if (dataList == null || 0 == dataList.Length)
		{
			return;
		}

		ItemDataList = new LimitedEventPointRewardData[dataList.Length];
		for (int i = 0; i < ItemDataList.Length; i++)
		{
			ItemDataList[i] = dataList[i];
		}
	}
}

/// <summary>
/// 試練ポイント報酬のアイテム
/// </summary>
public class LimitedEventPointRewardScrollItem : UITableViewCell<LimitedEventPointRewardScrollData>
{
	/// <summary>
	/// ポイント報酬Prefab
	/// </summary>
	[SerializeField]
	GameObject	m_Prefab = null;

	/// <summary>
	/// ポイント報酬リスト
	/// </summary>
	[SerializeField]
	LimitedEventPointRewardItem[] m_PointRewardList = null;

	/// <summary>
	///	表示設定
	/// </summary>
	public override void UpdateContent(LimitedEventPointRewardScrollData itemData)
	{
		// Rows without data leave the cell's items as they were, and the base update is skipped
		// too.
		if(itemData == null || itemData.ItemDataList == null)
		{
			return;			
		}

		base.UpdateContent(itemData);

		LimitedEventPointRewardData data;
		// Slots beyond the row's data receive null, and Setup(null) hides them.
		for( int i = 0; i < m_PointRewardList.Length; i ++ )
		{
			data = (i < itemData.ItemDataList.Length) ? itemData.ItemDataList[i] : null;
			m_PointRewardList[i].Setup(data);
		}
	}
	
	/// <summary>
	/// 生成
	/// </summary>
	public void Create() 
	{
		// Existing items are destroyed from the end backwards, skipping empty slots, before the
		// list is rebuilt.
		int endIndex	= m_PointRewardList.Length-1;
		for( int i = endIndex; 0 <= i ; i -- ) 
		{
			if(m_PointRewardList[i] == null) 
			{ 
				continue; 
			}
			DestroyImmediate( m_PointRewardList[i].gameObject );
		}

		// m_CreateDataMax sets how many slots each cell gets; its default of 2 matches the pairs
		// built by LoadData.
		m_PointRewardList = new LimitedEventPointRewardItem[m_CreateDataMax];
		for( int i = 0; i < m_CreateDataMax; i ++ ) 
		{
			GameObject obj				= Instantiate(m_Prefab);	
			UnityEngine.Vector3	scale	= obj.transform.localScale;
			// Assigning transform.parent keeps the world scale, so the prefab's local scale is
			// saved first and restored after reparenting.
			obj.transform.parent		= transform;
			obj.transform.localScale	= scale;
			m_PointRewardList[i]		= obj.GetComponent<LimitedEventPointRewardItem>();
		}
	}

	/// <summary>
	/// リストに生成する項目の数
	/// </summary>
	[SerializeField]
	int m_CreateDataMax = 2;
}
