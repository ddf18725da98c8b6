/*
 * Table cell that shows an offered item's name. When clicked, it passes its SelectExchangeItemData
 * to the callback stored in that data.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class SelectExchangeItemData
{
	// もらえるアイテムのID
	public int ItemId { get; private set; }
	// もらえるアイテムの数
	public int Amount { get; private set; }

	// クリック時に使うコールバック
	public Action<object> Callback;

	public SelectExchangeItemData(int id, int amount, Action<object> callback = null)
	{
		ItemId = id;
		Amount = amount;
		Callback = callback;
	}
}

/// <summary>
/// 選択交換アイテムの各ボタン
/// </summary>
public class SelectExchangeItem : UITableViewCell<SelectExchangeItemData>
{
	// もらえるアイテムを表示するオブジェクト（名前）
	[SerializeField]
	public Text m_NameText = null;

	// 表示用アイテム情報
	private SelectExchangeItemData m_ItemData = null;
	
	public override void UpdateContent(SelectExchangeItemData itemData)
	{
		base.UpdateContent(itemData);

		// The data is kept even when null, so later clicks do nothing until a non-null item
		// arrives.
		m_ItemData = itemData;

		if (itemData == null)
		{
			return;
		}

		if (m_NameText != null)
		{
            m_NameText.text = MenuUtility.GetRewardItemName(itemData.ItemId);
        }
	}

	/// <summary>
	/// ボタンが押されたとき
	/// </summary>
	public void OnClickButton()
	{
		if (m_ItemData == null)
		{
			return;
		}

		// クリックしたとき生成時に受け取ったコールバックを呼び出す
		if (m_ItemData.Callback != null)
		{
			// The callback receives the data object itself, so it can read ItemId and Amount.
			m_ItemData.Callback(m_ItemData);
		}
	}
}
