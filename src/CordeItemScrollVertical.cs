/*
 * Vertical table view of costume cells that keeps the items in the order given. Initialize can
 * build the cells up front. LoadData attaches the filter and wearing callbacks to each item,
 * replaces the list and rebuilds the cells. UpdateItems redraws with the current data.
 */
using System.Collections.Generic;

/// <summary>
/// UITableView機能実装クラス
/// 価格表示ポップアップで使用される
/// 上部に中身を出す感じ
/// </summary>
public class CordeItemScrollVertical : UITableViewController<CordeItemData>
{
	#region Public Methods

	/// <summary>
	/// 初期化
	/// </summary>
	public void Initialize()
	{
		InitializeContents();
	}

	/// <summary>
	/// データを反映
	/// </summary>
	public virtual void LoadData(CordeItemData[] dataList, System.Func<int, bool>isSelectCode, System.Func<int, bool> isWearingCorde)
	{
		// Unlike the horizontal list, no sorting happens here, so the cells follow the order of
		// dataList.
		m_TableData = new List<CordeItemData>();

		//データの数だけ表示可能状態とする
		foreach (CordeItemData data in dataList)
		{
			//ここでタブのデータを表示するか判定も書けそうなので
			//呼び出し側から要望が来れば対応する
			data.IsSelectCorde = isSelectCode;
			data.IsWearingCorde = isWearingCorde;
			m_TableData.Add(data);
		}

		InitializeContents();
		UpdateContents();
	}
	
	/// <summary>
	/// ScrollBarの値を設定する
	/// スクロールの初期状態を指定したいときに使用
	/// </summary>
	public void SetScrollbarValue(float value)
	{
		// Whichever scrollbars exist all receive the same value.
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
}
