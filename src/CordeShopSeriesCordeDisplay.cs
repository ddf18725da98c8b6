/*
 * Fills a fixed row of slots with the members of a costume series, tints the selected slot and
 * shows its name. Setup gives the click callback only to members with a positive price, clears the
 * remaining slots and then calls the callback to choose a selection. UpdateDisplay resets every
 * tint to white before applying the select color.
 */
using UnityEngine;
using UnityEngine.UI;

public class CordeShopSeriesCordeDisplay : MonoBehaviour 
{
	[SerializeField]
	private Text m_CordeName;

	[SerializeField]
	private CordeShopSeriesCordeItem[] m_Items;

	[SerializeField]
	private Color m_SelectColor;

	public CordeShopSeriesCordeItem[] CordeItems {
		get {
			return m_Items;
		}
	}

	//シリーズ情報を表示
	public void Setup(CordeItemData data, System.Action<CordeShopSeriesCordeItem> clickCallback) {
		if (data == null || data.SeriseData == null) {
			return;
		}

		// setIdx counts filled slots and skips members with an id of 0 or below, so ids [5, 0, 7]
		// fill slots 0 and 1.
		int setIdx = 0;

		//getSeriseDataListを使うとsetupで入っているリストが取れる
		CordeItemData[] seriseList = data.GetSeriseDataList (data.Id);

		for (int i = 0; i < seriseList.Length; ++i) {
			if (seriseList [i].Id > 0) {
				if (seriseList [i].Price > 0) {
					m_Items [setIdx].Setup (setIdx, seriseList [i], clickCallback);
				} else {
					m_Items [setIdx].Setup (setIdx, seriseList [i], null);
				}

				setIdx++;
			}
				
			if (setIdx >= m_Items.Length) {
				break;
			}
		}

		// Unused slots get null data, which disables their buttons.
		for (; setIdx < m_Items.Length; ++setIdx) {
			m_Items [setIdx].Setup (setIdx, null, null);
		}

		// Calls the callback for every purchasable slot in range, and each call moves the
		// selection.
		for (setIdx = 0; setIdx < seriseList.Length && setIdx < m_Items.Length; ++setIdx) {
			if (clickCallback != null && m_Items[setIdx].ItemID > 0) {
				if ( m_Items [setIdx].CordeData != null && m_Items [setIdx].CordeData.Price > 0) {
					//コールバック呼ぶことでデータ表示処理も更新する
					clickCallback (m_Items [setIdx]);
				}
			}
		}

		if (m_Items.Length <= 0) {
			return;
		}

		// Calls the callback once more for the first purchasable slot, so that slot ends up
		// selected after the loop above.
		for (setIdx = 0; setIdx < m_Items.Length; ++setIdx) {
			if (m_Items [setIdx].CordeData != null && m_Items [setIdx].CordeData.Price > 0) {
				//コールバック呼ぶことでデータ表示処理も更新する
				clickCallback (m_Items [setIdx]);
				break;
			}
		}
	}

	public void UpdateDisplay(CordeShopSeriesCordeItem itemData) {
		if (itemData == null || itemData.CordeData == null) {
			return;
		}

		// Every slot is reset to white first, so exactly one slot carries the select color
		// afterwards.
		for (int i = 0; i < m_Items.Length; ++i) {
			m_Items[i].ItemColor = Color.white;
		}

		//注目項目を変更
		itemData.ItemColor = m_SelectColor;

		if (m_CordeName != null) {
			MasterData.MasterCordeData masterData =
				MasterDataManager.Instance.GetMasterCordeData (itemData.CordeData.Id);

			if (masterData != null) {
				m_CordeName.text = MasterDataManager.Instance.GetText (MasterDataManager.TextCategory.CordeName, 
					masterData.NameId);
			}
		}
	}
}
