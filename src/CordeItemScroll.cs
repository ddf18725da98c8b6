/*
 * Horizontal table view of costume cells. LoadData stamps the filter and wearing callbacks onto
 * each item and copies the items into m_TableData. It then sorts them by State and then by
 * descending Id, and rebuilds the cells. UpdateItems only redraws the existing cells with the
 * current data.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// UITableView機能実装クラス
/// １つのCellは横長であり、横スクロールで実装する
/// アバター詳細画面で使用される
/// </summary>
public class CordeItemScroll : UITableViewHorizontalController<CordeItemData>
{
	#region Public Methods

	/// <summary>
	/// データを反映
	/// </summary>
	public virtual void LoadData(CordeItemData[] dataList, System.Func<int, bool> isSelectCode, System.Func<int, bool> isWearingCorde)
	{
		//データ参照が残っていれば初期化する
		if (m_TableData != null)
			m_TableData.Clear();

		m_TableData = new List<CordeItemData>();

		//データの数だけ表示可能状態とする
		foreach (CordeItemData data in dataList)
		{
			//ここでタブのデータを表示するか判定も書けそうなので
			//呼び出し側から要望が来れば対応する
			data.IsSelectCorde = isSelectCode;
			// The callbacks are written onto the caller's objects themselves, so any other list
			// holding the same items sees them too.
			data.IsWearingCorde = isWearingCorde;
			m_TableData.Add(data);
		}

		// For example, items (State 2, Id 5), (State 1, Id 3) and (State 1, Id 9) end up ordered
		// (1, 9), (1, 3), (2, 5).
		m_TableData.Sort((x, y) => 
		{
			var result = x.State.CompareTo(y.State);
			if (result != 0)	return result;
			return y.Id.CompareTo(x.Id);

		});

		// The contents must be initialized for the new list before UpdateContents redraws the
		// cells.
		InitializeContents();

		UpdateContents();
	}

	/// <summary>
	/// ScrollBarの値を設定する
	/// スクロールの初期状態を指定したいときに使用
	/// </summary>
	public void SetScrollbarValue(float value)
	{
		if (CachedScrollrect != null)
		{
			//横スクロールであるか
			if (CachedScrollrect.horizontalScrollbar)
				CachedScrollrect.horizontalScrollbar.value = value;

			//上下スクロールであるか
			if (CachedScrollrect.verticalScrollbar)
				CachedScrollrect.verticalScrollbar.value = value;
		}
	}

	/// <summary>
	/// セット済みのアイテムのマスタ・表示を更新する
	/// </summary>
	public void UpdateItems()
	{
		UpdateContents();
	}

	#endregion Public Methods

	#region UIEvent

	/// <summary>
	/// スクロールしたときの動作
	/// ここでScrollRectの動きをつける
	/// </summary>
	public void OnScroll()
	{
		if (this.CachedRectTransform != null)
		{
			// Sets the scroll rect to elastic movement each time a scroll event arrives.
			CachedScrollrect.movementType = UnityEngine.UI.ScrollRect.MovementType.Elastic;
		}
	}

	#endregion
}
