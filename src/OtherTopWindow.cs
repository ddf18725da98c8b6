/*
 * Drives the top menu of the Other section. On open it instantiates a shared header under a root
 * object and points the header's close action at OnCloseButton. Selection buttons go through
 * ItemClickAction, which guards against repeated touches and calls an opener. Each opener shows a
 * sub-dialog or page, hides this window's items and retargets the header to OnBackButton;
 * OnBackButton restores the items, points the header back at close and closes the sub-dialog. The
 * support opener instead builds a mailto link from master text and device data.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class OtherTopWindow : MenuDialogBase
{
	public class OpenParameter
	{
	}

	/// <summary>
	/// Every value except PictorialBook maps to an opener in ItemClickAction.
	/// </summary>
	public enum OtherSelect
	{
		PictorialBook,
		TransportData,
		Option,
		Help,
		Support,
		DiamondDetail,
		Etc,
	}

    #region SerializeField
    [SerializeField]
	private GameObject m_FullDialogHeaderRoot = null;
	[SerializeField]
	private GameObject m_FullDialogHeaderPrefab = null;
	[SerializeField]
	private Animator m_OtherTopDialogAnimator = null;
	[SerializeField]
	private UnityEngine.GameObject m_PictorialBookObj;
	[SerializeField]
	private UnityEngine.GameObject m_TransportDataObj;
	[SerializeField]
	private UnityEngine.GameObject m_OptionObj;
	[SerializeField]
	private UnityEngine.GameObject m_HelpObj;
	[SerializeField]
	private UnityEngine.GameObject m_SupportObj;
	[SerializeField]
	private UnityEngine.GameObject m_DiamondDetailObj;
	[SerializeField]
	private UnityEngine.GameObject m_EtcObj;
	#endregion
	/// <summary>
	/// m_IsSelected blocks further selections until Open, OnForeground, OnBackButton or an
	/// application pause or resume clears it. m_IsOpen keeps close disabled until the open
	/// animation has ended once.
	/// </summary>
	private bool m_IsSelected = false;
	private bool m_IsOpen = false;
	
	private FullDialogHeaderController m_FullDialogHeaderController = null;

	/// <summary>
	/// Clears the selection lock on both pause and resume, so the buttons respond again after the
	/// app returns.
	/// </summary>
	private void OnApplicationPause(bool isPause)
	{
		if (isPause)
		{
			m_IsSelected = false;
		}
		else
		{
			m_IsSelected = false;
		}
	}

	public override void Open( object arg )
	{
		// 親クラスの呼び出し
		base.Open( arg );

		m_IsSelected = false;

		// FullDialogHeaderの生成
		if (m_FullDialogHeaderRoot != null && m_FullDialogHeaderPrefab != null)
		{
			// Local position and scale are read from the new instance and reapplied after
			// reparenting, so the prefab's own local values are kept under the root.
			var obj = GameObject.Instantiate(m_FullDialogHeaderPrefab);
			var localPos = obj.transform.localPosition;
			var localScale = obj.transform.localScale;
			obj.transform.parent = m_FullDialogHeaderRoot.transform;
			obj.transform.localPosition = localPos;
			obj.transform.localScale = localScale;

			m_FullDialogHeaderController = obj.GetComponent<FullDialogHeaderController>();
			if (m_FullDialogHeaderController != null)
			{
				// The header starts in OTHER mode with close wired to OnCloseButton; the openers
				// later retarget it.
				m_FullDialogHeaderController.Setup(FullDialogHeaderController.SelectType.OTHER, OnCloseButton);
				m_FullDialogHeaderController.SetVisibleParts(true, true, true);
			}
		}
	}

	public override void OnOpenAnimEnd()
	{
		// Base handling runs only on the first call; later calls return early.
		if (m_IsOpen)
		{
			return;
		}
		base.OnOpenAnimEnd();
		m_IsOpen = true;
	}

	protected override void SetCustomParam( object arg )
	{
		// 親クラスの呼び出し
		base.SetCustomParam( arg );
	}

	public override void OnForeground()
	{
		base.OnForeground();
		// On returning to the front, the items, the header mode, the close action and the
		// selection lock are all restored.
		SetOtherTopObjectsVisible(true);
		if (m_FullDialogHeaderController != null)
		{
			m_FullDialogHeaderController.Setup(FullDialogHeaderController.SelectType.OTHER, OnCloseButton);
			m_FullDialogHeaderController.UpdateContents();
		}

		m_IsSelected = false;
	}
	

	public override void OnAndroidBackButton()
	{
		base.OnAndroidBackButton();

		// 1つ前のダイアログに戻る動作を継承したほうが見栄えが良いので上書き
		OnCloseButton();
	}


	void ItemClickAction(OtherSelect otherSelect)
	{
		// A click is ignored while a touch is in progress. Otherwise the touch is marked before
		// the selection lock is checked, so a click rejected by m_IsSelected still marks a touch.
		if(GameSceneController.Instance != null)
		{
			if(GameSceneController.Instance.isTouch)
			{
				return;
			}
			GameSceneController.Instance.SetNowTouch();
		}
		
		if (m_IsSelected == true)
		{
			return;
		}
		m_IsSelected = true;
		
		// Each opener hides this window's items and retargets the header. DiamondDetail opens only
		// after a network request.
		switch (otherSelect)
		{
			case OtherSelect.DiamondDetail:					OpenDiamondDetail();	break;
			case OtherSelect.Option:						OpenOption();			break;
			case OtherSelect.Support:						OpenMailer();			break;
			case OtherSelect.TransportData:					OpenTransport();		break;
			case OtherSelect.Help:							OpenHelp();				break;
			case OtherSelect.Etc:							OpenEtc();				break;
		}
	}

	/// <summary>
	/// Shows or hides each assigned item object; unassigned ones are skipped.
	/// </summary>
	void SetOtherTopObjectsVisible(bool state)
	{
		if (m_PictorialBookObj != null)		{ m_PictorialBookObj.SetActive(state);	}
		if (m_TransportDataObj != null)		{ m_TransportDataObj.SetActive(state);	}
		if (m_OptionObj != null)			{ m_OptionObj.SetActive(state);	}
		if (m_HelpObj != null)				{ m_HelpObj.SetActive(state);	}
		if (m_SupportObj != null)			{ m_SupportObj.SetActive(state);	}
		if (m_DiamondDetailObj != null)		{ m_DiamondDetailObj.SetActive(state);	}
		if (m_EtcObj != null)				{ m_EtcObj.SetActive(state);	}
	}

	/// <summary>
	/// Requests the paid and free diamond counts, waits for the request when a handle is issued,
	/// then opens the detail dialog with the header and both counts. A zero handle or a nonzero
	/// result code leaves both counts at 0.
	/// </summary>
	IEnumerator OpenDiamondDetailFlow()
	{
		int diamondNum     = 0;
		int freeDiamondNum = 0;
		
		int handle = NetworkManager.Instance.Request( new NetworkRequestDiamondBreakdown() );
		
		if( handle != 0 )
		{
			while( NetworkManager.Instance.RequestIsDone( handle ) == false )
			{
				yield return null;
			}
			
			NetworkRequestDiamondBreakdown req = NetworkManager.Instance.GetRequestObj( handle ) as NetworkRequestDiamondBreakdown;
			Debug.Log("Diamond Breakdown Result:" + req.response.result_code);
			if( req.response.result_code == 0 )
			{
				diamondNum = req.response.payment_gem;
				freeDiamondNum = req.response.free_gem;
				Debug.Log("Diamond Breakdown SUCCESS");
			}
			else
			{
				Debug.Log("Diamond Breakdown ERROR");
			}
		}

		
		// One more frame passes before the dialog opens, whether or not a request ran.
		yield return null;
		
		DiamondDetailWindow.OpenParameter customParam = new DiamondDetailWindow.OpenParameter();
		
		customParam.FullDialogHeader = m_FullDialogHeaderController;
		customParam.DiamondNum = diamondNum;
		customParam.FreeDiamondNum = freeDiamondNum;
		
		DialogParameter.OpenParameter openParam = new DialogParameter.OpenParameter(
			string.Empty,
			string.Empty,
			null,
			customParam
			);
		
		MenuDialogManager.Instance.OpenDialog( MenuDialogId.DiamondDetail, null, openParam );
		SetOtherTopObjectsVisible(false);
		if (m_FullDialogHeaderController != null)
		{
			m_FullDialogHeaderController.Setup(FullDialogHeaderController.SelectType.DIAMONDDETAIL, OnBackButton);
		}
	}

	/// <summary>
	/// Builds the support mail. The address, subject parts, title, body and footer come from master
	/// text. The body is a format string filled with device model, user display id, app version and
	/// OS, in that order, then joined to the title and footer with blank lines. Subject and body
	/// are URI-escaped and opened as a mailto link.
	/// </summary>
	void OpenMailer()
	{
		// アウトオブゲーム：User_ID目安箱アドレス
		string toAddress = MasterDataManager.Instance.GetText(MasterDataManager.TextCategory.Global,900005, false);
		// アウトオブゲーム：メールの件名の本文
		string subject   = MasterDataManager.Instance.GetText(MasterDataManager.TextCategory.Global, 900001, false);
		
		string category1 = MasterDataManager.Instance.GetText(MasterDataManager.TextCategory.Global, 800002, false);
		string category2 = MasterDataManager.Instance.GetText(MasterDataManager.TextCategory.Global, 800003, false);
		
		// The subject becomes both category texts joined by a space, then a full-width space, then
		// the subject text.
		subject = category1 + " " + category2	+ "\u3000" + subject;

		
		// アウトオブゲーム：メール本文001
		string tittle	= MasterDataManager.Instance.GetText(MasterDataManager.TextCategory.Global,900002, false);
		string body		= MasterDataManager.Instance.GetText(MasterDataManager.TextCategory.Global,900003, false);
		string footer	= MasterDataManager.Instance.GetText(MasterDataManager.TextCategory.Global,900004, false);
		
		string carrierName  = SystemInfo.deviceModel;
		string userId       = UserDataManager.Instance.Profile.m_UserDisplayID;
		
		string gameVersion  = Application.version;
		string osVersion	= SystemInfo.operatingSystem;
		
		body = string.Format(body, carrierName, userId, gameVersion, osVersion);
		
		string message = tittle + "\n\n" + body + "\n\n" +footer;
		
		string escapedSubject = System.Uri.EscapeDataString(subject);
	    string escapedBody = System.Uri.EscapeUriString(message);
		
	    Application.OpenURL("mailto:" + toAddress + "?subject=" + escapedSubject + "&body=" + escapedBody);
		Debug.Log("mailto:" + toAddress + "?subject=" + escapedSubject + "&body=" + escapedBody);

	}

	void OpenDiamondDetail()
	{
		StartCoroutine(OpenDiamondDetailFlow());
	}

	void OpenOption()
	{
		// Passes the header to the option window, then switches the header to OPTION with back
		// wired to OnBackButton.
		OptionWindow.OpenParameter customParam = new OptionWindow.OpenParameter();

		customParam.FullDialogHeader = m_FullDialogHeaderController;

		DialogParameter.OpenParameter openParam = new DialogParameter.OpenParameter(
			string.Empty, 
			string.Empty, 
			null,
			customParam
		);

		MenuDialogManager.Instance.OpenDialog( MenuDialogId.Option, null, openParam );
		SetOtherTopObjectsVisible(false);
		if (m_FullDialogHeaderController != null)
		{
			m_FullDialogHeaderController.Setup(FullDialogHeaderController.SelectType.OPTION, OnBackButton);
		}
	}

	void OpenTransport() // データ引き継ぎ
	{
		// The parameter passed here is OptionWindow's type and carries only the header.
		OptionWindow.OpenParameter customParam = new OptionWindow.OpenParameter();
		
		customParam.FullDialogHeader = m_FullDialogHeaderController;
		
		DialogParameter.OpenParameter openParam = new DialogParameter.OpenParameter(
			string.Empty,
			string.Empty,
			null,
			customParam
			);
		
		MenuDialogManager.Instance.OpenDialog( MenuDialogId.TransportTop, null, openParam );
		
		SetOtherTopObjectsVisible(false);
		if (m_FullDialogHeaderController != null)
		{
			m_FullDialogHeaderController.Setup(FullDialogHeaderController.SelectType.TRANSPORTDATA, OnBackButton);
		}
	}

	void OpenHelp()
	{
		// Help opens in the web view with the ETC header mode, and a mission count of 1 is also
		// recorded for the given id.
		WebViewDisplayWindow.OpenParameter customParam = new WebViewDisplayWindow.OpenParameter();
		customParam.TitleName = "ヘルプ";
		customParam.URL = NetWorkURL.GetURLNotice() + "help.html";
		
		DialogParameter.OpenParameter openParam = new DialogParameter.OpenParameter(
			string.Empty,
			string.Empty,
			null,
			customParam
			);
		
		MenuDialogManager.Instance.OpenDialog( MenuDialogId.WebView, null, openParam ,true);
		
		SetOtherTopObjectsVisible(false);
		if (m_FullDialogHeaderController != null)
		{
			m_FullDialogHeaderController.Setup(FullDialogHeaderController.SelectType.ETC, OnBackButton);
		}
		
		// ミッションチェック（ヘルプを開く）
		if (MissionManager.Instance != null)
		{
			MissionManager.Instance.SetCount_Custom(7000513, 1);
		}
	}

	void OpenEtc()
	{
		// Opens with a null parameter; OtherEtcWindow's SetCustomParam only forwards it to the
		// base.
		MenuDialogManager.Instance.OpenDialog( MenuDialogId.OtherEtc, null, null );
		
		SetOtherTopObjectsVisible(false);
		if (m_FullDialogHeaderController != null)
		{
			m_FullDialogHeaderController.Setup(FullDialogHeaderController.SelectType.ETC, OnBackButton);
		}
	}
	
	/// <summary>
	/// Closeボタン
	/// </summary>
	public void OnCloseButton()
	{
		// Ignored until the open animation has finished once, and while another touch is in
		// progress. Otherwise the touch is marked, a full-screen fade starts with 0.5, and this
		// dialog is closed.
		if (m_IsOpen == false)
		{
			return;
		}
		// タッチ管理
		if(GameSceneController.Instance != null)
		{
			if(GameSceneController.Instance.isTouch)
			{
				return;
			}
			GameSceneController.Instance.SetNowTouch();
		}
		// フルスクリーンフェード再生
		if(GameMenuController.Instance != null)
		{
			GameMenuController.Instance.FullScreenImageSetFade(false, 0.5f);
		}
		// タッチ管理
		if(GameSceneController.Instance != null)
		{
			GameSceneController.Instance.SetNowTouch();
		}
		
		MenuDialogManager.Instance.CloseDialog( this );
	}

	/// <summary>
	/// Each public selection handler forwards its enum value to ItemClickAction.
	/// </summary>
	public void OnDiamondDetailButton()
	{
		ItemClickAction(OtherSelect.DiamondDetail);
	}

	public void OnOptionButton()
	{
		ItemClickAction(OtherSelect.Option);
	}
	
	/// <summary>
	/// Uses the same touch guard but not the selection lock. It clears the lock, restores the items
	/// and the header, then calls CloseDialog without an argument, unlike OnCloseButton, which
	/// passes this window.
	/// </summary>
	public void OnBackButton()
	{
		if(GameSceneController.Instance != null)
		{
			if(GameSceneController.Instance.isTouch)
			{
				return;
			}
			GameSceneController.Instance.SetNowTouch();
		}

		m_IsSelected = false;
		SetOtherTopObjectsVisible(true);
		if (m_FullDialogHeaderController != null)
		{
			m_FullDialogHeaderController.Setup(FullDialogHeaderController.SelectType.OTHER, OnCloseButton);
		}
		MenuDialogManager.Instance.CloseDialog();
	}

	public void OnSupportButton()
	{
		ItemClickAction(OtherSelect.Support);
	}

	public void OnTransportButton()
	{
		ItemClickAction(OtherSelect.TransportData);
	}

	public void OnHelpButton()
	{
		ItemClickAction(OtherSelect.Help);
	}
	
	public void OnEtcButton()
	{
		ItemClickAction(OtherSelect.Etc);
	}
}
