/*
 * Keeps every outgoing request in a handle-keyed table, gives shared success and failure handlers
 * to requests that have no custom ones, and runs retries, error dialogs and cleanup from the
 * per-frame Update. A failure either schedules a resend through a delay queue that Update counts
 * down, or is filed as an error entry. Update shows one error dialog at a time and, once it
 * closes, retries or finalises the requests grouped under it. A lost login pauses the delay queue
 * while a coroutine logs in again, and the queued resends then go ahead. Finished requests flagged
 * for self-removal are dropped each frame, and a shared network object is destroyed only together
 * with the last request of its type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// 通信管理クラス
/// </summary>
public class NetworkManager : App.SingletonMonoBehaviour<NetworkManager>
{
	/// <summary>
	/// エラー時のリトライ設定
	/// </summary>
	private const int NETWORKMANAGER_RETRY_MAX = 3;
	/// <summary>
	/// Seconds of default delay for each retry-queue entry, and also the wait between login
	/// attempts in RetryLogin.
	/// </summary>
	private const float NETWORKMANAGER_RETRY_INTERVAL = 5.0f;

	/// <summary>
	/// Shared handlers are created in Start, so Start must run before the first Request hands them
	/// to a request.
	/// </summary>
	private System.Action<NetWorkError.ErrorStatus, NetWorkBase> m_OnNetworkSuccess;
	private System.Action<NetWorkError.ErrorStatus, string, NetWorkBase> m_OnNetworkFail;

	/// <summary>
	/// Live requests keyed by the handle that Request returns; callbacks report only a network
	/// object, so other methods find entries by comparing NWObj references.
	/// </summary>
	private Dictionary<int, NetworkRequestBase> m_NWObjs = new Dictionary<int, NetworkRequestBase>();

	/// <summary>
	/// Last handle issued; Request pre-increments it, so the first handle is 1.
	/// </summary>
	private int m_IndexNo = 0;
	/// <summary>
	/// Pending resends; Update counts down each entry's Delay and calls Request on its request once
	/// the delay has run out.
	/// </summary>
	private List<RetryInfo> m_RetryList = new List<RetryInfo>();
	/// <summary>
	/// True while RetryLogin runs; Update leaves the retry queue alone meanwhile, and the flag
	/// stops a second relogin from starting.
	/// </summary>
	private bool m_LoginRetry = false;

	// エラー発生時の処理タイプ
	public enum ErrorHandling
	{
		/// <summary>
		/// Every mode except Notice retries retryable errors, and every mode except Retry reports
		/// the failure once retries run out; Retry ends the request silently instead.
		/// </summary>
		RetryAndNotice,
		/// <summary>
		/// Unlike RetryAndNotice, RetrySet queues this mode again after its error dialog closes,
		/// whatever the status.
		/// </summary>
		RetryAndNoticeLoop,
		Retry,
		Notice
	}

	private bool IsTryRetry(ErrorHandling handlingType)
	{
		if(handlingType == ErrorHandling.Notice) return false;
		return true;
	}

	/// <summary>
	/// Returns true for every mode except Retry.
	/// </summary>
	private bool IsErrorNotice(ErrorHandling handlingType)
	{
		if(handlingType == ErrorHandling.Retry) return false;
		return true;
	}

	/// <summary>
	/// Queue entry that pairs a request handle with the seconds left before its resend.
	/// </summary>
	private class RetryInfo
	{
		public int Handle;
		public float Delay;

		public RetryInfo(int handle, float delay = NETWORKMANAGER_RETRY_INTERVAL)
		{
			Handle = handle;
			Delay  = delay;
		}
	}

	/// <summary>
	/// エラー情報
	/// </summary>
	private class ErrorInfo
	{
		public NetWorkError.ErrorStatus Status;
		/// <summary>
		/// Dialog progress read by Update: 0 means not shown yet, 1 means open, 2 means closed and
		/// ready to act on.
		/// </summary>
		public int DispState = 0;
		public string Message;
		/// <summary>
		/// Handles of the requests that failed with this status, each mapped to whether Update may
		/// resend it after the dialog closes.
		/// </summary>
		public Dictionary<int, bool> HandleList = new Dictionary<int, bool>();
	}

	/// <summary>
	/// Holds at most one entry per status; Update works only on the head, so dialogs appear one
	/// after another.
	/// </summary>
	private List<ErrorInfo> m_ErrorList = new List<ErrorInfo>();

	/// <summary>
	/// 初期化
	/// </summary>
	private void Start()
	{
		m_OnNetworkSuccess = new System.Action<NetWorkError.ErrorStatus, NetWorkBase>(OnNetworkCommonSuccess);
		m_OnNetworkFail = new System.Action<NetWorkError.ErrorStatus, string, NetWorkBase>(OnNetworkCommonFail);
	}
	
	/// <summary>
	/// 更新
	/// </summary>
	private void Update()
	{
		// Resends are held back while RetryLogin runs, so they go out only after the relogin has
		// finished.
		if(!m_LoginRetry)
		{
			// 待ち時間で回っているものを処理する
			List<RetryInfo> removeList = new List<RetryInfo>();
			for(var cnt = 0; cnt < m_RetryList.Count; ++cnt)
			{
				// Entries whose request has already been removed are dropped without sending.
				if(!m_NWObjs.ContainsKey(m_RetryList[cnt].Handle))
				{
					removeList.Add(m_RetryList[cnt]);
					continue;
				}

				// Example: a 5 s delay at 60 fps lasts about 300 frames, and the resend happens on
				// the first Update after the delay drops to zero or below.
				if(m_RetryList[cnt].Delay > 0f)
				{
					m_RetryList[cnt].Delay -= Time.deltaTime;
				}
				else
				{
					NetworkRequestBase rBase = m_NWObjs[m_RetryList[cnt].Handle];
					rBase.Request();

					removeList.Add(m_RetryList[cnt]);
				}
			}

			// Called each frame the queue is non-empty, counted before this frame's removals.
			if(m_RetryList.Count > 0) App.SingletonMonoBehaviour<NetWorkHelper>.Instance.IndicatorDispExtend();				

			// Removal happens after the loop so that the indices used above stay valid.
			for(int i = 0; i < removeList.Count; i++)
			{
				m_RetryList.Remove(removeList[i]);
			}
		}

		// Only requests that report IsDone and have m_Suicide set are collected; any other request
		// stays until Destroy(handle) is called.
		List<int> deleteRequest = new List<int>();
		lock (m_NWObjs)
		{
			foreach(KeyValuePair<int, NetworkRequestBase> pair in m_NWObjs)
			{
				if(pair.Value.IsDone())
				{
					if(pair.Value.m_Suicide)
					{
						deleteRequest.Add(pair.Key);
					}
				}
			}
		}

		// Keys were collected first because a Dictionary cannot be changed while it is being
		// enumerated.
		for(int cnt = 0; cnt < deleteRequest.Count; ++cnt)
		{
			NetworkRequestBase request = m_NWObjs[deleteRequest[cnt]];

			string className = request.NWObjName;
			// The query is lazy and runs at Count() after the Remove below. A result of 0
			// means no other request of the same type still needs the shared object, so it can be
			// destroyed.
			IEnumerable<KeyValuePair<int, NetworkRequestBase>> dupRequest = m_NWObjs.Where(data => data.Value.NWObjName == className);

			m_NWObjs.Remove(deleteRequest[cnt]);

			if(dupRequest.Count() == 0)
			{
				request.Destroy();
			}
		}

		// Only the head of the error queue is processed each frame.
		if(0 < m_ErrorList.Count)
		{
			ErrorInfo info = m_ErrorList[0];

			if(info.DispState == 0)
			{
				// NO_SET_DELIVERY_CONTENTS shows a fixed master-data text in place of the server
				// message; in both branches the close callback sets DispState to 2.
				if(info.Status == NetWorkError.ErrorStatus.NO_SET_DELIVERY_CONTENTS)
				{
					MenuDialogDecide.OpenParameter dialogDecideOpen = new MenuDialogDecide.OpenParameter ();
					dialogDecideOpen.ButtonName = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Global, 103, true);							

					string message = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Home, 3600011, true);					
					DialogParameter.OpenParameter parameter	= new DialogParameter.OpenParameter(string.Empty, message, null, dialogDecideOpen, TextAnchor.UpperCenter);

					MenuDialogManager.OnDialogClose onClose = (object arg) =>
					{
						info.DispState = 2;
					};
					App.SingletonMonoBehaviour<MenuDialogManager>.Instance.OpenDialog(MenuDialogId.SysDialogStart, onClose, parameter, true);
					// Setting 1 right after opening keeps later frames from opening a second
					// dialog before the close callback fires.
					info.DispState = 1;	
				}
				else
				{
					MenuDialogDecide.OpenParameter dialogDecideOpen = new MenuDialogDecide.OpenParameter ();
					dialogDecideOpen.ButtonName = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Global, 103, true);
					// Turns literal backslash-n sequences in the server message into real line
					// breaks.
					DialogParameter.OpenParameter parameter	= new DialogParameter.OpenParameter(string.Empty, info.Message.Replace("\\n", "\n"), null, dialogDecideOpen, TextAnchor.UpperCenter);
					MenuDialogManager.OnDialogClose onClose = (object arg) =>
					{
						info.DispState = 2;
					};
					App.SingletonMonoBehaviour<MenuDialogManager>.Instance.OpenDialog(MenuDialogId.SysDialogStart, onClose, parameter, true);
					info.DispState = 1;
				}
			}

			if(info.DispState == 2)
			{
				// No handles means the error came without a request, as RetryLogin reports them,
				// so only the fatal handling applies.
				if(info.HandleList.Count == 0)
				{
					if(NetWorkError.IsFatalError(info.Status))
					{
						// Fatal handling: a version error opens a URL; any other fatal status
						// returns to the title scene unless it is already active, and
						// USER_ID_REJECT first clears all save data.
						if(info.Status == NetWorkError.ErrorStatus.CLIENT_VERSION_ERROR)
						{
							Application.OpenURL("market://details?id=Write App ID");
						}
						else 
						{
							if(info.Status == NetWorkError.ErrorStatus.USER_ID_REJECT)
							{
								App.SingletonMonoBehaviour<UserDataManager>.Instance.AllClearSaveData();
							}

							string name = SceneManager.GetActiveScene().name;
							if(!name.Equals("TitleScene"))
							{
								StartCoroutine(TitleJump());
							}
						}
					}
				}
				else
				{
					// For each failed request: a fatal status marks it done before the same fatal
					// handling; otherwise a request whose flag is true goes to RetrySet, and one
					// whose flag is false is left as it is.
					foreach (KeyValuePair<int, bool> pair in info.HandleList)
					{
						if(NetWorkError.IsFatalError (info.Status)) 
						{
							m_NWObjs[pair.Key].Done();

							if(info.Status == NetWorkError.ErrorStatus.CLIENT_VERSION_ERROR)
							{
								Application.OpenURL("market://details?id=Write App ID");
							}
							else 
							{
								if(info.Status == NetWorkError.ErrorStatus.USER_ID_REJECT)
								{
									App.SingletonMonoBehaviour<UserDataManager>.Instance.AllClearSaveData();
								}

								string name = SceneManager.GetActiveScene().name;
								if(!name.Equals("TitleScene"))
								{
									StartCoroutine(TitleJump());
								}
							}
						}
						else
						{
							// リトライが可能ならリトライをおかけする
							if(pair.Value)
							{
								RetrySet(info.Status, m_NWObjs[pair.Key].NWObj);
							}
						}
					}
				}
				// Removing the entry lets the next error's dialog open on a later frame.
				m_ErrorList.Remove(info);
			}
		}
	}

	public void Initialize()
	{
	}

	/// <summary>
	/// Installs the manager handlers only where no custom callback is set, registers the request
	/// under a new handle and starts it at once; RequestIsDone, GetRequestObj and Destroy all take
	/// this handle.
	/// </summary>
	public int Request(NetworkRequestBase requestParam)
	{
		if(!requestParam.IsSetSuccessCallback)
		{
			requestParam.SetManagerSuccessCallback(m_OnNetworkSuccess);
		}

		if(!requestParam.IsSetFailCallback)
		{
			requestParam.SetManagerFailCallback(m_OnNetworkFail);
		}

		int handle = ++m_IndexNo;
		m_NWObjs.Add(handle, requestParam);

		// 通信
		requestParam.Request();

		return handle;
	}

	/// <summary>
	/// An unknown handle counts as done, so a request that has already been removed reads as
	/// finished.
	/// </summary>
	public bool RequestIsDone(int handle)
	{
		if(!m_NWObjs.ContainsKey(handle))
		{
			return true;
		}

		return m_NWObjs[handle].IsDone();
	}

	/// <summary>
	/// Removes the request without waiting for it to complete; its Destroy runs only if no
	/// remaining request has the same type name.
	/// </summary>
	public void Destroy(int handle)
	{
		if(!m_NWObjs.ContainsKey(handle))
		{
			return;
		}

		NetworkRequestBase request = m_NWObjs[handle];
		string className = request.NWObjName;
		// Same lazy-count rule as in Update: Count runs after the Remove, so 0 means this was
		// the last request of that type.
		IEnumerable<KeyValuePair<int, NetworkRequestBase>> dupRequest = m_NWObjs.Where(data => data.Value.NWObjName == className);

		m_NWObjs.Remove(handle);

		if(dupRequest.Count() == 0)
		{
			request.Destroy();
		}
	}

	/// <summary>
	/// Returns null for a handle that is unknown or already removed.
	/// </summary>
	public NetworkRequestBase GetRequestObj(int handle)
	{
		if(!m_NWObjs.ContainsKey(handle))
		{
			return null;
		}

		return m_NWObjs[handle];
	}

	/// <summary>
	/// Finds the request that owns this network object by reference, stores the result through
	/// Perther, calls the custom success callback if there is one, then marks the request done so
	/// IsDone can report completion.
	/// </summary>
	public void OnNetworkCommonSuccess(NetWorkError.ErrorStatus status, NetWorkBase networkBase)
	{
        NetworkRequestBase target = null;
		foreach(NetworkRequestBase request in m_NWObjs.Values)
		{
            if(request.NWObj == networkBase)
            { 
                target = request;
                break;
            }
        }

        if(target != null)
        {
            target.Perther(status, networkBase);

            if(target.IsSetSuccessCallback)
            {
                target.SuccessCallback.Invoke(status, networkBase);
            }

            target.Done();
        }
	}

	/// <summary>
	/// Sorts a failure three ways: a lost login queues the matching requests and starts one
	/// relogin; a retryable status resends until the request's count runs out; any other status is
	/// reported, unless the request is in Retry mode with a negative count.
	/// </summary>
	public void OnNetworkCommonFail(NetWorkError.ErrorStatus status, string error_message, NetWorkBase networkBase)
	{
		Debug.Log("通信失敗:" + status);

		// Requests whose object type is NWLogin are left out here, so a failing login call takes
		// the normal path and does not start another relogin.
		if(status == NetWorkError.ErrorStatus.NOT_LOGIN && networkBase.GetType().FullName != "NWLogin")
		{
			// There is no break here, so every table entry that shares this object is queued.
			foreach(var p in m_NWObjs)
			{
				if(p.Value.NWObj == networkBase)
				{
					//ログイン状態が切れていた場合処理する
					m_RetryList.Add(new RetryInfo(p.Key));
					p.Value.SetRetry();
				}
			}

			if(!m_LoginRetry)
			{
				// Relogin only when AccessPasswordUpdateTime is earlier than ten minutes from now;
				// with the clock at T, a value of T + 5 minutes qualifies and T + 15 minutes does
				// not.
				if(App.SingletonMonoBehaviour<UserDataManager>.Instance.AccessPasswordUpdateTime < System.DateTime.Now.Ticks + (TimeSpan.TicksPerMinute * 10))
				{
					Debug.Log("再ログインしてリトライを試みます");

					m_LoginRetry = true;
					StartCoroutine(RetryLogin());
				}
			}
			return;
		}

        //リトライor通知判定
        NetworkRequestBase target = null;

		if(NetWorkError.IsRetryError(status))
        {
			foreach(var p in m_NWObjs)
			{
				if(p.Value.NWObj == networkBase)
				{
					bool setRetry = false;

					// These two response codes call SetRetry, which refills the counter from
					// m_RetryCount, so repeated failures of this kind do not use up the retries.
					if(status == NetWorkError.ErrorStatus.UNITY_ERROR)
					{
						long responsCode = p.Value.NWObj.GetResponseCode();
						if(responsCode == -1005L || responsCode == -1001L)
						{
							p.Value.SetRetry();
							m_RetryList.Add(new RetryInfo(p.Key));

							setRetry = true;
						}
					}

					if(!setRetry)
					{
						if(p.Value.m_ErrorHandling == ErrorHandling.Notice)
						{
							if(p.Value.IsRetry)
							{
								p.Value.ResetRetry();
							}
							target = p.Value;
						}
						else
						{
							// Example with m_RetryCount 2: the first failure calls SetRetry (2),
							// the second calls UpdateRetry, which leaves 1 and queues a resend,
							// and the third reaches 0, so the request is reported after three
							// failed attempts.
							if(p.Value.IsRetry)
							{
								if(!p.Value.UpdateRetry())
								{
									target = p.Value;
								}
								else
								{
									m_RetryList.Add(new RetryInfo(p.Key));
								}
							}
							else
							{
								p.Value.SetRetry();
								m_RetryList.Add(new RetryInfo(p.Key));
							}
						}	
					}

					break;
				}
			}
		}
		else
		{
			foreach(var p in m_NWObjs)
			{
				if(p.Value.NWObj == networkBase)
				{
					// In Retry mode with a negative m_RetryCount, SetRetry stores that negative
					// value, IsRetry stays true, and any non-retryable status leads to a resend
					// every interval.
					if(p.Value.m_ErrorHandling == ErrorHandling.Retry && p.Value.m_RetryCount < 0)
					{
						if(!p.Value.IsRetry)
						{
							p.Value.SetRetry();
						}
						m_RetryList.Add(new RetryInfo(p.Key));
					}
					else
					{
						// Clearing the retry count lets IsDone return true once the request is
						// marked done.
						if(p.Value.IsRetry)
						{
							p.Value.ResetRetry();
						}
						target = p.Value;
					}
					break;
				}
			}
		}

        // Retry mode ends with Done alone; the other modes store the error through ErrorPerther,
        // then pass it to the custom fail callback or, if there is none, to the shared
        // error-dialog queue.
        if(target != null)
        {
            if(IsErrorNotice(target.m_ErrorHandling))
            {
                target.ErrorPerther(status, networkBase);
                if(target.IsSetFailCallback)
                {
                    target.FailCallback.Invoke(status, error_message, networkBase);
                }
                else
                {
                    CommonErrorCall(status, error_message, networkBase, target);
                }
            }
            else
            {
               target.Done();
            }
		}
	}

	/// <summary>
	/// Finds the handle of the failing request and adds it to an existing entry with the same
	/// status, or starts a new entry that carries this message; later messages for a status already
	/// queued are not kept. The retry flag decides whether Update may resend the request after the
	/// dialog.
	/// </summary>
	public void CommonErrorCall(NetWorkError.ErrorStatus status, string error_message, NetWorkBase networkBase, NetworkRequestBase targetData = null, bool retry = true)
	{
		int target = -1;
		foreach (var p in m_NWObjs)
		{
			if(p.Value.NWObj == networkBase)
			{
				target = p.Key;
				break;							
			}
		}

		for(int i = 0; i < m_ErrorList.Count; i++)
		{
			if(m_ErrorList[i].Status == status)
			{
				if(target >= 0)
				{
					m_ErrorList[i].HandleList.Add(target, retry);
				}
				return;
			}
		}

		ErrorInfo info = new ErrorInfo();
		info.Status = status;
		if(target >= 0)
		{
			info.HandleList.Add(target, retry);
		}
		info.Message = error_message;
		m_ErrorList.Add(info);
	}

	/// <summary>
	/// Returns whether a resend was queued; RetryAndNoticeLoop requests are queued again unless
	/// already retrying, connection and timeout failures are queued with a fresh count, and
	/// anything else is marked done.
	/// </summary>
	public bool RetrySet(NetWorkError.ErrorStatus status, NetWorkBase networkBase)
	{
		// RetrySetされた扱い("Retry", "RetryAndNotice"の共通処理)
		bool bRes = false;

		foreach(var pair in m_NWObjs)
		{
			if(pair.Value.NWObj == networkBase)
			{
				if(pair.Value.m_ErrorHandling == ErrorHandling.RetryAndNoticeLoop)
				{
					if(!pair.Value.IsRetry)
					{
						m_RetryList.Add(new RetryInfo(pair.Key));
						pair.Value.SetRetry();
					}
					bRes = true;
				}
				else if(status == NetWorkError.ErrorStatus.NO_NETWORK_CONNECTION ||
						status == NetWorkError.ErrorStatus.TIMEOUT)
				{
					m_RetryList.Add(new RetryInfo(pair.Key));
					pair.Value.SetRetry();
					bRes = true;
				}
				else
				{
					pair.Value.Done();
				}				
				break;
			}
		}

		return bRes;
	}

	/// <summary>
	/// Marks the first request that uses this network object done; returns false when no request
	/// matches.
	/// </summary>
	public bool DoneSet(NetWorkBase networkBase)
	{
		bool bRes = false;

		foreach(var pair in m_NWObjs)
		{						
			if(pair.Value.NWObj == networkBase)
			{
				bRes = true;
				pair.Value.Done();
				break;
			}
		}

		return bRes;
	}

	/// <summary>
	/// Marks every request done so that flagged ones can be reaped, fades to black and asks for the
	/// title scene, then keeps yielding every frame without finishing.
	/// </summary>
	private IEnumerator<object> TitleJump()
	{
		lock (m_NWObjs)
		{
			foreach(KeyValuePair<int, NetworkRequestBase> pair in m_NWObjs)
			{
				pair.Value.Done();
			}
		}

		App.SingletonMonoBehaviour<MenuSysManager>.Instance.GetFade().SetFadeColor(UIFade.ColorTypes.Black);
		App.SingletonMonoBehaviour<GameSceneController>.Instance.GotoTitle();

		while(true)
		{
			yield return null;
		}
	}

	/// <summary>
	/// Sends a login, waits for it, and on a nonzero result waits one retry interval and sends
	/// again; a final failure is filed as an error with no request attached and retry off.
	/// Afterwards it checks the play world, then clears m_LoginRetry so the retry queue resumes.
	/// </summary>
	private IEnumerator<object> RetryLogin()
	{
		int handle = Request(new NetworkRequestLogin(false));

		int retryCount = NETWORKMANAGER_RETRY_MAX;
		bool error = true;

		// The world id is captured before logging in, so a change during the relogin can be
		// detected afterwards.
		int worldId = -1;
		if(App.SingletonMonoBehaviour<UserDataManager>.Instance != null)
		{
			worldId = App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_PlayWorld;
		}

		NetWorkError.ErrorStatus errorStatus = NetWorkError.ErrorStatus.UNKNOWN_ERROR;

		if(handle != 0)
		{
			while(error)
			{
				while(!RequestIsDone(handle))
				{
					yield return null;
				}

				NetworkRequestLogin loginData = GetRequestObj(handle) as NetworkRequestLogin;
				if(loginData != null)
				{
					Debug.Log("RetryLogin Result:" + loginData.response.result_code);

					errorStatus = loginData.response.result_code;
				}

				if(loginData != null && loginData.response.result_code == 0)
				{
					error = false;
				}
				else
				{
					// Example: with RETRY_MAX 3, the first login plus three resends makes four
					// attempts; after the fourth failure retryCount is 0 and the loop exits.
					if(retryCount > 0)
					{
						float interval = NETWORKMANAGER_RETRY_INTERVAL;
						while(interval > 0f)
						{
							yield return null;

							interval -= Time.deltaTime;
						}
						handle = Request(new NetworkRequestLogin(false));
						if(handle == 0)
						{
							break;
						}
						--retryCount;
					}
					else
					{
						break;
					}
				}
			}
		}

		if(error)
		{
			// A retryCount above zero here means the loop ended because Request returned handle 0,
			// not because the attempts ran out.
			if(retryCount > 0)
			{
				Debug.Log("RetryLogin Error:Request Fail:Request Fail");
			}
			else
			{
				Debug.Log("RetryLogin Error:Request Fail:Retry Over");
			}
			CommonErrorCall(errorStatus, NetWorkError.GetErrorMessage(errorStatus, string.Empty), null, null, false);
		}

		yield return null;

		if(worldId >= 0)
		{
			if(App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_PlayWorld != worldId)
			{
				// WorldId 不一致
				if(App.SingletonMonoBehaviour<UserDataManager>.Instance.IsWorldReloading())
				{
					App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_PlayWorld = worldId;
				}
				else
				{
					Debug.Log("RetryLogin Error:Request Success:Invalid WorldID");
					errorStatus = NetWorkError.ErrorStatus.DATA_UPDATED_ERROR;
					CommonErrorCall(errorStatus, NetWorkError.GetErrorMessage(errorStatus, string.Empty), null, null, false);
				}
			}
		}

		m_LoginRetry = false;
	}

	public void NetworkObjectsDumping()
	{
		Debug.Log("################### Network Object Dumping...");

		// The keys are copied first, so the logging loop walks a fixed snapshot.
		List<int> keys = new List<int>(m_NWObjs.Keys);
		foreach(int key in keys)
		{
			Debug.Log(key + " " + m_NWObjs[key]);
		}
	}
}
