/// <summary>
/// Shows the screen for an ekiden-style limited event and routes its buttons to other dialogs.
/// SetCustomParam copies the caller's OpenParameter into fields and looks up master data by those
/// ids. It then calls SetupDisplay, which chooses the default or ranking layout, starts banner
/// downloads, sets the period text and applies the event colours through ColoringTargets. Last, it
/// splits the team points into the player's team and the rival team for the info display. The
/// shared m_IsPlaying flag makes the handlers ignore taps while one action runs; a close callback
/// or a failed request clears it. Update polls the top banner download, and Close releases both
/// downloaded images.
/// </summary>
public class LimitedEventEkidenWindow : MenuDialogBaseEx {
	/// <summary>
	/// Values the caller supplies when opening the window; SetCustomParam copies each of them into
	/// the matching m_ field.
	/// </summary>
	public class OpenParameter {
		public int LimitedEventId;
		public int LimitedEventDetailId;
		public int LimitedEventSpanId;
		public int LimitedEventStatus;

		public int LimitedEventPoint;

		public int LimitedEventRanking;

		public int LimitedEventBefore;

		public int EkidenId;

		public int EkidenPlayerPoint;

		public int EkidenGroupId;

		public int EkidenTeamCharacterId;

		public bool IsInterval;

		/// <summary>
		/// SetCustomParam iterates this array whenever m_UserEventInfoDisplay is assigned, so it
		/// needs to be non-null in that case.
		/// </summary>
		public NWEkidenDetailGet.TeamPoint[] EkidenTeamPoint;

		/// <summary>
		/// Only the first element is used, as the URL of the lower banner image.
		/// </summary>
		public NWBannerGet.BannerInfo[] Banners;

		/// <summary>
		/// Only the first element is used, and only this banner sets m_IsDownloading.
		/// </summary>
		public NWBannerGet.BannerInfo[] TopBanners;

		/// <summary>
		/// Defaults to true when the caller does not set it, and is passed straight to the info
		/// display.
		/// </summary>
		public bool IsTodayCheer = true;
	}

	[UnityEngine.SerializeField]
	private UnityEngine.UI.Text m_PeriodText;

	[UnityEngine.SerializeField]
	private UnityEngine.UI.Text m_EndNoticeText;

	[UnityEngine.SerializeField]
	private UnityEngine.GameObject m_DefaultContents;

	[UnityEngine.SerializeField]
	private UnityEngine.GameObject m_DefaultMissionButton;

	[UnityEngine.SerializeField]
	private UnityEngine.GameObject m_DefaultShopButton;

	[UnityEngine.SerializeField]
	private UnityEngine.GameObject m_RankingContents;

	[UnityEngine.SerializeField]
	private UnityEngine.GameObject m_RankingMissionButton;

	[UnityEngine.SerializeField]
	private UnityEngine.GameObject m_RankingShopButton;

	[UnityEngine.SerializeField]
	private UnityEngine.UI.Text m_RankingEndDetailText;

	[UnityEngine.SerializeField]
	private UnityEngine.UI.Text m_PointNumText;

	[UnityEngine.SerializeField]
	private UnityEngine.UI.Text m_RankingNumText;

	[UnityEngine.SerializeField]
	private FenreTec.ImageSelector m_PointIcon;

	[UnityEngine.SerializeField]
	private UIRawImageDownload m_TopImage;

	[UnityEngine.SerializeField]
	private UIRawImageDownload m_BannerImage;

	[UnityEngine.SerializeField]
	private ColoringTargets m_ColoringTargets;

	[UnityEngine.SerializeField]
	private LimitedEventEkidenInfoDisplay m_UserEventInfoDisplay;

	/// <summary>
	/// Used for the event master lookup and as the key of the point-reward and ranking-reward
	/// requests.
	/// </summary>
	private int m_LimitedEventId;

	private int m_LimitedEventDetailId;

	private int m_LimitedEventSpanId;

	private int m_LimitedEventStatus;

	private int m_LimitedEventPoint;

	private int m_LimitedEventRanking;

	private int m_LimitedEventBefore;

	private int m_EkidenId;

	/// <summary>
	/// The point shown in the ranking layout and given to the info display. It also decides whether
	/// a rank number or "-" is shown.
	/// </summary>
	private int m_EkidenPlayerPoint;

	private int m_EkidenGroupId;

	/// <summary>
	/// Compared with each TeamPoint.character_id to find which entry is the player's own team.
	/// </summary>
	private int m_EkidenTeamCharacterId;

	/// <summary>
	/// Chooses between the interval and running span texts, and is passed to the cheer button
	/// state.
	/// </summary>
	private bool m_IsInterval;

