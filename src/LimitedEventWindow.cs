/*
 * A dialog for a limited-time event. SetCustomParam copies the open parameters into fields and
 * looks up event, detail and color master data. SetupDisplay then starts the banner downloads,
 * picks the default or ranking layout by event category, hides the mission and shop buttons once
 * the status reaches EndMission, and recolors the frame. The button handlers share m_IsPlaying as
 * a busy lock so only one action runs at a time. Dialogs opened with a close callback release that
 * lock, while handlers that close this window leave it set. Update reveals the top image once its
 * download completes.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using FenreTec;

public class LimitedEventWindow : MenuDialogBaseEx
{
	/// <summary>
	/// Groups of graphics recolored from the hex strings in the color master data. Every public
	/// setter passes its target to one of the two helpers below, and those helpers skip missing
	/// targets.
	/// </summary>
	[System.Serializable]
	private class ColoringTargets
	{
		[SerializeField]
		private UnityEngine.UI.Image[] m_OverLaceList;
		[SerializeField]
		private UnityEngine.UI.Image[] m_UnderLaceList;
		[SerializeField]
		private UnityEngine.UI.Image[] m_BackgroundList;
		[SerializeField]
		private UnityEngine.UI.Image[] m_DesignList;
		[SerializeField]
		private UnityEngine.UI.Text m_TermText;
		[SerializeField]
		private UnityEngine.UI.Image m_TermFrameOver;
		[SerializeField]
		private UnityEngine.UI.Image m_TermFrameUnder;
		[SerializeField]
		private UnityEngine.UI.Image[] m_SubMenuFrameOverList;
		[SerializeField]
		private UnityEngine.UI.Image[] m_SubMenuFrameUnderList;
		[SerializeField]
		private UnityEngine.UI.Image[] m_SubMenuAccesaryList;
		[SerializeField]
		private UnityEngine.UI.Text m_SubMenuBorderLine;

		public void SetOverLaceColor(string strColor16)
		{
			SetTargetsListColor(m_OverLaceList, strColor16);
		}

		public void SetUnderLaceColor(string strColor16)
		{
			SetTargetsListColor(m_UnderLaceList, strColor16);
		}

		public void SetBackgroundColor(string strColor16)
		{
			SetTargetsListColor(m_BackgroundList, strColor16);
		}

		public void SetDesignColor(string strColor16)
		{
			SetTargetsListColor(m_DesignList, strColor16);
		}

		public void SetTermTextColor(string strColor16)
		{
			SetTargetsColor(m_TermText, strColor16);
		}

		public void SetTermFrameOverColor(string strColor16)
		{
			SetTargetsColor(m_TermFrameOver, strColor16);
		}

		public void SetTermFrameUnderColor(string strColor16)
		{
			SetTargetsColor(m_TermFrameUnder, strColor16);
		}

		public void SetSubMenuFrameOverListColor(string strColor16)
		{
			SetTargetsListColor(m_SubMenuFrameOverList, strColor16);
		}

		public void SetSubMenuFrameUnderListColor(string strColor16)
		{
			SetTargetsListColor(m_SubMenuFrameUnderList, strColor16);
		}

		public void SetSubMenuAccesaryListColor(string strColor16)
		{
			SetTargetsListColor(m_SubMenuAccesaryList, strColor16);
		}

		public void SetSubMenuBorderLineColor(string strColor16)
		{
			SetTargetsColor(m_SubMenuBorderLine, strColor16);
		}

		/// <summary>
		/// The string is parsed once and the result is applied to every non-null element. A null or
		/// empty list, or a string that does not parse, leaves every color unchanged. Image arrays
		/// are accepted here through array covariance, because Image derives from MaskableGraphic.
		/// </summary>
		private void SetTargetsListColor(UnityEngine.UI.MaskableGraphic[] graphicList, string strColor)
		{
			if (graphicList == null || graphicList.Length == 0)
			{
				return;
			}

			Color setColor = new Color();
			// The method returns before any assignment when parsing fails, so a list is never left
			// partly recolored.
			if (!ColorUtility.TryParseHtmlString(strColor, out setColor))
			{
				return;
			}

			for (int i = 0; i < graphicList.Length; i++)
			{
				if (graphicList[i] == null)
				{
					continue;
				}

				graphicList[i].color = setColor;
			}
		}

		/// <summary>
		/// Single-target form of the helper above, with the same rules; it accepts Text as well as
		/// Image targets.
		/// </summary>
		private void SetTargetsColor(UnityEngine.UI.MaskableGraphic graphic, string strColor)
		{
			if (graphic == null)
			{
				return;
			}

			Color setColor = new Color();
			if (!ColorUtility.TryParseHtmlString(strColor, out setColor))
			{
				return;
			}

			graphic.color = setColor;
		}
	}

	/**
	 * @breif 引数格納用クラス
	 */
	public class OpenParameter
	{
		/** 開催しているイベントのID */
		public int LimitedEventId = 0;
		/** 開催しているイベントの詳細ID */
		public int LimitedEventDetailId = 0;
		/** 開催しているイベントの期間ID */
		public int LimitedEventSpanId = 0;
		/** イベントの開催状況 */
		public int LimitedEventStatus = 0;
		/** ポイント */
		public int LimitedEventPoint = 0;
		/** ランキング */
		public int LimitedEventRanking = 0;
		/** 確定ランキング */
		public int LimitedEventBefore = 0;
		/** 遷移先バナー情報 */
		public NWBannerGet.BannerInfo[] Banners = null;
		/// <summary>
		/// SetupDisplay uses only the first element of each banner array: TopBanners feeds the top
		/// image and Banners feeds the banner image.
		/// </summary>
		public NWBannerGet.BannerInfo[] TopBanners = null;
	}

	/** 期間テキスト */
	[SerializeField]
	private Text m_PeriodText = null;
	/** 終了通知 */
	[SerializeField]
	private Text m_EndNoticeText = null;
	/** 通常イベントコンテンツ */
	[SerializeField]
	private GameObject  m_DefaultContents = null;
	/** ミッションボタンオブジェクト */
	[SerializeField]
	private GameObject m_DefaultMissionButton = null;
	/** ショップボタンオブジェクト */
	[SerializeField]
	private GameObject m_DefaultShopButton = null;
	/** ランキングイベントコンテンツ */
	[SerializeField]
	private GameObject  m_RankingContents = null;
	/** ミッションボタンオブジェクト */
	[SerializeField]
	private GameObject m_RankingMissionButton = null;
	/** ショップボタンオブジェクト */
	[SerializeField]
	private GameObject m_RankingShopButton = null;
	/** ランキング終了通知 */
	[SerializeField]
	private Text m_RankingEndDetailText = null;
	/** ポイント数テキスト */
	[SerializeField]
	private Text m_PointNumText = null;
	/** ランキング数テキスト */
	[SerializeField]
	private Text m_RankingNumText = null;
	/** ポイントアイコン */
	[SerializeField]
	private ImageSelector m_PointIcon = null;
	/** トップ画像 */
	[SerializeField]
	private UIRawImageDownload	m_TopImage = null;
	/** バナー画像 */
	[SerializeField]
	private UIRawImageDownload	m_BannerImage = null;
	/** 色変え対象 */
	[SerializeField]
	private ColoringTargets m_ColoringTargets = null;
	/** ユーザ情報表示 */
	[SerializeField]
	private LimitedEventUserInfoDisplay m_UserEventInfoDisplay = null;

	/** 開催しているイベントのID */
	private int					m_LimitedEventId = 0;
	/** 開催しているイベントの詳細ID */
	private int					m_LimitedEventDetailId = 0;
	/** 開催しているイベントの期間ID */
	private int					m_LimitedEventSpanId = 0;
	/** イベントの開催状況 */
	private int					m_LimitedEventStatus = 0;
	/** ポイント */
	private int					m_LimitedEventPoint = 0;
	/** ランキング */
	private int					m_LimitedEventRanking = 0;
	/** 確定ランキング */
	private int					m_LimitedEventBefore = 0;
	/** イベントデータ */
	private MasterData.MasterLimitedEventData m_LimitedEventData = null;
	/** 期間イベントデータ */
	private MasterData.MasterLimitedEventDetailData m_LimitedEventDetailData = null;
	/** 色変えデータ */
	private MasterData.MasterLimitedEventColorData m_LimitedEventColorData = null;
	/** バナー情報 */
	private NWBannerGet.BannerInfo[] m_Banners = null;
	/// <summary>
	/// The fields above are filled from OpenParameter in SetCustomParam and are read by the display
	/// code and the button handlers.
	/// </summary>
	private NWBannerGet.BannerInfo[] m_TopBanners = null;
	/** ダウンロード中か */
	private bool m_IsDownloading = false;
	/** 再生中か */
	private bool m_IsPlaying = false;

	/** 開く */
	public override void Open(object arg)
	{
		base.Open(arg);
	}
	
	/** 閉じる */
	public override object Close()
	{
		base.Close();
		// Downloaded textures are released after the base close runs. The method always returns
		// null.
		if (m_TopImage != null)
		{
			m_TopImage.ReleaseRawImage();
		}
		if (m_BannerImage != null)
		{
			m_BannerImage.ReleaseRawImage();
		}
		return null;
	}

	/** セットアップ */
	protected override void SetCustomParam(object arg)
	{
		base.SetCustomParam(arg);
		// Any argument that is not an OpenParameter returns early, leaving the fields at their
		// defaults and the display not set up.
		OpenParameter param = arg as OpenParameter;
		if (param == null)
		{
			return;
		}

		m_LimitedEventId		= param.LimitedEventId;
		m_LimitedEventDetailId	= param.LimitedEventDetailId;
		m_LimitedEventPoint		= param.LimitedEventPoint;
		m_LimitedEventRanking	= param.LimitedEventRanking;
		m_LimitedEventBefore	= param.LimitedEventBefore;
		m_LimitedEventSpanId	= param.LimitedEventSpanId;
		m_LimitedEventStatus	= param.LimitedEventStatus;
		m_LimitedEventData 		= MasterDataManager.Instance.GetMasterLimitedEventData(m_LimitedEventId);
		m_LimitedEventDetailData= MasterDataManager.Instance.GetMasterLimitedEventDetailData(m_LimitedEventDetailId);
		// Color data is looked up by detail ID, not by event ID.
		m_LimitedEventColorData = MasterDataManager.Instance.GetMasterLimitedEventColorData(m_LimitedEventDetailId);
		m_Banners 				= param.Banners;
		m_TopBanners			= param.TopBanners;
		
		// This must run after the assignments above, because it reads every field that was just
		// set.
		SetupDisplay();

		if (m_UserEventInfoDisplay != null)
		{
			LimitedEventUserInfoDisplay.SetupParameter info = new LimitedEventUserInfoDisplay.SetupParameter();
			info.EventId			= m_LimitedEventId;
			info.NowEventPoint		= m_LimitedEventPoint;
			info.NowRankingRank		= m_LimitedEventRanking;
			info.BeforeRankingRank	= m_LimitedEventBefore;
			m_UserEventInfoDisplay.Setup(info);
		}
	}

	/** 表示 */
	private void SetupDisplay()
	{
		// When either master record is missing, all display work is skipped, including the period
		// text and the colors.
		if (m_LimitedEventData == null ||  m_LimitedEventDetailData == null)
		{
			return;
		}

		if (m_TopImage != null && m_TopBanners != null && m_TopBanners.Length > 0)
		{
			// The image URL is the base image URL with the banner's image_path appended.
			m_TopImage.SetTextureURL(NetWorkURL.GetURLBaseImage() + m_TopBanners[0].image_path);
			m_TopImage.gameObject.SetActive(true);
			// Only the top image is tracked for reveal; the banner image is not polled.
			m_IsDownloading = true;
		}

		if (m_BannerImage != null && m_Banners != null && m_Banners.Length > 0)
		{
			m_BannerImage.SetTextureURL(NetWorkURL.GetURLBaseImage() + m_Banners[0].image_path);
			m_BannerImage.gameObject.SetActive(true);
		}

		// Normal events use the default layout, and Ranking and HappyRanking use the ranking
		// layout. Any other category leaves both content objects as they are but still sets the
		// period text and the colors.
		if (m_LimitedEventData.EventCategory == GameDefs.LimitedEventCategory.Normal)
		{
			if (m_DefaultContents != null)
			{
				m_DefaultContents.SetActive(true);
			}

			if (m_RankingContents != null)
			{
				m_RankingContents.SetActive(false);
			}

			// Statuses are compared by order, so any status at or past EndMission hides mission
			// and shop. The code only ever hides or shows in this one direction; the opposite
			// state depends on the objects' initial active state.
			if (m_LimitedEventDetailData.EventStatus >= GameDefs.LimitedEventStatus.EndMission)
			{
				if (m_DefaultMissionButton != null)
				{
					m_DefaultMissionButton.SetActive(false);
				}

				if (m_DefaultShopButton != null)
				{
					m_DefaultShopButton.SetActive(false);
				}

				if (m_EndNoticeText != null)
				{
					m_EndNoticeText.gameObject.SetActive(true);
				}
			}
		}
		else if (m_LimitedEventData.EventCategory == GameDefs.LimitedEventCategory.Ranking || m_LimitedEventData.EventCategory == GameDefs.LimitedEventCategory.HappyRanking)
		{
			if (m_DefaultContents != null)
			{
				m_DefaultContents.SetActive(false);
			}

			if (m_RankingContents != null)
			{
				m_RankingContents.SetActive(true);
			}

			if (m_PointIcon != null)
			{
			}

			if (m_PointNumText != null)
			{
				m_PointNumText.text = m_LimitedEventPoint.ToString();
			}

			if (m_RankingNumText != null)
			{
				// A rank is shown only when the player has points. For example, 0 points with rank
				// 15 formats the same text with "-" instead of 15.
				if (m_LimitedEventPoint > 0)
				{
					string text = MasterDataManager.Instance.GetMasterTextData(MasterDataManager.TextCategory.Home, 1801010).Text;
					m_RankingNumText.text = string.Format(text, m_LimitedEventRanking);
				}
				else
				{
					string text = MasterDataManager.Instance.GetMasterTextData(MasterDataManager.TextCategory.Home, 1801010).Text;
					m_RankingNumText.text = string.Format(text, "-");
				}
			}

			if (m_LimitedEventDetailData.EventStatus >= GameDefs.LimitedEventStatus.EndMission)
			{
				if (m_RankingMissionButton != null)
				{
					m_RankingMissionButton.SetActive(false);
				}

				if (m_RankingShopButton != null)
				{
					m_RankingShopButton.SetActive(false);
				}

				if (m_RankingEndDetailText != null)
				{
					m_RankingEndDetailText.gameObject.SetActive(true);
				}

				if (m_EndNoticeText != null)
				{
					m_EndNoticeText.gameObject.SetActive(true);
				}
			}
		}

		if (m_PeriodText != null)
		{
			// The period text comes from the LimitedEventName text category, keyed by the detail
			// ID.
			m_PeriodText.text = MasterDataManager.Instance.GetMasterTextData(MasterDataManager.TextCategory.LimitedEventName, m_LimitedEventDetailId).Text;
		}

		ColorSetting(m_LimitedEventColorData);
	}

	/** フロー */
	IEnumerator Flow()
	{
		// Counts down 0.4 seconds of frame time by subtracting Time.deltaTime and yielding once
		// per frame.
		float waitTime = 0.4f;
		while (waitTime > 0f)
		{
			waitTime -= Time.deltaTime;
			yield return null;
		}
	}

	private void Update()
	{
		// ダウンロード中でなければ
		if (m_IsDownloading == false)
		{
			return;
		}

		// 作成が完了していれば表示
		if (m_TopImage.IsDone == true)
		{
			m_TopImage.GetComponent<UnityEngine.UI.RawImage>().color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
			m_IsDownloading = false;
		}
	}

	/// <summary>
	/// 色を設定
	/// </summary>
	private void ColorSetting(MasterData.MasterLimitedEventColorData colorData)
	{
		// Null color data leaves every graphic at its existing color.
		if (colorData == null)
		{
			return;
		}

		// Each setter parses and applies independently, so one bad string skips only its own
		// group.
		m_ColoringTargets.SetTermFrameOverColor(colorData.TermOverColor16);
		m_ColoringTargets.SetTermFrameUnderColor(colorData.TermUnderColor16);
		m_ColoringTargets.SetTermTextColor(colorData.TermTextColor16);
		m_ColoringTargets.SetOverLaceColor(colorData.LaceOverColor16);
		m_ColoringTargets.SetUnderLaceColor(colorData.LaceUnderColor16);
		m_ColoringTargets.SetDesignColor(colorData.BackgroundDesignColor16);
		m_ColoringTargets.SetBackgroundColor(colorData.BackgroundColor16);
		m_ColoringTargets.SetSubMenuFrameOverListColor(colorData.MenuFrameOverColor16);
		m_ColoringTargets.SetSubMenuFrameUnderListColor(colorData.MenuFrameUnderColor16);
		m_ColoringTargets.SetSubMenuAccesaryListColor(colorData.MenuAccesaryColor16);
		m_ColoringTargets.SetSubMenuBorderLineColor(colorData.MenuBorderLineColor16);
	}

	/// <summary>
	/// 報酬ウィンドウを開く
	/// </summary>
	private IEnumerator OpenRewardWindow()
	{
		// Fetches the point reward list and then the ranking reward list before opening the reward
		// dialog. Each callback stores its response in a local variable, and yielding on
		// StartCoroutine waits for that request to finish.
		NetworkRequestEventPointRewardListGet.Response resPointReward = null;
		NetworkRequestEventRankingRewardListGet.Response resRankingReward = null;

		m_IsPlaying = true;

		// 報酬を受け取る前にデータをもらっておく
		System.Action<object> pointRewardCallback = (object resPoint) => {
			resPointReward = resPoint as NetworkRequestEventPointRewardListGet.Response;
		};
		yield return StartCoroutine(LimitedEventAPI.CallPointRewardListGet(m_LimitedEventId, pointRewardCallback));
		// A null response or a nonzero result_code releases the busy lock and ends the coroutine
		// without opening a dialog.
		if (resPointReward == null || resPointReward.result_code != 0)
		{
			m_IsPlaying = false;
			yield break;
		}

		// 報酬を受け取る前にデータをもらっておく
		System.Action<object> rankingRewardCallback = (object resPoint) => {
			resRankingReward = resPoint as NetworkRequestEventRankingRewardListGet.Response;
		};
		// The ranking request is sent only after the point request has succeeded.
		yield return StartCoroutine(LimitedEventAPI.CallRankingRewardListGet(m_LimitedEventId, rankingRewardCallback));
		if (resRankingReward == null || resRankingReward.result_code != 0)
		{
			m_IsPlaying = false;
			yield break;
		}

		LimitedEventRewardWindow.OpenParameter customParam = new LimitedEventRewardWindow.OpenParameter();
		customParam.EventId					= m_LimitedEventId;
		customParam.NowEventPoint			= m_LimitedEventPoint;
		customParam.PointRewardDataList		= resPointReward.rewards;
		customParam.RankingRewardDataList	= resRankingReward.rewards;

		DialogParameter.OpenParameter openParam = new DialogParameter.OpenParameter(string.Empty, string.Empty, null, customParam);
		// The busy lock is released only when the reward dialog closes, which blocks the other
		// buttons while it is open.
		MenuDialogManager.OnDialogClose callback = (object arg) =>
		{
			m_IsPlaying = false;
		};
		MenuDialogManager.Instance.OpenDialog(MenuDialogId.LimitedEventReward, callback, openParam, true);
	}

	/// <summary>
	/// ランキングウィンドウを開く
	/// </summary>
	private IEnumerator OpenRankingWindow()
	{
		// Same pattern as OpenRewardWindow, but it needs only the ranking reward list.
		NetworkRequestEventRankingRewardListGet.Response resRankingReward = null;

		// 報酬を受け取る前にデータをもらっておく
		System.Action<object> rankingRewardCallback = (object resPoint) => {
			resRankingReward = resPoint as NetworkRequestEventRankingRewardListGet.Response;
		};
		yield return StartCoroutine(LimitedEventAPI.CallRankingRewardListGet(m_LimitedEventId, rankingRewardCallback));
		if (resRankingReward == null || resRankingReward.result_code != 0)
		{
			m_IsPlaying = false;
			yield break;
		}

		LimitedEventRankingWindow.OpenParameter customParam = new LimitedEventRankingWindow.OpenParameter();
		customParam.EventId					= m_LimitedEventId;
		customParam.UserRank				= m_LimitedEventRanking;
		customParam.EventPoint				= m_LimitedEventPoint;
		customParam.RankingRewardDataList	= resRankingReward.rewards;

		DialogParameter.OpenParameter openParam = new DialogParameter.OpenParameter(string.Empty, string.Empty, null, customParam);
		MenuDialogManager.OnDialogClose callback = (object arg) =>
		{
			m_IsPlaying = false;
		};
		App.SingletonMonoBehaviour<MenuDialogManager>.Instance.OpenDialog(MenuDialogId.LimitedEventRanking, callback, openParam, true);

		// Yields one more frame after the dialog is requested.
		yield return null;
	}

	/// <summary>
	/// 閉じるボタン
	/// </summary>
	public void OnCloseButton()
	{
		// The lock is set and never cleared here, so further taps are ignored while the window
		// closes.
		if (m_IsPlaying)
		{
			return;
		}
		m_IsPlaying = true;

		MenuDialogManager.Instance.CloseDialog(this);
	}

	/// <summary>
	/// ミッションボタン
	/// </summary>
	public void OnMissionButton()
	{
		if (m_IsPlaying)
		{
			return;
		}
		m_IsPlaying = true;

		// 今のウィンドウを閉じる
		MenuDialogManager.Instance.CloseDialog(MenuDialogId.SystemDialogLast);

		// 設定
		MissionScrollWindow.OpenParameter openParam = new MissionScrollWindow.OpenParameter();
		openParam.OpenCategory	= MissionDefs.Category.Event;
		openParam.IsNeedMove	= true;

		// 開く
		DialogParameter.OpenParameter param = new DialogParameter.OpenParameter(string.Empty, string.Empty, null, openParam);
		MenuDialogManager.Instance.OpenDialog(MenuDialogId.Mission, null, param, true);

		MenuDialogManager.Instance.CloseDialog(this);
	}

	/// <summary>
	/// ショップボタン
	/// </summary>
	public void OnShopButton()
	{
		if (m_IsPlaying)
		{
			return;
		}
		m_IsPlaying = true;

		// When the menu controller exists, a full-screen image fade runs over 0.5 before the shop
		// dialog opens.
		if( App.SingletonMonoBehaviour<GameMenuController>.Instance != null )
		{
			App.SingletonMonoBehaviour<GameMenuController>.Instance.FullScreenImageSetFade(true, 0.5f);
		}

		ShopTopWindow.OpenParameter openParam = new ShopTopWindow.OpenParameter();

		DialogParameter.OpenParameter param = new DialogParameter.OpenParameter(string.Empty, string.Empty, null, openParam);
		MenuDialogManager.Instance.OpenDialog(MenuDialogId.ShopTop, null, param, false);

		MenuDialogManager.Instance.CloseDialog(this);
	}

	/// <summary>
	/// ガチャボタン
	/// </summary>
	public void OnGachaButton()
	{
		if (m_IsPlaying)
		{
			return;
		}
		m_IsPlaying = true;

		// Same fade-then-open sequence as the shop button, here leading to the full gacha window.
		if (App.SingletonMonoBehaviour<GameMenuController>.Instance != null)
		{
			App.SingletonMonoBehaviour<GameMenuController>.Instance.FullScreenImageSetFade(true, 0.5f);
		}

		GachaFullWindow.OpenParameter openParam = new GachaFullWindow.OpenParameter();

		DialogParameter.OpenParameter param = new DialogParameter.OpenParameter(string.Empty, string.Empty, null, openParam);
		MenuDialogManager.Instance.OpenDialog(MenuDialogId.GachaFull, null, param, false);

		MenuDialogManager.Instance.CloseDialog(this);
	}

	/// <summary>
	/// 詳細ボタン
	/// </summary>
	public void OnDetailButton()
	{
		if (m_IsPlaying)
		{
			return;
		}

		// A detail ID of 0 does nothing and does not take the lock, so other buttons stay usable.
		if (m_LimitedEventDetailId != 0)
		{
			m_IsPlaying = true;

			LimitedEventDetailWindow.OpenParameter openParam = new LimitedEventDetailWindow.OpenParameter();
			// The URL is the notice base URL followed by text from the LimitedEventUrl category,
			// keyed by the detail ID.
			openParam.LimitedEventUrl = NetWorkURL.GetURLNotice() + MasterDataManager.Instance.GetMasterTextData(MasterDataManager.TextCategory.LimitedEventUrl, m_LimitedEventDetailId).Text;

			DialogParameter.OpenParameter param = new DialogParameter.OpenParameter(string.Empty, string.Empty, null, openParam);
			// This window stays open, and the lock is released when the detail dialog closes.
			MenuDialogManager.OnDialogClose callback = (object arg) =>
			{
				m_IsPlaying = false;
			};
			App.SingletonMonoBehaviour<MenuDialogManager>.Instance.OpenDialog(MenuDialogId.LimitedEventDetail, callback, param, false);
		}
	}

	/// <summary>
	/// 報酬ボタン
	/// </summary>
	public void OnRewardButton()
	{
		if (m_IsPlaying)
		{
			return;
		}
		m_IsPlaying = true;

		// The lock is taken before the coroutine starts; the coroutine releases it on a failed
		// request or when the reward dialog closes.
		StartCoroutine(OpenRewardWindow());
	}

	/// <summary>
	/// ランキングボタン
	/// </summary>
	public void OnRankingButton()
	{
		if (m_IsPlaying)
		{
			return;
		}
		m_IsPlaying = true;

		// OpenRankingWindow releases the lock on a failed request or when the ranking dialog
		// closes.
		StartCoroutine(OpenRankingWindow());
	}
}
