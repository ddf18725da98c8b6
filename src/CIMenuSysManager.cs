/*
 * Acts as a singleton that the step classes reach through Instance, holding scene references: a
 * fade overlay, two view objects, cameras and canvas scalers. CISubInit shows and hides the two
 * views around fades. CISubDestory removes them before loading the title scene.
 */
using UnityEngine;

public class CIMenuSysManager : App.SingletonMonoBehaviour<CIMenuSysManager> {

    //------ enum/const define ------
    //default 0. defined by Canvas order.
    public enum CanvasTypes{
        System,
        Num,
    }

    //------ global var ------
    [SerializeField]
    private Camera[] m_CameraList;
    [SerializeField]
    private UnityEngine.UI.CanvasScaler[] m_CanvasScalerList;
    [SerializeField]
    private UIFade m_Fade;
    [SerializeField]
    private GameObject m_CIView;
    [SerializeField]
    private GameObject m_CIViewNew;

    /// <summary>
    /// Set to false in OnAwake and to true in Start, so IsInitialize tells callers whether Start
    /// has run.
    /// </summary>
    protected bool m_IsInitialize;

    //------ property/accessor ------
    public UIFade          GetFade()   { return m_Fade; }
    public GameObject      GetCIView() { return m_CIView; }
    public GameObject      GetCIViewNew() { return m_CIViewNew; }

    public bool IsInitialize {
        get { return m_IsInitialize; }
    }

    protected override void OnAwake(){
        m_IsInitialize = false;
    }

    private void Start(){
        m_IsInitialize = true;
    }

    //----- method -----
    public UnityEngine.UI.CanvasScaler GetCanvas( MenuSysManager.CanvasTypes canvasType ){
        // An index past the end of the serialized list yields null instead of throwing; e.g. index
        // 1 with a single scaler returns null.
        if ( (int)canvasType >= m_CanvasScalerList.Length ){
            return null;
        }
        return m_CanvasScalerList[(int)canvasType];
    }

    /// <summary>
    /// Either view may be unassigned or already destroyed, so each one is checked before Destroy.
    /// </summary>
    public void DestroyCIObjects(){
        if ( m_CIView != null ){
            GameObject.Destroy( m_CIView );
        }
        if ( m_CIViewNew != null ){
            GameObject.Destroy( m_CIViewNew );
        }
    }
}
