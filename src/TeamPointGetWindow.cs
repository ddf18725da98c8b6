/*
 * Dialog that shows the team points gained, plus an extra line for GetUpPoint when it is positive,
 * both built from master text formats. It closes through the dialog manager with a No result from
 * the close button or Yes from the execute button. One result object is reused and returned by
 * Close, and a GameSceneController touch check, when the controller exists, can drop presses.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// チームポイント獲得画面
/// </summary>
public class TeamPointGetWindow : MenuDialogBase
{
    public class OpenParameter
    {
        /// <summary>獲得ポイント</summary>
        public int GetPoint = 0;
        public int GetUpPoint = 0;
        
    };
    public class CloseParameter : DialogParameter.CloseParameter
    {
    };

    [SerializeField]
    private Text m_HeaderText;
    [SerializeField]
    private Text m_MessageText;

    private OpenParameter m_OpenParam = null;
    /// <summary>
    /// Lets the base open-end handling run only for the first end event; nothing in this class
    /// resets it.
    /// </summary>
    private bool m_IsOpened = false;

    private CloseParameter m_CloseParam = new CloseParameter();

    /// <summary>
    /// ダイアログOpen
    /// </summary>
    public override void Open(object arg)
    {
        base.Open(arg);

        // Initialize sets the default result to No, so any close not made through OnExecuteButton
        // returns No.
        Initialize();
    }

    /// <summary>
    /// オープンアニメーション終了
    /// </summary>
    public override void OnOpenAnimEnd()
    {
        if (m_IsOpened == true)
        {
            return;
        }

        base.OnOpenAnimEnd();

        m_IsOpened = true;
    }

    /// <summary>
    /// ダイアログCloseモーション開始前
    /// </summary>
    public override object Close()
    {
        base.Close();

        // Close returns the same CloseParameter instance each time, carrying the Result set by the
        // last button handler.
        return m_CloseParam;
    }

    /// <summary>
    /// 個別Open処理
    /// </summary>
    protected override void SetCustomParam(object arg)
    {
        base.SetCustomParam(arg);

        // A null or non-OpenParameter argument leaves both texts as they were.
        m_OpenParam = arg as OpenParameter;

        if(m_OpenParam == null)
        {
            return;
        }

        if (m_HeaderText != null)
        {
            m_HeaderText.text = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Home, 3501001);
        }

        if(m_MessageText != null)
        {
            int getPoint = m_OpenParam.GetPoint;
            // The master text is used as a format string, with getPoint as its only argument.
            m_MessageText.text = string.Format(App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Home, 3501002), getPoint);

            // The second text is appended only for a positive GetUpPoint; zero or negative shows
            // the first text alone.
            if (m_OpenParam.GetUpPoint > 0)
            {
                m_MessageText.text = m_MessageText.text + string.Format(App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Home, 3501003), m_OpenParam.GetUpPoint);
            }
        }
    }

    /// <summary>
    /// 初期化処理
    /// </summary>
    protected override void Initialize()
    {
        m_CloseParam.Result = DialogParameter.ResultType.No;
    }

    /// <summary>
    /// ダイアログCloseボタン押下
    /// </summary>
    public void OnCloseButton()
    {
        // When the controller exists, a press is ignored while isTouch is set; otherwise
        // SetNowTouch is called before closing. Without the controller, the press always goes
        // through.
        if (App.SingletonMonoBehaviour<GameSceneController>.Instance != null)
        {
            // 無効中は弾ける
            if (App.SingletonMonoBehaviour<GameSceneController>.Instance.isTouch == true)
            {
                return;
            }

            App.SingletonMonoBehaviour<GameSceneController>.Instance.SetNowTouch();
        }

        m_CloseParam.Result = DialogParameter.ResultType.No;

        App.SingletonMonoBehaviour<MenuDialogManager>.Instance.CloseDialog(this);
    }

    /// <summary>
    /// 実行ボタン押下
    /// </summary>
    public void OnExecuteButton()
    {
        if (App.SingletonMonoBehaviour<GameSceneController>.Instance != null)
        {
            // 無効中は弾ける
            if (App.SingletonMonoBehaviour<GameSceneController>.Instance.isTouch == true)
            {
                return;
            }

            App.SingletonMonoBehaviour<GameSceneController>.Instance.SetNowTouch();
        }

        // Only this handler sets Yes; every other path leaves No.
        m_CloseParam.Result = DialogParameter.ResultType.Yes;

        App.SingletonMonoBehaviour<MenuDialogManager>.Instance.CloseDialog(this);
    }
}
