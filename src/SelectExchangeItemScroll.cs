/*
 * Scroll list of choices for a selectable ticket. LoadData maps the ticket id to a fixed array of
 * ExchangeItemData or RemoveAreaData entries, each holding the same click callback. It copies the
 * non-null entries into the table data and rebuilds the table.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 選択交換アイテムのスクロール表示
/// </summary>
public class SelectExchangeItemScroll : UITableViewController<SelectItemData>
{
	public virtual void LoadData(int itemId, Action<object> callback)
	{
		// 0はエラー値
		if (itemId <= 0)
		{
			return;
		}
		m_TableData = new List<SelectItemData>();

		SelectItemData[] dataArray = CreateItemData(itemId, callback);
		// For an id with no list, the table data is now empty, and this returns before
		// InitializeContents and UpdateContents run.
		if (dataArray == null)
        {
			return;
        }
		// dataArray未登録のデータを除去
		for (int i = 0; i < dataArray.Length; i++)
        {
			if (dataArray[i] == null)
            {
				continue;
            }
			m_TableData.Add(dataArray[i]);
        }

		// The contents are initialized, then updated, once the table data holds every entry.
		InitializeContents();
		UpdateContents();
	}

	/// <summary>
	/// スクロールバーの値を設定
	/// </summary>
	public void SetScrollbarValue(float value)
	{
		// The same value goes to whichever of the horizontal and vertical bars exist.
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
	/// 表示するアイテムを作る
	/// </summary>
	private SelectItemData[] CreateItemData(int id, Action<object> callback)
	{ 
		// 発掘アイテムセレクトガチャ券
		if (id == 100201)
        {
			return new SelectItemData[]
			{
				new ExchangeItemData(100011, callback),
				new ExchangeItemData(100012, callback),
				new ExchangeItemData(100013, callback),
				new ExchangeItemData(100014, callback),
				new ExchangeItemData(100015, callback),
				new ExchangeItemData(100016, callback)
			};
		}
		// 幻席アイテムセレクトガチャ券
		else if (id == 100202)
		{
			return new SelectItemData[]
			{
				new ExchangeItemData(100034, callback),
				new ExchangeItemData(100035, callback),
				new ExchangeItemData(100036, callback),
				new ExchangeItemData(100037, callback),
				new ExchangeItemData(100038, callback),
				new ExchangeItemData(100039, callback),
				new ExchangeItemData(100040, callback),
				new ExchangeItemData(100041, callback)
			};
		}
		// オブジェアイテムセレクトガチャ券
		else if (id == 100203)
        {
			return new SelectItemData[]
			{
				new ExchangeItemData(100026, callback),
				new ExchangeItemData(100027, callback),
				new ExchangeItemData(100028, callback),
				new ExchangeItemData(100029, callback),
				new ExchangeItemData(100030, callback),
				new ExchangeItemData(100031, callback),
				new ExchangeItemData(100032, callback),
				new ExchangeItemData(100033, callback)
			};
		}
        //エリアの装飾アイテム撤去チケット
        else if (id == 100204)
        {
			// Each entry keeps only its region; the area id used for names is built later from the
			// play world and this region.
			return new SelectItemData[]
			{
				// 北海道
				new RemoveAreaData(AreaDefs.Region.Hokkaido, callback),
				// 東北
				new RemoveAreaData(AreaDefs.Region.Tohoku, callback),
				// 関東
				new RemoveAreaData(AreaDefs.Region.Kanto, callback),
				// 中部
				new RemoveAreaData(AreaDefs.Region.Chubu, callback),
				// 近畿
				new RemoveAreaData(AreaDefs.Region.Kinki, callback),
				// 中国
				new RemoveAreaData(AreaDefs.Region.Chugoku, callback),
				// 四国
				new RemoveAreaData(AreaDefs.Region.Shikoku, callback),
				// 九州
				new RemoveAreaData(AreaDefs.Region.Kyusyu, callback),
			};
		}

        return null;
	}
}
