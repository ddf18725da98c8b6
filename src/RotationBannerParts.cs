/*
 * Shows a rotating strip of up to 20 banner images fetched from the profile's banner list, and
 * turns a tap on the shown banner into a shop, gacha, news, help or mission dialog. Initialize
 * starts InitialFlow, which loads each banner in list order into m_TextureCache and puts the first
 * one on the center image. Update then counts frames and starts PlayLeft whenever the count passes
 * m_RotationTimerNext. PlayLeft and PlayRight move m_TargetIndex around the cache with
 * wrap-around, and JumpToLink reads the same index from the banner list, so a texture and its link
 * line up by position. Shared flags gate the flow: m_IsAnimation and m_IsBannerOpened block
 * clicks, while m_IsForceStop and m_IsAlreadyClose halt rotation.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class RotationBannerParts : MonoBehaviour {

	[SerializeField] private RawImage m_RotationCenterBanner;
	[SerializeField] private RawImage m_RotationLeftBanner;
	[SerializeField] private RawImage m_RotationRightBanner;
	[SerializeField] private GameObject m_RotationBannerObject;
	[SerializeField] private Animator m_RotationBannerIOAnimator;
	[SerializeField] private Animator m_RotationBannerInnerAnimator;
	[SerializeField] private Button[] m_RotatinoBannerButtons;

	/// <summary>
	/// Position of the center banner, used as an index into both m_TextureCache and the profile
	/// banner list; it starts at 0 to match the first texture InitialFlow shows.
	/// </summary>
	private int m_TargetIndex;
	/// <summary>
	/// Counts Update frames, not seconds, so the rotation interval varies with frame rate; every
	/// slide and button handler resets it to 0.
	/// </summary>
	private int m_RotationTimer;
	private bool m_IsAnimation;

	/// <summary>
	/// Only the close button sets this; once it is true, Update stops rotating and PlayOpen does
	/// nothing, and nothing in this class clears it.
	/// </summary>
	private bool m_IsAlreadyClose;
	/// <summary>
	/// InitialFlow turns this on when a first texture exists, PlayOpen turns it on, and PlayClose
	/// turns it off; Update advances the timer only while it is true.
	/// </summary>
	private bool m_CanAnimation;
	private bool m_IsForceStop;

	/// <summary>
	/// True from the moment a link dialog is requested until its close callback runs, including the
	/// network waits in OpenCordeShopFlow; it blocks every click handler.
	/// </summary>
	private bool m_IsBannerOpened;

	/// <summary>
	/// Trace: the timer climbs from 0 to 101, and on the next frame 101 &gt; 100 starts a slide, so
	/// an automatic slide begins about every 102 frames.
	/// </summary>
	private int m_RotationTimerNext = 100;

	[SerializeField] private UIRawImageDownload m_ImageCache;
	[SerializeField] private RawImage m_ImagePool;
	[SerializeField] private List<Texture> m_TextureCache = new List<Texture>();

	public void SetTextureCache(Texture texture) {
		// Textures past the twentieth are dropped, so later list entries never rotate into view.
		if (m_TextureCache.Count < 20) {
			m_TextureCache.Add(texture);
		}
	}

	public Texture GetTextureCache(int index) {
		// Returns null for an index at or past the end, which InitialFlow uses to detect an empty
		// cache.
		if (m_TextureCache != null && index < m_TextureCache.Count) {
			return m_TextureCache[index];
		}
		return null;
	}

	/// <summary>
	/// チュートリアル中かどうか判定し、バナーを初期化する
	/// </summary>
	public void Initialize() {
		// During an active tutorial the strip is hidden and nothing loads; PlayOpenFromTutorial
		// runs this again later.
		if (TutorialManager.Instance != null && TutorialManager.Instance.IsNowEnableTutorial()) {
			if (m_RotationBannerObject != null) {
				m_RotationBannerObject.SetActive(false);
			}
		} else {
			StartCoroutine(InitialFlow());
		}
	}
		
	void Update() {
		if (m_IsForceStop) {
			return;
		}

		if (!m_IsAlreadyClose) {
			if (m_CanAnimation) {
				if (m_RotationTimer > m_RotationTimerNext) {

					// If a slide is already running, the timer is still reset, so that tick is
					// skipped rather than queued.
					if (!m_IsAnimation) {
						StartCoroutine(PlayLeft());
					}

					m_RotationTimer = 0;
				}
				else {
					m_RotationTimer++;
				}
			}
		}
	}

	private IEnumerator InitialFlow() {
		// After WaitBannerLoading destroys the download object, Unity's object equality makes it
		// compare equal to null, so a later run stops here without touching the cache or
		// m_CanAnimation.
		if (m_ImageCache == null || m_ImagePool == null) {
			yield break;
		}

		yield return StartCoroutine(WaitBannerLoading());

		// When the first cache entry is null or missing, the strip is hidden and automatic
		// rotation stays off.
		Texture setTexture = GetTextureCache(0);
		if (setTexture != null) {
			if (m_RotationCenterBanner != null) {
				m_RotationCenterBanner.texture = setTexture;
				m_RotationCenterBanner.enabled = true;

				m_CanAnimation = true;
			}
		}
		else {
			if (m_RotationBannerObject != null) {
				m_RotationBannerObject.SetActive(false);
			}
			
			m_CanAnimation = false;
		}

		yield return null;
	}

	/// <summary>
	/// バナー読み込みコルーチン
	/// </summary>
	private IEnumerator WaitBannerLoading() {
		// With an empty or null list, the method ends before the download object is destroyed.
		List<NWBannerGet.BannerInfo> bannerList = UserDataManager.Instance.Profile.GetRotationBannerList();
		if (bannerList == null || bannerList.Count <= 0) {
			yield break;
		}
            
		for (int i = 0; i < bannerList.Count; i++) {

			// Requests run one at a time in list order, so cache index i corresponds to
			// bannerList[i].
			m_ImageCache.SetTextureURL(NetWorkURL.GetURLBaseImage() + bannerList[i].image_path);

			while (!m_ImageCache.IsDone) {
				yield return null;
			}

			// One extra frame passes after IsDone, and then whatever texture m_ImagePool holds at
			// that moment is cached.
			yield return null;

			SetTextureCache(m_ImagePool.texture);

			yield return null;
		}

		Destroy(m_ImageCache.gameObject);
		yield return null;
	}

	/// <summary>
	/// 操作可能に
	/// </summary>
	public void SetInteractable(bool state) {
		// With no buttons assigned, the method returns before m_IsForceStop changes, so rotation
		// is not paused either.
		if (m_RotatinoBannerButtons == null || m_RotatinoBannerButtons.Length <= 0) {
			return;
		}

		for (int i = 0; i < m_RotatinoBannerButtons.Length; i++) {
			m_RotatinoBannerButtons[i].interactable = state;
		}

		if (state) {
			m_IsForceStop = false;
		}
		else {
			m_IsForceStop = true;
		}
	}
		
	private IEnumerator PlayLeft() {

		m_IsAnimation = true;

		if (m_RotationBannerInnerAnimator != null) {
			// Wraps forward: with 3 textures, index 2 becomes 0; with an empty cache it stays 0
			// and GetTextureCache returns null.
			if (m_TargetIndex + 1 < m_TextureCache.Count) {
				++m_TargetIndex;
			}
			else {
				m_TargetIndex = 0;
			}
			
			Texture setTexture = GetTextureCache(m_TargetIndex);
			// The next texture goes on the right image before the Left clip plays and onto the
			// center only after the clip ends, so the Idle reset shows the new banner.
			if (m_RotationRightBanner != null) {
				m_RotationRightBanner.texture = setTexture;
			}
			
			m_RotationBannerInnerAnimator.Play("Left", 0, 0.0f);
			// One frame passes so the animator has entered the new state before WaitForAnimation
			// watches layer 0.
			yield return null;

			yield return new WaitForAnimation(m_RotationBannerInnerAnimator, 0);
			yield return null;

			if (m_RotationCenterBanner != null) {
				m_RotationCenterBanner.texture = setTexture;
			}

			m_RotationBannerInnerAnimator.Play("Idle");
		}

		// The flags are cleared even when there is no inner animator, in which case the index does
		// not change.
		m_IsAnimation = false;
		m_RotationTimer = 0;

		yield return null;
	}

	private IEnumerator PlayRight() {

		m_IsAnimation = true;

		if (m_RotationBannerInnerAnimator != null) {
			// Wraps backward: from index 0 with 3 textures, the index becomes 2.
			if (m_TargetIndex - 1 >= 0) {
				--m_TargetIndex;
			} 
			else {
				m_TargetIndex = m_TextureCache.Count - 1;
			}

			Texture setTexture = GetTextureCache(m_TargetIndex);
			if (m_RotationLeftBanner != null) {
				m_RotationLeftBanner.texture = setTexture;
			}

			m_RotationBannerInnerAnimator.Play("Right", 0, 0.0f);
			yield return null;

			yield return new WaitForAnimation(m_RotationBannerInnerAnimator, 0);
			yield return null;

			if (m_RotationCenterBanner != null) {
				m_RotationCenterBanner.texture = setTexture;
			}

			m_RotationBannerInnerAnimator.Play("Idle");
		}

		m_IsAnimation = false;
		m_RotationTimer = 0;

		yield return null;
	}

	public void PlayClose() {
		m_IsAnimation = false;
		m_CanAnimation = false;

		m_RotationTimer = 0;

		StartCoroutine(PlayCloseFlow());
	}

	private IEnumerator PlayCloseFlow() {
		if (m_RotationBannerIOAnimator != null) {
			m_RotationBannerIOAnimator.Play("OUT");
			yield return null;

			yield return new WaitForAnimation(m_RotationBannerIOAnimator, 0);
			yield return null;
		}

		yield return null;
	}

	public void PlayOpen() {
		// Once the close button has been used, reopening is refused, so automatic rotation stays
		// off.
		if (m_IsAlreadyClose) {
			return;
		}

		m_IsAnimation = false;
		m_CanAnimation = true;

		m_RotationTimer = 0;

		StartCoroutine(PlayOpenFlow());
	}

	private IEnumerator PlayOpenFlow() {

		if (m_RotationBannerObject != null && m_RotationBannerInnerAnimator != null) {
			m_RotationBannerInnerAnimator.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
		}

		if (m_RotationBannerIOAnimator != null) {
			m_RotationBannerIOAnimator.Play("IN");
			yield return null;

			yield return new WaitForAnimation(m_RotationBannerIOAnimator, 0);
			yield return null;
		}

		yield return null;
	}

	/// <summary>
	/// Activates the strip and then reruns Initialize, so if the tutorial is still enabled the
	/// strip is hidden again at once; m_CanAnimation is left for InitialFlow to set.
	/// </summary>
	public void PlayOpenFromTutorial() {
		m_IsAnimation = false;
		m_RotationTimer = 0;

		if (m_RotationBannerObject != null) {
			m_RotationBannerObject.SetActive(true);
		}

		Initialize();
	}

	/// <summary>
	/// リンクIDに応じて各ウィンドウのオープン処理
	/// </summary>
	private void JumpToLink() {
		m_RotationTimer = 0;

		List<NWBannerGet.BannerInfo> bannerList = UserDataManager.Instance.Profile.GetRotationBannerList();
		if (bannerList == null || bannerList.Count <= 0) {
			return;
		}

		// Guards against an index beyond the list currently held by the profile.
		if (m_TargetIndex >= bannerList.Count) {
			return;
		}

		int linkID = bannerList[m_TargetIndex].link_id;
		string url = bannerList[m_TargetIndex].link_url;

		// Link IDs 1–4 pick a shop tab, 5 opens gacha, 6 the Corde shop, 8 news, 9 help and 10–13
		// a mission category; other values open nothing but are still logged.
		switch(linkID) {
			case 1:
				OpenShopWindow(ShopTopWindow.ShopSelect.Osusume);
				break;
			case 2:
				OpenShopWindow(ShopTopWindow.ShopSelect.Benriitem);
				break;
			case 3:
				OpenShopWindow(ShopTopWindow.ShopSelect.Diamond);
				break;
			case 4:
				OpenShopWindow(ShopTopWindow.ShopSelect.Coin);
				break;
			case 5:
				OpenGachaWindow();
				break;
			case 6:
				OpenCordeShopWindow();
				break;
			case 7:
				OpenEventTopWindow(url);
				break;
			case 8:
				OpenNewsWindow(url);
				break;
			case 9:
				OpenHelpWindow(url);
				break;
			case 10:
				OpenMissionWindow(MissionDefs.Category.Event);
				break;
			case 11:
				OpenMissionWindow(MissionDefs.Category.Daily);
				break;
			case 12:
				OpenMissionWindow(MissionDefs.Category.Main);
				break;
			case 13:
				OpenMissionWindow(MissionDefs.Category.Campaign);
				break;
			default:
				break;
		}

		Debug.Log("TargetID: " + m_TargetIndex.ToString() + " Link ID: " + linkID.ToString() + " URL: " + url);
	}

	private void OpenShopWindow(ShopTopWindow.ShopSelect selection) {
		m_IsBannerOpened = true;

		if (GameMenuController.Instance != null) {
			GameMenuController.Instance.FullScreenImageSetFade(true, 0.5f);
		}

		ShopTopWindow.OpenParameter customParam = new ShopTopWindow.OpenParameter();
		customParam.ForceMove = true;
		customParam.SelectShop = selection;

		DialogParameter.OpenParameter openParam = new DialogParameter.OpenParameter(string.Empty, string.Empty, null, customParam, TextAnchor.UpperCenter);
		MenuDialogManager.OnDialogClose callback = delegate(object arg) {
			m_IsBannerOpened = false;
		};

		MenuDialogManager.Instance.OpenDialog(MenuDialogId.ShopTop, callback, openParam, false);

		// Resets one entry of the profile's notification flags, then asks the global menu to
		// refresh its notice marks.
		UserDataManager.Instance.Profile.m_NotificationFlag[3] = 0;

		if (GameMenuController.Instance != null) {
			GameMenuController.Instance.SetGlobalMenuNoticeMarkUpdate();
		}
	}

	private void OpenGachaWindow() {
		m_IsBannerOpened = true;

		GachaFullWindow.OpenParameter customParam = new GachaFullWindow.OpenParameter();
		DialogParameter.OpenParameter openParam = new DialogParameter.OpenParameter(string.Empty, string.Empty, null, customParam, TextAnchor.UpperCenter);
		MenuDialogManager.OnDialogClose callback = delegate(object arg) {
			m_IsBannerOpened = false;
		};

		MenuDialogManager.Instance.OpenDialog(MenuDialogId.GachaFull, callback, openParam, false);
	}

	private void OpenCordeShopWindow() {
		StartCoroutine(OpenCordeShopFlow());
	}

	private IEnumerator OpenCordeShopFlow() {
		// Set before the requests so taps are blocked during both network waits; each failure path
		// clears it because no dialog will call back.
		m_IsBannerOpened = true;

		List<NWBannerGet.BannerInfo> bannerList = new List<NWBannerGet.BannerInfo>();

		// A zero handle skips this request and its banners, but the flow continues.
		int handle = NetworkManager.Instance.Request(new NetworkRequestBannerGet(1));
		if (handle != 0) {
			while (!NetworkManager.Instance.RequestIsDone(handle)) {
				yield return null;
			}

			NetworkRequestBannerGet res = NetworkManager.Instance.GetRequestObj(handle) as NetworkRequestBannerGet;
			if (res != null && res.response.result_code == 0) {
				// Banners from request 1 come before those from request 2 in the array passed to
				// the dialog.
				bannerList.AddRange(res.response.banner);
                NetworkManager.Instance.Destroy(handle);
            }
			else {
                NetworkManager.Instance.Destroy(handle);
				m_IsBannerOpened = false;
				yield break;
			}
		}

		yield return null;

		int handleEvent = NetworkManager.Instance.Request(new NetworkRequestBannerGet(2));
		if (handleEvent != 0) {
			while (!NetworkManager.Instance.RequestIsDone(handleEvent)) {
				yield return null;
			}

			NetworkRequestBannerGet resEvent = NetworkManager.Instance.GetRequestObj(handleEvent) as NetworkRequestBannerGet;
			if (resEvent != null && resEvent.response.result_code == 0) {
				bannerList.AddRange(resEvent.response.banner);
                NetworkManager.Instance.Destroy(handleEvent);
            }
			else {
                NetworkManager.Instance.Destroy(handleEvent);
				m_IsBannerOpened = false;
				yield break;
			}
		}

		CordeShopFullWindow.OpenParameter customParam = new CordeShopFullWindow.OpenParameter();
		customParam.Banners = bannerList.ToArray();
		DialogParameter.OpenParameter openParam = new DialogParameter.OpenParameter(string.Empty, string.Empty, null, customParam, TextAnchor.UpperCenter);
		MenuDialogManager.OnDialogClose callback = delegate(object arg) {
			m_IsBannerOpened = false;
		};

		MenuDialogManager.Instance.OpenDialog(MenuDialogId.CordeShopFull, callback, openParam, false);

		yield return null;
	}

	private void OpenNewsWindow(string url) {
		m_IsBannerOpened = true;

		// An empty URL opens the news list dialog; otherwise the URL is appended to the notice
		// base and shown in a web view titled from Home master text.
		if (string.IsNullOrEmpty(url)) {
			NewsWindow.OpenParameter customParam = new NewsWindow.OpenParameter();
			DialogParameter.OpenParameter openParam = new DialogParameter.OpenParameter(string.Empty, string.Empty, null, customParam, TextAnchor.UpperCenter);
			MenuDialogManager.OnDialogClose callback = delegate(object arg) {
				m_IsBannerOpened = false;
			};

			MenuDialogManager.Instance.OpenDialog(MenuDialogId.News, callback, openParam, false);
		}
		else {
			WebViewDisplayWindow.OpenParameter customParam = new WebViewDisplayWindow.OpenParameter();
			customParam.TitleName = MasterDataManager.Instance.GetMasterTextData(MasterDataManager.TextCategory.Home, 1700001).Text;
			customParam.URL = NetWorkURL.GetURLNotice() + url;
			DialogParameter.OpenParameter openParam = new DialogParameter.OpenParameter(string.Empty, string.Empty, null, customParam, TextAnchor.UpperCenter);
			MenuDialogManager.OnDialogClose callback = delegate(object arg) {
				m_IsBannerOpened = false;
			};

			MenuDialogManager.Instance.OpenDialog(MenuDialogId.WebView, callback, openParam, true);
		}
	}

	private void OpenHelpWindow(string url) {
		m_IsBannerOpened = true;

		// Both branches open the same web view; an empty URL falls back to help.html under the
		// notice base.
		if (string.IsNullOrEmpty(url)) {
			WebViewDisplayWindow.OpenParameter customParam = new WebViewDisplayWindow.OpenParameter();
			customParam.TitleName = "ヘルプ";
			customParam.URL = NetWorkURL.GetURLNotice() + "help.html";
			DialogParameter.OpenParameter openParam = new DialogParameter.OpenParameter(string.Empty, string.Empty, null, customParam, TextAnchor.UpperCenter);
			MenuDialogManager.OnDialogClose callback = delegate(object arg) {
				m_IsBannerOpened = false;
			};

			MenuDialogManager.Instance.OpenDialog(MenuDialogId.WebView, callback, openParam, true);
		}
		else {
			WebViewDisplayWindow.OpenParameter customParam = new WebViewDisplayWindow.OpenParameter();
			customParam.TitleName = "ヘルプ";
			customParam.URL = NetWorkURL.GetURLNotice() + url;
			DialogParameter.OpenParameter openParam = new DialogParameter.OpenParameter(string.Empty, string.Empty, null, customParam, TextAnchor.UpperCenter);
			MenuDialogManager.OnDialogClose callback = delegate(object arg) {
				m_IsBannerOpened = false;
			};

			MenuDialogManager.Instance.OpenDialog(MenuDialogId.WebView, callback, openParam, true);
		}
	}

	private void OpenMissionWindow(MissionDefs.Category selection) {

		// While missions are updating, the tap does nothing and m_IsBannerOpened stays false.
		if (MissionManager.Instance != null && MissionManager.Instance.IsMissionUpdating()) {
			return;
		}

		m_IsBannerOpened = true;

		MissionScrollWindow.OpenParameter customParam = new MissionScrollWindow.OpenParameter();
		customParam.OpenCategory = selection;
		customParam.IsNeedMove = true;

		DialogParameter.OpenParameter openParam = new DialogParameter.OpenParameter(string.Empty, string.Empty, null, customParam, TextAnchor.UpperCenter);
		MenuDialogManager.OnDialogClose callback = delegate(object arg) {
			m_IsBannerOpened = false;
		};

		MenuDialogManager.Instance.OpenDialog(MenuDialogId.Mission, callback, openParam, true);
	}

	private void OpenEventTopWindow(string id) {
	}

	/// <summary>
	/// 左ボタンが押されたときの処理
	/// </summary>
	public void OnClickLeftButton() {
		// Every handler checks in this order: a running slide, an open link dialog, then the
		// scene-wide touch lock. SetNowTouch claims the lock only after the first two checks pass,
		// and the lock check is skipped when GameSceneController is absent.
		if (m_IsAnimation) {
			return;
		}

		if (m_IsBannerOpened) {
			return;
		}

		if (GameSceneController.Instance != null) {
			if (GameSceneController.Instance.isTouch) {
				return;
			}

			GameSceneController.Instance.SetNowTouch();
		}

		m_RotationTimer = 0;
		StartCoroutine(PlayLeft());
	}

	/// <summary>
	/// 右ボタンが押されたときの処理
	/// </summary>
	public void OnClickRightButton() {
		if (m_IsAnimation) {
			return;
		}

		if (m_IsBannerOpened) {
			return;
		}

		if (GameSceneController.Instance != null) {
			if (GameSceneController.Instance.isTouch) {
				return;
			}

			GameSceneController.Instance.SetNowTouch();
		}

		m_RotationTimer = 0;
		StartCoroutine(PlayRight());
	}

	/// <summary>
	/// 閉じるボタンが押されたときの処理
	/// </summary>
	public void OnClickCloseButton() {
		if (m_IsAnimation) {
			return;
		}

		if (m_IsBannerOpened) {
			return;
		}

		if (GameSceneController.Instance != null) {
			if (GameSceneController.Instance.isTouch) {
				return;
			}

			GameSceneController.Instance.SetNowTouch();
		}

		// Set before PlayClose so PlayOpen and Update treat the strip as closed from then on.
		m_IsAlreadyClose = true;
		m_RotationTimer = 0;

		PlayClose();
	}

	/// <summary>
	/// バナーがタップされたときに呼ばれる処理
	/// </summary>
	public void OnClickBanner() {
		if (m_IsAnimation) {
			return;
		}

		if (m_IsBannerOpened) {
			return;
		}

		if (GameSceneController.Instance != null) {
			if (GameSceneController.Instance.isTouch) {
				return;
			}

			GameSceneController.Instance.SetNowTouch();
		}

		// m_TargetIndex matches the center texture here, because taps are refused while a slide
		// has moved the index but not yet the center image.
		JumpToLink();
	}
}