	private NWEkidenDetailGet.TeamPoint[] m_EkidenTeamPoint;

	private MasterData.MasterLimitedEventData m_LimitedEventData;

	private MasterData.MasterLimitedEventDetailData m_LimitedEventDetailData;

	private MasterData.MasterLimitedEventColorData m_LimitedEventColorData;

	/// <summary>
	/// Read for the span text ids when the period text is filled in.
	/// </summary>
	private MasterData.MasterEkidenData m_LimitedEventEkidenData;

	private NWBannerGet.BannerInfo[] m_Banners;

	private NWBannerGet.BannerInfo[] m_TopBanners;

	/// <summary>
	/// Set only when a top banner download starts; Update clears it once the download reports done.
	/// </summary>
	private bool m_IsDownloading;

	/// <summary>
	/// Busy flag shared by every button handler. Each handler that starts work sets it first and
	/// returns early while it is set.
	/// </summary>
	public bool m_IsPlaying;

	private bool m_IsTodayCheer = true;

	[System.Serializable]
	private class ColoringTargets {
		[UnityEngine.SerializeField]
		private UnityEngine.UI.Image[] m_OverLaceList;

		[UnityEngine.SerializeField]
		private UnityEngine.UI.Image[] m_UnderLaceList;

		[UnityEngine.SerializeField]
		private UnityEngine.UI.Image[] m_BackgroundList;

		[UnityEngine.SerializeField]
		private UnityEngine.UI.Image[] m_DesignList;

		[UnityEngine.SerializeField]
		private UnityEngine.UI.Text m_TermText;

		[UnityEngine.SerializeField]
		private UnityEngine.UI.Image m_TermFrameOver;

		[UnityEngine.SerializeField]
		private UnityEngine.UI.Image m_TermFrameUnder;

		[UnityEngine.SerializeField]
		private UnityEngine.UI.Image[] m_SubMenuFrameOverList;

		[UnityEngine.SerializeField]
		private UnityEngine.UI.Image[] m_SubMenuFrameUnderList;

		[UnityEngine.SerializeField]
		private UnityEngine.UI.Image[] m_SubMenuAccesaryList;

		[UnityEngine.SerializeField]
		private UnityEngine.UI.Text m_SubMenuBorderLine;

		public void SetOverLaceColor(string strColor16) {
			SetTargetsListColor(this.m_OverLaceList, strColor16);
		}

		public void SetUnderLaceColor(string strColor16) {
			SetTargetsListColor(this.m_UnderLaceList, strColor16);
		}

		public void SetBackgroundColor(string strColor16) {
			SetTargetsListColor(this.m_BackgroundList, strColor16);
		}

		public void SetDesignColor(string strColor16) {
			SetTargetsListColor(this.m_DesignList, strColor16);
		}

		public void SetTermTextColor(string strColor16) {
			SetTargetsColor(this.m_TermText, strColor16);
		}

		public void SetTermFrameOverColor(string strColor16) {
			SetTargetsColor(this.m_TermFrameOver, strColor16);
		}

		public void SetTermFrameUnderColor(string strColor16) {
			SetTargetsColor(this.m_TermFrameUnder, strColor16);
		}

		public void SetSubMenuFrameOverListColor(string strColor16) {
			SetTargetsListColor(this.m_SubMenuFrameOverList, strColor16);
		}

		public void SetSubMenuFrameUnderListColor(string strColor16) {
			SetTargetsListColor(this.m_SubMenuFrameUnderList, strColor16);
		}

		public void SetSubMenuAccesaryListColor(string strColor16) {
			SetTargetsListColor(this.m_SubMenuAccesaryList, strColor16);
		}

		public void SetSubMenuBorderLineColor(string strColor16) {
			SetTargetsColor(this.m_SubMenuBorderLine, strColor16);
		}

		/// <summary>
		/// Image[] and Text both reach this helper as MaskableGraphic, through array covariance or
		/// inheritance. A null or empty list, or a string that does not parse, leaves every graphic
		/// unchanged.
		/// </summary>
		private void SetTargetsListColor(UnityEngine.UI.MaskableGraphic[] graphicList, string strColor) {
			if (graphicList == null) {
				return;
			}
			if (graphicList.Length == 0) {
				return;
			}
			// The string is parsed once before the loop. For example, "#FF8000" gives r = 1, g ≈
			// 0.502, b = 0 and alpha 1.
			UnityEngine.Color heyReceiveTextColor = new UnityEngine.Color();
			if (!UnityEngine.ColorUtility.TryParseHtmlString(strColor, out heyReceiveTextColor)) {
				return;
			}
			for (int i = 0; i < graphicList.Length; i++) {
				// Entries left empty in the inspector are skipped, so the remaining graphics still
				// get the colour.
				if (!(graphicList[i] == null)) {
					graphicList[i].color = heyReceiveTextColor;
				}
			}
		}

