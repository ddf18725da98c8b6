/*
 * Turns this UI object to the rotation of its parent Canvas's world camera, so it faces the same
 * way as the camera. The canvas is looked up on the first call. The rotation is then reapplied
 * every frame while m_IsUpdateRoation is set.
 */
using UnityEngine;

/// <summary>
/// UIビルボード機能.
/// </summary>
public class UIBillboard : MonoBehaviour
{

    //!< ビルボード対象とするCanvas.
    protected Canvas m_Canvas = null;

    protected Quaternion m_Rotation;

    [SerializeField]
    private bool m_IsUpdateRoation = true;

    /// <summary>
    /// Start.
    /// </summary>
    void Start()
    {
        UpdateRotation();
    }

    /// <summary>
    /// Update.
    /// </summary>
    void Update()
    {

        if ( m_IsUpdateRoation ) {
            UpdateRotation();
        }
    }

    /// <summary>
    /// UI回転情報を更新.
    /// </summary>
    public void UpdateRotation() {

        if ( !enabled) {
            return;
        }

        // The lookup result is cached; if no Canvas is found, the search repeats on each call.
        if ( m_Canvas == null ) {
            //!< 自身の親オブジェクトからCanvasを探して取ってくる.
            m_Canvas = transform.GetComponentInParent<Canvas>();

            //!< 自身の回転を取得.
            m_Rotation = transform.rotation;
        }

        if ( m_Canvas != null && m_Canvas.worldCamera != null ) {

            // A negative x scale flips the sign of the y component of the camera rotation before
            // it is applied, for mirrored objects.
            Vector3 scale = transform.lossyScale;

            //!< Worldカメラの回転を取得.
            var quate = m_Canvas.worldCamera.transform.rotation;

            //!< 回転情報を保存.
             m_Rotation.Set(quate.x, quate.y*(scale.x < 0.0f ? -1.0f : 1.0f), quate.z, quate.w);

            //!< 回転を直.
            transform.rotation = m_Rotation;
        }
    }

}
