/*
 * Dialog that shows the details of a shop costume item, either a single piece or a whole series.
 * SetCustomParam chooses the layout by whether the item has series data. The single path hides the
 * series panel and fills the title, icon, description and price. The series path hides the single
 * root, shows the series panel and passes SeriesClickAction, so that choosing a member updates the
 * highlight, description and price.
 */
using FenreTec;
using UnityEngine;
using UnityEngine.UI;

public class CordeShopItemDetailWindow : MenuDialogBase 
{
	[SerializeField]
	private Text m_WindowTitleText;

	[SerializeField]
	private SingleCorde m_SingleCorde;

	[SerializeField]
	private CordeShopSeriesCordeDisplay m_SeriesCorde;

	[SerializeField]
	private CordeDetailDataDisplay m_DataDisplay;

	[SerializeField]
	private CordeShopItemPriceDisplay m_PriceDisplay;

	public class OpenParameter
	{
		public CordeItemData CordeData;
	}

	protected override void SetCustomParam(object arg)
	{
		// The base class is called first; a missing or wrong-typed argument then leaves the window
		// unfilled.
		base.SetCustomParam(arg);

		OpenParameter param = arg as OpenParameter;
		if(null == param){
			return;
		}

		// Series data alone picks the layout, and CordeData is read without a null check, so the
		// parameter must carry item data.
		if (param.CordeData.SeriseData != null) {
			SetSeriesCordeData (param.CordeData);
		} else {
			SetSingleCordeData (param.CordeData);
		}
	}

	private void SetSingleCordeData(CordeItemData data) {
		if (data == null || data.CordeData == null) {
			return;
		}

		if (m_SeriesCorde != null) {
			m_SeriesCorde.gameObject.SetActive (false);
		}

		if(m_WindowTitleText != null){
			m_WindowTitleText.text = MasterDataManager.Instance.GetText(
				MasterDataManager.TextCategory.CordeName, data.CordeData.NameId);
		}

		if (m_SingleCorde != null) {
			m_SingleCorde.Setup (data);
		}

		if (m_DataDisplay != null) {
			m_DataDisplay.Setup (data.Id);
		}

		if (m_PriceDisplay != null) {
			m_PriceDisplay.UpdateDisplay (data);
		}
	}

	private void SetSeriesCordeData(CordeItemData data) {
		if (data == null || data.SeriseData == null) {
			return;
		}

		if (m_SingleCorde != null) {
			m_SingleCorde.Root.SetActive (false);
		}

		if (m_SeriesCorde != null) {
			m_SeriesCorde.gameObject.SetActive (true);
		}

		// The title shows the series name here, while the single path shows the item name.
		if(m_WindowTitleText != null){
			m_WindowTitleText.text = MasterDataManager.Instance.GetText(
				MasterDataManager.TextCategory.CordeSeries, data.SeriseData.NameId);
		}

		if (m_SeriesCorde != null) {
			m_SeriesCorde.Setup (data, SeriesClickAction);
		}
	}

	/// <summary>シリーズ一覧から選択された時のイベント</summary>
	private void SeriesClickAction(CordeShopSeriesCordeItem itemData) {
		if (itemData == null || itemData.CordeData == null) {
			return;
		}

		//選択状態を更新
		if (m_SeriesCorde != null) {
			m_SeriesCorde.UpdateDisplay (itemData);
		}

		//説明テキストを更新
		if (m_DataDisplay != null) {
			m_DataDisplay.Setup (itemData.CordeData.Id);
		}

		//価格表示の更新
		if (m_PriceDisplay != null) {
			m_PriceDisplay.UpdateDisplay (itemData.CordeData);
		}
	}

	public void OnCloseButton()
	{
		MenuDialogManager.Instance.CloseDialog(this);
	}

	//================================================================================
	[System.Serializable]
	private class SingleCorde
	{
		public GameObject Root;

		public MultiImageSelector Icon;

		/// <summary>
		/// The icon key is "AVT" followed by the item id, for example "AVT12"; data must be
		/// non-null, which SetSingleCordeData checks before calling this.
		/// </summary>
		public void Setup(CordeItemData data) {
			if (Root != null) {
				Root.SetActive (true);
			}

			if (Icon != null) {
				Icon.Apply ("AVT" + data.Id);
			}
		}
	}

	private class SeriseCorde
	{
		public GameObject Root;

		public void Setup() {

		}
	}
}
