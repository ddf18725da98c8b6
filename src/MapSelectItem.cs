/*
 * Fills a map-selection cell from MapSelectData. The table view passes data through UpdateContent,
 * and Setup looks up the world in master data to set its name text and image. A click hands the
 * same data object back to its ClickAction.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using FenreTec;

public class MapSelectItem : UITableViewCell<MapSelectData>
{
	//-------------------------------------------------------------------
	// SerializeField
	[SerializeField]
	private Text				m_NameText = null;		//マップ名
	[SerializeField]
	private ImageSelector		m_ImageSelector = null;	//マップ画像

	//-------------------------------------------------------------------
	// 表示情報格納クラス
	private MapSelectData m_ItemData = null;

	//-------------------------------------------------------------------
	// セルのデータを受け取る
	public override void UpdateContent(MapSelectData itemData)
	{
		base.UpdateContent(itemData);
		Setup(itemData);
	}

	//-------------------------------------------------------------------
	// アイテムの表示・設定
	public void Setup(MapSelectData data)
	{
		m_ItemData = data;
		if (m_ItemData == null)
		{
			return;
		}

		//　データを参照
		MasterData.MasterWorldData worldData = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterWorldData(data.WorldID);
		if (worldData == null)
		{
			return;
		}
		
		// マップ名
		if (m_NameText != null)
		{
			m_NameText.text = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.WorldName, worldData.NameId, true);
		}
		
		// マップ画像
		if (m_ImageSelector != null)
		{
			// The image key is the world id after a fixed prefix; for example, world 3 selects
			// Mapsel_3.
			m_ImageSelector.Apply("Mapsel_" + worldData.Id);
		}
	}

	public void OnButtonClick()
	{
		if (m_ItemData == null)
		{
			return;
		}

		if (m_ItemData.ClickAction != null)
		{
			m_ItemData.ClickAction(m_ItemData);
		}
	}
}
