/*
 * Switches among the board, decoration and capture phase views. Each Disp method shows one view,
 * hides the other two and tells GameSceneController which part to run; the board and decoration
 * views also update GameMenuController. The decoration view is shown and hidden through its own
 * SetActive, which toggles its list rather than its GameObject, so these methods never change
 * m_DecoPhase.gameObject.activeSelf. Input toggles and display refreshes go only to views whose
 * GameObject is active, and the end of the capture phase is polled through IsDoneCapturePhase.
 */
using UnityEngine;

public class PhaseController : MenuResideObject
{
    /// <summary>ボードフェイズ風景</summary>
    [SerializeField] private BoardPhaseParts m_BoardPhase = null;
    /// <summary>装飾フェイズ 風景 </summary>
    [SerializeField] private DecoPhaseParts m_DecoPhase = null;
    /// <summary>撮影フェイズ 風景 </summary>
    [SerializeField] private CapturePhaseParts m_CapturePhase = null;

    /// <summary>
    /// 装飾フェイズ風景取得
    /// </summary>
    public DecoPhaseParts DecoPhase { get { return m_DecoPhase; } }

    /// <summary>
    /// 操作可能設定
    /// </summary>
    public void SetInteractable(bool isActive)
    {
        // The capture view is not included here, because it toggles its own buttons.
        if (m_BoardPhase.gameObject.activeSelf)
        {
            m_BoardPhase.SetInteractable(isActive);
        }

        if (m_DecoPhase.gameObject.activeSelf)
        {
            m_DecoPhase.SetInteractable(isActive);
        }
    }

    /// <summary>
    /// 表示更新
    /// </summary>
    public void UpdateDataDisplay()
    {
        // Only the board view gets data refreshes.
        if( null != m_BoardPhase )
        {
            m_BoardPhase.DispDataUpdate();
        }
    }

    /// <summary>
    /// 装飾物のリスト表示を直ちに反映させる
    /// </summary>
    public void UpdateDecoListDisplayImmediately()
    {
        // Calling Setup again rebuilds the list and restarts its Open coroutine.
        if ( m_DecoPhase.gameObject.activeSelf )
        {
            m_DecoPhase.Setup();
        }
    }

    /// <summary>
    /// アイテムアイコンの更新
    /// </summary>
    public void UpdateItemIcon()
    {
        if (m_BoardPhase.gameObject.activeSelf)
        {
            m_BoardPhase.UpdateItemIcon();
        }
    }

    /// <summary>
    /// 装飾物フェイズを表示する
    /// </summary>
    public void DispDecoPhaseParts() {
        // The decoration list is initialized before the other views are hidden and before Setup
        // builds and opens it.
        m_DecoPhase.Initialize();
        m_BoardPhase.gameObject.SetActive(false);
        m_DecoPhase.SetActive(true);
        m_CapturePhase.gameObject.SetActive(false);
        m_DecoPhase.Setup();

        // Each singleton is checked for null before it is told about the phase change.
        if (null != App.SingletonMonoBehaviour<GameSceneController>.Instance)
        {
            App.SingletonMonoBehaviour<GameSceneController>.Instance.ExecuteDecoPart();
        }
        if (null != App.SingletonMonoBehaviour<GameMenuController>.Instance)
        {
            App.SingletonMonoBehaviour<GameMenuController>.Instance.BuildPhaseDisplay();
        }
    }

    /// <summary>
    /// ボードフェイズを表示する
    /// </summary>
    public void DispBoardPhaseParts()
    {
        m_BoardPhase.gameObject.SetActive(true);
        m_DecoPhase.SetActive(false);
        m_CapturePhase.gameObject.SetActive(false);

        if (null != App.SingletonMonoBehaviour<GameSceneController>.Instance)
        {
            App.SingletonMonoBehaviour<GameSceneController>.Instance.ExecuteSugorokuPart();
        }
        if (null != App.SingletonMonoBehaviour<GameMenuController>.Instance)
        {
            App.SingletonMonoBehaviour<GameMenuController>.Instance.BoardPhaseDisplay();
        }
    }

    /// <summary>
    /// 撮影フェイズを表示する
    /// </summary>
    public void DispCapturePhaseParts()
    {
        m_BoardPhase.gameObject.SetActive(false);
        m_DecoPhase.SetActive(false);
        // Initialize clears IsReturn before the view is shown, so IsDoneCapturePhase does not
        // report the previous capture.
        m_CapturePhase.Initialize();
        m_CapturePhase.gameObject.SetActive(true);

        if (null != App.SingletonMonoBehaviour<GameSceneController>.Instance)
        {
            App.SingletonMonoBehaviour<GameSceneController>.Instance.ExecuteCapturePart();
        }
    }

    /// <summary>
    /// 撮影フェイズが終了したかどうか?
    /// </summary>
    public bool IsDoneCapturePhase()
    {
        // This is true once a capture flow finishes or either back path runs.
        return m_CapturePhase.IsReturn;
    }

    /// <summary>
    /// 撮影フェイズ時に戻るボタンが押されたら
    /// </summary>
    public void OnBackButtonInCapturePhase()
    {
        // The back press is passed on only while the capture view is active; elsewhere it is
        // ignored here.
        if(m_CapturePhase != null && m_CapturePhase.gameObject.activeSelf)
        {
            m_CapturePhase.OnAndroidBackButton();
        }
    }

    /// <summary>
    /// 帰還時にマスを拡張する演出を再生する
    /// </summary>
    public void ExpandStaminaFromWarp()
    {
        m_BoardPhase.ExpandStaminaAnimationPlay();
    }

    public void BeginStaminaFromWarp()
    {
        m_BoardPhase.ExpandStaminaAnimationStart();
    }

    /// <summary>
    /// 初期化処理
    /// </summary>
    public override void Initialize()
    {
        // The base initialization runs first, then the board layout is set up like
        // DispBoardPhaseParts, but without notifying GameSceneController or GameMenuController.
        base.Initialize();
        m_BoardPhase.Initialize();
        m_BoardPhase.gameObject.SetActive(true);
        m_DecoPhase.SetActive(false);
        m_CapturePhase.gameObject.SetActive(false);
    }
}
