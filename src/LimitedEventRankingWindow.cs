/*
 * Runs the event ranking dialog. It loads ranking pages from the server, fills the ranking scroll
 * and shows how many places the user needs for the next reward tier; after the ranking ends it
 * also shows the final rank, results and reward buttons. SetCustomParam stores the OpenParameter
 * that everything else reads, Open gathers the tabs and the needed-rank display, and the end of
 * the open animation triggers the first MyPage load. Page loads run in the SelectPageDisplay
 * coroutine, and RankingRewardGet claims the reward and then reloads MyPage; both set m_IsPlaying,
 * which turns away tab presses and claims while one runs.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// シリアルイベントランキング画面
/// </summary>
public class LimitedEventRankingWindow : MenuDialogBase
{
	/// <summary>
	/// 表示Parameter
	/// </summary>
	public class OpenParameter
	{
		public int EventId;						//	イベントID
		/// <summary>
		/// A UserRank of 0 means the user has no rank; NeedRankForNextreward, the MyPage tab and
		/// the final rank text all branch on it, and SelectPageDisplay overwrites it with the rank
		/// found on a loaded page.
		/// </summary>
		public int UserRank;					//	ユーザーのランキング
		public int EventPoint;					//	イベントポイント
		public bool IsRankingFinish;			//	ランキング終了の有無
		public bool IsShowResult;				//	イベント結果の表示
		/// <summary>
		/// Each entry's ItemInfo start_rank and end_rank give the rank range of one reward tier,
		/// searched by NeedRankForNextreward.
		/// </summary>
		public LimitedEventRankingRewardScrollData[] RankingRewardDataList;		//	ランキング報酬リスト
	}

	/// <summary>
	/// 次の報酬獲得順位表示
	/// </summary>
	[Serializable]
	class NeedRankToNextReward
	{
		/// <summary>
		/// メインのオブジェクト
		/// </summary>
		[SerializeField]
		GameObject	m_Root = null;

		/// <summary>
		/// 必要なランク数のテキスト
		/// </summary>
		[SerializeField]
		Text		m_NeedRankText = null;

		/// <summary>
		/// 表示設定
		/// </summary>
		public void SetVisible(bool isVisible)
		{
			if (m_Root != null)
			{
				m_Root.SetActive(isVisible);
			}
		}

		/// <summary>
		/// 初期化処理
		/// </summary>
		public void Setup(int needRank, int nowRank)
		{
			if (m_NeedRankText != null)
			{
				// ユーザーが1位だった場合は、1位と所有ランクを表示
				if (nowRank == 1)
				{
					// A first-placed user has no higher tier to reach, so text 1801014 is
					// formatted with the user's own rank instead.
					string format = MasterDataManager.Instance.GetText(MasterDataManager.TextCategory.Home, 1801014, true);
					m_NeedRankText.text = string.Format(format, nowRank);
				}
				else
				{
					// A needRank of 0 means NeedRankForNextreward found no next tier, and it is
					// shown as dashes.
					string needRankStr = (needRank != 0) ? needRank.ToString() : "----------";
					string format = MasterDataManager.Instance.GetText(MasterDataManager.TextCategory.Home, 1804004, true);
					m_NeedRankText.text = string.Format(format, needRankStr);
				}
			}
		}	
	}

	/// <summary>
	/// ランク外の表示
	/// </summary>
	[Serializable]
	class NoRankDisplay
	{
		/// <summary>
		/// メインのオブジェクト
		/// </summary>
		[SerializeField]
		GameObject	m_Root = null;

		/// <summary>
		/// メッセージのテキスト
		/// </summary>
		[SerializeField]
		Text	m_MessageText = null;

		/// <summary>
		/// 表示設定
		/// </summary>
		public void SetVisible(bool isVisible)
		{
			if (m_Root != null)
			{
				m_Root.SetActive(isVisible);
			}
		}

		/// <summary>
		/// 初期化処理
		/// </summary>
		public void Setup(bool nowEvent)
		{
			if (m_MessageText == null)
			{
				return;
			}
			
			// nowEvent is passed as !IsRankingFinish, so text 1804007 appears while the ranking
			// runs and 1804008 after it ends.
			if (nowEvent)
			{
				m_MessageText.text = MasterDataManager.Instance.GetText(MasterDataManager.TextCategory.Home, 1804007, true);
			}
			else
			{
				m_MessageText.text = MasterDataManager.Instance.GetText(MasterDataManager.TextCategory.Home, 1804008, true);
			}
		}
	}


	/// <summary>
	/// ランキングスクロール
	/// </summary>
	[SerializeField]
	private LimitedEventRankingScroll m_Scroll = null;

	/// <summary>
	/// タブのルート
	/// </summary>
	[SerializeField]
	private GameObject m_TabRoot = null;

	/// <summary>
	/// 上ページ送りボタン
	/// </summary>
	[SerializeField]
	private Button m_HigherPageButton = null;

	/// <summary>
	/// 下ページ送りボタン
	/// </summary>
	[SerializeField]
	private Button m_LowerPageButton = null;

	/// <summary>
	/// 報酬を受け取るボタン
	/// </summary>
	[SerializeField]
	private Button m_RewardButton = null;

	/// <summary>
	/// 報酬はもらえないボタン
	/// </summary>
	[SerializeField]
	private Button m_NoRewardButton = null;

	/// <summary>
	/// ランキング報酬オブジェクト
	/// </summary>
	[SerializeField]
	private GameObject m_RankingRewardObject = null;

	/// <summary>
	/// 最終ランク表示オブジェクト
	/// </summary>
	[SerializeField]
	private GameObject m_FinalRankViewObject = null;

	/// <summary>
	/// 最終ランク表示用Text
	/// </summary>
	[SerializeField]
	private Text	m_FinalRankText = null;

	/// <summary>
	/// 次の報酬獲得順位表示
	/// </summary>
	[SerializeField]
	private NeedRankToNextReward m_NeedRankDisplay = null;

	/// <summary>
	/// ランク外の表示
	/// </summary>
	[SerializeField]
	private NoRankDisplay m_NoRankDisplay = null;

	/// <summary>
	/// ページ下部のテキスト
	/// </summary>
	[SerializeField]
	private Text m_FooterText = null;

	/// <summary>
	/// 結果表示ルート
	/// </summary>
	[SerializeField]
	private GameObject m_ResultRoot = null;

	/// <summary>
	/// 結果表示用テキスト
	/// </summary>
	[SerializeField]
	private Text m_ResultText = null;


	/// <summary>
	/// ランキングタブリスト
	/// </summary>
	LimitedEventRankingTab[] m_TabList = null;

	/// <summary>
	/// 表示パラメータ
	/// </summary>
	private OpenParameter m_CustomParam;

	/// <summary>
	/// 現在のページ数
	/// </summary>
	int m_NowPage;

	/// <summary>
	/// 全体のページ数
	/// </summary>
	int m_TotalPage;

	/// <summary>
	/// オープン済みフラグ
	/// </summary>
	bool m_IsOpen;

	/// <summary>
	/// プレイ中フラグ
	/// </summary>
	bool m_IsPlaying;

	/// <summary>
	/// 初期化
	/// </summary>
	protected override void Initialize()
	{
		base.Initialize();

		// Both optional displays start hidden; Open and the MyPage load decide which one appears.
		m_NeedRankDisplay.SetVisible(false);
		m_NoRankDisplay.SetVisible(false);
	}

	/// <summary>
	/// ウィンドウ表示時パラメータ取得
	/// </summary>
	public override void Open(object arg)
	{
		base.Open(arg);

		if(m_TabRoot != null)
		{
			// Tabs are gathered from the children of m_TabRoot when the window opens; until then
			// SettingSelectedTab does nothing.
			m_TabList	= m_TabRoot.GetComponentsInChildren<LimitedEventRankingTab>();
		}

		// m_CustomParam must already be set by SetCustomParam here, because the ranking-finish
		// check below reads it.
		SettingSelectedTab(MenuDefs.LimitedEventRankingTabType.MyPage);

		// ランキングが終了している場合は「次の報酬獲得順位表示」は表示しない
		if (m_CustomParam.IsRankingFinish)
		{
			m_NeedRankDisplay.SetVisible(false);
		}
		else
		{
			m_NeedRankDisplay.SetVisible(true);

			// The needed-rank text is first built from the UserRank passed in; a later page load
			// refreshes it with the rank found in the response.
			int needRank = NeedRankForNextreward();
			if (m_CustomParam != null)
			{
				m_NeedRankDisplay.Setup(needRank, m_CustomParam.UserRank);
			}
		}
	}

	/// <summary>
	/// オープンアニメーション終了
	/// </summary>
	public override void OnOpenAnimEnd()
	{
		// m_IsOpen is only ever set to true, so the first MyPage load runs once for this instance
		// even if the animation end fires again.
		if(m_IsOpen)return;
		m_IsOpen	= true;

		base.OnOpenAnimEnd();

		//	マイページ表示
		TabElementsDisplay(MenuDefs.LimitedEventRankingTabType.MyPage);
	}

	/// <summary>
	/// ウィンドウの初期化パラメータを設定
	/// </summary>
	protected override void SetCustomParam(object arg)
	{
		base.SetCustomParam(arg);
		
		// An argument of another type leaves m_CustomParam null, and the setup below is skipped.
		m_CustomParam = arg as LimitedEventRankingWindow.OpenParameter;

		if (m_CustomParam == null)
		{
			return;
		}

		// 順位表示テキスト設定
		if (m_FooterText != null)
		{
			bool activeFlag = !m_CustomParam.IsRankingFinish;
			// The footer is shown only while the ranking is still running.
			m_FooterText.gameObject.SetActive(activeFlag);
			// 下部のテキスト
			m_FooterText.text = MasterDataManager.Instance.GetText(MasterDataManager.TextCategory.Home, 1804006, true);
		}

		// The result area starts hidden; SelectPageDisplay or the no-rank MyPage path shows it
		// when the ranking is finished and IsShowResult is set.
		m_ResultRoot.SetActive(false);

		// ランキング期間終了時はイベントリザルト表示
		// 試練中はリザルトの表示は行わないようにする
		if (m_CustomParam.IsRankingFinish && m_CustomParam.IsShowResult)
		{
			// Until a page response supplies a win count, the result text holds 0 padded to four
			// characters, the same width used for the loaded value.
			m_ResultText.text = "   0";
		}
	}

	/// <summary>
	/// タブに合わせて要素の表示変更
	/// </summary>
	void TabElementsDisplay(MenuDefs.LimitedEventRankingTabType type)
	{
		// m_IsPlaying is set while a page load or reward claim runs, so tab presses during that
		// time are dropped.
		if (m_IsPlaying)
		{
			return;
		}

		switch (type)
		{
			case MenuDefs.LimitedEventRankingTabType.TopPage:
				Action successCallback = () =>
				{
					SettingSelectedTab(MenuDefs.LimitedEventRankingTabType.TopPage);
				};
				// The top tab always requests page 1 and highlights its tab only after that page
				// loads successfully.
				StartCoroutine(SelectPageDisplay(1, successCallback));
				break;
			case MenuDefs.LimitedEventRankingTabType.MyPage:
				// 順位が0の場合は表示をマイページと切り替え
				if (m_CustomParam.UserRank == 0)
				{
					// With rank 0 no page is requested: the no-rank message replaces the scroll,
					// and UpdatePageButtonState(-1, -1) disables both page buttons because 1 < -1
					// and -1 < -1 are both false.
					m_NoRankDisplay.SetVisible(true);
					m_NoRankDisplay.Setup(!m_CustomParam.IsRankingFinish);
					UpdatePageButtonState(-1, -1);
					SettingSelectedTab(MenuDefs.LimitedEventRankingTabType.MyPage);
					if (m_Scroll != null)
					{
						m_Scroll.gameObject.SetActive(false);
					}
					m_ResultRoot.SetActive(m_CustomParam.IsRankingFinish && m_CustomParam.IsShowResult);
				}
				else
				{
					Action myPageCallback = () =>
					{
						SettingSelectedTab(MenuDefs.LimitedEventRankingTabType.MyPage);
					};
					// The MyPage tab requests page -1 and highlights its tab only once that page
					// has loaded.
					StartCoroutine(SelectPageDisplay(-1, myPageCallback));
				}
				break;
		}
	}

	/// <summary>
	/// ページデータ取得
	/// </summary>
	IEnumerator SelectPageDisplay(int pageNum, Action successCallback = null)
	{
		if (m_CustomParam == null)
		{
			yield break;
		}

		// The flag is set before the request and cleared on both exit paths, failure included, so
		// TabElementsDisplay and RankingRewardGet refuse to start another operation meanwhile.
		m_IsPlaying = true;

		// ランキングページデータ取得
		NetworkRequestEventRankingPageGet.Response response = null;
		Action<object> rankingRewardCallback = (object resPoint) =>
		{
			response = resPoint as NetworkRequestEventRankingPageGet.Response;
		};
		// The callback stores the response; a missing response, or one of another type, leaves
		// response null after the nested coroutine ends.
		yield return StartCoroutine(LimitedEventAPI.CallRankingPageDataGet(m_CustomParam.EventId, pageNum, rankingRewardCallback));

		// On failure the current display is left exactly as it was.
		if (response == null || response.result_code != NetWorkError.ErrorStatus.SUCCESS)
		{
			m_IsPlaying = false;
			yield break;
		}

		m_NoRankDisplay.SetVisible(false);
		if (m_Scroll != null)
		{
			m_Scroll.gameObject.SetActive(true);
		}

		// ランキング期間終了時はイベントリザルト表示
		// 試練中はリザルトの表示は行わないようにする
		if (m_CustomParam.IsRankingFinish && m_CustomParam.IsShowResult)
		{
			m_ResultRoot.SetActive(true);

			// 試練結果設定
			if (m_ResultText != null && response.PageData.EkidenResults != null)
			{
				// PadLeft keeps the count four characters wide: a win count of 7 becomes "   7".
				m_ResultText.text = response.PageData.EkidenResults.WinCount.ToString().PadLeft(4, ' ');
			}
		}

		//　ページボタンの状態を更新
		UpdatePageButtonState(response.PageData.Page, response.PageData.PageAll);

		// マイデータをRankページ内から取得
		int myUseId = int.Parse(UserDataManager.Instance.Profile.m_UserID);
		// The user's own entry is found by matching the profile user ID, parsed as an integer,
		// against each user_id on the page; when the page does not contain it, UserRank and the
		// needed-rank text keep their earlier values.
		var myData = response.PageData.List.FirstOrDefault(item => item.user_id == myUseId);

		if (myData != null)
		{
			// マイデータの値を使って「次の報酬までの順位」を表示
			m_CustomParam.UserRank = myData.rank;
			int needRank = NeedRankForNextreward();
			m_NeedRankDisplay.Setup(needRank, m_CustomParam.UserRank);
		}

		// スクロールにデータを渡して更新
		List<LimitedEventRankingScrollData> dataList = new List<LimitedEventRankingScrollData>();
		// Null entries in the page list are skipped, so the scroll can show fewer rows than the
		// list holds.
		for (int i = 0; i < response.PageData.List.Length; ++i)
		{
			if (response.PageData.List[i] == null)
			{
				continue;
			}

			LimitedEventRankingScrollData data = new LimitedEventRankingScrollData();

			data.EventId = m_CustomParam.EventId;
			data.UserId = response.PageData.List[i].user_id;
			data.Name = response.PageData.List[i].user_name;
			data.Rank = response.PageData.List[i].rank;
			data.Point = response.PageData.List[i].point;
			dataList.Add(data);
		}
		if(m_Scroll != null)
		{
			m_Scroll.LoadData(dataList.ToArray());
		}
		yield return null;
		m_Scroll.SetScrollbarValue(1.0f);

		// The tab highlight is applied only here, after a successful load.
		if (successCallback != null)
		{
			successCallback();
		}

		// After the ranking ends, the reward area and final rank are shown; while the ranking
		// runs, both are hidden.
		if (m_CustomParam.IsRankingFinish)
		{
			if(m_RankingRewardObject != null)
			{
				m_RankingRewardObject.SetActive(true);
			}
			if(m_FinalRankViewObject != null)
			{
				m_FinalRankViewObject.SetActive(true);
				if(m_FinalRankText != null)
				{
					if (m_CustomParam.UserRank == 0)
					{
						// Rank 0 shows dashes; any other rank is formatted with master text
						// 1804014.
						m_FinalRankText.text = "----------";
					}
					else
					{
						string format = MasterDataManager.Instance.GetMasterTextData(MasterDataManager.TextCategory.Home, 1804014).Text;
						m_FinalRankText.text = string.Format(format, m_CustomParam.UserRank);
					}
				}
			}

			// The claim button appears only when the response reports isReward and the user has a
			// rank; otherwise the no-reward button takes its place.
			if (response.isReward == false || m_CustomParam.UserRank == 0)
			{
				if (m_RewardButton != null)
				{
					m_RewardButton.gameObject.SetActive(false);
				}
				if (m_NoRewardButton != null)
				{
					m_NoRewardButton.gameObject.SetActive(true);
				}
			}
			else
			{
				if (m_RewardButton != null)
				{
					m_RewardButton.gameObject.SetActive(true);
				}
				if (m_NoRewardButton != null)
				{
					m_NoRewardButton.gameObject.SetActive(false);
				}			
			}
		}
		else
		{
			if(m_RankingRewardObject != null)
			{
				m_RankingRewardObject.SetActive(false);
			}
			if(m_FinalRankViewObject != null)
			{
				m_FinalRankViewObject.SetActive(false);
			}
		}

		yield return null;

		m_IsPlaying = false;
	}

	/// <summary>
	/// 選択しているボタンをアクティブにする
	/// </summary>
	void SettingSelectedTab(MenuDefs.LimitedEventRankingTabType type)
	{
		if(m_TabList == null)
		{
			return;
		}

		// The first tab whose Category matches is recolored; with no match, the tabs stay
		// unchanged.
		var limitedEventTab	= m_TabList.FirstOrDefault(item => item.Category == type);
		if(limitedEventTab != null)
		{
			limitedEventTab.ClickColorChangeAction();
		}
	}

	/// <summary>
	/// ページボタンの状態を更新
	/// </summary>
	void UpdatePageButtonState(int nowPage, int totalPage)
	{
		m_NowPage		= nowPage;
		m_TotalPage  	= totalPage;

		if(m_HigherPageButton != null)
		{
			// The higher button needs a page above 1 and the lower button a page below PageAll: on
			// page 1 of 3, only the lower button is usable.
			m_HigherPageButton.interactable = 1 < m_NowPage;
		}
		if(m_LowerPageButton != null)
		{
			m_LowerPageButton.interactable 	= m_NowPage < m_TotalPage;
		}
	}

	/// <summary>
	/// 次の報酬に必要なランキング数を取得
	/// </summary>
	int NeedRankForNextreward()
	{
		// Returns 0, which NeedRankToNextReward shows as dashes, when there is no parameter or
		// tier list, the ranking has ended, the user is unranked, or no tier covers the rank or
		// ends just above it.
		if (m_CustomParam == null)
		{
			return 0;
		}

		if (m_CustomParam.RankingRewardDataList == null)
		{
			return 0;
		}

		// ランキング期間中でなければ処理を抜ける
		if (m_CustomParam.IsRankingFinish)
		{
			return 0;
		}

		// 自分のランキング
		int nowRank = m_CustomParam.UserRank;
		if (nowRank <= 0)
		{
			return 0;
		}

		// 自分の順位から位置している報酬の最初の順位
		var myRewardInfo = m_CustomParam.RankingRewardDataList.FirstOrDefault(item => 
			item.ItemInfo.start_rank <= nowRank &&
			item.ItemInfo.end_rank >= nowRank);
		if (myRewardInfo == null)
		{
			return 0;
		}

		// The better tier is looked up as the one whose end_rank is exactly one less than the
		// start_rank of the user's tier.
		int nextEndRank = myRewardInfo.ItemInfo.start_rank - 1;
		// 次の報酬の最初の順位
		var nextRewardInfo = m_CustomParam.RankingRewardDataList.FirstOrDefault(item => item.ItemInfo.end_rank == nextEndRank);
		if (nextRewardInfo == null)
		{
			return 0;
		}

		// With tiers 1–10 and 11–50 and rank 30, the user's tier starts at 11, nextEndRank is 10,
		// the tier ending at 10 is found, and 30 - 10 = 20 places are returned.
		return nowRank - nextRewardInfo.ItemInfo.end_rank;
	}

	/// <summary>
	/// ランキング報酬受け取り
	/// </summary>
	IEnumerator RankingRewardGet()
	{
		if (m_CustomParam == null)
		{
			yield break;
		}

		// A running page load or claim makes this return at once.
		if (m_IsPlaying)
		{
			yield break;
		}
		m_IsPlaying = true;

		// ランキング報酬取得
		NetworkRequestEventRankingRewardGet.Response response = null;
		Action<object> rankingRewardCallback = (object resPoint) =>
		{
			response = resPoint as NetworkRequestEventRankingRewardGet.Response;
		};
		yield return StartCoroutine(LimitedEventAPI.CallRankingRewardGet(m_CustomParam.EventId, rankingRewardCallback));

		// A failed claim clears the flag and shows no dialog.
		if (response == null || response.result_code != NetWorkError.ErrorStatus.SUCCESS)
		{
			m_IsPlaying = false;
			yield break;
		}

		// 「報酬を受け取りました」のダイアログを出す
		MenuDialogDecide.OpenParameter customParam = new MenuDialogDecide.OpenParameter();
		customParam.ButtonName = MasterDataManager.Instance.GetText(MasterDataManager.TextCategory.Global, 103, true);

		string message = MasterDataManager.Instance.GetText(MasterDataManager.TextCategory.Home, 1804013, true);

		DialogParameter.OpenParameter openParam = new DialogParameter.OpenParameter(string.Empty, message, null, customParam, TextAnchor.UpperCenter);

		bool isDialogOpened = true;
		MenuDialogManager.OnDialogClose endCallback = (object arg) =>
		{
			isDialogOpened = false;
		};

		// The dialog shows message 1804013 with the Global 103 button label; endCallback clears
		// isDialogOpened when it closes.
		MenuDialogManager.Instance.OpenDialog(MenuDialogId.SysDialogStart, endCallback, openParam, true);

		// ダイアログが開いている間は停止
		while (isDialogOpened)
		{
			// The coroutine polls once per frame until the dialog has closed.
			yield return null;
		}

		yield return null;

		// m_IsPlaying must be cleared before the MyPage refresh, because TabElementsDisplay
		// returns immediately while it is set.
		m_IsPlaying = false;

		// マイページ情報更新
		TabElementsDisplay(MenuDefs.LimitedEventRankingTabType.MyPage);
	}

	/// <summary>
	/// ダイアログを閉じる
	/// </summary>
	void CloseDialog()
	{
		MenuDialogManager.Instance.CloseDialog(this);
	}

	/// <summary>
	/// 閉じるボタン
	/// </summary>
	public void OnCloseButton()
	{
		CloseDialog();
	}

	/// <summary>
	/// トップページボタン
	/// </summary>
	public void OnTopPageTabButton()
	{
		TabElementsDisplay(MenuDefs.LimitedEventRankingTabType.TopPage);
	}

	/// <summary>
	/// マイページボタン
	/// </summary>
	public void OnMyPageTabButton()
	{
		TabElementsDisplay(MenuDefs.LimitedEventRankingTabType.MyPage);
	}

	/// <summary>
	/// 上ページボタン
	/// </summary>
	public void OnHigherPageButton()
	{
		// Paging loads run without a tab callback, so the tab highlight does not change when the
		// page changes.
		StartCoroutine(SelectPageDisplay(m_NowPage - 1));
	}

	/// <summary>
	/// 下ページボタン
	/// </summary>
	public void OnLowerPageButton()
	{
		StartCoroutine(SelectPageDisplay(m_NowPage + 1));
	}

	/// <summary>
	/// 報酬ボタン
	/// </summary>
	public void OnRewardButton()
	{
		StartCoroutine(RankingRewardGet());
	}
}

/// <summary>
/// 試練イベント報酬
/// </summary>
public class LimitedEventPointRewardData
{
	public bool		Achieved;	//	獲得済みフラグ
	public int		NowPoint;	//	現在のポイント
	public int		NeedPoint;	//	必要ポイント
	public int		ItemID;		//	報酬のアイテムID
	public int		Category;	//	報酬のアイテムカテゴリ
	public int		ItemNum;	//	報酬のアイテム数

	/// <summary>
	/// 初期化処理
	/// </summary>
	public LimitedEventPointRewardData()
	{
	}

	/// <summary>
	/// コンストラクタ
	/// </summary>
	public LimitedEventPointRewardData(NWEventPointRewardListGet.RewardInfo data, int nowPoint)
	{
		// Only achieved == 1 counts as achieved; any other value gives false. Only the fields of
		// the entry's first reward slot are read.
		Achieved	= data.achieved == 1 ? true : false;	//	獲得済みフラグ
		NowPoint	= nowPoint;								//	現在のポイント
		NeedPoint	= data.target_value;					//	必要ポイント
		ItemID		= data.reward_id1;						//	報酬のアイテムID
		Category	= data.reward_type1;					//	報酬のアイテムカテゴリ
		ItemNum		= data.reward_value1;					//	報酬のアイテム数
	}
}
