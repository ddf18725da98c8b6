/*
 * Runs the capture phase screen. A shutter press locks the buttons, hides the guide and buttons,
 * stops camera scrolling and turns on the capture object. It then saves the first free imageN.png
 * under the persistent data path, waits until that file has a nonzero length, and opens a share
 * dialog on it. Every exit sets the return flag, which PhaseController reads through IsReturn; the
 * back button and the hardware back path set the same flag without taking a picture. Initialize
 * resets the flag, turns input back on and hides the capture object, so it runs before each entry
 * into the phase.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System.IO;

public class CapturePhaseParts : MonoBehaviour
{

    /// <summary>テキスト</summary>
    [SerializeField] private Text m_GuideText;

    /// <summary>決定ボタン</summary>
    [SerializeField] private Button m_ShutterButton;

    /// <summary>戻るボタン</summary>
    [SerializeField] private Button m_BackButton;

    /// <summary>撮影動作</summary>
	[SerializeField] private ScreenCaptureGame m_ScreenCapture;

    /// <summary>戻ってきた</summary>
    private bool m_IsReturn;

    /// <summary>戻ってきた</summary>
    public bool IsReturn { get { return m_IsReturn; } }

    /// <summary>
    /// 初期化処理
    /// </summary>
    public void Initialize()
    {
		// The capture object stays hidden until a shutter press, so it is shown only while a
		// capture is running.
		if(m_ScreenCapture != null)
        {
			m_ScreenCapture.gameObject.SetActive(false);
		}

        SetActive(true);
        SetInteractable(true);
        // The guide text comes from master data by category and id, and is assigned only when a
        // Text component is set.
        var text = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Home, 2401001);
        if (m_GuideText != null)
        {
            m_GuideText.text = text;
        }
        // Clearing the flag here stops a finished earlier capture from reading as done for this
        // entry.
        m_IsReturn = false;
    }

    /// <summary>
    /// アクティブの設定
    /// </summary>
    /// <param name="isActive"></param>
    public void SetActive(bool isActive)
    {
        // Each control's parent is toggled, not the control itself, so anything else under those
        // parents is shown or hidden with it.
        if(m_ShutterButton != null) m_ShutterButton.transform.parent.gameObject.SetActive(isActive);
        if(m_BackButton != null)    m_BackButton.transform.parent.gameObject.SetActive(isActive);
        if (m_GuideText != null)    m_GuideText.transform.parent.gameObject.SetActive(isActive);
    }

    /// <summary>
    /// 操作ON/OFF
    /// </summary>
    /// <param name="isActive"></param>
    public void SetInteractable(bool isActive)
    {
        if(m_ShutterButton != null) m_ShutterButton.interactable = isActive;
        if(m_BackButton != null)    m_BackButton.interactable = isActive;
    }

    /// <summary>
    /// 設定
    /// </summary>
    public void Setup()
    {

    }

    /// <summary>
    /// 決定ボタンを押したとき
    /// </summary>
    public void OnClickDecide()
    {
        // Input is locked before the coroutine starts, so a second press cannot start another
        // capture while one is running.
        SetInteractable(false);
        SoundUtil.PlaySE("SE_shutter");
        StartCoroutine(ExecuteCapture());
    }

    /// <summary>
    /// 戻るボタンを押したとき
    /// </summary>
    public void OnClickReturn()
    {
        SetInteractable(false);
        SoundUtil.PlaySystemSE(SoundUtil.SystemSE.WinClose);
        ExecReturn();
    }

    /// <summary>
    /// パーツ単独での戻るボタン
    /// </summary>
    public void OnAndroidBackButton()
    {
        // This acts only while the back button is interactable, so a back press during a capture,
        // when input is locked, does nothing.
        if (m_BackButton.IsInteractable())
        {
            SetInteractable(false);
            SoundUtil.PlaySystemSE(SoundUtil.SystemSE.WinClose);
            ExecReturn();
        }
    }

    /// <summary>
    /// 撮影を実行する
    /// </summary>
	private IEnumerator ExecuteCapture()
    {
        // The controls are hidden and camera scrolling is turned off before the capture object is
        // turned on.
        SetActive(false);
        App.SingletonMonoBehaviour<GameCameraController>.Instance.SetScrollEnable(false);

        m_ScreenCapture.gameObject.SetActive(true);

        // Waiting one frame lets a frame render with the controls hidden before the capture
        // starts.
        yield return null;

		// The loop picks the first unused number; for example, if image1.png and image2.png exist,
		// path ends as image3.png.
		int imageNumber = 1;
		string path = (Application.persistentDataPath + "/image" + imageNumber + ".png");

		while ( File.Exists ( path ) ) {
			imageNumber++;
			path = (Application.persistentDataPath + "/image" + imageNumber + ".png");
		}

		// Only the file name is passed, but the wait below polls the full path, so it ends only
		// once a file of that name appears under persistentDataPath.
		m_ScreenCapture.CreateScreenShot("image" + imageNumber + ".png");

		long fileSize = 0;
		// The loop checks once per frame and ends only when the file exists and its length is
		// above zero; until then the coroutine keeps yielding.
		while (fileSize == 0)
		{
			yield return null;

			System.IO.FileInfo fi = new System.IO.FileInfo( path );

			if (fi != null)
			{
				if (fi.Exists == true)
                {
                    fileSize = fi.Length;
                }
			}
		}

        ShareImageWindow.OpenParameter customImageParam = new ShareImageWindow.OpenParameter();
        // The share dialog reads the saved image from this same path.
        customImageParam.ReadImagePath = path;
        DialogParameter.OpenParameter openImageParam = new DialogParameter.OpenParameter(string.Empty, string.Empty, null, customImageParam, TextAnchor.UpperCenter);
        App.SingletonMonoBehaviour<MenuDialogManager>.Instance.OpenDialog(MenuDialogId.ShareImage, null, openImageParam);

		// This waits at most five seconds of frame time, or less if the share dialog is no longer
		// found; for example, closing the dialog after two seconds ends the loop then.
		float time = 5f;
		while (time > 0f)
		{
			yield return null;

			time -= Time.deltaTime;

            if (!App.SingletonMonoBehaviour<MenuDialogManager>.Instance.IsFindDialog(MenuDialogId.ShareImage))
            {
                time = 0f;
            }
		}

        // The return flag is set before CloseDialog is called, at the end of every capture.
        ExecReturn();

        App.SingletonMonoBehaviour<MenuDialogManager>.Instance.CloseDialog();
    }

    private void ExecReturn()
    {
        m_IsReturn = true;
    }
}
