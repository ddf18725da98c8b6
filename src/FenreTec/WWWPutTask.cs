/*
 * Wraps UnityWebRequest.Put for the base task, taking the upload body as either a string or raw
 * bytes.
 */
using UnityEngine;
using UnityEngine.Networking;

namespace FenreTec
{
	public class WWWPutTask : WWWTask
	{
		public WWWPutTask(string uri, string data)
			: base(() =>
			{
				return UnityWebRequest.Put(uri, data);
			})
		{
		}
		public WWWPutTask(string uri, byte[] data)
			: base(() =>
			{
				return UnityWebRequest.Put(uri, data);
			})
		{
		}
	}
}
