/*
 * Coroutines that poll a WWW request once per frame, report rising progress through
 * onProgressChanged and give up when progress stalls longer than timeoutSeconds. Resume sends a
 * plain request or a form post and passes the finished request to completionHandler and
 * onComplete. LoadAssetBundle does the same through the cache when caching is enabled, then hands
 * any loaded bundle to onLoaded. The callbacks are optional fields read while the coroutine runs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

namespace FenreTec
{

	public class WWWHelper
	{
		public const float defaultTimeoutSeconds = 0;

		public Action onTimeout;
		public Action<float> onProgressChanged;
		public Action<WWW> onComplete;
		public Action<AssetBundle> onLoaded;

		public float timeoutSeconds;

		public readonly string url;

		public WWWHelper(string url)
		{
			this.url = url;
		}

		#region API

		public IEnumerator Resume(WWWForm form = null, Action<WWW> completionHandler = null)
		{
			WWW www = (form == null) ? new WWW(url) : new WWW(url, form);
			float progress = 0F;
			float tick = Time.realtimeSinceStartup;

			// The loop also ends on an error, after which the handlers still run with the failed
			// request.
			while (www.error == null)
			{
				if (www.progress > progress)
				{
					progress = www.progress;
					tick = Time.realtimeSinceStartup;

					if (onProgressChanged != null)
					{
						onProgressChanged(progress);
					}
				}

				if (www.isDone)
				{
					break;
				}

				// Time counts from the last progress increase, not from the start, and zero or
				// less turns the timeout off; on timeout the request is disposed and no completion
				// handler runs.
				if (timeoutSeconds > 0F && Time.realtimeSinceStartup - tick > timeoutSeconds)
				{
					www.Dispose();

					if (onTimeout != null)
					{
						onTimeout();
					}

					yield break;
				}

				yield return null;
			}

			if (completionHandler != null)
				completionHandler(www);

			if (onComplete != null)
				onComplete(www);

			// Disposed right after the handlers, so they must finish with the request before
			// returning.
			www.Dispose();
		}

		public IEnumerator LoadAssetBundle(int version, Action<WWW> completionHandler)
		{
			WWW www;

			if (Caching.enabled)
			{
				// Waits for the cache to be ready before asking it for the bundle.
				while (!Caching.ready)
				{
					yield return null;
				}

				www = WWW.LoadFromCacheOrDownload(url, version);
			}
			else
			{
				www = new WWW(url);
			}

			float progress = 0F;
			float tick = Time.realtimeSinceStartup;

			while (www.error == null)
			{
				if (www.progress > progress)
				{
					progress = www.progress;
					tick = Time.realtimeSinceStartup;

					if (onProgressChanged != null)
					{
						onProgressChanged(progress);
					}
				}

				if (www.isDone)
				{
					break;
				}

				if (timeoutSeconds > 0F && Time.realtimeSinceStartup - tick > timeoutSeconds)
				{
					www.Dispose();

					if (onTimeout != null)
					{
						onTimeout();
					}

					yield break;
				}

				yield return null;
			}

			if (completionHandler != null)
				completionHandler(www);

			if (onComplete != null)
				onComplete(www);
			

			// The bundle is read before Dispose; Unload(false) later frees the bundle but keeps
			// assets already loaded from it.
			AssetBundle assetBundle = (www.error == null) ? www.assetBundle : null;
			www.Dispose();
			www = null;

			if (assetBundle != null)
			{
				// AB読み込み完了
				if (onLoaded != null)
				{
					onLoaded(assetBundle);
				}

				assetBundle.Unload(false);
			}
		}

		/// <summary>nameとvalueが = で繋がれ、& で繋がれる形式の文字列を作成する</summary>
		public static string MakeQuery(Dictionary<string, string> dictionary, bool encode)
		{
			// A dictionary of a to 1 and b to 2 gives a=1&b=2; null or empty gives an empty
			// string, and encode escapes the whole joined string, separators included.
			string sum = string.Empty;

			if (dictionary != null)
			{
				foreach (KeyValuePair<string, string> dic in dictionary)
				{
					sum += dic.Key + "=" + dic.Value + "&";
				}

				if (sum.EndsWith("&"))
					sum = sum.Substring(0, sum.Length - 1);

				if (encode)
					sum = WWW.EscapeURL(sum);
			}

			return sum;
		}

		#endregion
	}

}
