/*
 * Shows set details for a CordeAvatarPreview. Open resets the info display and moves the window to
 * the position of the Parent given in OpenParameter. When the open animation ends, the display is
 * filled from that avatar. SetCustomParam stores the parameter, and Open reads
 * m_CustomParam.Parent, so the parameter must carry a Parent.
 */
using UnityEngine;

public class CordeBonusDetailWindow : MenuDialogBase
{
    [SerializeField]
    CordeSetInfoDisplay m_CordeSetInfoDisplay;

    public class OpenParameter
    {
        public CordeAvatarPreview Avatar;
        public GameObject Parent;
    }

    OpenParameter m_CustomParam;

    bool m_IsOpen = false;

    public override void Open(object arg)
    {
        base.Open(arg);

        if (m_CordeSetInfoDisplay != null)
        {
            m_CordeSetInfoDisplay.Initialize();
        }

        Transform trans = gameObject.transform;
        trans.position = m_CustomParam.Parent.transform.position;
    }
    
    public override void OnOpenAnimEnd()
    {
        if (m_IsOpen)
        {
            return;
        }

        base.OnOpenAnimEnd();

        // Without a parameter or an avatar, the display stays in the reset state set by Open.
        if (m_CustomParam == null || m_CustomParam.Avatar == null)
        {
            return;
        }
        
        if (m_CordeSetInfoDisplay != null)
        {
            m_CordeSetInfoDisplay.UpdateDisplay(m_CustomParam.Avatar);
        }

        m_IsOpen = false;
    }

    protected override void SetCustomParam(object arg)
    {
        base.SetCustomParam(arg);

        m_CustomParam = arg as OpenParameter;
        if (m_CustomParam == null)
        {
            return;
        }
    }
    
    public void OnCloseButton()
    {
        App.SingletonMonoBehaviour<MenuDialogManager>.Instance.CloseDialog(this);
    }
}
