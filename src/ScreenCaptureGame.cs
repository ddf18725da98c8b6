/*
 * Takes an in-game screenshot with a frame overlay and saves it as a PNG. CreateScreenShot
 * allocates two screen-sized render textures and starts a coroutine that raises this component's
 * camera above the enabled target cameras. OnRenderImage copies the next rendered image into the
 * preview texture shown by the RawImage; the frame object is then activated, and the following
 * image is copied into the output texture. The coroutine waits on flags that OnRenderImage clears,
 * reads the output into a Texture2D, writes it under persistentDataPath, and releases the
 * textures. m_IsScreenShot blocks a second request while one is running.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using System.IO;

// カメラに自分自身をセットすることでレンダリング後の画像を利用可能


/// <summary>
/// ゲーム内スクリーン撮影
/// </summary>
[RequireComponent (typeof (Camera))]
public class ScreenCaptureGame : MonoBehaviour
{
	[SerializeField]
	private UnityEngine.Camera[] m_TargetCameraList;
	[SerializeField]
	private UnityEngine.GameObject m_RootObject;
	[SerializeField]
	private UnityEngine.UI.RawImage m_Capture;
	[SerializeField]
	private UnityEngine.UI.Text m_Text;
	
	private Camera m_SelfCamera;
	private RenderTexture m_CaptureTargetRenderTexture;
	private RenderTexture m_OutputScreenCaptureTexture;
	
	private bool m_IsExecute;
	private bool m_IsScreenShot;
	private bool m_IsScreenCapture;
	
	private void Start()
	{
		m_Text.text = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Global,800001);
		
		if (m_RootObject != null) {
			m_RootObject.SetActive (false);
			
			CanvasScaler canvasScaler = m_RootObject.GetComponent<CanvasScaler> ();
			if (canvasScaler != null) {
				// Fits the canvas reference resolution to the screen aspect, starting from
				// 1334x750. For a 2048x1536 screen, 2048/1334*750 ≈ 1151 is not above 1536, so
				// height becomes 1334*1536/2048 = 1000.5.
				float scalRateWidth = 1334.0f;
				float scalRateHeight = 750.0f;
				if ((Screen.currentResolution.width / scalRateWidth) * scalRateHeight > Screen.currentResolution.height) {
					scalRateWidth = scalRateHeight * Screen.currentResolution.width / Screen.currentResolution.height;
				} else {
					scalRateHeight = scalRateWidth * Screen.currentResolution.height / Screen.currentResolution.width;
				}
				canvasScaler.referenceResolution = new Vector2 (scalRateWidth, scalRateHeight);
			}
		}
		m_SelfCamera = GetComponent<Camera> ();
		if (m_SelfCamera != null) {
			// The capture camera stays off until Execute enables it.
			m_SelfCamera.enabled = false;
		}
		m_IsScreenShot = false;
		m_IsExecute = false;
		m_IsScreenCapture = false;
	}
	private void OnGUI()
	{
	}
	/// <summary>
	/// Each flag copies exactly one frame and is then cleared, which releases the matching wait
	/// loop in Execute. The source is always passed on to dst so the screen keeps rendering.
	/// </summary>
	private void OnRenderImage(RenderTexture src, RenderTexture dst)
	{
		if( m_IsScreenCapture ){
			//キャプチャ
			Graphics.Blit( src, m_CaptureTargetRenderTexture );
			m_IsScreenCapture = false;
		}
		if( m_IsExecute ){
			Graphics.Blit( src, m_OutputScreenCaptureTexture );
			m_IsExecute = false;
		}
		Graphics.Blit( src, dst);
	}
	
	public void CreateScreenShot( string imageFileName ){
		if( IsUsedScreenShot() ){
			m_OutputScreenCaptureTexture = new RenderTexture( Screen.width, Screen.height, 0 );
			m_CaptureTargetRenderTexture = new RenderTexture( Screen.width, Screen.height, 0 );
			if( m_Capture != null ){
				m_Capture.texture = m_CaptureTargetRenderTexture;
			}
			StartCoroutine( Execute( imageFileName ) );
		}
	}
	private IEnumerator Execute(string imageFileName)
	{
		m_IsScreenShot = true;

		//自身により前にあるカメラの深度値を取得
		float depth = -100;
		// The result is the highest enabled target depth plus 0.5: depths 0 and 2 give 2.5 in
		// either order, so this camera renders after them.
		for( int i = 0; i < m_TargetCameraList.Length; i++ ){
			if(m_TargetCameraList[i] != null && m_TargetCameraList[i].enabled){
				if( depth <= m_TargetCameraList[i].depth ){
					depth = m_TargetCameraList[i].depth + 0.5f;
				}
			}
		}

		//カメラ有効化
		m_SelfCamera.enabled = true;
		m_SelfCamera.depth = depth;
		
		//キャプチャ
		m_IsScreenCapture = true;
		while (m_IsScreenCapture) {
			yield return null;
		}
		//キャプチャ完了
		//一旦描画をおろす
		m_SelfCamera.depth = -100;
		//フレーム挿入
		m_RootObject.SetActive (true);
		
		//フレームつきスクリーン撮影
		m_IsExecute = true;
		while (m_IsExecute) {
			yield return null;
		}
		
		//フレーム除外
		m_RootObject.SetActive (false);
		//カメラ無効化
		m_SelfCamera.enabled = false;
		
		int maxreso = Mathf.Max(Screen.width,Screen.height);
		// maxreso cancels out, so width and height equal Screen.width and Screen.height.
		int width  = (maxreso*Screen.width)/maxreso;
		int height = (maxreso*Screen.height)/maxreso;
		Texture2D output = new Texture2D( width, height );
		if( output != null ){
			// The active render texture is swapped for ReadPixels and restored afterwards so later
			// rendering reads from the previous target.
			RenderTexture rtActive = RenderTexture.active;
			RenderTexture.active = m_OutputScreenCaptureTexture;
			output.ReadPixels( new Rect( 0, 0, width , height ), 0, 0 );
			output.Apply();
			RenderTexture.active = rtActive;
			//結果表示
			string outputFileName = Application.persistentDataPath + "/" + imageFileName;
			Debug.Log( "FilePath:" + outputFileName );
			byte[] outputBinary = output.EncodeToPNG();
			DestroyImmediate( output );
			File.WriteAllBytes( outputFileName, outputBinary );
		}
		// Both render textures are released even when no file was written.
		Destroy (m_OutputScreenCaptureTexture);
		Destroy (m_CaptureTargetRenderTexture);
		m_OutputScreenCaptureTexture = null;
		m_CaptureTargetRenderTexture = null;
		GC.Collect();

		// Cleared last, so a new request is accepted only after cleanup.
		m_IsScreenShot = false;
	}
	
	/// <summary>
	/// Accepts a request only when no capture is running, every serialized reference and the camera
	/// are set, and at least one target camera is listed.
	/// </summary>
	private bool IsUsedScreenShot()
	{
		if( !m_IsScreenShot && m_Capture != null && m_Text != null && 
		   m_RootObject != null && m_SelfCamera != null && m_TargetCameraList != null && m_TargetCameraList.Length > 0 ){
			return true;
		}
		return false;
		
	}
	
}
