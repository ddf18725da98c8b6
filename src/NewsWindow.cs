/*
 * Shows a web page in a native web view laid over a clip rectangle. Open creates the WebViewObject
 * through Setup. When the open animation ends, the clip's screen corners become margins, then the
 * URL loads and the view is shown. Closing by button or by Android back clears the page, hides and
 * destroys the web view component, then closes the dialog.
 */
using UnityEngine;
using UnityEngine.UI;

public class NewsWindow : MenuDialogBase
{
    public class OpenParameter
	{
		public OpenParameter()
		{
		}
	}

	[SerializeField]
	private RectTransform m_webViewClip;
    [SerializeField]
    private Transform m_webViewRoot;

	[SerializeField]
	private Text m_TopText = null;

	// 開く時に設定されたパラメータ
	private OpenParameter m_CustomParam;
	
	// オープンアニメーション終了済みか
	private bool m_IsOpenAnimEnd = false;

	private WebViewObject m_webViewObject;

    private int m_margineTop;
    private int m_margineBottom;
    private int m_margineLeft;
    private int m_margineRight;

    private Camera m_dialogCamera;

    /// <summary>
    /// Built once when the component is created, from the notice base URL plus a fixed page path
    /// and query.
    /// </summary>
    private string m_url = NetWorkURL.GetURLNotice() + "information/news/view?non_menu_view=1";

    /// <summary>
    /// 開く
    /// </summary>
    public override void Open(object arg)
	{
		base.Open(arg);
        Setup();
    }

	/// <summary>
	/// オープンアニメーション終了
	/// </summary>
	public override void OnOpenAnimEnd()
	{
		if (m_IsOpenAnimEnd == true)
		{
			return;
		}

		base.OnOpenAnimEnd();
        if (m_webViewClip)
        {
            m_dialogCamera = MenuDialogManager.Instance.GetDialogCamera();

            // Returning here leaves m_IsOpenAnimEnd false, so a later call can try the layout
            // again; until then the web view stays hidden.
            if (m_dialogCamera == null)
            {
                return;
            }
            Vector3[] corners = new[] { new Vector3(0, 0, 0), new Vector3(0, 0, 0), new Vector3(0, 0, 0), new Vector3(0, 0, 0) };
            // GetWorldCorners fills bottom-left, top-left, top-right, bottom-right, so index 1
            // gives the top edge and index 0 the bottom-left point.
            m_webViewClip.GetWorldCorners(corners);

            for (int i = 0; i < corners.Length; i++)
            {
                corners[i] = m_dialogCamera.WorldToScreenPoint(corners[i]);
            }
            // Margins count inward from each screen edge. On a 1920-pixel-high screen a top edge
            // at y 1700 gives a top margin of 220, and a bottom-left corner at (40, 100) gives
            // left 40 and bottom 100.
            m_margineTop = (int)(Screen.height - corners[1].y);
            m_margineBottom = (int)(corners[0].y);
            m_margineLeft = (int)(corners[0].x);
            // The right margin is the distance from the clip's right edge to the screen's right
            // edge.
            m_margineRight = (int)(Screen.width - corners[2].x);
        }
        // When there is no clip rect, SetMargins receives the fields' zero defaults.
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

	}

	/// <summary>
	/// フォアグラウンド
	/// </summary>
	public override void OnForeground()
	{
		base.OnForeground();
	}

	/// <summary>
	/// オプションパラメータを読み込む
	/// </summary>
	protected override void SetCustomParam(object arg)
    {
        base.SetCustomParam(arg);
		
		m_CustomParam = arg as OpenParameter;
	}

	/// <summary>
	/// Androidの戻るボタンを押したとき
	/// </summary>
	public override void OnAndroidBackButton()
	{
		base.OnAndroidBackButton();

		OnCloseButton();
	}

	private void Setup()
	{
        if (m_TopText != null)
        {
            m_TopText.text = MasterDataManager.Instance.GetMasterTextData(MasterDataManager.TextCategory.Home, 1700001).Text;

        }
        // The web view lives on its own new GameObject and is moved under m_webViewRoot when that
        // is assigned. Messages from the page's scripts are only logged.
        m_webViewObject = (new GameObject("WebViewObject")).AddComponent<WebViewObject>();
        if (m_webViewObject != null)
        {
            m_webViewObject.Init((msg) =>
            {
                Debug.Log(string.Format("CallFromJS[{0}]", msg));
            }, false,
            @"Mozilla/5.0 (iPhone; CPU iPhone OS 7_1_2 like Mac OS X) AppleWebKit/537.51.2 (KHTML, like Gecko) Version/7.0 Mobile/11D257 Safari/9537.53",
            null, null, true);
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
	/// 閉じるボタンを押したとき
	/// </summary>

	public void OnCloseButton()
	{
        // The page is cleared and hidden before the component is destroyed. The dialog closes even
        // when no web view exists.
        if (m_webViewObject)
        {
            m_webViewObject.LoadURL("");
            m_webViewObject.SetVisibility(false);
            Destroy(m_webViewObject);
        }
        MenuDialogManager.Instance.CloseDialog(this);
	}
}
