// Stand-in for Unity's UnityEngine.Networking (UnityWebRequest and its handlers): real HTTP through one shared HttpClient, completing
// in the background; as in Unity 2017, `error` tells of transport failures only and an HTTP status is read from responseCode.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    /// <summary>
    /// Static helpers build a request, Send runs it once on a thread-pool task, and the returned
    /// operation finishes only after the whole body is read; status, headers, body and error are
    /// all filled in on this object at that moment.
    /// </summary>
    public interface IMultipartFormSection
    {
        string sectionName { get; }
        byte[] sectionData { get; }
        string fileName { get; }
        string contentType { get; }
    }

    public class UploadHandler
    {
        public byte[] data { get; protected set; }
        public string contentType { get; set; }
    }
    public sealed class UploadHandlerRaw : UploadHandler
    {
        public UploadHandlerRaw(byte[] data) { this.data = data; }
    }

    public class DownloadHandler
    {
        internal byte[] bytes;
        public byte[] data => bytes;
        public string text => bytes == null ? null : Encoding.UTF8.GetString(bytes);
    }
    public sealed class DownloadHandlerBuffer : DownloadHandler { }

    public class UnityWebRequest : IDisposable
    {
        internal static readonly HttpClient client = new HttpClient { Timeout = Timeout.InfiniteTimeSpan };

        readonly Dictionary<string, string> requestHeaders = new Dictionary<string, string>();
        Dictionary<string, string> responseHeaders;
        readonly CancellationTokenSource cancel = new CancellationTokenSource();
        volatile bool done;
        bool aborted;
        internal string reason;

        public string url { get; set; }
        public string method { get; set; }
        public UploadHandler uploadHandler { get; set; }
        public DownloadHandler downloadHandler { get; set; }
        public long responseCode { get; private set; }
        public string error { get; private set; }
        public bool isDone => done;
        public bool isError => error != null;
        /// <summary>
        /// Progress jumps from 0 to 1 on completion, unlike Unity, which reports fractions while
        /// data moves.
        /// </summary>
        public float downloadProgress => done ? 1f : 0f;
        public float uploadProgress => done ? 1f : 0f;
        public ulong downloadedBytes { get; private set; }

        public UnityWebRequest(string url, string method) { this.url = url; this.method = method; }
        public UnityWebRequest(string url, string method, DownloadHandler downloadHandler, UploadHandler uploadHandler)
        { this.url = url; this.method = method; this.downloadHandler = downloadHandler; this.uploadHandler = uploadHandler; }

        public static UnityWebRequest Get(string uri) => new UnityWebRequest(uri, "GET", new DownloadHandlerBuffer(), null);
        /// <summary>
        /// The string is sent as UTF-8 bytes exactly as given, unlike Unity, which escapes postData
        /// before encoding it.
        /// </summary>
        public static UnityWebRequest Post(string uri, string postData) => Form(uri, Encoding.UTF8.GetBytes(postData ?? ""), "application/x-www-form-urlencoded");
        public static UnityWebRequest Post(string uri, WWWForm formData) => Form(uri, formData.data, formData.headers["Content-Type"]);
        public static UnityWebRequest Post(string uri, Dictionary<string, string> formFields)
        {
            var form = new WWWForm();
            foreach (var kv in formFields) form.AddField(kv.Key, kv.Value);
            return Post(uri, form);
        }
        public static UnityWebRequest Post(string uri, List<IMultipartFormSection> multipartFormSections)
        {
            var content = new MultipartFormDataContent();
            foreach (var s in multipartFormSections)
            {
                var part = new ByteArrayContent(s.sectionData);
                if (s.contentType != null) part.Headers.TryAddWithoutValidation("Content-Type", s.contentType);
                if (s.fileName != null) content.Add(part, s.sectionName, s.fileName); else content.Add(part, s.sectionName);
            }
            return Form(uri, content.ReadAsByteArrayAsync().Result, content.Headers.ContentType.ToString());
        }
        static UnityWebRequest Form(string uri, byte[] body, string contentType)
            => new UnityWebRequest(uri, "POST", new DownloadHandlerBuffer(), new UploadHandlerRaw(body) { contentType = contentType });
        public static UnityWebRequest Put(string uri, string bodyData) => Put(uri, Encoding.UTF8.GetBytes(bodyData));
        public static UnityWebRequest Put(string uri, byte[] bodyData) => new UnityWebRequest(uri, "PUT", new DownloadHandlerBuffer(), new UploadHandlerRaw(bodyData));
        // Asset bundles are not served here: the bytes are fetched like any GET.
        public static UnityWebRequest GetAssetBundle(string uri, uint version, uint crc) => Get(uri);

        public void SetRequestHeader(string name, string value) => requestHeaders[name] = value;
        public string GetResponseHeader(string name)
            => responseHeaders?.FirstOrDefault(h => string.Equals(h.Key, name, StringComparison.OrdinalIgnoreCase)).Value;
        internal Dictionary<string, string> GetResponseHeaders() => responseHeaders;

        /// <summary>
        /// No check stops a second Send on the same request, unlike Unity, which throws
        /// InvalidOperationException.
        /// </summary>
        public AsyncOperation Send()
        {
            var op = new AsyncOperation();
            Task.Run(() => Run(op));
            return op;
        }

        async Task Run(AsyncOperation op)
        {
            try
            {
                using var msg = new HttpRequestMessage(new HttpMethod(method), url);
                if (uploadHandler?.data != null)
                {
                    msg.Content = new ByteArrayContent(uploadHandler.data);
                    msg.Content.Headers.TryAddWithoutValidation("Content-Type", uploadHandler.contentType ?? "application/octet-stream");
                }
                foreach (var h in requestHeaders)
                    if (!msg.Headers.TryAddWithoutValidation(h.Key, h.Value) && msg.Content != null)
                    {
                        msg.Content.Headers.Remove(h.Key);
                        msg.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
                    }
                using var resp = await client.SendAsync(msg, cancel.Token);
                var body = await resp.Content.ReadAsByteArrayAsync(cancel.Token);
                var headers = new Dictionary<string, string>();
                foreach (var h in resp.Headers.Concat(resp.Content.Headers)) headers[h.Key] = string.Join(", ", h.Value);
                responseHeaders = headers;
                responseCode = (long)resp.StatusCode;
                reason = resp.ReasonPhrase;
                downloadedBytes = (ulong)body.Length;
                if (downloadHandler != null) downloadHandler.bytes = body;
            }
            catch (Exception e)
            {
                // Every HttpRequestException gives this one message whatever its cause, whereas
                // Unity names failures apart, such as a host that cannot be resolved.
                error = aborted ? "Request aborted"
                    : e is HttpRequestException ? "Cannot connect to destination host" : e.Message;
            }
            done = true;
            op.Finish();
        }

        public void Abort()
        {
            if (done) return;
            aborted = true;
            cancel.Cancel();
        }
        public void Dispose() => Abort();
    }
}
