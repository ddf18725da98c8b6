/*
 * Shop top dialog offering shop categories under a header that it instantiates in Open. A category
 * tap must pass a shared touch lock (GameSceneController) and the window's m_IsSelected flag. It
 * then opens a GameMoneyShopAll dialog for that category, hides the category buttons and rewires
 * the header's button. The costume category instead fetches two banner lists and replaces this
 * window with a CordeShopFull dialog. With OpenParameter.ForceMove set, OnOpenAnimEnd jumps
 * straight to the chosen shop and OnForeground closes this window. Close returns the close
 * parameter last received from a child shop dialog.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class ShopTopWindow : MenuDialogBase
{
	/// <summary>
	/// In forced mode the m_IsSelected check is skipped, because the forced jump through
	/// ItemClickAction has already set it and the close would otherwise be blocked; forced mode
	/// also uses the argument-less CloseDialog rather than closing this window by reference.
	/// </summary>
	public void OnCloseButton()
	{
		if(!m_ForceMove)
		{
			if (m_IsSelected == true) {
				return;
			}
		}

		// isTouch and SetNowTouch serve as a shared guard so a second tap is not handled; when no
		// GameSceneController exists the guard is skipped. The category and back buttons below
		// repeat the same guard.
		if (GameSceneController.Instance != null) {
			if (GameSceneController.Instance.isTouch) {
				return;
			}
			GameSceneController.Instance.SetNowTouch();
		}

		m_IsSelected = true;	// 二重タップさせないようにする

		if (GameMenuController.Instance != null) {
			GameMenuController.Instance.FullScreenImageSetFade (false, 0.5f);
		}
		if (m_ForceMove)
		{
			MenuDialogManager.Instance.CloseDialog ();
		}
		else
		{
			MenuDialogManager.Instance.CloseDialog (this);
		}

		if (GameSceneController.Instance != null) {
			GameSceneController.Instance.ChangetoDefaultBGM ();
		}
	}



	public void OnOsusumeButton()
	{
		if (GameSceneController.Instance != null) {
			if (GameSceneController.Instance.isTouch) {
				return;
			}
			GameSceneController.Instance.SetNowTouch();
		}

		// ItemClickAction does the m_IsSelected check, so a tap while a shop is already open is
		// dropped there.
		ItemClickAction (ShopSelect.Osusume);
	}

	public void OnBenriitemButton()
	{
		if (GameSceneController.Instance != null) {
			if (GameSceneController.Instance.isTouch) {
				return;
			}
			GameSceneController.Instance.SetNowTouch();
		}

		ItemClickAction (ShopSelect.Benriitem);
	}

	public void OnKisekaeButton()
	{
		if (GameSceneController.Instance != null) {
			if (GameSceneController.Instance.isTouch) {
				return;
			}
			GameSceneController.Instance.SetNowTouch();
		}

		ItemClickAction (ShopSelect.Kisekae);
	}



	public void OnDiamondButton()
	{
		if (GameSceneController.Instance != null) {
			if (GameSceneController.Instance.isTouch) {
				return;
			}
			GameSceneController.Instance.SetNowTouch();
		}

		ItemClickAction (ShopSelect.Diamond);
	}

	public void OnCoinButton()
	{
		if (GameSceneController.Instance != null) {
			if (GameSceneController.Instance.isTouch) {
				return;
			}
			GameSceneController.Instance.SetNowTouch();
		}

		ItemClickAction (ShopSelect.Coin);
	}


	/// <summary>
	/// Header back action while a child shop is open: clears m_IsSelected so a category can be
	/// picked again, shows the buttons, resets the header to TOP wired to OnCloseButton, then calls
	/// the argument-less CloseDialog.
	/// </summary>
	public void OnBackButton()
	{
		if (GameSceneController.Instance != null) {
			if (GameSceneController.Instance.isTouch) {
				return;
			}
			GameSceneController.Instance.SetNowTouch();
		}

		m_IsSelected = false;

		SetShopTopObjectsVisible (true);
		// ヘッダーを書き換えちゃう
		if (m_FullDialogHeaderController != null) {
			m_FullDialogHeaderController.Setup (FullDialogHeaderController.SelectType.TOP, OnCloseButton, false);
		}

		// ダイアログを閉じちゃう
		MenuDialogManager.Instance.CloseDialog ();
	}

	#region public

	public enum ShopSelect
	{
		Top,
		Osusume,
		Benriitem,
		Kisekae,
		Diamond,
		Coin,
	}

	/// <summary>
	/// Argument read by SetCustomParam; ForceMove true makes the window go straight to SelectShop
	/// after the open animation instead of showing the category list.
	/// </summary>
	public class OpenParameter
	{
		public ShopSelect SelectShop;
		public bool ForceMove;
	}

	/// <summary>
	/// Acts only on Diamond, Coin, Osusume and Benriitem; other values do nothing here. It goes
	/// through the button handlers, so the touch guard and m_IsSelected checks still apply.
	/// </summary>
	public void ForceMoveToShop(ShopSelect selectShop)
	{
		switch (selectShop) {
		case ShopSelect.Diamond:
			OnDiamondButton ();
			break;
		case ShopSelect.Coin:
			OnCoinButton ();
			break;
		case ShopSelect.Osusume:
			OnOsusumeButton ();
			break;
		case ShopSelect.Benriitem:
			OnBenriitemButton ();
			break;
		}
	}
	#endregion

	#region private

	/// <summary>
	/// Parent for the header instance created in Open; if it or the prefab is unassigned, no header
	/// is made and every later header update is skipped by its null check.
	/// </summary>
	[SerializeField]
	private GameObject m_FullDialogHeaderRoot;
	[SerializeField]
	private GameObject m_FullDialogHeaderPrefab;
	[SerializeField]
	private Animator m_ShopTopDialogAnimator;
	/// <summary>
	/// Category button objects that SetShopTopObjectsVisible toggles together; any left unassigned
	/// is skipped.
	/// </summary>
	[SerializeField]
	private GameObject m_OsusumeShopObj;
	[SerializeField]
	private GameObject m_BenriitemShopObj;
	[SerializeField]
	private GameObject m_KisekaeShopObj;
	[SerializeField]
	private GameObject m_DiamondShopObj;
	[SerializeField]
	private GameObject m_CoinShopObj;


	//ここから下を引き渡して先に進める
	private bool m_IsSelected;
	/// <summary>
	/// Returned by Close; Open starts it as a fresh CloseParameter, and SetShopCloseParam replaces
	/// it whenever a child shop dialog closes with one.
	/// </summary>
	private GameMoneyShopAllWindow.CloseParameter m_CloseParam;
	private ShopSelect m_ForceMoveShop;
    /// <summary>
    /// Set from OpenParameter in SetCustomParam; false keeps the normal category-list behaviour.
    /// </summary>
    private bool m_ForceMove = false;
	/// <summary>
	/// Header created in Open; each child shop dialog also receives it through
	/// GameMoneyShopAllWindow.OpenParameter.FullDialogHeader and can draw on it.
	/// </summary>
	private FullDialogHeaderController m_FullDialogHeaderController;

	public override void Open (object arg)
	{
		base.Open (arg);

		m_CloseParam = new GameMoneyShopAllWindow.CloseParameter ();

		// Closes the dialog registered under SystemDialogLast before this window is set up.
		App.SingletonMonoBehaviour<MenuDialogManager>.Instance.CloseDialog (MenuDialogId.SystemDialogLast);

		m_IsSelected = false;
		// ヘッダー追加
		if (m_FullDialogHeaderRoot != null && m_FullDialogHeaderPrefab != null) {
			GameObject tmpObj = GameObject.Instantiate(m_FullDialogHeaderPrefab);
			// The prefab's local position and scale are saved before reparenting and restored
			// afterwards, because assigning transform.parent keeps the world transform and so
			// changes the local values.
			Vector3 parentPos = tmpObj.transform.localPosition;
			Vector3 parentScale = tmpObj.transform.localScale;
			tmpObj.transform.parent = m_FullDialogHeaderRoot.transform;
			tmpObj.transform.localPosition = parentPos;
			tmpObj.transform.localScale = parentScale;
			m_FullDialogHeaderController = tmpObj.GetComponent<FullDialogHeaderController> ();

			if (m_FullDialogHeaderController != null) {
				// m_ForceMove is only true here if SetCustomParam has run before this point. A
				// ForceMoveShop value without a case here, such as Top or Kisekae, leaves Setup
				// uncalled.
				if (m_ForceMove) {
					switch (m_ForceMoveShop) {
					case ShopSelect.Diamond:
						m_FullDialogHeaderController.Setup (FullDialogHeaderController.SelectType.DIAMOND, OnCloseButton, false);
						break;
					case ShopSelect.Coin:
						m_FullDialogHeaderController.Setup (FullDialogHeaderController.SelectType.COIN, OnCloseButton, false);
						break;
					case ShopSelect.Osusume:
						m_FullDialogHeaderController.Setup (FullDialogHeaderController.SelectType.OSUSUME, OnCloseButton, false);
						break;
					case ShopSelect.Benriitem:
						m_FullDialogHeaderController.Setup (FullDialogHeaderController.SelectType.BENRI, OnCloseButton, false);
						break;
					default:
						break;
					}



				} else {
					m_FullDialogHeaderController.Setup (FullDialogHeaderController.SelectType.TOP, OnCloseButton, false);
				}
				m_FullDialogHeaderController.SetVisibleParts (true, true, true);
			}
		}
	}

	/// <summary>
	/// Gives the caller the last child shop's close parameter, or the empty one made in Open if no
	/// shop returned one.
	/// </summary>
	public override object Close()
	{
		base.Close ();
		return m_CloseParam;
	}

	public override void OnOpenAnimEnd()
	{
		base.OnOpenAnimEnd ();

        // Forced mode goes straight to the chosen shop and does not make the category buttons
        // visible first.
        if (m_ForceMove)
        {
            ForceMoveToShop(m_ForceMoveShop);
        }
        else
        {
			SetShopTopObjectsVisible (true);

			// Outside a tutorial, if the GlobalShop first-info status holds, this plays a
			// character message, sets m_FirstInfoFlag[11] and saves the user data.
			if (App.SingletonMonoBehaviour<TutorialManager>.Instance.IsNowEnableTutorial () == false) {
				if (App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.IsFirstInfoStatus (MenuDefs.FirstInfoType.GlobalShop)) {
					StartCoroutine (App.SingletonMonoBehaviour<TalkCharacterManager>.Instance.PlayCharacterMessageContinuous (601101));
					App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_FirstInfoFlag [11] = true;
					App.SingletonMonoBehaviour<UserDataManager>.Instance.SaveData ();
				}
			}
        }
	}

	/// <summary>
	/// Any argument other than an OpenParameter leaves the previous forced-mode settings unchanged.
	/// </summary>
	protected override void SetCustomParam(object arg)
	{
		base.SetCustomParam (arg);

        OpenParameter param = arg as OpenParameter;
        if (param == null)
        {
            return;
        }

        m_ForceMove = param.ForceMove;
        m_ForceMoveShop = param.SelectShop;
	}
        
	/// <summary>
	/// In forced mode this fades, closes this window and restores the default BGM. Otherwise it
	/// shows the category buttons, resets and refreshes a TOP header wired to OnCloseButton, and
	/// clears m_IsSelected so a category can be picked again.
	/// </summary>
	public override void OnForeground ()
	{
		base.OnForeground ();

        //以下のコールが来る＝ショップを直接開く事がキャンセルされたはず
		if (m_ForceMove) {
			if (GameMenuController.Instance != null) {
				GameMenuController.Instance.FullScreenImageSetFade (false, 0.5f);
			}
			MenuDialogManager.Instance.CloseDialog (this);
			if (GameSceneController.Instance != null) {
                GameSceneController.Instance.ChangetoDefaultBGM();
			}
			return;
		}

		SetShopTopObjectsVisible (true);

		// ヘッダーを書き換えちゃう
		if (m_FullDialogHeaderController != null) {
			m_FullDialogHeaderController.Setup (FullDialogHeaderController.SelectType.TOP, OnCloseButton, false);
			m_FullDialogHeaderController.UpdateContents();
		}

		m_IsSelected = false;
	}

	/// <summary>
	/// The hardware back key behaves like the close button, tap guards included.
	/// </summary>
	public override void OnAndroidBackButton ()
	{
		base.OnAndroidBackButton ();
		OnCloseButton ();
	}
	#endregion

	#region private

	/// <summary>
	/// Single entry point for opening a category. m_IsSelected blocks a second open until
	/// OnBackButton or OnForeground clears it.
	/// </summary>
	private void ItemClickAction(ShopSelect shopSelect)
	{
		if (m_IsSelected == true) {
			return;
		}

		m_IsSelected = true;

		switch (shopSelect) {
		case ShopSelect.Osusume:
			OpenRecommendShop ();
			break;
		case ShopSelect.Benriitem:
			OpenBenriShop ();
			break;
		case ShopSelect.Kisekae:
			OpenCordeShop ();
			break;
		case ShopSelect.Diamond:
			OpenGemShop ();
			break;
		case ShopSelect.Coin:
			OpenCoinShop ();
			break;
		}
	}
	private void SetShopTopObjectsVisible(bool state)
	{
		if (m_OsusumeShopObj != null) {
			m_OsusumeShopObj.SetActive (state);
		}
		if (m_BenriitemShopObj != null) {
			m_BenriitemShopObj.SetActive (state);
		}
		if (m_KisekaeShopObj != null) {
			m_KisekaeShopObj.SetActive (state);
		}
		if (m_DiamondShopObj != null) {
			m_DiamondShopObj.SetActive (state);
		}
		if (m_CoinShopObj != null) {
			m_CoinShopObj.SetActive (state);
		}
	}

	/// <summary>
	/// Close callback for the child shop dialogs; a null or differently typed argument keeps the
	/// previous m_CloseParam.
	/// </summary>
	private void SetShopCloseParam(object arg)
	{
		GameMoneyShopAllWindow.CloseParameter param = arg as GameMoneyShopAllWindow.CloseParameter;
		if (param == null) {
			return;
		}

		m_CloseParam = param;
	}
		
	/// <summary>
	/// The four GameMoneyShopAll openers differ only in category and header type. Each opens the
	/// shop dialog with SetShopCloseParam as close callback, hides the category buttons, and wires
	/// the header button to OnCloseButton in forced mode or to OnBackButton otherwise, which
	/// returns to the category list.
	/// </summary>
	private void OpenRecommendShop()
	{
		GameMoneyShopAllWindow.OpenParameter param = new GameMoneyShopAllWindow.OpenParameter ();
		param.Category = MenuDefs.ShopType.Recommend;
		param.FullDialogHeader = m_FullDialogHeaderController;

		// Title and message are empty; the shop settings travel as the custom parameter.
		DialogParameter.OpenParameter dialogOpenParam = new DialogParameter.OpenParameter (string.Empty, string.Empty, null, param);
		MenuDialogManager.Instance.OpenDialog (MenuDialogId.GameMoneyShopAll, SetShopCloseParam, dialogOpenParam, false);

		SetShopTopObjectsVisible (false);

		// ヘッダーを書き換える
		if (m_FullDialogHeaderController != null) {
			if (m_ForceMove) {
				m_FullDialogHeaderController.Setup (FullDialogHeaderController.SelectType.OSUSUME, OnCloseButton, false);
			} else {
				m_FullDialogHeaderController.Setup (FullDialogHeaderController.SelectType.OSUSUME, OnBackButton, false);
			}
		}
	}
	private void OpenBenriShop()
	{
		GameMoneyShopAllWindow.OpenParameter param = new GameMoneyShopAllWindow.OpenParameter ();
		param.Category = MenuDefs.ShopType.Benriitem;
		param.FullDialogHeader = m_FullDialogHeaderController;

		DialogParameter.OpenParameter dialogOpenParam = new DialogParameter.OpenParameter (string.Empty, string.Empty, null, param);
		MenuDialogManager.Instance.OpenDialog (MenuDialogId.GameMoneyShopAll, SetShopCloseParam, dialogOpenParam, false);

		SetShopTopObjectsVisible (false);

		// ヘッダーを書き換える
		if (m_FullDialogHeaderController != null) {
			if (m_ForceMove) {
				m_FullDialogHeaderController.Setup (FullDialogHeaderController.SelectType.BENRI, OnCloseButton, false);
			} else {
				m_FullDialogHeaderController.Setup (FullDialogHeaderController.SelectType.BENRI, OnBackButton, false);
			}
		}
	}
	private void OpenGemShop()
	{
		GameMoneyShopAllWindow.OpenParameter param = new GameMoneyShopAllWindow.OpenParameter ();
		param.Category = MenuDefs.ShopType.Gem;
		param.FullDialogHeader = m_FullDialogHeaderController;

		DialogParameter.OpenParameter dialogOpenParam = new DialogParameter.OpenParameter (string.Empty, string.Empty, null, param);
		MenuDialogManager.Instance.OpenDialog (MenuDialogId.GameMoneyShopAll, SetShopCloseParam, dialogOpenParam, false);

		SetShopTopObjectsVisible (false);

		// ヘッダーを書き換える
		if (m_FullDialogHeaderController != null) {
			if (m_ForceMove) {
				m_FullDialogHeaderController.Setup (FullDialogHeaderController.SelectType.DIAMOND, OnCloseButton, false);
			} else {
				m_FullDialogHeaderController.Setup (FullDialogHeaderController.SelectType.DIAMOND, OnBackButton, false);
			}
		}
	}
	private void OpenCoinShop()
	{
		GameMoneyShopAllWindow.OpenParameter param = new GameMoneyShopAllWindow.OpenParameter ();
		param.Category = MenuDefs.ShopType.Coin;
		param.FullDialogHeader = m_FullDialogHeaderController;

		DialogParameter.OpenParameter dialogOpenParam = new DialogParameter.OpenParameter (string.Empty, string.Empty, null, param);
		MenuDialogManager.Instance.OpenDialog (MenuDialogId.GameMoneyShopAll, SetShopCloseParam, dialogOpenParam, false);

		SetShopTopObjectsVisible (false);

		// ヘッダーを書き換える
		if (m_FullDialogHeaderController != null) {
			if (m_ForceMove) {
				m_FullDialogHeaderController.Setup (FullDialogHeaderController.SelectType.COIN, OnCloseButton, false);
			} else {
				m_FullDialogHeaderController.Setup (FullDialogHeaderController.SelectType.COIN, OnBackButton, false);
			}
		}
	}

	private void OpenCordeShop()
	{
		StartCoroutine (OpenCordeShopFlow());
	}

	/// <summary>
	/// Requests banners with NetworkRequestBannerGet(1) and then (2), appending both results to one
	/// list. It then opens CordeShopFull with that list and closes this window. A null or
	/// unsuccessful response to either request ends the coroutine without opening the costume shop.
	/// </summary>
	private IEnumerator OpenCordeShopFlow()
	{
		List<NWBannerGet.BannerInfo> tmpBannerList = new List<NWBannerGet.BannerInfo> ();
		int handle = App.SingletonMonoBehaviour <NetworkManager>.Instance.Request (
			new NetworkRequestBannerGet (1));
		// A handle of 0 means no request was started, so the flow carries on without these
		// banners.
		if (handle != 0) {
			// 通信中
			while (!App.SingletonMonoBehaviour <NetworkManager>.Instance.RequestIsDone (handle)) {
				yield return null;
			}

			NetworkRequestBannerGet resObj = App.SingletonMonoBehaviour <NetworkManager>.Instance.GetRequestObj (handle) as NetworkRequestBannerGet;
			if (resObj != null && resObj.response.result_code == NetworkDefine.ResultCode.SUCCESS) {
				{
					// バナーリスト受け取り
					tmpBannerList.AddRange (resObj.response.banner);
				}
				// The handle is destroyed once its result has been read, on success and on failure
				// alike; the second request does the same.
				App.SingletonMonoBehaviour <NetworkManager>.Instance.Destroy (handle);
			} else {
				App.SingletonMonoBehaviour <NetworkManager>.Instance.Destroy (handle);
				yield break;
			}
		}

		yield return null;

		//同意文 & プライバシーポリシー表記 (商材バナー) 取得
		int handleEvent = App.SingletonMonoBehaviour <NetworkManager>.Instance.Request (
			new NetworkRequestBannerGet (2));
		if (handleEvent != 0) {
			// 通信中
			while (!App.SingletonMonoBehaviour <NetworkManager>.Instance.RequestIsDone (handleEvent)) {
				yield return null;
			}

			NetworkRequestBannerGet resObj = App.SingletonMonoBehaviour <NetworkManager>.Instance.GetRequestObj (handleEvent) as NetworkRequestBannerGet;
			if (resObj != null && resObj.response.result_code == NetworkDefine.ResultCode.SUCCESS) {
				{
					// バナーリスト受け取り
					tmpBannerList.AddRange (resObj.response.banner);
				}
				App.SingletonMonoBehaviour <NetworkManager>.Instance.Destroy (handleEvent);
			} else {
				App.SingletonMonoBehaviour <NetworkManager>.Instance.Destroy (handleEvent);
				yield break;
			}
		}

		CordeShopFullWindow.OpenParameter param = new CordeShopFullWindow.OpenParameter ();
		param.Banners = tmpBannerList.ToArray ();
		DialogParameter.OpenParameter dialogOpenParam = new DialogParameter.OpenParameter (string.Empty, string.Empty, null, param);
		MenuDialogManager.Instance.OpenDialog (MenuDialogId.CordeShopFull, null, dialogOpenParam, false);

		// This window closes as soon as the costume shop opens, so there is no OnBackButton path
		// back to the category list here.
		MenuDialogManager.Instance.CloseDialog (this);

		yield return null;
	}


	private IEnumerator OpenBirthWindow()
	{
		bool isRegisted = false;
		bool isConfirm = false;
		bool isRegistRequest = false;
		int birthYear = 0;
		int birthMonth = 0;

		if (App.SingletonMonoBehaviour <UserDataManager>.Instance.Profile.IsRegistedUserBirth ()) {
			isRegisted = true;
		}

		//非登録の場合
		if (isRegisted == false ) {

			//開く
			BirthInputWindow.OpenParameter param = new BirthInputWindow.OpenParameter ();
			DialogParameter.OpenParameter dialogOpenParam = new DialogParameter.OpenParameter (string.Empty, string.Empty, null, param);

			//コールバック　設定
			MenuDialogManager.OnDialogClose endCallback = delegate(object arg) {

				BirthInputWindow.CloseParameter retParam = arg as BirthInputWindow.CloseParameter;
				if (retParam != null && retParam.Result == DialogParameter.ResultType.Yes) {
					//登録時
					//年月取得
					birthYear = retParam.BirthYear;
					birthMonth = retParam.BirthMonth;
					isConfirm = true;
					isRegistRequest = true;
				} else {
					//キャンセル時
					isConfirm = true;
					m_IsSelected = false;
				}

			};
			App.SingletonMonoBehaviour<MenuDialogManager>.Instance.OpenDialog (MenuDialogId.BirthInput, endCallback, dialogOpenParam);

			while (isConfirm == false) {
				yield return null;
			}

		}


		if (isRegistRequest == true) {
			int handle = App.SingletonMonoBehaviour <NetworkManager>.Instance.Request (new NetworkRequestBirthdaySet(birthYear, birthMonth));
			if (handle != 0) {
				// 通信中
				while (!App.SingletonMonoBehaviour <NetworkManager>.Instance.RequestIsDone (handle)) {
					yield return null;
				}

				NetworkRequestBirthdaySet resObj = App.SingletonMonoBehaviour <NetworkManager>.Instance.GetRequestObj (handle) as NetworkRequestBirthdaySet;
				if (resObj != null && resObj.response.result_code == NetworkDefine.ResultCode.SUCCESS) {
					{
						//更新
						App.SingletonMonoBehaviour <UserDataManager>.Instance.Profile.m_BirthYear = birthYear;
						App.SingletonMonoBehaviour <UserDataManager>.Instance.Profile.m_BirthMonth = birthMonth;
						isRegisted = true;

						//メッセージ表示
						bool isOpen = true;
						MenuDialogDecide.OpenParameter param = new MenuDialogDecide.OpenParameter();
						param.Parent = this.gameObject;
						param.ButtonName = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText (MasterDataManager.TextCategory.Global, 103);
						string strMessage = "生年月を登録しました。";
						DialogParameter.OpenParameter dialogOpenParam = new DialogParameter.OpenParameter (string.Empty, strMessage, null, param);
						MenuDialogManager.OnDialogClose callback = delegate(object arg){
							isOpen = false;
						};
						App.SingletonMonoBehaviour<MenuDialogManager>.Instance.OpenDialog (MenuDialogId.SysDialogStart, callback, dialogOpenParam);


						while (isOpen == true) {
							yield return null;
						}
	

					}
				}
			}

		}



		//登録有り、cancel 未反応
		if (isRegisted == true ) {
			float timer = 0.5f;
			while( timer > 0.0f ){
				timer -= Time.deltaTime;
				yield return null;
			}
			ItemClickAction (ShopSelect.Diamond);
		}
	}

	#endregion
}
