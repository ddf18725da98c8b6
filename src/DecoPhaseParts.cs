/*
 * Wraps a decoration parts list controller and passes initialization, visibility and setup on to
 * it, skipping each call when none is assigned. SetInteractable is empty, so input toggles from
 * PhaseController do not change the list.
 */
using UnityEngine;

public class DecoPhaseParts : MonoBehaviour
{
    [SerializeField] private DecoPartsListController m_DecoPartsListCtrl = null;

    /// <summary>
    /// 配置物取得
    /// </summary>
    public DecoPartsListController DecoPartsList { get { return m_DecoPartsListCtrl; } }

    /// <summary>
    /// 初期化処理
    /// </summary>
    public void Initialize()
    {
        if (null != m_DecoPartsListCtrl)
        {
            m_DecoPartsListCtrl.Initialize();
        }
    }

    /// <summary>
    /// アクティブの設定
    /// </summary>
    /// <param name="isActive"></param>
    public void SetActive(bool isActive)
    {
        if(null != m_DecoPartsListCtrl) m_DecoPartsListCtrl.SetActive(isActive);
    }

    /// <summary>
    /// 設定
    /// </summary>
    public void Setup()
    {
        if ( null != m_DecoPartsListCtrl )
        {
            m_DecoPartsListCtrl.Setup();
            // Setup runs before Open; the Open coroutine runs on this component, not on the list
            // controller.
            StartCoroutine( m_DecoPartsListCtrl.Open() );
        }
    }

    /// <summary>
    /// 操作ON/OFF
    /// </summary>
    /// <param name="isActive"></param>
    public void SetInteractable(bool isActive)
    {
    }
}