		/// <summary>
		/// Single-graphic form of the helper above. A null target or an unparseable string leaves
		/// the graphic as it was.
		/// </summary>
		private void SetTargetsColor(UnityEngine.UI.MaskableGraphic graphic, string strColor) {
			if (graphic == null) {
				return;
			}
			UnityEngine.Color heyReceiveTextColor = new UnityEngine.Color();
			if (!UnityEngine.ColorUtility.TryParseHtmlString(strColor, out heyReceiveTextColor)) {
				return;
			}
			graphic.color = heyReceiveTextColor;
		}
	}

	public override void Open(object arg) {
		base.Open(arg);
	}

	/// <summary>
	/// After the base close, the textures of both download images are released; the return value is
	/// always null.
	/// </summary>
	public override object Close() {
		base.Close();
		if (this.m_TopImage != null) {
			this.m_TopImage.ReleaseRawImage();
		}
		if (this.m_BannerImage != null) {
			this.m_BannerImage.ReleaseRawImage();
		}
		return null;
	}

	/// <summary>
	/// If the argument is not an OpenParameter, only the base runs and every field keeps its
	/// earlier value.
	/// </summary>
	protected override void SetCustomParam(object arg) {
		base.SetCustomParam(arg);
		OpenParameter param = arg as OpenParameter;
		if (param == null) {
			return;
		}
		// The fields have to be filled before SetupDisplay runs, because it reads only these
		// fields and not the parameter.
		this.m_LimitedEventId = param.LimitedEventId;
		this.m_LimitedEventDetailId = param.LimitedEventDetailId;
		this.m_LimitedEventPoint = param.LimitedEventPoint;
		this.m_LimitedEventRanking = param.LimitedEventRanking;
		this.m_LimitedEventBefore = param.LimitedEventBefore;
		this.m_LimitedEventSpanId = param.LimitedEventSpanId;
		this.m_LimitedEventStatus = param.LimitedEventStatus;
		this.m_EkidenId = param.EkidenId;
		this.m_EkidenPlayerPoint = param.EkidenPlayerPoint;
		this.m_EkidenGroupId = param.EkidenGroupId;
		this.m_EkidenTeamCharacterId = param.EkidenTeamCharacterId;
		this.m_IsInterval = param.IsInterval;
		this.m_IsTodayCheer = param.IsTodayCheer;
		this.m_EkidenTeamPoint = param.EkidenTeamPoint;
		// A null event or detail record makes SetupDisplay return before it changes any UI.
		this.m_LimitedEventData = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterLimitedEventData(this.m_LimitedEventId);
		this.m_LimitedEventDetailData = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterLimitedEventDetailData(this.m_LimitedEventDetailId);
		// The colour record is looked up by the detail id. A null result skips all recolouring in
		// ColoringTargets.
		this.m_LimitedEventColorData = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterLimitedEventColorData(this.m_LimitedEventDetailId);
		this.m_LimitedEventEkidenData = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterEkidenData(this.m_EkidenId);
		this.m_Banners = param.Banners;
		this.m_TopBanners = param.TopBanners;
		this.SetupDisplay();
		if (this.m_UserEventInfoDisplay != null) {
			LimitedEventEkidenInfoDisplay.SetupParameter displayParam = new LimitedEventEkidenInfoDisplay.SetupParameter();
			displayParam.EventId = this.m_LimitedEventId;
			displayParam.NowEventPoint = this.m_EkidenPlayerPoint;
			displayParam.EkidenId = this.m_EkidenId;
			displayParam.IsTodayCheer = this.m_IsTodayCheer;
			displayParam.IsInterval = this.m_IsInterval;
			// The entry whose character_id matches becomes UserTeamData, and every other entry
			// overwrites EnemyTeamData. For example, entries with ids 5 and 7 and a team character
			// of 7 give user 7 and enemy 5; with three entries, the last non-matching one is the
			// enemy.
			NWEkidenDetailGet.TeamPoint[] ekidenTeamPoint = this.m_EkidenTeamPoint;
			foreach (NWEkidenDetailGet.TeamPoint point in ekidenTeamPoint) {
				if (point.character_id == this.m_EkidenTeamCharacterId) {
					displayParam.UserTeamData = point;
				}
				else {
					displayParam.EnemyTeamData = point;
				}
			}
			this.m_UserEventInfoDisplay.Setup(displayParam);
		}
	}

