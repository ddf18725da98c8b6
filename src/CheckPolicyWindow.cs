/*
 * Shows the privacy policy in an embedded web view inside a dialog and reports whether the user
 * agreed. Open creates the close result and builds the web view. The page is loaded only in
 * OnOpenAnimEnd, after the dialog's clip rectangle has been turned into screen margins through the
 * dialog camera. The agree and disagree buttons are enabled either when the page reports it has
 * loaded or five seconds after the open animation ends, whichever comes first. Either button
 * blanks and hides the web view, destroys its component, stores Agreement and closes the dialog,
 * and Close hands back that result.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// プライバシーボリシーの確認.
/// </summary>
public class CheckPolicyWindow : MenuDialogBase
{
	/// <summary>
	/// 開くパラメータ
	/// </summary>
	public class OpenParameter
	{

	}
	/// <summary>
	/// 閉じるパラメータ
	/// </summary>
	public class CloseParameter : DialogParameter.CloseParameter
	{
		/// <summary>
		/// Defaults to false and is set only by the two button handlers, right before closing.
		/// </summary>
		public bool Agreement;
	}

	[SerializeField]
	private RectTransform m_webViewClip;
	[SerializeField]
	private Transform m_webViewRoot;

	/// <summary>
	/// Topテキスト
	/// </summary>
	[SerializeField]
	private Text	m_TopText;

	/// <summary>
	/// 同意するボタンテキスト
	/// </summary>
	[SerializeField]
	private Text	m_PolicyYesText;

	/// <summary>
	/// 同意するボタン
	/// </summary>
	[SerializeField]
	private Button	m_PolicyYesButton;

	/// <summary>
	/// 同意しないボタンテキスト
	/// </summary>
	[SerializeField]
	private Text	m_PolicyNoText;

	/// <summary>
	/// 同意しないボタン
	/// </summary>
	[SerializeField]
	private Button	m_PolicyNoButton;

	// 閉じる際のパラメータ
	private CloseParameter m_CloseParam;

	/// <summary>
	/// 開くアニメーションは終っているか
	/// </summary>
	private bool		m_IsOpenAnimEnd = false;

	/// <summary>
	/// WebViewObject
	/// </summary>
	private WebViewObject	m_webViewObject;
	/// <summary>
	/// Stays empty when MasterDataManager is missing during Setup, since the URL is built inside
	/// that check.
	/// </summary>
	private string m_url = string.Empty;	//url

	/// <summary>
	/// Screen-pixel distances from each screen edge to the clip rectangle, passed to SetMargins.
	/// They stay at 0 when m_webViewClip is unset.
	/// </summary>
	private int m_margineTop;
	private int m_margineBottom;
	private int m_margineLeft;
	private int m_margineRight;

	private Camera m_dialogCamera;
	
	public override void Open( object arg )
	{
		base.Open( arg );

		// Created before Setup so Close always has an object to return, even if the dialog closes
		// without a button press.
		m_CloseParam = new CloseParameter();
		Setup();
	}

	public override object Close()
	{
		base.Close();
		
		return m_CloseParam;
	}

	/// <summary>
	/// 開くアニメーションが終ったときの処理
	/// base.Openでアニメトリガーが走っただけなので
	/// 開くアニメーションが終ったタイミングで必ずOnCompleteOpenAnimationが呼ばれる.
	/// </summary>
	public override void OnOpenAnimEnd()
	{
		// Lets the body run only once. The flag is set only at the end, so an early return for a
		// missing camera lets a later call try again.
		if( m_IsOpenAnimEnd == true)
		{
			return;
		}

		// 開く演出が終わったのでボタンを使えるようにする.
		base.OnOpenAnimEnd();

		// WebView Position
		if (m_webViewClip)
		{
			m_dialogCamera = App.SingletonMonoBehaviour<MenuDialogManager>.Instance.GetDialogCamera();
			if (m_dialogCamera == null)
			{
				// Returning here also skips loading the page and starting the button timer.
				return;
			}
			Vector3[] wv_Corners = new Vector3[]
			{
				new Vector3(0, 0, 0),
                new Vector3(0, 0, 0),
                new Vector3(0, 0, 0),
                new Vector3(0, 0, 0),
            };

			// Unity fills the corners as bottom-left, top-left, top-right, bottom-right in world
			// space; the loop then converts them to screen pixels with the origin at the
			// bottom-left.
			m_webViewClip.GetWorldCorners(wv_Corners);
			for (var i = 0; i < wv_Corners.Length; i++)
			{
				wv_Corners[i] = m_dialogCamera.WorldToScreenPoint(wv_Corners[i]);
			}

			// Screen y grows upward, so the top margin is the remainder above the top-left corner.
			// For example, a 1920-pixel-high screen with the corner at y 1700 gives a top margin
			// of 220.
			m_margineTop = (int)(Screen.height - wv_Corners[1].y);
			m_margineBottom = (int)wv_Corners[0].y;
			m_margineLeft = (int)wv_Corners[0].x;
			// The right margin is the distance from the top-right corner to the screen's right edge.
			m_margineRight = (int)(Screen.width - wv_Corners[2].x);
		}

		if (m_webViewObject)
		{
			m_webViewObject.LoadURL(m_url);
			m_webViewObject.SetMargins(m_margineLeft, m_margineTop, m_margineRight, m_margineBottom);
			m_webViewObject.SetVisibility(true);
		}
		else
		{
			Debug.Log("webView Not Exist");
		}


		m_IsOpenAnimEnd = true;
		// Fallback that enables the buttons after five seconds even if OnLoadCallback never fires.
		StartCoroutine(WaitingTimeOut());
	}

	protected override void SetCustomParam( object arg )
	{
		base.SetCustomParam( arg );
	}

	/// <summary>
	/// 初期化
	/// </summary>
	private void Setup()
	{
		if (App.SingletonMonoBehaviour<MasterDataManager>.Instance != null)
		{
			//テキストを設定する
			if (m_TopText != null)
			{
				m_TopText.text = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterTextData(MasterDataManager.TextCategory.Title, 10003).Text;
			}
			if (m_PolicyYesText != null)
			{
				m_PolicyYesText.text = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterTextData(MasterDataManager.TextCategory.Title, 10004).Text;
			}
			if (m_PolicyNoText != null)
			{
				m_PolicyNoText.text = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterTextData(MasterDataManager.TextCategory.Title, 10005).Text;
			}


			// url setup
			m_url = NetWorkURL.GetURLNotice() + "bylaw.html";
		}


		// webview
		m_webViewObject = new GameObject("WebViewObject").AddComponent<WebViewObject>();

		if (m_webViewObject != null)
		{
			// WebView Init
			m_webViewObject.Init((msg) =>
			{
				Debug.Log(string.Format("CallFromJS[{0}]", msg));
			}
			, false,
			"Mozilla/5.0 (iPhone; CPU iPhone OS 7_1_2 like Mac OS X) AppleWebKit/537.51.2 (KHTML, like Gecko) Version/7.0 Mobile/11D257 Safari/9537.53",
			null,
			OnLoadCallback
			);

			//転送先をMAINからsubCanvasCameraを変更
			if (m_webViewRoot != null)
			{
				m_webViewObject.transform.parent = m_webViewRoot;
			}
		}
		else
		{
			Debug.Log("WebView can't instantiate");
		}
	}


	/// <summary>
	/// ボタンの有効化までタイマー処理
	/// </summary>
	private IEnumerator WaitingTimeOut()
	{
		// Counts down with Time.deltaTime, which follows Time.timeScale, so a slowed or zero time
		// scale delays the buttons.
		float timer = 5.0f;
		while (timer > 0)
		{
			timer -= Time.deltaTime;
			yield return null;
		}
		if (m_PolicyYesButton != null)
		{
			m_PolicyYesButton.interactable = true;
		}
		if (m_PolicyNoButton != null)
		{
			m_PolicyNoButton.interactable = true;
		}
	}
	/// <summary>
	/// Passed to WebViewObject.Init as the load callback, so the user can answer as soon as the
	/// page has loaded.
	/// </summary>
	public void OnLoadCallback(string url)
	{
		if (m_PolicyYesButton != null)
		{
			m_PolicyYesButton.interactable = true;
		}
		if (m_PolicyNoButton != null)
		{
			m_PolicyNoButton.interactable = true;
		}
	}

	//-----------------------------------------------.
	// Call From Button.
	//-----------------------------------------------.

	/// <summary>
	/// 同意しない.
	/// </summary>
	public void OnNoButton()
	{
		if (m_webViewObject)
		{
			// Loading an empty URL blanks the page before it is hidden and the component is
			// destroyed.
			m_webViewObject.LoadURL(string.Empty);
			m_webViewObject.SetVisibility(false);
			GameObject.Destroy(m_webViewObject);
		}

        // Set before CloseDialog so the result is in place when the dialog closes.
        m_CloseParam.Agreement = false;
		App.SingletonMonoBehaviour<MenuDialogManager>.Instance.CloseDialog( this );
	}

	/// <summary>
	/// 同意する.
	/// </summary>
	public void OnYesButton()
	{
		if (m_webViewObject)
		{
			m_webViewObject.LoadURL(string.Empty);
			m_webViewObject.SetVisibility(false);
			GameObject.Destroy(m_webViewObject);
		}

        m_CloseParam.Agreement = true;
		App.SingletonMonoBehaviour<MenuDialogManager>.Instance.CloseDialog( this );
	}

}
