/*
 * Shows an event's web page inside a dialog by laying a WebViewObject over the area of the
 * m_webViewClip rectangle. Open creates the web view through Setup, and SetCustomParam stores the
 * page URL. After the open animation, OnOpenAnimEnd turns the clip rectangle into screen margins,
 * loads the URL and makes the view visible. OnCloseButton blanks and hides the view before closing
 * the dialog.
 */
using UnityEngine;
using UnityEngine.UI;

public class LimitedEventDetailWindow : MenuDialogBase {
    public class OpenParameter {
        public string LimitedEventUrl = string.Empty;
    }

    [SerializeField]
    private RectTransform m_webViewClip;

    [SerializeField]
    private Text m_TopText;

    [SerializeField]
    private Transform m_webViewRoot;

    private OpenParameter m_CustomParam;

    private bool m_IsOpenAnimEnd;

    private WebViewObject m_webViewObject;

    // WebView表示側のマージン
    private int m_margineTop;
    /// <summary>
    /// Pixel distances from each screen edge, measured in OnOpenAnimEnd. They stay 0 when
    /// m_webViewClip is unset.
    /// </summary>
    private int m_margineBottom;
    private int m_margineLeft;
    private int m_margineRight;

    // WebView対象URL
    private string m_url = string.Empty;


    private Camera m_dialogCamera;

    // ----------------------------------------------------
    // JS用

    static private System.Action<string> aof;

    /// <summary>
    /// Setup runs after base.Open, so every Open creates and initializes a new WebViewObject.
    /// </summary>
    public override void Open(object arg) {

        base.Open(arg);

        this.Setup();
    }




    public override void OnOpenAnimEnd()
    {
        // Makes the page setup run only once per dialog instance.
        if (m_IsOpenAnimEnd)
        {
            return;
        }
        base.OnOpenAnimEnd();

        if (m_webViewClip)
        {
            m_dialogCamera = App.SingletonMonoBehaviour<MenuDialogManager>.Instance.GetDialogCamera();
            // Without a dialog camera, this returns before loading the page and before
            // m_IsOpenAnimEnd is set, so a later call can try again.
            if (m_dialogCamera == null)
            {
                return;
            }
            Vector3[] worldCornerPos = new Vector3[] { new Vector3(0.0f, 0.0f, 0.0f), new Vector3(0.0f, 0.0f, 0.0f), new Vector3(0.0f, 0.0f, 0.0f), new Vector3(0.0f, 0.0f, 0.0f) };
            m_webViewClip.GetWorldCorners(worldCornerPos);

            // スクリーン座標に変換
            for (int i = 0; i < worldCornerPos.Length; ++i)
            {
                worldCornerPos[i] = m_dialogCamera.WorldToScreenPoint(worldCornerPos[i]);
            }

            // GetWorldCorners order is bottom-left, top-left, top-right, bottom-right. Top margin
            // is the screen height minus the top-left y. The right margin is the screen width
            // minus the top-right x.
            m_margineTop    = (int)(Screen.height - worldCornerPos[1].y);
            // Example: a bottom-left corner at screen point (40, 120) gives a left margin of 40
            // and a bottom margin of 120.
            m_margineBottom = (int)worldCornerPos[0].y;
            m_margineLeft   = (int)worldCornerPos[0].x;
            m_margineRight  = (int)(Screen.width - worldCornerPos[2].x);
        }

        if (m_webViewObject)
        {
            // The URL is loaded and the margins applied before the view is made visible.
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

    // =====================================================
    // Protected メソッド

    protected override void SetCustomParam(object arg) {
        base.SetCustomParam(arg);

        OpenParameter customParam = arg as OpenParameter;
        if (customParam == null) {
            return;
        }

        this.m_url = customParam.LimitedEventUrl;
    }

    // =====================================================
    // Private メソッド

    private void Setup() {
        if (m_TopText != null)
        {
            m_TopText.text = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterTextData(MasterDataManager.TextCategory.Home, 1802001).Text;
        }

        // WebView対応
        this.m_webViewObject = (new GameObject("WebViewObject")).AddComponent<WebViewObject>();
        if (this.m_webViewObject != null)
        {
            // Messages from page JavaScript are only logged.
            m_webViewObject.Init(
                (msg) =>
                {
                    Debug.Log(string.Format("CallFromJS[{0}]", msg));
                }, false, "Mozilla/5.0 (iPhone; CPU iPhone OS 7_1_2 like Mac OS X) AppleWebKit/537.51.2 (KHTML, like Gecko) Version/7.0 Mobile/11D257 Safari/9537.53");

            // DialogのRootにAdd
            if (m_webViewRoot != null)
            {
                // Parenting puts the web view object under the dialog's hierarchy.
                m_webViewObject.transform.parent = m_webViewRoot;
            }
        }
        else
        {
            Debug.Log("WebView can't instantiate");
        }

    }

    // =====================================================
    // UI Event

    public void OnCloseButton() {
        if (m_webViewObject)
        {
            // The page is blanked and hidden before the component is destroyed and the dialog
            // closes.
            m_webViewObject.LoadURL(string.Empty);
            m_webViewObject.SetVisibility(false);
            Destroy(m_webViewObject);
        }

        App.SingletonMonoBehaviour<MenuDialogManager>.Instance.CloseDialog(this);
    }
}
