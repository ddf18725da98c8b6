/*
 * Shows a web page in a WebViewObject laid over a RectTransform of the dialog. Open creates and
 * initialises the web view object, and SetCustomParam stores the URL and writes the title text.
 * OnOpenAnimEnd turns the clip rect into screen margins, loads the URL and makes the view visible.
 * OnCloseButton empties and hides the view, destroys the component and closes the dialog.
 */
using System;
using UnityEngine;

/// <summary>
///     メニューダイアログ. ウェブビュー表示用.
/// </summary>
public class WebViewDisplayWindow : MenuDialogBase
{
	public class OpenParameter
	{
		public string TitleName;

		public string URL;
	}

	// WebView表示エリアを算出するための表示領域(RectTransform)を渡す
	// 複数解像度への対応を考慮するため、１００％のスペースを確保している想定で使えるようにする
	[SerializeField]
	private RectTransform m_webViewClip;

	[SerializeField]
	private Transform m_webViewRoot;
	//------------------------------------------
	// ダイアログヘッダー

	[SerializeField]
	private UnityEngine.UI.Text m_TopText;

	/** オープン時に渡されるパラメータ */
	private OpenParameter m_CustomParam = null;

	private bool m_IsOpenAnimEnd = false;

	private WebViewObject m_webViewObject;

	private string m_url = "Write Notice URL";
	/// <summary>
	/// Pixel gaps between each screen edge and the clip rect; all of them stay 0 when m_webViewClip
	/// is unset, so zero margins are passed.
	/// </summary>
	private int m_margineTop;
	private int m_margineBottom;
	private int m_margineLeft;
	private int m_margineRight;

	private Camera m_dialogCamera;

	////////////////////////////////////////////////////////////////////////////////////////////
	// MenuDialogBase. ALL OverWrite for Callback.
	////////////////////////////////////////////////////////////////////////////////////////////

	/**
	 * ダイアログオープン.
	 */
	public override void Open(System.Object arg)
	{
		base.Open(arg);

		this.Setup();
	}


	/**
	 * Open開始時アニメーション終了イベント
	 */
	public override void OnOpenAnimEnd()
	{
		if (this.m_IsOpenAnimEnd)
		{
			return;
		}

		base.OnOpenAnimEnd();

		if (m_webViewClip)
		{
			m_dialogCamera = App.SingletonMonoBehaviour<MenuDialogManager>.Instance.GetDialogCamera();
			if (m_dialogCamera == null)
			{
				// Returning before the flag is set leaves the view hidden and lets a later call
				// try again.
				return;
			}

			var corners = new Vector3[4]
			{
				new Vector3(0, 0, 0), new Vector3(0, 0, 0),
				new Vector3(0, 0, 0), new Vector3(0, 0, 0)
			};
			// GetWorldCorners fills the array as bottom-left, top-left, top-right, bottom-right,
			// and the margin lines index it in that order.
			m_webViewClip.GetWorldCorners(corners);

			for (var i = 0; i < corners.Length; i++)
			{
				corners[i] = m_dialogCamera.WorldToScreenPoint(corners[i]);
			}

			// Screen y grows upward. On a 1080 by 1920 screen with bottom-left at (40, 200) and
			// top-right at (1040, 1700), the margins are top 220, bottom 200, left 40 and right
			// 40.
			m_margineTop = (int) (Screen.height - corners[1].y);
			m_margineBottom = (int) corners[0].y;
			m_margineLeft = (int) corners[0].x;
			// The right margin is the distance from the top-right corner to the screen's right edge.
			m_margineRight = (int) (Screen.width - corners[2].x);
		}

		// WebView表示開始
		if (m_webViewObject)
		{
			m_webViewObject.LoadURL(this.m_url);
			// SetMargins takes the values in the order left, top, right, bottom.
			m_webViewObject.SetMargins(m_margineLeft, m_margineTop, m_margineRight, m_margineBottom);
			m_webViewObject.SetVisibility(true);
		}
		else
		{
			UnityEngine.Debug.Log("webView Not Exist");
		}

		this.m_IsOpenAnimEnd = true;
	}


	/**
	 * フォアグラウンド開始.
	 */
	public override void OnForeground()
	{
		base.OnForeground();
	}

	/**
	 * ダイアログ固有の追加パラメータを受け取る処理.
	 */
	protected override void SetCustomParam(System.Object arg)
	{
		base.SetCustomParam(arg);

		this.m_CustomParam = arg as OpenParameter;
		if (this.m_CustomParam == null)
		{
			return;
		}

		// The URL replaces the initial m_url only when an OpenParameter arrived.
		this.m_url = this.m_CustomParam.URL;

		// ヘッダー
		if (this.m_TopText != null)
		{
			this.m_TopText.text = this.m_CustomParam.TitleName;
		}
	}

	/* ----------------------------------------- */

	private void Setup()
	{
		// Setup runs on every Open, so each opening makes a new GameObject for the view.
		this.m_webViewObject = (new GameObject("WebViewObject")).AddComponent<WebViewObject>();
		if (this.m_webViewObject != null)
		{
			// @memo 動きが怪しい対策でやってみてるつもり
			this.m_webViewObject.Init(
				(string msg) => { Debug.Log(string.Format("CallFromJS[{0}]", msg)); },
				false,
				// iPhoneでAlert表示をするために追加
				"Mozilla/5.0 (iPhone; CPU iPhone OS 7_1_2 like Mac OS X) AppleWebKit/537.51.2 (KHTML, like Gecko) Version/7.0 Mobile/11D257 Safari/9537.53",
				null,
				null,
				true
			);

			if (this.m_webViewRoot != null)
			{
				// Without m_webViewRoot, the object stays at the scene root.
				this.m_webViewObject.transform.parent = m_webViewRoot;
			}
		}
		else
		{
			UnityEngine.Debug.Log("WebView can't instantiate");
		}
	}


	/* ----------------------------------------- */

	/**
	 * Closeボタン.
	 */
	public void OnCloseButton()
	{
		// ウェブビュー開放
		if (m_webViewObject)
		{
			// The page is emptied and the view hidden before Destroy, so the page leaves the
			// screen first.
			m_webViewObject.LoadURL(string.Empty);
			m_webViewObject.SetVisibility(false);
			Destroy(m_webViewObject);
		}

		App.SingletonMonoBehaviour<MenuDialogManager>.Instance.CloseDialog(this);
	}
}