	/// <summary>
	/// Works from fields already set by SetCustomParam. It does nothing unless both the event and
	/// detail master records were found.
	/// </summary>
	private void SetupDisplay() {
		if (this.m_LimitedEventData == null || this.m_LimitedEventDetailData == null) {
			return;
		}
		// Starting the download sets m_IsDownloading, so Update can make the image opaque once the
		// texture arrives.
		if (this.m_TopImage != null && this.m_TopBanners != null && this.m_TopBanners.Length > 0) {
			this.m_TopImage.SetTextureURL(NetWorkURL.GetURLBaseImage() + this.m_TopBanners[0].image_path);
			this.m_TopImage.gameObject.SetActive(true);
			this.m_IsDownloading = true;
		}
		if (this.m_BannerImage != null && this.m_Banners != null && this.m_Banners.Length > 0) {
			this.m_BannerImage.SetTextureURL(NetWorkURL.GetURLBaseImage() + this.m_Banners[0].image_path);
			this.m_BannerImage.gameObject.SetActive(true);
		}
		// Normal events show the default layout, and Ranking or HappyRanking show the ranking
		// layout. Any other category leaves both layouts as they were authored.
		if (this.m_LimitedEventData.EventCategory == GameDefs.LimitedEventCategory.Normal) {
			if (this.m_DefaultContents != null) {
				this.m_DefaultContents.SetActive(true);
			}
			if (this.m_RankingContents != null) {
				this.m_RankingContents.SetActive(false);
			}
			// Once the detail's EventStatus value is 2 or more, the mission and shop buttons are
			// hidden and the end notice is shown.
			if ((int)this.m_LimitedEventDetailData.EventStatus >= 2) {
				if (this.m_DefaultMissionButton != null) {
					this.m_DefaultMissionButton.SetActive(false);
				}
				if (this.m_DefaultShopButton != null) {
					this.m_DefaultShopButton.SetActive(false);
				}
				if (this.m_EndNoticeText != null) {
					this.m_EndNoticeText.gameObject.SetActive(true);
				}
			}
		}
		else if (this.m_LimitedEventData.EventCategory == GameDefs.LimitedEventCategory.Ranking || this.m_LimitedEventData.EventCategory == GameDefs.LimitedEventCategory.HappyRanking) {
			if (this.m_DefaultContents != null) {
				this.m_DefaultContents.SetActive(false);
			}
			if (this.m_RankingContents != null) {
				this.m_RankingContents.SetActive(true);
			}
			if (this.m_PointNumText != null) {
				// The point count comes from the ekiden player point, while the rank number below
				// comes from m_LimitedEventRanking.
				this.m_PointNumText.text = this.m_EkidenPlayerPoint.ToString();
			}
			if (this.m_RankingNumText != null) {
				// Both branches format the same template. A point of 120 with ranking 15 inserts
				// 15, while a point of 0 or less inserts "-".
				if (this.m_EkidenPlayerPoint > 0) {
					string rankingText = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterTextData(MasterDataManager.TextCategory.Home, 1801010).Text;
					this.m_RankingNumText.text = string.Format(rankingText, this.m_LimitedEventRanking);
				}
				else {
					string rankingText2 = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterTextData(MasterDataManager.TextCategory.Home, 1801010).Text;
					this.m_RankingNumText.text = string.Format(rankingText2, "-");
				}
			}
			// Same end-state rule as the default layout, but it also reveals the ranking end
			// detail text.
			if ((int)this.m_LimitedEventDetailData.EventStatus >= 2) {
				if (this.m_RankingMissionButton != null) {
					this.m_RankingMissionButton.SetActive(false);
				}
				if (this.m_RankingShopButton != null) {
					this.m_RankingShopButton.SetActive(false);
				}
				if (this.m_RankingEndDetailText != null) {
					this.m_RankingEndDetailText.gameObject.SetActive(true);
				}
				if (this.m_EndNoticeText != null) {
					this.m_EndNoticeText.gameObject.SetActive(true);
				}
			}
		}
		// The interval flag chooses which span text id of the ekiden record is shown.
		if (this.m_PeriodText != null) {
			if (this.m_IsInterval) {
				this.m_PeriodText.text = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterTextData(MasterDataManager.TextCategory.EkidenSpan, this.m_LimitedEventEkidenData.IntervalSpanTextId).Text;
			}
			else {
				this.m_PeriodText.text = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterTextData(MasterDataManager.TextCategory.EkidenSpan, this.m_LimitedEventEkidenData.RunningSpanTextId).Text;
			}
			if (this.m_PeriodText.text == null) {
				this.m_PeriodText.text = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterTextData(MasterDataManager.TextCategory.LimitedEventName, this.m_LimitedEventDetailId).Text;
			}
		}
		// Colouring runs last; it skips itself when no colour record was found.
		this.ColorSetting(this.m_LimitedEventColorData);
	}

