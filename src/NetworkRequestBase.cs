/*
 * Holds one request's network object, its callbacks and its retry and completion state, which
 * NetworkManager reads to decide when to resend, report or remove the request. Manager handlers
 * and custom handlers are stored separately, and the manager installs its own only when no custom
 * one is set. IsDone becomes true only after Done has been called, with no retry pending, and once
 * the network object itself reports that it has finished.
 */
using System;
using UnityEngine;

public class NetworkRequestBase {

	public class Response
	{
		public NetWorkError.ErrorStatus result_code;
	}

	protected NetWorkBase			m_NWObj = null;
    protected System.Action<NetWorkError.ErrorStatus, NetWorkBase> m_OnNetworkSuccess = null;
    protected System.Action<NetWorkError.ErrorStatus, NetWorkBase> m_OnNetworkCustomSuccess = null;
    protected System.Action<NetWorkError.ErrorStatus, string, NetWorkBase> m_OnNetworkFail = null;
    protected System.Action<NetWorkError.ErrorStatus, string, NetWorkBase> m_OnNetworkCustomFail = null;

    /// <summary>
    /// Cached on the first read of NWObjName; the manager compares these names to decide whether a
    /// shared object may be destroyed.
    /// </summary>
    private string m_NWObjName = string.Empty;
    
	public bool m_Suicide = false; // 通信が終ったときにこれをマネージャが参照して削除してくれる
	/// <summary>
	/// A negative value in Retry mode makes the manager resend without limit.
	/// </summary>
	public int m_RetryCount = 2; // リトライが必要な場合にここで定義する
	public NetworkManager.ErrorHandling m_ErrorHandling = NetworkManager.ErrorHandling.RetryAndNotice;
	
	/// <summary>
	/// Remaining retries; any nonzero value, negative included, means a retry is pending.
	/// </summary>
	private int m_Retry = 0;
	private bool m_Done = false;
	private Response m_ResponseData = null;	

	public string NWObjName 
    {
        get 
        {
			if(string.IsNullOrEmpty(m_NWObjName))
			{
				m_NWObjName = m_NWObj.GetType().FullName;
			}
            return m_NWObjName;
        }
	}

	public NetWorkBase NWObj
	{
		get { return m_NWObj; }
	}
	
	public bool IsSetSuccessCallback
	{
		get { return (m_OnNetworkCustomSuccess != null); }
	}
	
	public System.Action<NetWorkError.ErrorStatus, NetWorkBase> SuccessCallback
	{
		get { return m_OnNetworkCustomSuccess; }
	}
	
	public bool IsSetFailCallback
	{
		get { return (m_OnNetworkCustomFail != null); }
	}
	
	public System.Action<NetWorkError.ErrorStatus, string, NetWorkBase> FailCallback
	{
		get { return m_OnNetworkCustomFail; }
	}
	
	public bool IsRetry
	{
		get 
		{
			if(m_Retry != 0) return true;
			return false; 
		}
	}	
	
	/// <summary>
	/// A count of 0 means m_RetryCount is used; once Done has been called, nothing changes.
	/// </summary>
	public void SetRetry(int count = 0)
	{
		if(count == 0)
			count = m_RetryCount;
		if(!m_Done)
			m_Retry = count;	
	}
	
	/// <summary>
	/// Counts down by one and reports whether any retries remain: 2 gives true with 1 left, then
	/// false at 0. A negative value is left unchanged and returns true.
	/// </summary>
	public bool UpdateRetry()
	{
		if(m_Retry > 0) --m_Retry;
		return (m_Retry == 0) ? false : true;
	}
	
	public void ResetRetry()
	{
		if(!m_Done) m_Retry = 0;
	}
	
	/// <summary>
	/// Also clears any pending retry, so IsDone no longer waits on it.
	/// </summary>
	public void Done()
	{			
		m_Retry = 0;
		m_Done = true;
	}

	public virtual void SetManagerSuccessCallback (System.Action<NetWorkError.ErrorStatus, NetWorkBase> onNetworkSuccess)
	{
		Debug.Log("call NetworkParamBase.SetCallback");
		m_OnNetworkSuccess = onNetworkSuccess;
	}

    public virtual void SetSuccessCallback (System.Action<NetWorkError.ErrorStatus, NetWorkBase> onNetworkSuccess)
	{
		Debug.Log("call NetworkParamBase.SetCallback");
		m_OnNetworkCustomSuccess = onNetworkSuccess;
	}

    public virtual void SetManagerFailCallback(System.Action<NetWorkError.ErrorStatus, string, NetWorkBase> onNetworkFail)
	{
		Debug.Log("call NetworkParamBase.SetCallback");
		m_OnNetworkFail = onNetworkFail;
	}

    public virtual void SetFailCallback(System.Action<NetWorkError.ErrorStatus, string, NetWorkBase> onNetworkFail)
	{
		Debug.Log("call NetworkParamBase.SetCallback");
		m_OnNetworkCustomFail = onNetworkFail;
	}

	public virtual void Request()
	{
		Debug.Log("call NetworkParamBase.Request");
	}

	// 通信しているかどうか
	public virtual bool IsRequested()
	{
		if(m_NWObj == null)
			return false;

		return true;
	}
	
	// 通信が終了しているかどうか
	public virtual bool IsDone()
	{
		// Done alone is not enough; the network object must also report that it has finished.
		if(m_NWObj == null)
			return false;

		if(IsRetry)
			return false;

		if(!m_Done) return false;
			
		return (m_NWObj.isDone());
	}

	public virtual void Perther(NetWorkError.ErrorStatus status, NetWorkBase networkBase)
	{
		Debug.Log("call NetworkParamBase.Perther");

		m_ResponseData = new Response();
		m_ResponseData.result_code = status;
	}

	public virtual void ErrorPerther(NetWorkError.ErrorStatus status, NetWorkBase networkBase)
	{
		Debug.Log("call NetworkParamBase.ErrorPerther");

		m_ResponseData = new Response();
		m_ResponseData.result_code = status;
	}

	public virtual void Destroy()
	{
		Debug.Log("call NetworkParamBase.Destroy");
	}

	public virtual Response response
	{
		get { return m_ResponseData; }
	}

	/// <summary>
	/// Inside this class, Debug.Log and LogWarning resolve to this nested class, whose methods are
	/// empty, so those calls produce no output.
	/// </summary>
	public class Debug
	{
		public static void Log(string mes)
		{
		}
		public static void LogWarning(string mes)
		{
		}
	}
}
