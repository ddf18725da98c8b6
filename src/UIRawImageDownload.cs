using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine.UI;

/// <summary>
/// Downloads a texture from m_TextureURL into the RawImage and retries until it succeeds.
/// </summary>
[RequireComponent(typeof(RawImage))]
public class UIRawImageDownload : MonoBehaviour
{
	[SerializeField]
	private RawImage m_RawImage;

	[SerializeField]
	private string m_TextureURL = string.Empty;

	/// <summary>
	/// ダウンロードが始まっているか
	/// </summary>
	private bool m_IsLoading;

	/// <summary>
	/// ロードが終わったか
	/// </summary>
	private bool m_IsDone;

	/// <summary>
	/// リトライまでにかけるタイム
	/// </summary>
	[SerializeField]
	private float m_RetryWaitTime = 5.0f;

	/// <summary>
	/// ロード中か
	/// </summary>
	public bool IsLoading
	{
		get
		{
			return m_IsLoading;
		}
	}

	/// <summary>
	/// ロード完了したか
	/// </summary>
	public bool IsDone
	{
		get
		{
			return m_IsDone;
		}
	}

	/// <summary>
	/// リトライまでの時間渡し
	/// </summary>
	public float RetryWaitTime
	{
		set
		{
			m_RetryWaitTime = value;
		}
	}

	/// <summary>
	/// Use this for initialization
	/// </summary>
	void Start()
	{
		if (m_RawImage == null)
		{
			m_RawImage = this.GetComponent<RawImage>();
		}
		m_IsLoading = false;
		m_IsDone = false;
	}

	/// <summary>
	/// Update is called once per frame
	/// </summary>
	void Update()
	{
		if (m_RawImage == null)
		{
			return;
		}

		// An empty URL keeps it idle. A new URL set through SetTextureURL starts a new download on
		// the next frame.
		if ( m_IsDone || m_TextureURL == string.Empty )
		{
			return;
		}

		if (!m_IsLoading)
		{
			// m_IsLoading blocks further coroutines while one is running, so only one download
			// runs at a time.
			StartCoroutine(CLoadTexture());
		}
	}

	/// <summary>
	/// ダウンロード処理
	/// </summary>
	IEnumerator CLoadTexture()
	{
		m_IsLoading = true;
		m_IsDone = false;

		// The loop only ends on success, so an address that always fails keeps retrying for as
		// long as the object is alive.
		do
		{
			string url = m_TextureURL;
			WWW www = new WWW(url);
			yield return www;
			if (url != m_TextureURL)
			{
				// The URL changed during the download; try again with the new one.
			}
			else if (string.IsNullOrEmpty(www.error))
			{
				m_RawImage.texture = www.textureNonReadable;
				m_RawImage.texture.wrapMode = TextureWrapMode.Clamp;
				m_IsDone = true;
			}
			else
			{
				// Waits before retrying.
				yield return new WaitForSeconds(m_RetryWaitTime);
			}
			www.Dispose();
		} while (!m_IsDone);
		m_IsLoading = false;
	}

	/// <summary>
	/// Disabling stops the coroutine, so Update can start a new download after re-enabling.
	/// </summary>
	private void OnDisable()
	{
		m_IsLoading = false;
	}

	/// <summary>
	/// URL設定
	/// </summary>
	public void SetTextureURL(string url)
	{
		// Changing the URL while a download runs does not stop it; the loop picks up the new URL
		// on its next try.
		m_IsDone = false;
		m_TextureURL = url;
	}

	/// <summary>
	/// RawImageを破棄する
	/// </summary>
	public void ReleaseRawImage()
	{
		if (m_RawImage != null)
		{
			// Destroys the downloaded texture, which the RawImage still points to.
			UnityEngine.Object.Destroy(m_RawImage.texture);
		}
	}
}

public static class Texture2DExtensions
{
	/// <summary>
	/// True for no texture or the 8x8 "?" placeholder Unity gives when the data holds no image.
	/// </summary>
	public static bool isBogus(this Texture2D texture)
	{
		return texture == null || (texture.width == 8 && texture.height == 8);
	}
}
