/*
 * Fills a user panel with a name, a capped point total, a rank-based icon and a formatted rank
 * line. Setup writes each assigned text and delegates the icon to EventPointIconSetting. That
 * method asks the static EventPointIconName for an image name: ranks 1 to 3 get an icon, and any
 * other rank hides it. Unassigned fields are skipped one by one rather than stopping the whole
 * setup.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// ユーザー情報表示.
/// </summary>
public class EndContentsUserInfoDisplay : MonoBehaviour
{
    /// <summary>
    /// ランキング表示無効時の表示文字列.
    /// </summary>
    private const string InvallidRankText = "----";

    /// <summary>
    /// イベントポイントの最大値.
    /// </summary>
    private const int EventPointMax = 999999999;

    /// <summary>
    /// ユーザー名表示テキスト.
    /// </summary>
    [SerializeField]
    private Text m_UserNameText = null;

    /// <summary>
    /// イベントポイント表示オブジェクト.
    /// </summary>
    [SerializeField]
    private GameObject m_EventPointRoot = null;

    /// <summary>
    /// イベントポイント表示アイコン.
    /// </summary>
    [SerializeField]
    private MultiImageSelector m_EventPointIcon = null;

    /// <summary>
    /// イベントポイント表示テキスト.
    /// </summary>
    [SerializeField]
    private Text m_EventPointText = null;

    /// <summary>
    /// 現在順位表示テキスト.
    /// </summary>
    [SerializeField]
    private Text m_NowRankingRankText = null;

    /// <summary>
    /// 表示情報.
    /// </summary>
    public class SetupParameter
    {
        /// <summary>
        /// 名前.
        /// </summary>
        public string Name;

        /// <summary>
        /// イベントポイント.
        /// </summary>
        public int NowEventPoint;

        /// <summary>
        /// 現在順位.
        /// </summary>
        public int NowRankingRank;

    }

    /// <summary>
    /// 表示情報を設定.
    /// </summary>
    /// <param name="param">表示情報.</param>
    public void Setup(SetupParameter param)
    {
        // A null parameter leaves every field as it was.
        if (param == null)
        {
            return;
        }

        if (m_UserNameText != null)
        {
            m_UserNameText.text = param.Name;
        }

        EventPointIconSetting(param);

        if (m_EventPointText != null)
        {
            // Points above 999999999 are shown as 999999999, so 1234567890 displays as 999999999;
            // negative values pass through unchanged.
            int point = (param.NowEventPoint > EventPointMax) ? EventPointMax : param.NowEventPoint;
            m_EventPointText.text = point.ToString();
        }

        // The rank format is fetched even when the rank text is unassigned.
        string format = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Home, 1801010);

        if (m_NowRankingRankText != null)
        {
            string stringRank = param.NowRankingRank.ToString();

            // 無効な順位なら特殊表示
            string invertedRank = (param.NowRankingRank > 0) ? stringRank : InvallidRankText;
            // Ranks of 0 or below become "----", while rank 12 is formatted as "12".
            m_NowRankingRankText.text = string.Format(format, invertedRank);
        }
    }

    /// <summary>
    /// イベントポイントさせるかどうか.
    /// </summary>
    /// <param name="isVisible">表示させるかどうか.</param>
    public void SetEventPointVisible(bool isVisible)
    {
        if (m_EventPointRoot != null)
        {
            m_EventPointRoot.SetActive(isVisible);
        }
    }

    /// <summary>
    /// ランキング用のアイコンを取得する.
    /// </summary>
    /// <param name="ranking">表示順位.</param>
    /// <returns>ランキング用のアイコンのイメージ名.</returns>
    public static string EventPointIconName(int ranking)
    {
        // 4以降のランキングは存在しないので余分な分岐は作らない
        if (ranking <= 3 && ranking > 0)
        {
            // Ranks 1 to 3 map to zero-padded names; for example, rank 2 gives "Icon_rank02".
            return "Icon_rank" + ranking.ToString().PadLeft(2, '0');
        }

        // Rank 0, negative ranks and ranks above 3 get no icon name.
        return null;

    }

    private void EventPointIconSetting(SetupParameter param)
    { 
        if ( m_EventPointIcon == null || param == null)
        {
            return;
        }

        // The icon is chosen from the rank, not from the point value.
        var fileName = EventPointIconName(param.NowRankingRank);

        if (fileName != null)
        {
            m_EventPointIcon.Apply(fileName);
            m_EventPointIcon.gameObject.SetActive(true);
        }
        else
        {
            // Without an icon name the image object is hidden, instead of keeping the last applied
            // image.
            m_EventPointIcon.gameObject.SetActive(false);
        }
    }
}
