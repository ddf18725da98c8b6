/*
 * Shared request machinery that every endpoint class derives from. A subclass's Connect stores its
 * body and calls SetAction, then Post or Get resets state in InitConnect, rebuilds the headers,
 * takes the path from SetRequestAPI and the body from SetPost, and starts the IRequestSync
 * coroutine. The coroutine sends the request and waits frame by frame until a deadline. It maps
 * transport errors, HTTP codes and the reply's own Status field onto NetWorkError.ErrorStatus, and
 * each path ends in one OnSuccess or OnFailure call. Callers can also poll the state, status and
 * progress.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.Networking;
using System;



public class NetWorkBase : MonoBehaviour
{
    public enum NETWORK_STATE
    {
        NONE,
        CONNECT,
        DONE,
    }
    #region Define
    #endregion Define

    #region Member

    protected string m_PostData;
    protected UnityWebRequest m_WebRequest;

    protected Dictionary<string, string> m_Header;

    // 取得したjsonData
    protected string m_JsonText;

	// timeOut設定
    protected float m_TimeOut;
    protected float m_Progress;

    [SerializeField]protected string m_ServerURL;
    [SerializeField]protected string m_RequestAPI;
    protected long m_ResponseCode;

	public NETWORK_STATE m_NetWorkState;
	public NetWorkError.ErrorStatus m_ErrorStatus;

    protected string m_UserAgent;
    protected static string s_UserAgent;

    public int m_ApiVer;


    // リクエスト非同期処理
    protected Coroutine m_CoroutineRequestSync;


    // コールバック
    // 成功	      [取得エラーステータス , NetWorkBase]
    // 失敗	      [失敗エラーステータス , メッセージ , NetWorkBase]
    protected System.Action<NetWorkError.ErrorStatus,NetWorkBase> OnSuccess;
    protected System.Action<NetWorkError.ErrorStatus,string,NetWorkBase> OnFailure;

    protected readonly float    m_TimeOutDefault = 30f;
    protected readonly  long    m_ResponseCodeDefault = 200;
    protected readonly  long    m_ResponseCodeTimeOut = 404;

    #endregion Member

    #region Method
    // Use this for initialization
    private void Awake()
    {
        SetTimeOut(m_TimeOutDefault);
        m_RequestAPI = null;
		m_NetWorkState = NETWORK_STATE.NONE;
		m_ErrorStatus = NetWorkError.ErrorStatus.SUCCESS;
    }

    public static void InitUserAgent()
    {
        s_UserAgent = "ribbon " + PackageInfo.version + "/";
        s_UserAgent += "Android";
        s_UserAgent += "(" + UnityEngine.SystemInfo.deviceModel + "/" + UnityEngine.SystemInfo.operatingSystem + ")";
    }

    /// <summary>
    /// Get and Post call this first so no value from an earlier request carries over. It clears the
    /// body, resets the timeout and response code to their defaults, nulls the path until
    /// SetRequestAPI sets it, and sets state NONE and status SUCCESS. Because of this, a SetTimeOut
    /// call made before Get or Post is overwritten with the 30-second default.
    /// </summary>
    public void InitConnect()
    {
       m_PostData = string.Empty;
       SetTimeOut(m_TimeOutDefault);
       m_RequestAPI = null;
       m_NetWorkState = NETWORK_STATE.NONE;
       m_ResponseCode = m_ResponseCodeDefault;
       m_ErrorStatus = NetWorkError.ErrorStatus.SUCCESS;
    }

    /*
    * ステータスの判定
    */
    public bool isDone()
    {
        // Done means any state other than CONNECT, so an instance that has never sent a request
        // (state NONE) also reports done.
        bool ret = (m_NetWorkState == NETWORK_STATE.CONNECT);
        return !ret;
    }

    public bool isError()
    {
        return !NetWorkError.IsStatusSuccess(m_ErrorStatus);
    }

    /// <summary>
    /// Returns false only for UNITY_ERROR, TIMEOUT and NO_NETWORK_CONNECTION. Every other status
    /// returns true, including HTTP_ERROR and any status read from the reply body.
    /// </summary>
    public bool isValidResponse()
    {
        switch (m_ErrorStatus)
        {
        case NetWorkError.ErrorStatus.UNITY_ERROR:
        case NetWorkError.ErrorStatus.TIMEOUT:
        case NetWorkError.ErrorStatus.NO_NETWORK_CONNECTION:
            return false;
        }

        return true;
    }

    /*
    * Get/Set
    */
    public NetWorkError.ErrorStatus GetErrorStatus()
    {
        return m_ErrorStatus;
    }

    public int GetApiVersion()
    {
        return m_ApiVer;
    }

    public float GetProgress()
    {
        return m_Progress;
    }

    public long GetResponseCode()
    {
       return m_ResponseCode;
    }

    public long GetResponseCode(WWW request)
    {
        long responseCode = 0;
        if (request.responseHeaders == null) {
            Debug.LogWarning("no response headers.");
        } else {
            if (!request.responseHeaders.ContainsKey("STATUS")) {
                Debug.LogWarning("response headers has no STATUS.");
            } else {
                responseCode = ParseResponseCode(request.responseHeaders["STATUS"]);
            }
        }
        return responseCode;
    }

    /// <summary>
    /// Takes the second space-separated token as the code: "HTTP/1.1 200 OK" splits into three
    /// parts and yields 200. A line with fewer than three parts, such as "HTTP/1.1 200", or a
    /// non-numeric token logs a warning and returns 0.
    /// </summary>
    public long ParseResponseCode(string statusLine)
    {
        long responseCode = 0;
        string[] components = statusLine.Split(' ');
        if (components.Length < 3) {
            DebugCommon.LogWarning("invalid response status: " + statusLine);
        } else {
            if (!long.TryParse(components[1], out responseCode)) {
                DebugCommon.LogWarning("Invalid response code: " + components[1]);
            }
        }
        return responseCode;
    }

    public void SetTimeOut(float timeOut)
    {
        m_TimeOut = timeOut;
    }

    /// <summary>
    /// Creates a new dictionary on every call, so headers from an earlier request never pile up.
    /// The asset-version header falls back to 0 when no UserDataManager instance exists.
    /// IRequestSync skips any entry whose value is empty.
    /// </summary>
    public void SetHeader()
    {
        m_Header = new Dictionary<string, string>();
        m_Header.Add("Content-Type", "application/xml");
        m_Header.Add("X-RIBBON-PLATFORM", "2");
        Debug.Log("PackageInfo.version : " + PackageInfo.version);
        m_Header.Add("X-RIBBON-ASSET-VERSION", ( (App.SingletonMonoBehaviour<UserDataManager>.Instance != null ) ? App.SingletonMonoBehaviour<UserDataManager>.Instance.LocalAssetBundleVersion : 0 ).ToString() );
        m_Header.Add("X-RIBBON-CLIENT-VERSION", PackageInfo.version);
        m_Header.Add("X-RIBBON-CLIENT-TIMESTAMP", NetWorkUtility.GetCurrentUnixTimestamp().ToString());
        m_Header.Add("X-RIBBON-CLIENT-TIMEZONE", "Asia/China");
    }

    private void SetPostCommon()
    {
    }
    protected virtual void SetRequestAPI()
    {
        m_RequestAPI = string.Empty;
    }
    protected virtual void SetPost()
    {

    }
    /// <summary>
    /// Wraps the caller's callbacks in null-checking lambdas, so IRequestSync can invoke OnSuccess
    /// and OnFailure directly even when Connect received null for either. Get and Post never set
    /// the callbacks, so this must run before them.
    /// </summary>
    protected virtual void SetAction(
        System.Action<NetWorkError.ErrorStatus,NetWorkBase > 	onSuccess,
		System.Action<NetWorkError.ErrorStatus,string ,NetWorkBase >	    	onFailure
    )
    {
        // コールバック設定
        OnSuccess = ( status , networkBase ) =>
        {
            if( onSuccess != null )
            {
                onSuccess( status , networkBase );
            }
        };
        OnFailure = ( status , message ,networkBase ) =>
        {
            if( onFailure != null )
            {
                onFailure( status , message ,networkBase );
            }
        };
    }
    // APIで送られてきたデータの受取方の設定
    protected virtual void GetReturnData()
    {
    }


    /// <summary>
    /// Uses the same setup as Post but skips SetPost. _param is appended to the path exactly as
    /// given: a path of "a/b" with a param of "?id=3" produces the base URL plus "a/b?id=3".
    /// </summary>
    public virtual void Get(string _param = "")
    {
        InitConnect();
        SetHeader();
        SetRequestAPI();

		string url = NetWorkURL.GetURLBase() + m_RequestAPI + _param ;
        DebugCommon.Log("URL:" + url);

        m_CoroutineRequestSync = StartCoroutine(IRequestSync(url, false));
    }

	/// <summary>
	/// The order matters here. InitConnect clears m_RequestAPI and m_PostData, so SetRequestAPI and
	/// SetPost must run after it, and SetPost must finish before the coroutine encodes m_PostData.
	/// </summary>
	public virtual void Post()
    {
        InitConnect();
        SetHeader();
        SetRequestAPI();

		string url = NetWorkURL.GetURLBase() + m_RequestAPI ;

        DebugCommon.Log("URL:" + url);

        SetPostCommon();
        SetPost();
        m_CoroutineRequestSync = StartCoroutine(IRequestSync(url, true));
    }

    // 送信
    protected IEnumerator IRequestSync(string url ,bool post)
    {
        // UnityWebRequest の定義
        using (UnityWebRequest www = post ? new UnityWebRequest(url, "POST") : UnityWebRequest.Get(url) )
		{
            // The deadline is measured with Time.time. A request started at 12 s with the 30 s
            // default times out once Time.time passes 42.
            float timeOutTime = Time.time + m_TimeOut;

			m_NetWorkState = NETWORK_STATE.CONNECT;
            m_Progress = 0f;

			//独自ヘッダーをセット
			if (m_Header != null)
			{
				 foreach (KeyValuePair<string, string> entry in m_Header)
				{
					if (!string.IsNullOrEmpty(entry.Value))
					{
						www.SetRequestHeader(Convert.ToString(entry.Key), Convert.ToString(entry.Value));
					}
				}
         }

         www.uploadHandler = new UploadHandlerRaw(System.Text.Encoding.UTF8.GetBytes(m_PostData));
         www.downloadHandler = new DownloadHandlerBuffer();

         www.SetRequestHeader("Content-Type", "application/json");

            // 送信
         www.Send();

            // プログレスバーの表示など利用するケースに備えて送信が終わっていなければ待つ
         while(true)
         {
             // This check runs before each one-frame wait. When the deadline has passed, the
             // request is dropped as TIMEOUT, the state is set to DONE and OnFailure is called,
             // and leaving the using block disposes the request.
             if (timeOutTime < Time.time)
             {
                 // タイムアウトしていたら
                 DebugCommon.Log("TimeOut");

                  // エラー指定
                  m_ErrorStatus = NetWorkError.ErrorStatus.TIMEOUT;
                  m_NetWorkState = NETWORK_STATE.DONE;
                  OnFailure(m_ErrorStatus, NetWorkError.GetErrorMessage(m_ErrorStatus), this);
                yield break;
            }

            yield return null;

            m_Progress = www.downloadProgress;

            // 送信が終わったら終了
            if (www.isDone || !string.IsNullOrEmpty(www.error))
            {
                break;
            }
         }

            // レスポンス
         m_ResponseCode = www.responseCode;

            // 通信エラー
         if (!string.IsNullOrEmpty(www.error))
         {
             Debug.LogWarning(String.Format("WWWError : \n{0}", www.error));

             // A transport error counts as NO_NETWORK_CONNECTION when the error text matches or
             // the device reports no reachability. Any other error becomes UNITY_ERROR.
             if (www.error == "No Internet Connection" || Application.internetReachability == NetworkReachability.NotReachable)
             {
                  // ネット接続が無い状態
                  m_ErrorStatus = NetWorkError.ErrorStatus.NO_NETWORK_CONNECTION;
             }
             else
             {
                  // その他のフレームワーク、ターゲットプラットフォームの問題
                  m_ErrorStatus = NetWorkError.ErrorStatus.UNITY_ERROR;
             }
             m_NetWorkState = NETWORK_STATE.DONE;
             OnFailure(m_ErrorStatus, NetWorkError.GetErrorMessage(m_ErrorStatus), this);
            yield break;
        }

            // サーバー側で問題のコードが来たら
        if (m_ResponseCode >= 0 && m_ResponseCode != 200)
        {
            // Any code other than 200 stops here, including other 2xx codes. A code of 0 means
            // none arrived and maps to TIMEOUT. Anything else maps to HTTP_ERROR, with the code
            // appended to the message, for example "(500)".
            Debug.LogWarning(string.Format("ServerResponce : \n{0}", m_ResponseCode));

            // コード判定
            if(m_ResponseCode == 0 )
            {
				// タイムアウト
                m_ErrorStatus = NetWorkError.ErrorStatus.TIMEOUT;
            }
            else
            {
                // HTTP一般エラー
                m_ErrorStatus = NetWorkError.ErrorStatus.HTTP_ERROR;
            }
            m_NetWorkState = NETWORK_STATE.DONE;
            OnFailure( m_ErrorStatus , NetWorkError.GetErrorMessage(m_ErrorStatus,"(" + m_ResponseCode.ToString() + ")"), this);
            yield break;
        }

            // jsonDataの生成
        GetDeserializeData(www.downloadHandler.text);

        // Reached only for a 200 reply. m_ErrorStatus now comes from the body's Status field, and
        // the subclass parses the body in GetReturnData only when that status counts as success,
        // before OnSuccess is called.
        if (NetWorkError.IsStatusSuccess(m_ErrorStatus))
        {
			GetReturnData();
            OnSuccess(m_ErrorStatus, this);
        }
        else
        {
            // 失敗していたらエラーログを出しておく
            NetWorkError.DispErrorLog(m_ErrorStatus);
            OnFailure(m_ErrorStatus, NetWorkError.GetErrorMessage(m_ErrorStatus), this);
        }
    }
    // On this path the state becomes DONE one frame after the callback, so isDone is still false
    // inside OnSuccess and inside this final OnFailure. The earlier failure paths set DONE before
    // they call OnFailure.
    yield return null;

    // 終了
    m_NetWorkState = NETWORK_STATE.DONE;
    }

    // JASON用文字列
    // 送信簡易共通
    public class SendDataCommon
    {
        public string   uiid;
        public string   app_version;
        public string   password;
        public string   device_os;
        public string   device_os_detail;
        public string   device_model;

        /// <summary>
        /// The subclasses' SetPost overwrites password again at send time, so the value set here is
        /// replaced before serialization.
        /// </summary>
        public SendDataCommon()
        {
            uiid = UserDataManager.Instance.GetUIID();
            Debug.Log("UIID: "+uiid.ToString());

            app_version = PackageInfo.version;
            password = string.Empty;
            if (App.SingletonMonoBehaviour<UserDataManager>.Instance != null)
            {
                password = App.SingletonMonoBehaviour<UserDataManager>.Instance.AccessPassword;
            }

            device_os = "Android";

            device_os_detail = SystemInfo.operatingSystem;

            device_model = SystemInfo.deviceModel;
        }
    }

    // 受け取りJSON離したデータを、Class化
    protected void GetDeserializeData(string jsonText)
    {
        // Starts from UNKNOWN_ERROR, so an empty reply, or text that JsonUtility rejects with
        // ArgumentException, keeps that status. The body's Status defaults to -1 and replaces the
        // status only when it is 0 or more, so a reply without Status also stays UNKNOWN_ERROR. A
        // valid Status number is cast straight to an ErrorStatus value.
        m_JsonText = jsonText;
        Debug.Log("m_JsonText : " + m_JsonText);
        m_ErrorStatus = NetWorkError.ErrorStatus.UNKNOWN_ERROR;

        if (m_JsonText == null || m_JsonText == string.Empty)
        {
			DebugCommon.Log("jsonText Data Null");
			return;
		}
        ResponsStatus status;
        try
        {
            status = JsonUtility.FromJson<ResponsStatus>(m_JsonText);
        }
        catch (ArgumentException)
        {
            DebugCommon.Log("jsonText Data Invalid");
            return;
        }

        if (status.Status >= 0)
        {
            m_ErrorStatus = (NetWorkError.ErrorStatus)status.Status;
        }
        // DataVersion defaults to 0 when its key is missing, which passes this check, so such a
        // reply stores 0 as the server asset bundle version.
        if( status.DataVersion >= 0 )
        {
            if( App.SingletonMonoBehaviour<UserDataManager>.Instance != null )
            {
                App.SingletonMonoBehaviour<UserDataManager>.Instance.ServerAssetBundleVersion = status.DataVersion;
            }
        }
    }

    [Serializable]
    public class ResponsStatus
    {
        public int DataVersion;
        public int Status = -1;
    }

    [Serializable]
    public class ResponsCode
    {
        public int code;
    }

    [Serializable]
    public class ResponsURL
    {
        public string AppURL;
    }
    #endregion Method

}
