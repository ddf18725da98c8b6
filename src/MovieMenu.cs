using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 起動時ムービー
/// </summary>
public class MovieMenu : App.SingletonMonoBehaviour<MovieMenu>
{
	//----------------------------------------------.
	//  Public members.
	//----------------------------------------------.
	/// @brief Canvas types.
	public enum CanvasTypes
	{
		/// <summary>
		/// System is index 0 and Num is the count, so any new canvas goes before Num.
		/// </summary>
		System,	/// < For BlackFade.
		Num,	/// < Total canvas number.
	}
	//----------------------------------------------.
	//  Inspector members.
	//----------------------------------------------.
	/// @brief Camera list.
	[SerializeField]
	private Camera[] m_CameraList = null;

	/// @brief Canvasscaler list.
	[SerializeField]
	private UnityEngine.UI.CanvasScaler[] m_CanvasScalerList = null;

	/// <summary> 起動時のムービー再生用イメージ </summary>
	[SerializeField]
	private RawImage m_MovieImage = null;

    /// <summary>オブジェクト</summary>
    [SerializeField]
    private GameObject m_View = null;

	/// <summary> ムービーのMedia Player Ctrl </summary>
	[SerializeField]
	private MediaPlayerCtrl m_MovieControl = null;

	//----------------------------------------------.
	//  Private members.
	//----------------------------------------------.
	/// @brief Movie ready status.
	private bool m_movieReady = false;

	/// @brief Is movie end.
	private bool m_movieEnd = false;

    /// @brief Movie tap count.
	private int m_MovieTapCount = 0;

	/// @brief Is initialized.
	protected bool m_IsInitialize = false;

	/// @brief Mobie Name.
	[SerializeField]
	private string m_MovieName = "openingmovie.mp4";

	//----------------------------------------------.
	//  Public methods.
	//----------------------------------------------.
	/// @brief Get dialog set object.
	/// @return Dialog set.
	public GameObject GetView()
	{
		return m_View;
	}

    /// <summary>
    /// ムービーコントローラの取得
    /// </summary>
    public MediaPlayerCtrl GetMovieControl()
	{
		return m_MovieControl;
	}

	/// <summary>
	/// Whether is initialized.
	/// </summary>
	public bool IsInitialize {
		get {
			return m_IsInitialize;
		}
	}

	/// <summary>
	/// Raises the singleton awake event.
	/// </summary>
	protected override void OnAwake()
	{
		m_IsInitialize = false;
	}
	
	/// <summary>
	/// Initializes this instance, called once.
	/// </summary>
	private void Start()
	{
		// Keeps the screen awake while the movie plays; OnDestroy gives control back to the
		// system.
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
        m_MovieTapCount = 0;

        // メニューシステムタッチ許可
        if(App.SingletonMonoBehaviour<MenuSysManager>.Instance != null)
        {
            App.SingletonMonoBehaviour<MenuSysManager>.Instance.SetTouchEnable(true);
        }

        m_IsInitialize = true;

		// The movie has to be loaded and ready before MovieSubInit can start playing it.
		LoadMovie();
    }

	/// <summary>
	/// Raises the destroy event.
	/// </summary>
	private void OnDestroy()
	{
		Screen.sleepTimeout = SleepTimeout.SystemSetting;
	}

	/// <summary>
	/// Get the canvas scaler objec by type.
	/// </summary>
	/// <return Canvas scaler object.</return>
	/// <param name="canvasType">Canvas type.</param>
	public UnityEngine.UI.CanvasScaler GetCanvas( MenuSysManager.CanvasTypes canvasType )
	{
		// A canvas type past the end of the scaler list gives null instead of throwing.
		if( ( int )canvasType >= m_CanvasScalerList.Length ){
			return null;
		}
		return m_CanvasScalerList[ ( int )canvasType ];
	}

	/// <summary>
	/// Destroy all UI objects.
	/// </summary>
	public void DestroyObjects()
	{
        // 演出用オブジェクトがある場合破棄
        if (m_View != null)
        {
            Destroy(m_View);
        }

		if ( m_MovieControl != null )
        {
            // The player is stopped before its component is destroyed.
            m_MovieControl.Stop();
            Destroy( m_MovieControl );
		}
	}

	/// <summary>
	/// ムービーを読み込む
	/// </summary>
	private void LoadMovie()
	{

		// コールバック設定
		m_MovieControl.OnEnd		+= EndMovieCallback;
		m_MovieControl.OnReady		+= ReadyMovieCallback;

		// ムービーをロード
		string movie_name = m_MovieName;
		movie_name = GetInstallMovieFileRoot() + m_MovieName;
		Debug.Log("Load Movie " + movie_name);
		m_MovieControl.Load(movie_name);
	}

	/// <summary>
	/// ムービーを再生する
	/// </summary>
	public void PlayMovie()
	{
        m_MovieControl.Play();

        // The image turns white 0.4 seconds after play starts, so the frames before that are not
        // shown as white.
        StartCoroutine(RawImageChangeWhite());
    }

    /// <summary>
	/// ムービー再生を停止する
	/// </summary>
	public void StopMovie()
	{
		m_MovieControl.Stop();
	}

	/// <summary>
	///  ムービーの準備が完了しているか
	/// </summary>
	public bool IsMovieReady()
	{
		return ( m_movieReady == true );
	}
	/// <summary>
	///  ムービーが終わった事
	/// </summary>
	public bool IsMovieEnd()
    {
        return ( m_movieEnd == true );
    }

    /// <summary>
    /// 再生開始から少し待ってRawImageを白にする
    /// </summary>
    private IEnumerator RawImageChangeWhite()
    {
        yield return new WaitForSeconds(0.4f);

        // RawImageを白にする
        m_MovieImage.color = Color.white;
    }
    
    // *** アセット読み込み時のコールバック *** //
    void ReadyMovieCallback()
	{
		m_movieReady = true;
	}

	void EndMovieCallback()
	{
		m_movieEnd = true;

		// RawImageを真っ黒にする
		m_MovieImage.color = Color.black;
	}

    public void OnMovieTap()
    {
        m_MovieTapCount++;
        // A skip needs two taps; the first tap only counts.
        if (m_MovieTapCount >= 2)
        {
            // The flag is checked so a movie that has already ended is not paused again.
            if (m_movieEnd == false)
            {
                m_MovieControl.Pause();

                // Setting the end flag here makes MovieSubMain go on to the fade-out, just as it
                // does when the movie ends.
                m_movieEnd = true;

                // RawImageを真っ黒にする
                m_MovieImage.color = Color.black;
            }
        }
    }

    public static string GetInstallMovieFileRoot()
    {
        string rootPath = string.Empty;
        // Gives an absolute file URL and always ends with a slash, so the file name can be
        // appended straight on.
        rootPath = "file://" + AssetBundleAddress.GetInstallTargetPath() + "/";
        return rootPath;
    }
}
