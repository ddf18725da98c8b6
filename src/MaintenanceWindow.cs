/*
 * Shows a maintenance notice page in an embedded web view inside a dialog that the player can only
 * dismiss. It follows the same sequence as the policy dialog. Open creates an empty close result
 * and builds the web view. OnOpenAnimEnd turns the clip rectangle into screen margins through the
 * dialog camera, then loads and shows the page. The close button is enabled as soon as the open
 * animation completes and again from the page-load callback, and the OK handler blanks, hides and
 * destroys the web view component before closing.
 */
using UnityEngine;
using UnityEngine.UI;
public class MaintenanceWindow : MenuDialogBase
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
	}

	[SerializeField]
	private RectTransform m_webViewClip;
	[SerializeField]
	private Transform m_webViewRoot;
	/// <summary>
	/// Topテキスト
	/// </summary>
	[SerializeField]
	private Text	m_TopText		= null;

	/// <summary>
	/// Closeボタン
	/// </summary>
	[SerializeField]
	private Button	m_CloseButton	= null;



	// 閉じる際のパラメータ
	private CloseParameter m_CloseParam = null;

	/// <summary>
	/// 開くアニメーションは終っているか
	/// </summary>
	private bool		m_IsOpenAnimEnd = false;

	/// <summary>
	/// WebViewObject
	/// </summary>
	private WebViewObject m_webViewObject;	// webview
	/// <summary>
	/// Set in Setup only when MasterDataManager exists; otherwise the page loads an empty URL.
	/// </summary>
	private string m_url = string.Empty;	//url

	private int m_margineTop;
	private int m_margineBottom;
	private int m_margineLeft;
	private int m_margineRight;


	private Camera m_dialogCamera;

	
	public override void Open( object arg )
	{
		base.Open( arg );

		// Created before Setup so Close always returns an object, although this CloseParameter
		// adds no fields of its own.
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
		// Lets the body run only once. A missing dialog camera returns before the flag is set,
		// skipping the page load and the close button, so a later call can try again.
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
				return;
			}
			Vector3[] wv_Corners = new Vector3[]
			{
				new Vector3(0, 0, 0),
                new Vector3(0, 0, 0),
                new Vector3(0, 0, 0),
                new Vector3(0, 0, 0),
            };

			m_webViewClip.GetWorldCorners(wv_Corners);
			for (var i = 0; i < wv_Corners.Length; i++)
			{
				wv_Corners[i] = m_dialogCamera.WorldToScreenPoint(wv_Corners[i]);
			}

			// Screen y grows upward, so the top margin subtracts the top-left corner's y from the
			// screen height; the right margin uses the top-right corner's x in the same way.
			m_margineTop = (int)(Screen.height - wv_Corners[1].y);
			m_margineBottom = (int)wv_Corners[0].y;
			m_margineLeft = (int)wv_Corners[0].x;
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

		// Enabled right after the page load starts, without waiting for OnLoadCallback, so the
		// dialog can be closed even if the page never finishes loading.
		if(m_CloseButton != null)
		{
			m_CloseButton.interactable	= true;
		}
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
				m_TopText.text = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterTextData(MasterDataManager.TextCategory.Title, 10021).Text;
			}
			// urlを設定する
			m_url = NetWorkURL.GetURLNotice() + "information/news/view?non_menu_view=1";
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
	/// Passed to WebViewObject.Init as the load callback; it enables the close button again when
	/// the page reports it has loaded.
	/// </summary>
	public void OnLoadCallback(string url)
	{
		if (m_CloseButton != null)
		{
			m_CloseButton.interactable = true;
		}
	}
	//-----------------------------------------------.
	// Call From Button.
	//-----------------------------------------------.

	/// <summary>
	/// OKボタンが押されたのでメニューを閉じる.
	/// </summary>
	public void OnOkButton()
	{
		if (m_webViewObject)
		{
			// Blanks the page before hiding it, so nothing of it stays visible while the dialog
			// closes.
			m_webViewObject.LoadURL(string.Empty);
			m_webViewObject.SetVisibility(false);
			GameObject.Destroy(m_webViewObject);
		}
		App.SingletonMonoBehaviour<MenuDialogManager>.Instance.CloseDialog( this );
	}
}
