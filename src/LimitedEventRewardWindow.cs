/*
 * Shows a limited-event reward dialog with up to three tabbed lists (point, ranking and win
 * rewards), and in some setups the player's event points and win count. SetCustomParam stores the
 * OpenParameter and fills the header. Open then shows only the tabs whose list is non-null, places
 * the point display and sets the win count. The first OnOpenAnimEnd starts the point tab. Tab
 * buttons call TabElementsDisplay, which starts a coroutine that swaps the visible scroll, loads
 * its data and highlights the tab. m_IsPlaying blocks a second switch until that coroutine resumes
 * one frame later.
 */
using System.Collections;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class LimitedEventRewardWindow : MenuDialogBase
{
				/// <summary>
				/// Data passed as the Open argument. A null reward list hides that category's tab,
				/// and a non-null EventIconName makes the window show points itself instead of
				/// through m_UserEventInfoDisplay.
				/// </summary>
				public class OpenParameter
				{
								public int EventId;
								public int NowEventPoint;
								public int NowWinCount;

								public string EventIconName;

								public LimitedEventPointRewardData[] PointRewardDataList;
								public LimitedEventRankingRewardScrollData[] RankingRewardDataList;
								public LimitedEventWinRewardData[] WinRewardDataList;
				}

				[SerializeField]
				private LimitedEventUserInfoDisplay m_UserEventInfoDisplay;

				[SerializeField]
				private Transform m_PointPosition;

				[SerializeField]
				private Transform m_PointUpPosition;

				[SerializeField]
				private GameObject m_PointRoot;

				[SerializeField]
				private MultiImageSelector m_IconImage;

				[SerializeField]
				private Text m_PointText;

				[SerializeField]
				private GameObject m_WinCountRoot;

				[SerializeField]
				private Text m_WinCountText;

				[SerializeField]
				private LimitedEventPointRewardScroll m_PointRewardScroll;

				[SerializeField]
				private LimitedEventRankingRewardScroll m_RankingRewardScroll;

				[SerializeField]
				private LimitedEventWinRewardScroll m_WinRewardScroll;

				[SerializeField]
				private GameObject m_TabRoot;

				[SerializeField]
				private GameObject m_PointRewardNotice;

				/// <summary>
				/// Filled in Open from m_TabRoot's children, including inactive ones, so hidden
				/// tabs can be switched back on by category.
				/// </summary>
				private LimitedEventRewardTab[] m_TabList;
				private OpenParameter m_CustomParam;
				/// <summary>
				/// Set by the first OnOpenAnimEnd so the default tab is shown only once per window
				/// instance.
				/// </summary>
				private bool m_IsOpen;
				/// <summary>
				/// True from the start of a tab coroutine until it resumes after one frame;
				/// TabElementsDisplay ignores requests while it is set.
				/// </summary>
				private bool m_IsPlaying;

				protected override void Initialize()
				{
								base.Initialize();

								// The point and ranking scrolls start hidden; a tab coroutine
								// turns on the one it needs.
								if (m_PointRewardScroll != null)
								{
												m_PointRewardScroll.gameObject.SetActive(false);
								}

								if (m_RankingRewardScroll != null)
								{
												m_RankingRewardScroll.gameObject.SetActive(false);
								}
				}

				/// <summary>
				/// Reads m_CustomParam, so it relies on SetCustomParam having stored it first; if
				/// it is null, the tab setup and win count are skipped.
				/// </summary>
				public override void Open(object arg = null)
				{
								base.Open(arg);

								if (m_TabRoot != null)
								{
												m_TabList = m_TabRoot.GetComponentsInChildren<LimitedEventRewardTab>(true);
												if (m_TabList != null)
												{
																if (m_CustomParam != null)
																{
																				Debug.Log(m_CustomParam.PointRewardDataList != null);
																				Debug.Log(m_CustomParam.RankingRewardDataList != null);
																				Debug.Log(m_CustomParam.WinRewardDataList != null);
																				// A tab is shown only when its reward list is
																				// non-null; an empty but non-null array still shows
																				// the tab.
																				SettingActiveTab(MenuDefs.LimitedEventRewardCategory.Point, m_CustomParam.PointRewardDataList != null);
																				SettingActiveTab(MenuDefs.LimitedEventRewardCategory.Ranking, m_CustomParam.RankingRewardDataList != null);
																				SettingActiveTab(MenuDefs.LimitedEventRewardCategory.Win, m_CustomParam.WinRewardDataList != null);

																				// Counts every tab whose own active flag is set,
																				// including any tab outside the three categories
																				// above.
																				int cntText = 0;
																				foreach (var tab in m_TabList)
																				{
																								if (tab.gameObject.activeSelf)
																								{
																												cntText++;
																								}
																				}

																				Debug.Log(cntText.ToString());

																				// With more than two visible tabs (e.g. all three
																				// lists given, count 3) the point display moves
																				// under m_PointUpPosition; with two or fewer it goes
																				// under m_PointPosition.
																				if(cntText > 2)
																				{
																								m_PointRoot.transform.parent = m_PointUpPosition;
																				}
																				else
																				{
																								m_PointRoot.transform.parent = m_PointPosition;
																				}
																				// Resetting the local position after reparenting
																				// puts the point display exactly on the chosen
																				// anchor.
																				m_PointRoot.transform.localPosition = Vector3.zero;
																}
												}

												if (m_CustomParam == null)
												{
																return;
												}

												// The event's master record decides whether the win
												// count is shown; only the EkidenRanking category
												// shows it.
												var eventMaster = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterLimitedEventData(m_CustomParam.EventId);
												if(eventMaster.EventCategory == GameDefs.LimitedEventCategory.EkidenRanking && m_WinCountText != null)
												{
																m_WinCountRoot.SetActive(true);
																// Pads to four characters from the left, e.g. 7
																// becomes "   7"; counts of five or more digits are
																// shown in full, not cut.
																m_WinCountText.text = m_CustomParam.NowWinCount.ToString().PadLeft(4, ' ');
												}
												else
												{
																m_WinCountRoot.SetActive(false);
												}
								}
				}

				/// <summary>
				/// Guarded by m_IsOpen, so later calls after the first return at once; the first
				/// call shows the point tab when a parameter was given.
				/// </summary>
				public override void OnOpenAnimEnd()
				{
								// アニメーション完了して初めて開いた時のみ
								if (m_IsOpen)
								{
												return;
								}

								base.OnOpenAnimEnd();

								m_IsOpen = true;

								if (m_CustomParam == null)
								{
												return;
								}

								TabElementsDisplay(MenuDefs.LimitedEventRewardCategory.Point);
				}

				/// <summary>
				/// Stores the parameter and fills the header. A non-null EventIconName gives the
				/// window's own icon and point text and hides the user-info display. Otherwise
				/// m_UserEventInfoDisplay is set up from the event id and points.
				/// </summary>
				protected override void SetCustomParam(object arg = null)
				{
								base.SetCustomParam(arg);

								m_CustomParam = arg as OpenParameter;

								if (m_CustomParam == null)
								{
												return;
								}

								if (m_CustomParam.EventIconName != null)
								{
												if (m_IconImage != null)
												{
																m_IconImage.Apply(m_CustomParam.EventIconName);
												}

												if (m_PointText != null)
												{
																m_PointText.text = m_CustomParam.NowEventPoint.ToString();

												}

												if (m_UserEventInfoDisplay != null)
												{
																// Only the component is disabled; its GameObject
																// stays active.
																m_UserEventInfoDisplay.enabled = false;
												}

												//ポイントはTabから呼出する
												if (m_PointRoot != null)
												{
																// Kept hidden here; each tab coroutine shows it
																// again.
																m_PointRoot.SetActive(false);
												}

								}
								else
								{
												if (m_UserEventInfoDisplay != null)
												{
																m_UserEventInfoDisplay.enabled = true;
																// Only EventId and NowEventPoint are set, so Name
																// stays null and both ranks stay 0, which shows the
																// invalid-rank text and hides the rank arrow.
																LimitedEventUserInfoDisplay.SetupParameter param = new LimitedEventUserInfoDisplay.SetupParameter();
																param.EventId = m_CustomParam.EventId;
																param.NowEventPoint = m_CustomParam.NowEventPoint;
																m_UserEventInfoDisplay.Setup(param);
												}
								}
				}

				/// <summary>
				/// Routes a category to its display coroutine. Nothing happens while another switch
				/// is under way or for a category outside the three handled.
				/// </summary>
				private void TabElementsDisplay(MenuDefs.LimitedEventRewardCategory category)
				{
								if (m_IsPlaying)
								{
												return;
								}

								switch (category)
								{
												case MenuDefs.LimitedEventRewardCategory.Point:
																StartCoroutine(PointRewardListDisplay());
																break;
												case MenuDefs.LimitedEventRewardCategory.Ranking:
																StartCoroutine(RankingRewardListDisplay());
																break;
												case MenuDefs.LimitedEventRewardCategory.Win:
																StartCoroutine(WinRewardListDisplay());
																break;
												default:
																break;
								}
				}

				/// <summary>
				/// Point tab: hides the other two scrolls, loads and shows the point list, and
				/// shows the point reward notice, which the other tabs hide.
				/// </summary>
				private IEnumerator PointRewardListDisplay()
				{
								m_IsPlaying = true;

								if (m_PointRewardNotice != null)
								{
												m_PointRewardNotice.SetActive(true);
								}

								//他Scroll処分
								if (m_RankingRewardScroll != null)
								{
												m_RankingRewardScroll.gameObject.SetActive(false);
								}

								if (m_WinRewardScroll != null)
								{
												m_WinRewardScroll.gameObject.SetActive(false);
								}

								//専用Scroll処理
								if (m_PointRewardScroll != null)
								{

												m_PointRewardScroll.gameObject.SetActive(true);

												// Loads the list on every switch, so the scroll is
												// rebuilt from the stored parameter each time the
												// tab is chosen.
												m_PointRewardScroll.LoadData(m_CustomParam.PointRewardDataList);

												// The scrollbar is reset to 0 before the items are
												// updated, so each tab switch starts from the same
												// scroll position.
												m_PointRewardScroll.SetScrollbarValue(0.0f);
												m_PointRewardScroll.UpdateScrollItems();
								}

								if (m_UserEventInfoDisplay != null)
								{
												m_UserEventInfoDisplay.SetEventPointVisible(true);
								}

								//ポイントはTabから呼出する
								if (m_PointRoot != null)
								{
												m_PointRoot.SetActive(true);
								}

								SettingSelectedTab(MenuDefs.LimitedEventRewardCategory.Point);

								// Waits one frame before clearing m_IsPlaying, so taps in the same
								// frame cannot start another switch.
								yield return null;

								m_IsPlaying = false;
				}

				/// <summary>
				/// Ranking tab: same steps as the point tab, with the ranking scroll and list and
				/// the notice hidden.
				/// </summary>
				private IEnumerator RankingRewardListDisplay()
				{
								m_IsPlaying = true;

								if (m_PointRewardNotice != null)
								{
												m_PointRewardNotice.SetActive(false);
								}

								//他Scroll処分
								if (m_PointRewardScroll != null)
								{
												m_PointRewardScroll.gameObject.SetActive(false);
								}

								if (m_WinRewardScroll != null)
								{
												m_WinRewardScroll.gameObject.SetActive(false);
								}

								//専用Scroll処分
								if (m_RankingRewardScroll != null)
								{
												m_RankingRewardScroll.gameObject.SetActive(true);

												m_RankingRewardScroll.LoadData(m_CustomParam.RankingRewardDataList);

												m_RankingRewardScroll.SetScrollbarValue(0.0f);
												m_RankingRewardScroll.UpdateScrollItems();
								}

								if (m_UserEventInfoDisplay != null)
								{
												m_UserEventInfoDisplay.SetEventPointVisible(true);
								}

								//ポイントはTabから呼出する
								if (m_PointRoot != null)
								{
												m_PointRoot.SetActive(true);
								}

								SettingSelectedTab(MenuDefs.LimitedEventRewardCategory.Ranking);

								yield return null;

								m_IsPlaying = false;
				}

				/// <summary>
				/// Win tab: same steps as the point tab, with the win scroll and list and the
				/// notice hidden.
				/// </summary>
				private IEnumerator WinRewardListDisplay()
				{
								m_IsPlaying = true;

								if (m_PointRewardNotice != null)
								{
												m_PointRewardNotice.SetActive(false);
								}

								//他Scroll処分
								if (m_PointRewardScroll != null)
								{
												m_PointRewardScroll.gameObject.SetActive(false);
								}

								if (m_RankingRewardScroll != null)
								{
												m_RankingRewardScroll.gameObject.SetActive(false);
								}

								//専用Scroll処分
								if (m_WinRewardScroll != null)
								{
												m_WinRewardScroll.gameObject.SetActive(true);

												m_WinRewardScroll.LoadData(m_CustomParam.WinRewardDataList);

												m_WinRewardScroll.SetScrollbarValue(0.0f);
												m_WinRewardScroll.UpdateScrollItems();
								}

								if (m_UserEventInfoDisplay != null)
								{
												m_UserEventInfoDisplay.SetEventPointVisible(true);
								}

								//ポイントはTabから呼出する
								if (m_PointRoot != null)
								{
												m_PointRoot.SetActive(true);
								}

								SettingSelectedTab(MenuDefs.LimitedEventRewardCategory.Win);

								yield return null;

								m_IsPlaying = false;
				}

				/// <summary>
				/// Shows or hides the first tab whose Category matches; if several tabs share a
				/// category, only the first one changes.
				/// </summary>
				private void SettingActiveTab(MenuDefs.LimitedEventRewardCategory category, bool active)
				{
								if (m_TabList == null)
								{
												return;
								}

								LimitedEventRewardTab create = m_TabList.FirstOrDefault(item => item.Category == category);
								if (create != null)
								{
												create.gameObject.SetActive(active);
								}
				}

				/// <summary>
				/// Marks the first matching tab as selected through its ClickColorChangeAction.
				/// </summary>
				private void SettingSelectedTab(MenuDefs.LimitedEventRewardCategory category)
				{
								if (m_TabList == null)
								{
												return;
								}

								LimitedEventRewardTab create = m_TabList.FirstOrDefault(item => item.Category == category);
								if (create != null)
								{
												create.ClickColorChangeAction();
								}
				}

				private void CloseDialog()
				{
								App.SingletonMonoBehaviour<MenuDialogManager>.Instance.CloseDialog(this);
				}

				///////////////
				//button
				///////////////
				public void OnCloseButton()
				{
								// Shared touch lock: if GameSceneController reports a touch in
								// progress the tap is dropped, otherwise SetNowTouch is called
								// before acting. If no controller exists, the action runs without
								// the lock.
								if (App.SingletonMonoBehaviour<GameSceneController>.Instance != null)
								{
												if (App.SingletonMonoBehaviour<GameSceneController>.Instance.isTouch == true)
												{
																return;
												}
												App.SingletonMonoBehaviour<GameSceneController>.Instance.SetNowTouch();
								}

								CloseDialog();
				}

				/// <summary>
				/// Uses the same touch lock as OnCloseButton before switching to the point tab.
				/// </summary>
				public void OnPointTabButton()
				{
								if (App.SingletonMonoBehaviour<GameSceneController>.Instance != null)
								{
												if (App.SingletonMonoBehaviour<GameSceneController>.Instance.isTouch == true)
												{
																return;
												}
												App.SingletonMonoBehaviour<GameSceneController>.Instance.SetNowTouch();
								}

								TabElementsDisplay(MenuDefs.LimitedEventRewardCategory.Point);
				}

				public void OnRankingTabButton()
				{
								if (App.SingletonMonoBehaviour<GameSceneController>.Instance != null)
								{
												if (App.SingletonMonoBehaviour<GameSceneController>.Instance.isTouch == true)
												{
																return;
												}
												App.SingletonMonoBehaviour<GameSceneController>.Instance.SetNowTouch();
								}

								TabElementsDisplay(MenuDefs.LimitedEventRewardCategory.Ranking);
				}

				public void OnWinTabButton()
				{
								if (App.SingletonMonoBehaviour<GameSceneController>.Instance != null)
								{
												if (App.SingletonMonoBehaviour<GameSceneController>.Instance.isTouch == true)
												{
																return;
												}
												App.SingletonMonoBehaviour<GameSceneController>.Instance.SetNowTouch();
								}

								TabElementsDisplay(MenuDefs.LimitedEventRewardCategory.Win);
				}
}
