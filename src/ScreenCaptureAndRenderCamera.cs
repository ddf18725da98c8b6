/*
 * Captures one rendered frame of the camera it sits on and runs it through a shader pass a chosen
 * number of times. It stores the result in a screen-sized texture shown on a RawImage and turns a
 * list of other cameras off while that still image stands in for them. OnCaptureScreen only raises
 * a flag; the work happens in the next OnRenderImage call of this camera, which clears the flag
 * after one capture. OnRenderScreen reverses it by turning those cameras back on and hiding the
 * image.
 */
using UnityEngine;
using UnityEngine.UI;


[RequireComponent(typeof(Camera))]
public class ScreenCaptureAndRenderCamera : MonoBehaviour
{
    [SerializeField]
    RenderTexture m_ScreenCaptureRenderTexture;

    Material m_CaptureEffectMaterial;

    [SerializeField]
    Shader m_CaptureEffectShader;

    [SerializeField]
    int m_Pass;

    [SerializeField]
    int m_SamplingCount = 1;

    [SerializeField]
    Camera[] m_CaptureCameraList;

    [SerializeField]
    RawImage m_ScreenImage;

    Camera m_LastRenderringCamera;

    bool m_CaptureRequest = false;

    void Awake()
    {
        m_LastRenderringCamera = GetComponent<Camera>();
        // Built in Awake so it exists before the first OnRenderImage; it needs
        // m_CaptureEffectShader assigned in the inspector.
        m_CaptureEffectMaterial = new Material(m_CaptureEffectShader);
    }

    void Start()
    {
        // Replaces any texture assigned in the inspector with one sized to the screen at start and
        // without a depth buffer.
        m_ScreenCaptureRenderTexture = new RenderTexture(Screen.width, Screen.height, 0);

        m_ScreenImage.texture = m_ScreenCaptureRenderTexture;
        m_ScreenImage.enabled = false;
    }

    public void OnCaptureScreen(int samplingCount = 1)
    {
        m_CaptureRequest = true;
        // samplingCount 1 and 2 both give two shader passes, and each step above 2 adds one more
        // pass.
        m_SamplingCount = samplingCount;
    }

    public void OnRenderScreen()
    {
        OnEnableCaptureCamera(true);

        m_CaptureRequest = false;

        m_ScreenImage.enabled = false;
    }

    void OnEnableCaptureCamera(bool flag)
    {
        for( int i = 0; i < m_CaptureCameraList.Length; ++i )
        {
            m_CaptureCameraList[i].enabled = flag;
        }
    }

    void OnRenderImage( RenderTexture src, RenderTexture dst)
    {
        if(m_CaptureRequest)
        {
            RenderTexture texTemporary1 = src;
            RenderTexture texTemporary2;

            RenderTexture tmp = src;

            texTemporary1 = RenderTexture.GetTemporary(Screen.width, Screen.height);
            texTemporary2 = RenderTexture.GetTemporary(Screen.width, Screen.height);

            // First filter pass from the source. With samplingCount 1 or 2 the loop below does not
            // run and tmp stays on this first result.
            Graphics.Blit(src, texTemporary1, m_CaptureEffectMaterial, m_Pass);
            tmp = texTemporary1;

            // Ping-pong: each pass reads texTemporary1 and writes texTemporary2, then the swap
            // leaves the newest result in texTemporary1 and tmp. Example with samplingCount 4: the
            // loop runs twice, so with the first and final blits the shader runs four times in
            // all.
            for(int i = 0; i < m_SamplingCount - 2; ++i)
            {
                Graphics.Blit(texTemporary1, texTemporary2, m_CaptureEffectMaterial, m_Pass);
                tmp = texTemporary2;

                texTemporary2 = texTemporary1;
                texTemporary1 = tmp;
            }

            // The last pass writes back into src, so the copy to the capture texture and the final
            // blit to dst both carry the filtered image.
            Graphics.Blit(tmp, src, m_CaptureEffectMaterial, m_Pass);

            // Released only after the final pass because tmp still points at one of them.
            RenderTexture.ReleaseTemporary(texTemporary1);
            RenderTexture.ReleaseTemporary(texTemporary2);

            Graphics.Blit(src, m_ScreenCaptureRenderTexture);

            m_ScreenImage.enabled = true;
            // The capture cameras stay off until OnRenderScreen turns them back on.
            OnEnableCaptureCamera(false);

            m_CaptureRequest = false;
        }

        // Runs on every frame, with or without a capture, so the camera output always reaches its
        // destination.
        Graphics.Blit(src, dst);
    }

    public void SetRawImage(RawImage rawImage)
    {
        m_ScreenImage = rawImage;
        // Rebinds the existing capture texture, so the new RawImage shows the last capture once it
        // is enabled.
        m_ScreenImage.texture = m_ScreenCaptureRenderTexture;
        m_ScreenImage.enabled = false;
    }

}
