/*
 * Base class for menu screens. It holds serialized per-screen display settings and a set of
 * virtual lifecycle hooks. Begin sets IsUpdate, so Unity's Update forwards each frame to OnUpdate,
 * and Close clears it. IsOpenStart reports whether the screen may open.
 */
using UnityEngine;
using UnityEngine.UI;
using App;
using UnityEngine.Experimental.Rendering;

public class MenuBehaviour : MonoBehaviour
{
    public enum FadeType : int
    {
        None,
        ScreenFade_Black,
        ScreenFade_White,
    }

    [SerializeField]
    public FadeType m_FadeType;

    /// <summary>
    /// This is the gate for OnUpdate. An override of Begin or Close that does not call the base
    /// leaves OnUpdate never starting or never stopping.
    /// </summary>
    protected bool IsUpdate;

    [SerializeField]
    public bool IsDefaultBackgrouondShow = true;

    [SerializeField]
    public bool m_HeaderShowType = true;

    [SerializeField]
    public bool m_FooterShowType = true;

    [SerializeField,HideInInspector]
    string m_BgmName = "None";

    [HideInInspector,SerializeField]
    string m_SubTitleName = "None";

    [HideInInspector,SerializeField]
    string m_FooterMessageName = "None";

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
        if (this.IsUpdate)
        {
            this.OnUpdate();
        }
    }

    public virtual void OpenReady()
    {
        string sceneName = UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;

        if (sceneName.Equals("MenuScene"))
        {
        }
    }

    /// <summary>
    /// Returns false while MenuManager reports a network request, and true otherwise, whatever the
    /// active scene.
    /// </summary>
    public virtual bool IsOpenStart()
    {
        if (SingletonMonoBehaviour<MenuManager>.Instance.IsNetworkRequest())
        {
            return false;
        }

        string sceneName = UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;

        if (sceneName.Equals("MenuScene"))
        {
            
            return true;
        }

        return true;
    }

    public virtual void Open()
    {
    }
    public virtual void Begin()
    {
        this.IsUpdate = true;
    }

    public virtual void Close()
    {
        this.IsUpdate = false;
    }

    public virtual void End()
    {

    }

    public virtual void OnUpdate()
    {
    }

    /// <summary>
    /// Returns an empty string, and m_BgmName is not read. GetTitleText and GetFooterMessageText
    /// below behave the same way.
    /// </summary>
    public string GetBgmCueName()
    {
        string message = string.Empty;
        
        return message;
    }

    public string GetTitleText()
    {
        string message = string.Empty;
        
        return message;
    }

    public string GetFooterMessageText()
    {
        string message = string.Empty;

        return message;
    }
}
