/*
 * Builds the world list for the horizontal map selector and hands it to the table view base.
 * CreateDataList keeps worlds the profile can select and whose open and close times allow them
 * now, then sorts them. LoadData copies the non-null entries into m_TableData before rebuilding
 * the cells.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using FenreTec;

public class MapSelectScroll : UITableViewHorizontalController<MapSelectData>
{
	//---------------------------------------------------------------------
	// 外部から設定するメンバ
	public virtual void LoadData(Action<object> callback)
	{
		// A null list, returned when there is no master world list, leaves the current table
		// untouched.
		MapSelectData[] list = CreateDataList(callback);
		if (list == null)
		{
			return;
		}

		m_TableData = new List<MapSelectData>();
		for (int j = 0; j < list.Length; j++)
		{
			if (list[j] == null)
			{
				continue;
			}
			m_TableData.Add(list[j]);
		}

		InitializeContents();
		UpdateContents();
	}

	//---------------------------------------------------------------------
	public void SetScrollbarValue(float value)
	{
		// Sets whichever scrollbars the scroll rect has to the same value.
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

	//---------------------------------------------------------------------
	private MapSelectData[] CreateDataList(Action<object> clickAction)
	{
		MasterData.MasterWorldData[] worlds = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterWorldList();
		if (worlds == null)
		{
			return null;
		}

		List<MapSelectData> list = new List<MapSelectData>();

		DateTime now = App.SingletonMonoBehaviour<InGameDateTime>.Instance.calcNow;
		foreach (MasterData.MasterWorldData m in worlds)
		{
			//会話解放のチェック
			if (!App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.IsSelectableWorld(m.Id))
			{
				continue;
			}

			DateTime dt;
			// A time that fails to parse or equals DateTime.MinValue counts as no limit, so the
			// world stays listed; the close check below works the same way.
			if (DateTime.TryParse(m.OpenTime, out dt) &&
				dt != DateTime.MinValue &&
				dt > now)
			{
				// OpenTimeが有効値でnowより後なら非表示
				continue;
			}
			if (DateTime.TryParse(m.CloseTime, out dt) &&
				dt.Date != DateTime.MinValue &&
				dt <= now)
			{
				// CloseTimeが有効値でnow以下なら非表示
				continue;
			}
			list.Add(new MapSelectData(m, clickAction));
		}

		list.Sort((x, y) =>
		{
			// Higher SortID comes first, and ties go to the lower WorldID. Example: (SortID 5,
			// World 4), (5, 1) and (2, 7) are ordered as (5, 1), (5, 4), (2, 7).
			int result = y.SortID.CompareTo(x.SortID);
			if (result != 0)
			{
				return result;
			}
			return x.WorldID.CompareTo(y.WorldID);
		});

		return list.ToArray();
	}
}
