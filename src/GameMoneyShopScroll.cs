/*
 * Horizontal table controller for shop cells. LoadData copies the items into m_TableData, scales
 * to the dialog canvas, then builds and refreshes the cells. The other methods either rebuild and
 * refresh, or only refresh.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameMoneyShopScroll : UITableViewHorizontalController<GameMoneyShopItemData>
{
	// 初期化.
	public virtual void LoadData(GameMoneyShopItemData[] dataList)
	{
		m_TableData = new List<GameMoneyShopItemData>();

		// A null array throws here, before the table is built.
		foreach (GameMoneyShopItemData data in dataList)
		{
			m_TableData.Add(data);
		}

		float canvasScale = 1;
		CanvasScaler canvasScaler = MenuDialogManager.Instance.GetCanvasDialogScaler(MenuDialogManager.CanvasType.Dialog);
		if (canvasScaler != null)
		{
			RectTransform rectTran = canvasScaler.gameObject.GetComponent<RectTransform>();
			if (rectTran != null)
			{
				float heightRateBase = canvasScaler.referenceResolution.y;//基準解像度の高さ
				float heightNow = rectTran.sizeDelta.y;
				// With a reference height of 720 and a current canvas height of 1080, canvasScale
				// is 1.5; without a scaler or RectTransform it stays 1.
				canvasScale = heightNow / heightRateBase;// 解像度の比率は、現在の大きさ/基準の大きさ　です。
			}
		}

		InitializeContents(canvasScale);
		UpdateContents();
	}

	/// <summary>
	/// スクロールバーのvalueをセットします.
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
	/// UpdateContents読み込み処理.
	/// </summary>
	public void UpdateItems()
	{
		UpdateContents();
	}

	/// <summary>
	/// 再更新.
	/// </summary>
	public void UpdateScrollItems()
	{
		InitializeContents();
		UpdateContents();
	}

	/// <summary>
	/// 初期化.
	/// </summary>
	public void Initialize()
	{
		// Clears the items that LoadData stored, then rebuilds, leaving an empty table.
		m_TableData.Clear();
		InitializeContents();
		UpdateContents();
	}
}
