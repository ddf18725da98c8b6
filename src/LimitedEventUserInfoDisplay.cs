/*
 * Fills a user panel for a limited event: name, clamped event points, the current and previous
 * rank in a master-data text format, and an up or down arrow. Setup runs every step, and each step
 * skips a view field that is not assigned. The static EventPointIconName picks the point icon from
 * the event's master category.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class LimitedEventUserInfoDisplay : MonoBehaviour
{
				public class SetupParameter
				{
								public int EventId;
								public string Name;
								public int NowEventPoint;
								public int NowRankingRank;
								public int BeforeRankingRank;
				}

				/// <summary>
				/// Shown for any rank of 0 or below, in place of the number.
				/// </summary>
				private const string InvallidRankText = "----------";

				private const int EventPointMax = 999999999;

				[SerializeField]
				private Text m_UserNameText;

				[SerializeField]
				private GameObject m_EventPointRoot;

				[SerializeField]
				private MultiImageSelector m_EventPointIcon;

				[SerializeField]
				private Text m_EventPointText;

				[SerializeField]
				private Text m_NowRankingRankText;

				[SerializeField]
				private Text m_BeforeRankingRankText;

				[SerializeField]
				private MultiImageSelector m_RankUpDonwIcon;

				public void Setup(SetupParameter param)
				{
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
												// Caps the shown points, e.g. 1200000000 is shown as
												// 999999999.
												int calcPoint = (param.NowEventPoint > EventPointMax) ? EventPointMax : param.NowEventPoint;
												m_EventPointText.text = calcPoint.ToString();
								}

								// The format comes from the Home text entry 1801010 and receives
								// the rank string, or the invalid-rank text, as its argument.
								string rankFormat = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Home, 1801010, true);

								if (m_NowRankingRankText != null)
								{
												string nowRankText = param.NowRankingRank.ToString();
												string calcNowRankText = (param.NowRankingRank > 0) ? nowRankText : InvallidRankText;
												m_NowRankingRankText.text = String.Format(rankFormat, calcNowRankText);
								}

								if (m_BeforeRankingRankText != null)
								{
												string beforeRankText = param.BeforeRankingRank.ToString();
												string calcBeforeRankText = (param.BeforeRankingRank > 0) ? beforeRankText : InvallidRankText;
												m_BeforeRankingRankText.text = String.Format(rankFormat, calcBeforeRankText);
								}

								RankUpDownIconSetting(param);
				}

				public void SetEventPointVisible(bool isVisible)
				{
								if (m_EventPointRoot != null)
								{
												m_EventPointRoot.SetActive(isVisible);
								}
				}

				/// <summary>
				/// HappyRanking events use "Icon_happy". Other events, and ids with no master
				/// record, use LimitedEventUtility's "Event_&lt;id&gt;" name.
				/// </summary>
				public static string EventPointIconName(int eventID)
				{
								MasterData.MasterLimitedEventData eventdata = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterLimitedEventData(eventID);
								if (eventdata != null && eventdata.EventCategory == GameDefs.LimitedEventCategory.HappyRanking)
								{
												return "Icon_happy";
								}
								return LimitedEventUtility.GetEventIconImageName(eventID);
				}

				private void EventPointIconSetting(SetupParameter param)
				{
								if (param == null || m_EventPointIcon == null)
								{
												return;
								}

								m_EventPointIcon.Apply(EventPointIconName(param.EventId));
				}

				private void RankUpDownIconSetting(SetupParameter param)
				{
								if (param == null || m_RankUpDonwIcon == null)
								{
												return;
								}

								// Equal ranks hide the arrow. This includes 0 and 0, which is what
								// a parameter with no ranks set gives.
								if (param.NowRankingRank == param.BeforeRankingRank)
								{
												m_RankUpDonwIcon.gameObject.SetActive(false);
												return;
								}
								else
								{
												m_RankUpDonwIcon.gameObject.SetActive(true);
								}

								// A larger rank number means a lower placing, e.g. now 5 and
								// before 3 gives "Arrow_down".
								string iconName = (param.NowRankingRank > param.BeforeRankingRank) ? "Arrow_down" : "Arrow_up";

								//前ランクが無い場合は強制で上矢印にする
								if (param.BeforeRankingRank <= 0)
								{
												iconName = "Arrow_up";
								}


								m_RankUpDonwIcon.Apply(iconName);
				}
}
