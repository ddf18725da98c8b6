/*
 * Base row data holding an item id and a click callback. The table cell hands its data to a
 * ScrollItemInfoDisplay for drawing and passes the same data to the callback on click.
 */
using System;
using UnityEngine;

/// <summary>
/// ベースのデータ
/// </summary>
public class SelectItemData
{
	// クリック時に使うコールバック
	public Action<object> Callback;

	public SelectItemData(int id, Action<object> callback = null)
	{
		ItemId = id;
		Callback = callback;
	}

	// もらえるアイテムのID
	public int ItemId { get; protected set; }
}

/// <summary>
/// スクロールの各アイテム
/// </summary>
public class SelectItem : UITableViewCell<SelectItemData>
{
	// アイテム情報表示管理
	[SerializeField]
	private ScrollItemInfoDisplay m_InfoDisplay = null;

	// 表示用情報
	private SelectItemData m_ItemData = null;

	public override void UpdateContent(SelectItemData itemData)
	{
		base.UpdateContent(itemData);

		m_ItemData = itemData;

		if (m_InfoDisplay != null)
		{
			// The display is given the data even when it is null.
			m_InfoDisplay.Setup(itemData);
		}
	}

	/// <summary>
	/// ボタンが押されたとき
	/// </summary>
	public void OnClickButton()
	{
		// A null item, or one without a callback, makes the click do nothing.
		if (m_ItemData == null)
		{
			return;
		}

		// クリックしたとき生成時に受け取ったコールバックを呼び出す
		if (m_ItemData.Callback != null)
		{
			m_ItemData.Callback(m_ItemData);
		}
	}
}
