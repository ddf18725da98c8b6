/*
 * Shows the detail panel for one costume id. Setup reads the costume master and writes the
 * dressing points, series name, series bonus and description. SetEventBonusText then fills the
 * event line, but only while the event is running. SetNoneText runs last and replaces every text
 * that is still empty with a fixed placeholder, so it must stay after all the other writes. If the
 * costume master lookup fails, Setup returns early and every text keeps its previous content.
 */
using UnityEngine;
using UnityEngine.UI;

using MasterData;
using FenreTec;

/// <summary>
/// コーデ毎の詳細表示
/// </summary>
public class CordeDetailDataDisplay : MonoBehaviour
{
	/// <summary>
	/// ポイント
	/// </summary>
	[SerializeField]
	private Text m_CordePointText;

	/// <summary>
	/// シリーズ
	/// </summary>
	[SerializeField]
	private Text m_SeriesText;

	/// <summary>
	/// シリーズ効果テキスト
	/// </summary>
	[SerializeField]
	private Text m_SeriesBonusText;

	/// <summary>
	/// イベント中効果
	/// </summary>
	[SerializeField]
	private Text m_EventBonusText;

	/// <summary>
	/// 説明
	/// </summary>
	[SerializeField]
	private Text m_DescriptionText;

	/// <summary>
	/// 初期化する
	/// </summary>
	/// <param name="cordeId">コーデID</param>
	public void Setup(int cordeId)
	{
		MasterData.MasterCordeData masterCordeData = MasterDataManager.Instance.GetMasterCordeData(cordeId);
		if (masterCordeData == null)
			return;

		//ポイント
		if (m_CordePointText != null)
			m_CordePointText.text = masterCordeData.DressingPoint.ToString();

		//シリーズ
		if (m_SeriesText != null)
		{
			m_SeriesText.text = string.Empty;
			m_SeriesText.text = MasterDataManager.Instance.GetText(MasterDataManager.TextCategory.CordeSeries, masterCordeData.SeriesId);
		}

		if (m_SeriesBonusText != null)
		{
			// Clearing matters here because the assignment below is conditional; with no series
			// data the field stays empty and later gets the placeholder.
			m_SeriesBonusText.text = string.Empty;
			MasterData.MasterCordeSerieseData seriesData = MasterDataManager.Instance.GetMasterCordeSerieseData(masterCordeData.SeriesId);
			if (seriesData != null)
			{
				m_SeriesBonusText.text = MasterDataManager.Instance.GetText(MasterDataManager.TextCategory.CordeBonus, seriesData.SeriesBonusId);
			}
		}

		//説明
		if (m_DescriptionText != null)
		{
			m_DescriptionText.text = string.Empty;
			m_DescriptionText.text = MasterDataManager.Instance.GetText(MasterDataManager.TextCategory.CordeDescription, masterCordeData.DescriptionId);
		}

		//イベントボーナス
		SetEventBonusText(cordeId);

		SetNoneText();
	}

	#region Private Methodds

	/// <summary>
	/// テキストが無い場合は"無"を表示する
	/// </summary>
	private void SetNoneText()
	{
		string noneText = "无";
		if (m_CordePointText != null && string.IsNullOrEmpty(m_CordePointText.text))
			m_CordePointText.text = noneText;
		if (m_SeriesText != null && string.IsNullOrEmpty(m_SeriesText.text))
			m_SeriesText.text = noneText;
		if (m_SeriesBonusText != null && string.IsNullOrEmpty(m_SeriesBonusText.text))
			m_SeriesBonusText.text = noneText;
		if (m_DescriptionText != null && string.IsNullOrEmpty(m_DescriptionText.text))
			m_DescriptionText.text = noneText;
		if (m_EventBonusText != null && string.IsNullOrEmpty(m_EventBonusText.text))
			m_EventBonusText.text = noneText;
	}

	/// <summary>
	/// イベント中のボーナス効果を設定する
	/// </summary>
	private void SetEventBonusText(int cordeId)
	{
		// On each early return below the event text is left empty, and SetNoneText later turns it
		// into the placeholder.
		if (m_EventBonusText == null)
			return;

		m_EventBonusText.text = string.Empty;

		// The costume master is looked up again by id rather than reusing the copy Setup already
		// holds.
		MasterData.MasterCordeData masterCordeData = MasterDataManager.Instance.GetMasterCordeData(cordeId);
		if (masterCordeData == null)
			return;

		MasterData.MasterCordeEventBonusData eventBonusData = MasterDataManager.Instance.GetMasterCordeEventBonusData(masterCordeData.EventBonusId);
		if (eventBonusData == null)
			return;

		//期間外
		if (eventBonusData.StartTime > InGameDateTime.Instance.now ||
			eventBonusData.EndTime <= InGameDateTime.Instance.now)
		{
			// The bonus is active from StartTime inclusive to EndTime exclusive; outside that
			// window the text stays empty.
			return;
		}
		string bonusText = MasterDataManager.Instance.GetText(MasterDataManager.TextCategory.CordeBonus, masterCordeData.EventBonusId);
		string itemName = MenuUtility.GetItemName(eventBonusData.TargetId);
		int value = masterCordeData.EventBonusParam;

		// bonusText is a format string fetched by the costume's EventBonusId: {0} receives the
		// target item's name and {1} the costume's bonus parameter.
		m_EventBonusText.text = string.Format(bonusText, itemName, value);
	}

	#endregion Private Methodds
}
