/*
 * A dialog whose only action is closing itself through MenuDialogManager; its empty OpenParameter
 * carries nothing, and the argument goes straight to the base class.
 */
using UnityEngine;


public class CordeBonusDerailWindow : MenuDialogBase
{
    [SerializeField]
    private CordeRankDisplay m_RankDisplay;

    public class OpenParameter
    {
        
    }

    protected override void SetCustomParam(object arg)
    {
        base.SetCustomParam(arg);
    }
    
    public void OnCloseButton()
    {
        App.SingletonMonoBehaviour<MenuDialogManager>.Instance.CloseDialog(this);
    }
}
