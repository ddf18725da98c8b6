/*
 * Summarizes the bonuses of the avatar's current outfit. UpdateDisplay first resets every field
 * through Initialize, then takes the avatar's total point score. It looks up the matching
 * dress-point rank row and uses it for the rank icons, the normal bonus lines and the points still
 * needed for the next rank. The series name and bonus come from the avatar's series id, and the
 * avatar itself produces the event bonus text. Fields with no result keep what Initialize set.
 */
using UnityEngine;
using UnityEngine.UI;
using FenreTec;
using MasterData;

/// <summary>
/// コーデによる効果テキストを表示する
/// </summary>
public class CordeSetInfoDisplay : MonoBehaviour
{
	/// <summary>
	/// ランク表示
	/// </summary>
	[SerializeField]
	private CordeRankDisplay m_RankDisplay;

	/// <summary>
	/// フリー衣装点数
	/// </summary>
	[SerializeField]
	private Text m_CordePointText;

	/// <summary>
	/// ノーマルボーナス
	/// </summary>
	[SerializeField]
	private Text m_NormalBonusText;

	/// <summary>
	/// 次のランクまでに必要な経験値
	/// </summary>
	[SerializeField]
	private Text m_NeedExpText;

	/// <summary>
	/// イベントボーナス
	/// </summary>
	[SerializeField]
	private Text m_EventBonusText;

    /// <summary>
    /// シリーズ
    /// </summary>
    [SerializeField]
	private Text m_SeriesText;

	/// <summary>
	/// シリーズボーナス
	/// </summary>
	[SerializeField]
	private Text m_SeriesBonusText;

	
	/// <summary>
	/// 初期化する
	/// </summary>
	public void Initialize()
	{
		//ランク表示を初期化
		if (m_RankDisplay != null)
			m_RankDisplay.Initialize();

		if (m_CordePointText != null)
			m_CordePointText.text = string.Empty;

		string noneText = "无";

		//各タグを初期化
		if (m_NormalBonusText != null)
			m_NormalBonusText.text = noneText;
		if (m_EventBonusText != null)
			m_EventBonusText.text = noneText;

        if (m_SeriesText != null)
			m_SeriesText.text = noneText;
		if (m_SeriesBonusText != null)
			m_SeriesBonusText.text = noneText;

		// The normal bonus was set to the placeholder above and is cleared here, so it ends empty
		// after Initialize.
		if (m_NormalBonusText != null)
			m_NormalBonusText.text = string.Empty;

		if (m_NeedExpText != null)
			m_NeedExpText.text = string.Empty;
	}

	/// <summary>
	/// 更新する
	/// </summary>
	/// <param name="avatar">参照するアバター</param>
	public void UpdateDisplay(CordeAvatarPreview avatar)
	{
		// Initialize also hides the rank icons, so slots left over from a previously higher rank
		// do not stay visible.
		Initialize();

		//点数
		int totalPoint = avatar.GetTotalCordePoint();

		//ランクデータを取得
		MasterData.MasterCordeDressPointData data = MasterDataManager.Instance.GetMasterCordeDressPointRangeData(totalPoint);

		//点数
		if (m_CordePointText != null)
			m_CordePointText.text = totalPoint.ToString();

		//ランク表示
		if (m_RankDisplay != null)
			m_RankDisplay.Setup(totalPoint);

		//ノーマルボーナス
		if (m_NormalBonusText != null)
		{
			m_NormalBonusText.text = string.Empty;
			string bonusText = string.Empty;
			// The index i selects the part label and the stored value selects the strength label.
			// Entries with a value of 0 or less are skipped, and every kept line ends with a
			// newline.
			for (int i = 0; i < data.CorrectTextId.Length; ++i)
			{
				bonusText = GetNormalBonusText(i, data.CorrectTextId[i]);
				if (string.IsNullOrEmpty(bonusText))
					continue;

                m_NormalBonusText.text += bonusText + "\n";
            }
		}

		//次のランクまでに必要な値
		if (m_NeedExpText != null)
		{
			// The next rank is the row with Id plus one. For example, a next border of 300 with
			// 240 points shows 60. On the last rank no such row exists, and the field stays empty.
			MasterData.MasterCordeDressPointData nextData = MasterDataManager.Instance.GetMasterCordeDressPointData(data.Id + 1);
			if (nextData != null)
			{
				int needPoint = nextData.BorderValue - totalPoint;
				m_NeedExpText.text = needPoint.ToString();
			}
			else
			{
				m_NeedExpText.text = string.Empty;
			}
		}

		//シリーズIDを取得
		int currentSeriesId		= avatar.GetSeriseId();

		// If the series lookup fails, the series fields keep the placeholder from Initialize.
		MasterData.MasterCordeSerieseData seriesData = MasterDataManager.Instance.GetMasterCordeSerieseData(currentSeriesId);
		if (seriesData != null)
		{
			if (m_SeriesText != null)
				m_SeriesText.text = MasterDataManager.Instance.GetText(MasterDataManager.TextCategory.CordeSeries, seriesData.NameId);
			if (m_SeriesBonusText != null)
				m_SeriesBonusText.text = MasterDataManager.Instance.GetText(MasterDataManager.TextCategory.CordeBonus, seriesData.SeriesBonusId);
		}

        MasterData.MasterCordeData[] eventBonusCordeData = avatar.GetEventBonusCorde();
        if (eventBonusCordeData != null && m_EventBonusText != null)
		{
            m_EventBonusText.text = avatar.GetEventBonusText(eventBonusCordeData);
		}
    }

	/// <summary>
	/// ボーナステキストを生成する
	/// </summary>
	private string GetNormalBonusText(int bonusId, int value)
	{
		// A non-positive value gives an empty string, which the caller skips.
		if (value <= 0)
			return string.Empty;

		string partsType = string.Empty;
		// Index 3 maps to the last text id, while indices 4 and 5 map to the ids before it. Any
		// other index leaves partsType empty, which makes the whole result empty.
		switch (bonusId)
		{
			case 0:
				partsType = MasterDataManager.Instance.GetText(MasterDataManager.TextCategory.Home, 806001);
				break;
			case 1:
				partsType = MasterDataManager.Instance.GetText(MasterDataManager.TextCategory.Home, 806002);
				break;
			case 2:
				partsType = MasterDataManager.Instance.GetText(MasterDataManager.TextCategory.Home, 806003);
				break;
			case 4:
				partsType = MasterDataManager.Instance.GetText(MasterDataManager.TextCategory.Home, 806004);
				break;
			case 5:
				partsType = MasterDataManager.Instance.GetText(MasterDataManager.TextCategory.Home, 806005);
				break;
			case 3:
				partsType = MasterDataManager.Instance.GetText(MasterDataManager.TextCategory.Home, 806006);
				break;
		}

		string valueText = string.Empty;
		// Only values 1 to 3 have a label; any larger value leaves valueText empty, so the part
		// text receives an empty string.
		switch (value)
		{
			case 1:
				valueText = MasterDataManager.Instance.GetText(MasterDataManager.TextCategory.Home, 807001);
				break;
			case 2:
				valueText = MasterDataManager.Instance.GetText(MasterDataManager.TextCategory.Home, 807002);
				break;
			case 3:
				valueText = MasterDataManager.Instance.GetText(MasterDataManager.TextCategory.Home, 807003);
				break;
		}

		// partsType is a format string whose {0} receives the strength label.
		return string.Format(partsType, valueText);
	}
}
