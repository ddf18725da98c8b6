/*
 * Builds POST requests for the base task by handing it a factory lambda that creates the
 * UnityWebRequest for each payload type: multipart sections, field dictionary, string, WWWForm or
 * a JSON-serialized object.
 */
using UnityEngine;
using UnityEngine.Networking;
using System.Collections.Generic;
using System.Text;

namespace FenreTec
{
	public class WWWPostTask : WWWTask
	{
		public WWWPostTask(string uri, List<IMultipartFormSection> formSections)
			: base(() =>
			{
				return UnityWebRequest.Post(uri, formSections);
			})
		{
		}

		public WWWPostTask(string uri, Dictionary<string, string> formFields)
			: base(() =>
			{
				return UnityWebRequest.Post(uri, formFields);
			})
		{
		}

		public WWWPostTask(string uri,  string body)
			: base(() =>
			{
				return UnityWebRequest.Post(uri, body);
			})
		{
		}

		public WWWPostTask(string uri, WWWForm formData)
			: base(() =>
			{
				return UnityWebRequest.Post(uri, formData);
			})
		{
		}

		public WWWPostTask(string uri, object json)
			: base(() =>
			{
				return UnityWebRequest.Get(uri);
			})
		{
			// The JSON overload starts from a GET request and then rewrites it into a POST with a
			// UTF-8 JSON body and header, so it relies on the base constructor having already
			// stored the request.
			request.method = "POST";
			request.uploadHandler = new UploadHandlerRaw(Encoding.UTF8.GetBytes(JsonUtility.ToJson(json)));
			request.SetRequestHeader("Content-type", "application/json");
		}
	}
}
