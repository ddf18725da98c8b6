/*
 * Fills a panel of text fields from a CordeAvatarPreview: total points and rank, series name and
 * series bonus, and event bonus text. UpdateDisplay first resets every field through Initialize,
 * so values left from an earlier avatar never remain when a lookup finds nothing. Each UI
 * reference is optional and is skipped when not assigned.
 */
using UnityEngine;
using UnityEngine.UI;

public class CordeBonusListDisplay : MonoBehaviour
{
    [SerializeField]
    CordeRankDisplay m_RankDisplay;

    [SerializeField]
    Text m_CordePointText;

    [SerializeField]
    Text m_EventBonusText;

    [SerializeField]
    Text m_SeriesText;

    [SerializeField]
    Text m_SeriesBonusText;

    public void Initialize()
    {
        if(m_RankDisplay != null)
        {
            m_RankDisplay.Initialize();
        }

        if (m_CordePointText != null)
        {
            m_CordePointText.text = string.Empty;
        }

        // The same placeholder text is shown for the event bonus and the series until
        // UpdateDisplay finds data, while points and the series bonus start empty.
        string textTemp = "无";

        if (m_EventBonusText != null)
        {
            m_EventBonusText.text = textTemp;
        }

        if (m_SeriesText != null)
        {
            m_SeriesText.text = textTemp;
        }

        if (m_SeriesBonusText != null)
        {
            m_SeriesBonusText.text = string.Empty;
        }
    }

    public void UpdateDisplay(CordeAvatarPreview avatar)
    {
        Initialize();

        int totalpoint = avatar.GetTotalCordePoint();

        // コルデポイント
        if (m_CordePointText != null)
        {
            m_CordePointText.text = totalpoint.ToString();
        }

        // ランク設定
        if (m_RankDisplay != null)
        {
            m_RankDisplay.Setup(totalpoint);
        }
                
        // 選択されているコルデシリーズ取得
        int seriesId = avatar.GetSeriseId();
        // When the series id has no master data, the series field keeps the placeholder that
        // Initialize set.
        MasterData.MasterCordeSerieseData seriesData = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterCordeSerieseData(seriesId);

        // セット名と、セットボーナス設定
        if (seriesData != null)
        {
            if (m_SeriesText != null)
            {
                m_SeriesText.text = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.CordeSeries, seriesData.NameId);
            }

            if (m_SeriesBonusText != null)
            {
                m_SeriesBonusText.text = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.CordeBonus, seriesData.SeriesBonusId);
            }
        }

        // イベントボーナスセット
        MasterData.MasterCordeData[] eventBonusDataList = avatar.GetEventBonusCorde();
        // A null list leaves the placeholder in place. A non-null list shows the text of its
        // largest bonus group, which may be empty.
        if (eventBonusDataList != null)
        {
            if (m_EventBonusText != null)
            {
                m_EventBonusText.text = avatar.GetEventBonusText(eventBonusDataList);
            }
        }
    }
}
