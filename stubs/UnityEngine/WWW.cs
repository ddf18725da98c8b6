// Stand-in for Unity's legacy UnityEngine.WWW and WWWForm: real HTTP (through UnityWebRequest); texture and assetBundle are blank.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using UnityEngine.Networking;

namespace UnityEngine
{
    public class WWWForm
    {
        readonly List<string> fields = new List<string>();
        public void AddField(string fieldName, string value) => fields.Add(WWW.EscapeURL(fieldName) + "=" + WWW.EscapeURL(value));
        public void AddField(string fieldName, int i) => AddField(fieldName, i.ToString());
        public byte[] data => Encoding.UTF8.GetBytes(string.Join("&", fields));
        public Dictionary<string, string> headers => new Dictionary<string, string> { ["Content-Type"] = "application/x-www-form-urlencoded" };
    }

    public class WWW : CustomYieldInstruction, IDisposable
    {
        readonly UnityWebRequest request;
        Texture2D _texture;

        public WWW(string url) : this(url, null, null) { }
        public WWW(string url, WWWForm form) : this(url, form.data, form.headers) { }
        public WWW(string url, byte[] postData) : this(url, postData, null) { }
        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            this.url = url;
            request = postData == null ? UnityWebRequest.Get(url)
                : new UnityWebRequest(url, "POST", new DownloadHandlerBuffer(), new UploadHandlerRaw(postData) { contentType = "application/x-www-form-urlencoded" });
            if (headers != null) foreach (var h in headers) request.SetRequestHeader(h.Key, h.Value);
            request.Send();
        }
        /// <summary>
        /// Ignores version and caches nothing, downloading just as new WWW(url) does; Unity's
        /// caches asset bundles by version.
        /// </summary>
        public static WWW LoadFromCacheOrDownload(string url, int version) => new WWW(url);
        public static string EscapeURL(string s) => WebUtility.UrlEncode(s);

        public string url { get; }
        public bool isDone => request.isDone;
        public float progress => request.downloadProgress;
        public override bool keepWaiting => !request.isDone;
        public string error => request.error ?? (request.isDone && request.responseCode >= 400 ? request.responseCode + " " + request.reason : null);
        public byte[] bytes => request.downloadHandler.data ?? new byte[0];
        public string text => request.downloadHandler.text ?? "";
        public Dictionary<string, string> responseHeaders
        {
            get
            {
                var h = request.GetResponseHeaders();
                if (h == null) return new Dictionary<string, string>();
                var r = h.ToDictionary(p => p.Key.ToUpperInvariant(), p => p.Value);
                r["STATUS"] = "HTTP/1.1 " + request.responseCode + " " + request.reason;
                return r;
            }
        }
        public Texture2D texture => _texture ??= new Texture2D(2, 2);
        public Texture2D textureNonReadable => texture;
        public AssetBundle assetBundle => new AssetBundle();
        public void Dispose() => request.Dispose();
    }
}