	/// <summary>
	/// Yields once per frame until about 0.4 seconds of frame time have passed, which is roughly 24
	/// frames at 60 fps.
	/// </summary>
	private System.Collections.IEnumerator Flow() {
		float timer = 0.4f;
		while (timer > 0f) {
			timer -= UnityEngine.Time.deltaTime;
			yield return null;
		}
	}

	/// <summary>
	/// Does nothing until SetupDisplay starts a top banner download. m_IsDownloading is only set
	/// when m_TopImage exists, so the IsDone check below is reached only with a valid reference.
	/// </summary>
	private void Update() {
		if (!this.m_IsDownloading) {
			return;
		}
		if (this.m_TopImage.IsDone) {
			// Opaque white shows the downloaded texture untinted. Clearing the flag stops the
			// polling after the first completed check.
			this.m_TopImage.GetComponent<UnityEngine.UI.RawImage>().color = new UnityEngine.Color(1f, 1f, 1f, 1f);
			this.m_IsDownloading = false;
		}
	}

	/// <summary>
	/// A null record leaves every graphic in its authored colour.
	/// </summary>
	private void ColorSetting(MasterData.MasterLimitedEventColorData colorData) {
		if (colorData == null) {
			return;
		}
		this.m_ColoringTargets.SetTermFrameOverColor(colorData.TermOverColor16);
		this.m_ColoringTargets.SetTermFrameUnderColor(colorData.TermUnderColor16);
		this.m_ColoringTargets.SetTermTextColor(colorData.TermTextColor16);
		this.m_ColoringTargets.SetOverLaceColor(colorData.LaceOverColor16);
		this.m_ColoringTargets.SetUnderLaceColor(colorData.LaceUnderColor16);
		this.m_ColoringTargets.SetDesignColor(colorData.BackgroundDesignColor16);
		this.m_ColoringTargets.SetBackgroundColor(colorData.BackgroundColor16);
		this.m_ColoringTargets.SetSubMenuFrameOverListColor(colorData.MenuFrameOverColor16);
		this.m_ColoringTargets.SetSubMenuFrameUnderListColor(colorData.MenuFrameUnderColor16);
		this.m_ColoringTargets.SetSubMenuAccesaryListColor(colorData.MenuAccesaryColor16);
		this.m_ColoringTargets.SetSubMenuBorderLineColor(colorData.MenuBorderLineColor16);
	}

	/// <summary>
	/// Makes three requests in order: point rewards, ranking rewards, then ekiden win rewards by
	/// group id. Each response is caught by a callback into a local variable. A null response or a
	/// non-zero result_code clears m_IsPlaying and stops the chain. When all three succeed, the
	/// reward dialog opens and its close callback clears the flag.
	/// </summary>
	private System.Collections.IEnumerator OpenRewardWindow() {
		NetworkRequestEventPointRewardListGet.Response resPointReward = null;
		NetworkRequestEventRankingRewardListGet.Response resRankingReward = null;
		NetworkRequestEventEkidenRewardGet.Response resEkidenReward = null;
		this.m_IsPlaying = true;
		System.Action<object> pointRewardCallback = delegate(object resPoint) {
			resPointReward = (resPoint as NetworkRequestEventPointRewardListGet.Response);
		};
		yield return StartCoroutine(LimitedEventAPI.CallPointRewardListGet(this.m_LimitedEventId, pointRewardCallback));
		if (resPointReward == null || resPointReward.result_code != 0) {
			this.m_IsPlaying = false;
		} else {
			System.Action<object> rankingRewardCallback = delegate(object resPoint) {
				resRankingReward = (resPoint as NetworkRequestEventRankingRewardListGet.Response);
			};
			yield return StartCoroutine(LimitedEventAPI.CallRankingRewardListGet(this.m_LimitedEventId, rankingRewardCallback));
			if (resRankingReward == null || resRankingReward.result_code != 0) {
				this.m_IsPlaying = false;
			} else {
				System.Action<object> ekidenRewardCallback = delegate(object resPoint) {
					resEkidenReward = (resPoint as NetworkRequestEventEkidenRewardGet.Response);
				};
				yield return StartCoroutine(LimitedEventAPI.CallEkidenRewardListGet(this.m_EkidenGroupId, ekidenRewardCallback));
				if (resEkidenReward == null || resEkidenReward.result_code != 0) {
					this.m_IsPlaying = false;
				} else {
					LimitedEventRewardWindow.OpenParameter param = new LimitedEventRewardWindow.OpenParameter();
					param.EventId = this.m_LimitedEventId;
					// The reward dialog gets the limited event point, not the ekiden player point
					// used on this screen.
					param.NowEventPoint = this.m_LimitedEventPoint;
					param.NowWinCount = resEkidenReward.winCount;
					param.EventIconName = LimitedEventUserInfoDisplay.EventPointIconName(this.m_LimitedEventId);
					param.PointRewardDataList = resPointReward.rewards;
					param.RankingRewardDataList = resRankingReward.rewards;
					param.WinRewardDataList = resEkidenReward.rewards;
					DialogParameter.OpenParameter dialogParam = new DialogParameter.OpenParameter(string.Empty, string.Empty, null, param);
					MenuDialogManager.OnDialogClose closeEvent = delegate(object arg) {
						this.m_IsPlaying = false;
					};
					App.SingletonMonoBehaviour<MenuDialogManager>.Instance.OpenDialog(MenuDialogId.LimitedEventReward, closeEvent, dialogParam, true);
				}
			}
		}
	}

