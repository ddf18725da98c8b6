/*
 * Sends this camera's output into its own render texture at Awake and gives that texture to
 * GostBlendCamera's material, whose alpha GostBlendCamera fades.
 */
using UnityEngine;



[RequireComponent( typeof(Camera) )]
public class ScreenCapture : MonoBehaviour
{
	[SerializeField]
	private int m_ResolutionWidth;
	[SerializeField]
	private int m_ResolutionHeight;

	private RenderTexture m_RenderTexture;

	private void Awake()
	{
		Camera cam = this.GetComponent<Camera>();


		// Zero or negative serialized sizes fall back to the current screen size.
		int resWidth  = (m_ResolutionWidth > 0)  ? m_ResolutionWidth : Screen.width;
		int resHeight = (m_ResolutionHeight > 0) ? m_ResolutionHeight : Screen.height;

		m_RenderTexture = new RenderTexture( resWidth, resHeight, 16 );
		cam.targetTexture = m_RenderTexture;
		GostBlendCamera.Instance.SetGostRenderTexture(m_RenderTexture);
	}
}
