/*
 * Wraps a Unity WWW request: Connect starts it, callers poll IsNetworkDone or Progress, read
 * Bytes, then call Finish to dispose of it.
 */
using UnityEngine;

/// <summary>
/// WWW(ダウンロード等)を扱うクラス
/// </summary>
public class FileDownloadRequest
{
	private const int MAX_RETRY_COUNT = 5;
	private WWW m_WWW;
	private string m_Url;

	public void Connect(string url, string fileName)
	{
		// インスタンス化
		m_Url = url + fileName;
		// The URL is plain concatenation with no separator added, so "base/" plus "a.bin" gives
		// "base/a.bin".
		Debug.Log("m_Url : " + m_Url);
		
		m_WWW = new WWW(m_Url);
	}

	public byte[] Bytes
	{
		get { return m_WWW.bytes; }
	}
	
	public float Progress
	{
		get { if( m_WWW == null ) return 0.0f; return m_WWW.progress; }
	}
	
	public string ErrorSrring
	{
		get { return m_WWW.error; }
	}

	public bool IsValidResponse()
	{

		// A null request counts as valid, so calls before Connect or after Finish report success.
		return ( m_WWW == null || ( m_WWW.isDone && string.IsNullOrEmpty(m_WWW.error) ) );
	}
	
	public int GetResponceStatus()
	{
		// Only 200 or 404 are returned, derived from the error string rather than from a real HTTP
		// status.
		return ( m_WWW == null || ( m_WWW.isDone && string.IsNullOrEmpty(m_WWW.error) ) ) ? 200 : 404;
	}

	/// <summary>
	/// ダウンロードが終了しているかどうか
	/// </summary>
	public bool IsNetworkDone()
	{
		if( m_WWW == null ) return true;
		return m_WWW.isDone;
	}
	
	public void Finish()
	{
		// Finish resets the wrapper to the no-request state, in which IsNetworkDone returns true
		// and Progress returns 0.
		m_WWW.Dispose();
		m_WWW = null;
	}
}