	/// <summary>
	/// Fetches the ranking rewards, then opens the ranking dialog; a failed request only clears
	/// m_IsPlaying.
	/// </summary>
	private System.Collections.IEnumerator OpenRankingWindow() {
		NetworkRequestEventRankingRewardListGet.Response resRankingReward = null;
		System.Action<object> rankingRewardCallback = delegate(object resPoint) {
			resRankingReward = (resPoint as NetworkRequestEventRankingRewardListGet.Response);
		};
		yield return StartCoroutine(LimitedEventAPI.CallRankingRewardListGet(this.m_LimitedEventId, rankingRewardCallback));
		if (resRankingReward == null || resRankingReward.result_code != 0) {
			this.m_IsPlaying = false;
		} else {
			LimitedEventRankingWindow.OpenParameter param = new LimitedEventRankingWindow.OpenParameter();
			param.EventId = this.m_LimitedEventId;
			param.UserRank = this.m_LimitedEventRanking;
			param.EventPoint = this.m_LimitedEventPoint;
			// Results are shown only for the EkidenRanking category; the ranking layout in
			// SetupDisplay is shown for Ranking and HappyRanking.
			param.IsShowResult = (this.m_LimitedEventData.EventCategory == GameDefs.LimitedEventCategory.EkidenRanking);
			param.RankingRewardDataList = resRankingReward.rewards;
			DialogParameter.OpenParameter dialogParam = new DialogParameter.OpenParameter(string.Empty, string.Empty, null, param);
			MenuDialogManager.OnDialogClose closeEvent = delegate(object arg) {
				this.m_IsPlaying = false;
			};
			App.SingletonMonoBehaviour<MenuDialogManager>.Instance.OpenDialog(MenuDialogId.LimitedEventRanking, closeEvent, dialogParam, true);
			yield return null;
		}
	}

	/// <summary>
	/// Everything before the yield runs at once inside StartCoroutine: the cheer flow starts, the
	/// cheer button is switched, and the busy flag is cleared.
	/// </summary>
	private System.Collections.IEnumerator GetEkidenCheerPoint() {
		App.SingletonMonoBehaviour<MenuDialogManager>.Instance.StartEkidenCheerPointFlow();
		this.m_UserEventInfoDisplay.SetCheerButtonStateChange(false, this.m_IsInterval);
		this.m_IsPlaying = false;
		yield return null;
	}

	/// <summary>
	/// The flag is left set because this dialog is closing, so later taps are ignored.
	/// </summary>
	public void OnCloseButton() {
		if (this.m_IsPlaying) {
			return;
		}
		this.m_IsPlaying = true;
		App.SingletonMonoBehaviour<MenuDialogManager>.Instance.CloseDialog(this);
	}

	/// <summary>
	/// Closes the dialog identified as SystemDialogLast, then opens the mission list on the event
	/// category, and closes this window last.
	/// </summary>
	public void OnMissionButton() {
		if (this.m_IsPlaying) {
			return;
		}
		this.m_IsPlaying = true;
		App.SingletonMonoBehaviour<MenuDialogManager>.Instance.CloseDialog(MenuDialogId.SystemDialogLast);
		MissionScrollWindow.OpenParameter param = new MissionScrollWindow.OpenParameter();
		param.OpenCategory = MissionDefs.Category.Event;
		param.IsNeedMove = true;
		DialogParameter.OpenParameter dialogParam = new DialogParameter.OpenParameter(string.Empty, string.Empty, null, param);
		App.SingletonMonoBehaviour<MenuDialogManager>.Instance.OpenDialog(MenuDialogId.Mission, null, dialogParam);
		App.SingletonMonoBehaviour<MenuDialogManager>.Instance.CloseDialog(this);
	}

