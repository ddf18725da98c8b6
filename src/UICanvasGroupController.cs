/*
 * Wraps the CanvasGroup on this object and forwards alpha, interactable, raycast blocking and
 * parent-group settings to it through simple setters. The reference is fetched in Start, so the
 * setters need Start to have run or the field to be set in the inspector.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// CanvasGroup制御.
/// </summary>
[RequireComponent(typeof(CanvasGroup))]
public class UICanvasGroupController : MonoBehaviour
{
    //!< CanvasGroupクラス.
    [SerializeField]
    private CanvasGroup m_CanvasGroup;

    // Use this for initialization
    void Start ()
    {
        m_CanvasGroup = GetComponent<CanvasGroup>();
    }

    public void SetAlphaGroup(float alpha)
    {
        m_CanvasGroup.alpha = alpha;
    }

    public void SetInteractiveGroup(bool sw)
    {
        m_CanvasGroup.interactable = sw;
    }

    public void SetBlocksRaycastsGroup(bool sw)
    {
        m_CanvasGroup.blocksRaycasts = sw;
    }

    public void SetIgnoreParentGroup(bool sw)
    {
        m_CanvasGroup.ignoreParentGroups = sw;
    }
}
