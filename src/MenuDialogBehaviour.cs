/*
 * Base class for dialog content, with empty virtual hooks for open, update, show, end of the open
 * animation, the Android back button and return to the foreground.
 */
using App;
using UnityEngine;
using UnityEngine.UI;

///<summary>
/// ダイアログの処理(行動)クラス
///</summary>
public class MenuDialogBehaviour : MonoBehaviour
{
    [SerializeField]
    public bool IsSubTitleBarShow = false;

    //====================================================================================================
    // 基本メソッド
    //====================================================================================================
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    public virtual void Open(object arg)
    {
    }

    /// <summary>
    /// The base returns 0, boxed as object.
    /// </summary>
    public virtual object Close()
    {
        return 0;
    }

    public virtual void OnUpdate()
    {
    }

    public virtual void OnShow()
    {
    }

    public virtual void OnOpenAnimEnd()
    {
    }

    /// <summary>
    /// The base invokes a non-null callback immediately. An override that skips the base has to
    /// invoke the callback itself for it to run.
    /// </summary>
    public virtual void OnHide(System.Action callback)
    {
        if (callback != null)
        {
            callback();
        }
    }

    public virtual void OnAndroidBackButton()
    {

    }

    public virtual void OnForeground()
    {

    }
}