	/// <summary>
	/// Fades the full-screen image in over 0.5 seconds, when the menu controller exists, then opens
	/// the shop top dialog and closes this window.
	/// </summary>
	public void OnShopButton() {
		if (this.m_IsPlaying) {
			return;
		}
		this.m_IsPlaying = true;
		if (App.SingletonMonoBehaviour<GameMenuController>.Instance != null) {
			App.SingletonMonoBehaviour<GameMenuController>.Instance.FullScreenImageSetFade(true, 0.5f);
		}
		ShopTopWindow.OpenParameter param = new ShopTopWindow.OpenParameter();
		DialogParameter.OpenParameter dialogParam = new DialogParameter.OpenParameter(string.Empty, string.Empty, null, param);
		App.SingletonMonoBehaviour<MenuDialogManager>.Instance.OpenDialog(MenuDialogId.ShopTop, null, dialogParam, false);
		App.SingletonMonoBehaviour<MenuDialogManager>.Instance.CloseDialog(this);
	}

	/// <summary>
	/// Same order as the shop button, but opens the full-screen gacha dialog.
	/// </summary>
	public void OnGachaButton() {
		if (this.m_IsPlaying) {
			return;
		}
		this.m_IsPlaying = true;
		if (App.SingletonMonoBehaviour<GameMenuController>.Instance != null) {
			App.SingletonMonoBehaviour<GameMenuController>.Instance.FullScreenImageSetFade(true, 0.5f);
		}
		GachaFullWindow.OpenParameter param = new GachaFullWindow.OpenParameter();
		DialogParameter.OpenParameter dialogParam = new DialogParameter.OpenParameter(string.Empty, string.Empty, null, param);
		App.SingletonMonoBehaviour<MenuDialogManager>.Instance.OpenDialog(MenuDialogId.GachaFull, null, dialogParam, false);
		App.SingletonMonoBehaviour<MenuDialogManager>.Instance.CloseDialog(this);
	}

	/// <summary>
	/// With a detail id of 0 nothing happens and the flag stays clear. Otherwise the URL is the
	/// notice base plus a master text looked up by detail id, and closing the detail dialog clears
	/// the flag.
	/// </summary>
	public void OnDetailButton() {
		if (this.m_IsPlaying) {
			return;
		}
		if (this.m_LimitedEventDetailId != 0) {
			this.m_IsPlaying = true;
			LimitedEventDetailWindow.OpenParameter param = new LimitedEventDetailWindow.OpenParameter();
			param.LimitedEventUrl = NetWorkURL.GetURLNotice() + App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterTextData(MasterDataManager.TextCategory.LimitedEventUrl, this.m_LimitedEventDetailId).Text;
			DialogParameter.OpenParameter dialogParam = new DialogParameter.OpenParameter(string.Empty, string.Empty, null, param);
			MenuDialogManager.OnDialogClose closeEvent = delegate(object arg) {
				this.m_IsPlaying = false;
			};
			App.SingletonMonoBehaviour<MenuDialogManager>.Instance.OpenDialog(MenuDialogId.LimitedEventDetail, closeEvent, dialogParam, false);
		}
	}

	/// <summary>
	/// The flag is set before the coroutine starts, so a second tap is ignored until the coroutine
	/// or the reward dialog clears it.
	/// </summary>
	public void OnRewardButton() {
		if (!this.m_IsPlaying) {
			this.m_IsPlaying = true;
			this.StartCoroutine(this.OpenRewardWindow());
		}
	}

	/// <summary>
	/// Same guard as the reward button; OpenRankingWindow or the ranking dialog's close callback
	/// clears the flag.
	/// </summary>
	public void OnRankingButton() {
		if (!this.m_IsPlaying) {
			this.m_IsPlaying = true;
			this.StartCoroutine(this.OpenRankingWindow());
		}
	}

