/*
 * Wraps one UnityWebRequest, built at construction, and drives it through the Resume coroutine.
 * Resume sends the request, samples progress on each step and aborts when progress stalls longer
 * than timeoutSeconds. Otherwise it sets isDone and isError, then calls the optional completion
 * handler and then the listener.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Networking;

namespace FenreTec {
	public class WWWTask {
		protected delegate UnityWebRequest CreateRequestHandler ();

		public float progress { get; private set; }
		public bool isFinished { get { return request == null; } }
		public bool isDone { get; private set; }
		public bool isError { get; private set; }
		public long responseCode { get { return request != null ? request.responseCode : -1; } }
		public bool isValidResponse { get { return isDone && ! isError && responseCode == 200; } }

		public DownloadHandler downloadHandler { get { return request != null ? request.downloadHandler : null; } }
		public ulong downloadedBytes { get { return request != null ? request.downloadedBytes : 0; } }
		public string error { get { return request != null ? request.error : null; } }

		public string GetResponseHeader (string name)
		{
			return request.GetResponseHeader (name);
		}

		protected UnityWebRequest request { get; private set; }

		/// <summary>
		/// The public constructor builds a GET request for the URI, while subclasses can pass their
		/// own request factory to the protected constructor.
		/// </summary>
		public WWWTask(string uri):this(delegate () {
			return UnityWebRequest.Get(uri);
		}) {
		}

		protected WWWTask(CreateRequestHandler createRequestHandler) {
			this.request = createRequestHandler.Invoke();
		}

		public const float defaultTimeoutSeconds = 0.0f;		
		public float timeoutSeconds;

		public IWWWTaskListener listener;
		public IEnumerator Resume(Action<WWWTask> completionHandler = null) {
			if (isFinished) yield break;

			float currentProgress = 0.0f;
			// tick resets on every progress increase, so the timeout counts only time without
			// progress: with timeoutSeconds 5, a download stuck at 0.4 for more than five real
			// seconds is aborted, and zero or less disables it.
			float tick = Time.realtimeSinceStartup;
			AsyncOperation op = request.Send();
			// The loop also ends when the request reports an error, which falls through to the
			// normal completion path with isError read from the request.
			while (request.error == null) {
				progress = GetProgress(request);
				if (progress > currentProgress) {
					currentProgress = progress;
					tick = Time.realtimeSinceStartup;
					if (listener != null) listener.OnProgressChange(this);
				}

				if (request.isDone) {
					yield return op;
					break;
				} else if (timeoutSeconds > 0.0f && Time.realtimeSinceStartup - tick > timeoutSeconds) {
					request.Abort();
					// On timeout isDone stays false, so isValidResponse is false.
					isError = true;
					if (completionHandler != null) completionHandler.Invoke(this);
					if (listener != null) listener.OnTimeout(this);
					yield break;
				} else {
					yield return op;
				}
			}

			isDone = true;
			isError = request.isError;
			if (completionHandler != null) completionHandler.Invoke(this);
			if (listener != null) listener.OnComplete(this);
		}

		public void Abort() {
			if (! isFinished)
				request.Abort();
		}

		public T GetJsonObject<T> () {
			return downloadHandler != null ? JsonUtility.FromJson<T>(downloadHandler.text) : default(T);
		}

		float GetProgress(UnityWebRequest request) {
			float totalProgress = 0;
			int count = 0;
			if (request.downloadHandler != null) {
				totalProgress += request.downloadProgress;
				count += 1;
			}
			if (request.uploadHandler != null) {
				totalProgress += request.uploadProgress;
				count += 1;
			}
			// Averages the progress of whichever handlers exist: download 0.8 and upload 1.0 give
			// 0.9, and no handlers give 0.
			return count > 0 ? totalProgress / count : 0.0f;
		}
	}
}
