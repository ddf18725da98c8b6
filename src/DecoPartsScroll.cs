/*
 * Builds a horizontal table of decoration parts from the user's part list with duplicates
 * collapsed. LoadData first reduces the list to one entry per group, keeping the highest unique id
 * in each. It then looks each kept unique id up in the user's items and wraps the result in a
 * DecoPartsItemData with the given callbacks. Initialize empties the table, and UpdateScrollItems
 * redraws it without reloading.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

// テーブルビュー
public class DecoPartsScroll : UITableViewHorizontalController<DecoPartsItemData>
{
	// Use this for initialization
	protected override void Awake()
	{
		base.Awake();
	}

	/// <summary>
	/// One collapsed group: its master id, its level and the highest unique id seen for it.
	/// </summary>
	private class EntryItemData
	{
		public int Id = -1;
		public int Level = -1;
		public int UniqueId = -1;
		public EntryItemData( int id, int level, int uniqueId)
		{
			Id = id;
			Level = level;
			UniqueId = uniqueId;
		}
	}

	// 初期化
	public virtual void LoadData( UserDecopartsData[] dataList,
  								  Action<DecoPartsItem> clickCallback,
									Action<int,int> longPressCallback,
								  Func<bool> isSellMode,
  	                              Func<DecoPartsSelectData> getSelectData,
  	                              Func<UserDecopartsData> getTargetDecoData = null,
									bool isHavingData = true)
	{
		// 初期化
		m_TableData = new List<DecoPartsItemData>();

		// dataList must not be null. Its length is an upper bound, because each kept entry comes
		// from one element of the list.
		m_TableData.Capacity = dataList.Length;

		List<EntryItemData> entryList = new List<EntryItemData>();	//今回表示する被りのないアイテムのリスト

		int maxCount = dataList.Length;
		for( int i = 0 ; i < maxCount ; i++ ) {
			// With isHavingData, only unplaced parts (World Invalid) count, grouped by master id
			// and level. Otherwise only placed parts count, grouped by master id alone. For
			// example, unplaced (id 10, level 1, uid 5) and (10, 1, 8) give one entry with uid 8.
			if (isHavingData)
			{
				//作成コマンドではこの内容だけでいい
				if (dataList[i].World != (int)AreaDefs.WorldType.Invalid)
					continue;

				EntryItemData foundItem = entryList.Find((EntryItemData item) =>
				{
					return item.Id == dataList[i].MasterId && item.Level == dataList[i].Level;
				});

				if (foundItem != null)
				{
					if (dataList[i].UniqueId > foundItem.UniqueId)
						foundItem.UniqueId = dataList[i].UniqueId;

					continue;
				}
			}
			else
			{
				//、破棄コマンドではこの内容
				if (dataList[i].World == (int)AreaDefs.WorldType.Invalid)
					continue;

				EntryItemData foundItem = entryList.Find((EntryItemData item) =>
				{
					return item.Id == dataList[i].MasterId;
				});

				if (foundItem != null)
				{
					if (dataList[i].UniqueId > foundItem.UniqueId)
						foundItem.UniqueId = dataList[i].UniqueId;

					continue;
				}
			}

			//ここまで来たら新しいデータ・このエントリーには見覚えがない
			entryList.Add( new EntryItemData( dataList[i].MasterId, dataList[i].Level, dataList[i].UniqueId ) );
		}
		
		for( int i = 0 ; i < entryList.Count ; ++i ){
			// Each table row uses the user's data for the highest unique id in its group.
			UserDecopartsData data = App.SingletonMonoBehaviour<UserDataManager>.Instance.Items.GetDecopartsData(entryList[i].UniqueId);
			DecoPartsItemData dat = new DecoPartsItemData( data, clickCallback, longPressCallback, isSellMode, getSelectData, getTargetDecoData,isHavingData );
			m_TableData.Add( dat );
		}

		entryList.Clear();
		entryList = null;

		// 更新する
		InitializeContents();
		
		// 更新する
		UpdateContents();

	}

	// 再初期化
	public void Initialize()
	{
		m_TableData.Clear();

		// 更新する
		InitializeContents();
		// 更新する
		UpdateContents();
	}

	public void SetScrollbarValue(float value)
	{
		// Sets every scrollbar that exists to the same value.
		if( CachedScrollrect != null )
		{
			if (CachedScrollrect.horizontalScrollbar)
				CachedScrollrect.horizontalScrollbar.value = value;
			if (CachedScrollrect.verticalScrollbar)
				CachedScrollrect.verticalScrollbar.value = value;
		}
	}

	public void UpdateScrollItems()
	{
		InitializeContents();
		UpdateContents();
	}

	public void Sort( int value )
	{
		
	}
}