	/// <summary>
	/// Opens a yes/no dialog. Its body is one text, a blank line, the player's cheer point in a
	/// size 40 rich-text span, another blank line and a closing text.
	/// </summary>
	public static void OpenCheerStartDiarog(System.Action callback = null, System.Action callbackclose = null) {
		MenuDialogTwoButtons.OpenParameter twoParam = new MenuDialogTwoButtons.OpenParameter();
		string _t1 = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Home, 3540001);
		string _t2 = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Home, 3540002) + "\n\n";
		string _t3 = "<size=40>" + string.Format(App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Home, 3540003), App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.CalcEkidenCheerPoint(App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_PlayWorld)) + "</size>\n\n";
		string _t4 = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Home, 3540004);
		DialogParameter.OpenParameter param = new DialogParameter.OpenParameter(_t1, _t2 + _t3 + _t4, null, twoParam);
		// A result of 0 runs callback, then closes every dialog and runs callbackclose when that
		// finishes. Any other result, or no close parameter, runs only callbackclose, so
		// callbackclose runs on both paths.
		MenuDialogManager.OnDialogClose closeEvent = delegate(object arg) {
			DialogParameter.CloseParameter twoBtnParam = arg as DialogParameter.CloseParameter;
			if (twoBtnParam == null || twoBtnParam.Result != 0) {
				if (callbackclose != null) {
					callbackclose();
				}
			} else {
				if (callback != null) {
					callback();
				}
				System.Action closeCallback = delegate {
					if (callbackclose != null) {
						callbackclose();
					}
				};
				App.SingletonMonoBehaviour<MenuDialogManager>.Instance.CloseAllDialog(closeCallback);
			}
		};
		App.SingletonMonoBehaviour<MenuDialogManager>.Instance.OpenDialog(MenuDialogId.MenuDialogYesNo, closeEvent, param);
	}

	/// <summary>
	/// On the confirm path the flag is cleared, the menu and camera are locked, and the deco parts
	/// are closed outside the Deco phase. The cheer coroutine then starts. Its body before the
	/// first yield runs while the yes/no dialog is still closing.
	/// </summary>
	public void OnCheerButton() {
		if (this.m_IsPlaying) {
			return;
		}
		m_IsPlaying = true;
		OpenCheerStartDiarog(delegate
		{
			this.m_IsPlaying = false;
			if (App.SingletonMonoBehaviour<GameMenuController>.Instance != null)
			{
				App.SingletonMonoBehaviour<GameMenuController>.Instance.SetInteractable(false);
				App.SingletonMonoBehaviour<GameMenuController>.Instance.CloseMenuAdditionalLink();
				App.SingletonMonoBehaviour<GameMenuController>.Instance.CloseRotationBanner();
				App.SingletonMonoBehaviour<GameMenuController>.Instance.CloseGlobalMenu();
			}
			if (App.SingletonMonoBehaviour<GameCameraController>.Instance != null)
			{
				App.SingletonMonoBehaviour<GameCameraController>.Instance.SetScrollEnable(false);
			}
			if (App.SingletonMonoBehaviour<GameSceneController>.Instance.currentPhase != GameSceneController.GamePhase.Deco)
			{
				App.SingletonMonoBehaviour<GameMenuController>.Instance.CloseDecoPartsList();
				App.SingletonMonoBehaviour<GameMenuController>.Instance.SetDecoPartsActive(false);
			}
			StartCoroutine(GetEkidenCheerPoint());
		}, delegate
		{
			// Runs on both paths of the dialog, including after the confirm path has already
			// cleared the flag.
			this.m_IsPlaying = false;
		});
	}

	/// <summary>
	/// Locks the menu and camera like the cheer button's confirm path, but closes only this window
	/// and leaves the global menu open. The window is closed before the cheer coroutine starts.
	/// </summary>
	public void CheerStartAction() {
		if (App.SingletonMonoBehaviour<GameMenuController>.Instance != null) {
			App.SingletonMonoBehaviour<GameMenuController>.Instance.SetInteractable(false);
			App.SingletonMonoBehaviour<GameMenuController>.Instance.CloseMenuAdditionalLink();
			App.SingletonMonoBehaviour<GameMenuController>.Instance.CloseRotationBanner();
		}
		if (App.SingletonMonoBehaviour<GameCameraController>.Instance != null) {
			App.SingletonMonoBehaviour<GameCameraController>.Instance.SetScrollEnable(false);
		}
		App.SingletonMonoBehaviour<MenuDialogManager>.Instance.CloseDialog(this);
		if (App.SingletonMonoBehaviour<GameSceneController>.Instance.currentPhase != GameSceneController.GamePhase.Deco) {
			App.SingletonMonoBehaviour<GameMenuController>.Instance.CloseDecoPartsList();
			App.SingletonMonoBehaviour<GameMenuController>.Instance.SetDecoPartsActive(false);
		}
		StartCoroutine(GetEkidenCheerPoint());
	}
}
