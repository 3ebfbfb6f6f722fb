// Engine stand-in (not Unity): WWW, WWWForm and UnityWebRequest doing real HTTP through HttpClient; AssetBundle as a blank holder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    public partial class UnityWebRequestAsyncOperation : AsyncOperation
    {
        public UnityWebRequest webRequest { get; internal set; }
    }

    public abstract partial class DownloadHandler : IDisposable
    {
        internal byte[] m_data;
        public byte[] data { get { return GetData(); } }
        public string text { get { return GetText(); } }
        public bool isDone { get; internal set; }
        protected virtual byte[] GetData() { return m_data; }
        protected virtual string GetText() { return m_data == null ? "" : Encoding.UTF8.GetString(m_data); }
        internal virtual void Receive(byte[] bytes) { m_data = bytes; isDone = true; }
        public virtual void Dispose() { }
    }
    public partial class DownloadHandlerBuffer : DownloadHandler
    {
        public static string GetContent(UnityWebRequest www) { return www.downloadHandler?.text; }
    }
    public partial class DownloadHandlerFile : DownloadHandler
    {
        readonly string m_path;
        public DownloadHandlerFile(string path) { m_path = path; }
        public bool removeFileOnAbort { get; set; }
        internal override void Receive(byte[] bytes)
        {
            base.Receive(bytes);
            // The whole body is written only after it has been received, and it is also kept in
            // memory through base.Receive. removeFileOnAbort is never read.
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(m_path)));
            File.WriteAllBytes(m_path, bytes ?? new byte[0]);
        }
    }
    public partial class DownloadHandlerTexture : DownloadHandler
    {
        public DownloadHandlerTexture() { }
        public DownloadHandlerTexture(bool readable) { }
        /// <summary>
        /// Every read builds and decodes a new Texture2D, and the readable flag is ignored.
        /// </summary>
        public Texture2D texture { get { var t = new Texture2D(2, 2); if (m_data != null) t.LoadImage(m_data); return t; } }
        public static Texture2D GetContent(UnityWebRequest www) { return (www.downloadHandler as DownloadHandlerTexture)?.texture; }
    }
    public partial class DownloadHandlerAssetBundle : DownloadHandler
    {
        public DownloadHandlerAssetBundle(string url, uint crc) { }
        public DownloadHandlerAssetBundle(string url, uint version, uint crc) { }
        public DownloadHandlerAssetBundle(string url, Hash128 hash, uint crc) { }
        /// <summary>
        /// The url, version, hash and crc are ignored. Any received body, whatever it holds, yields
        /// a blank AssetBundle.
        /// </summary>
        public AssetBundle assetBundle { get { return m_data != null ? new AssetBundle() : null; } }
        public static AssetBundle GetContent(UnityWebRequest www) { return (www.downloadHandler as DownloadHandlerAssetBundle)?.assetBundle; }
    }
    public abstract partial class UploadHandler : IDisposable
    {
        public byte[] data { get; protected set; }
        public string contentType { get; set; }
        public virtual void Dispose() { }
    }
    public partial class UploadHandlerRaw : UploadHandler { public UploadHandlerRaw(byte[] data) { this.data = data; } }

    public partial class UnityWebRequest : IDisposable
    {
        public enum Result { InProgress, Success, ConnectionError, ProtocolError, DataProcessingError }
        public const string kHttpVerbGET = "GET", kHttpVerbHEAD = "HEAD", kHttpVerbPOST = "POST", kHttpVerbPUT = "PUT", kHttpVerbCREATE = "CREATE", kHttpVerbDELETE = "DELETE";

        /// <summary>
        /// Redirects follow HttpClient's own limit, because redirectLimit is never read. Cookies
        /// are off for every request.
        /// </summary>
        static readonly HttpClient s_client = new HttpClient(new HttpClientHandler { AllowAutoRedirect = true, UseCookies = false });
        static readonly List<Task> s_pending = new List<Task>();

        /// <summary>Frames a request's answer takes to reach the game, as a network's delay: it is handed on no sooner than this many frames after the one that sent it.</summary>
        public const int LatencyFrames = 4;

        /// <summary>Blocks until every request in flight has its answer (the player calls it before each frame; PollAll hands each on once its delay is over).</summary>
        public static void WaitPending()
        {
            Task[] tasks;
            lock (s_pending) { s_pending.RemoveAll(t => t.IsCompleted); tasks = s_pending.ToArray(); }
            if (tasks.Length > 0) Task.WaitAll(tasks, TimeSpan.FromSeconds(65));
        }

        readonly Dictionary<string, string> m_requestHeaders = new Dictionary<string, string>();
        Dictionary<string, string> m_responseHeaders = new Dictionary<string, string>();
        CancellationTokenSource m_cts;
        UnityWebRequestAsyncOperation m_op;
        volatile bool m_done;
        int m_sentFrame;

        public UnityWebRequest() { }
        public UnityWebRequest(string url) { this.url = url; }
        public UnityWebRequest(Uri uri) { url = uri.ToString(); }
        public UnityWebRequest(string url, string method) { this.url = url; this.method = method; }
        public UnityWebRequest(string url, string method, DownloadHandler downloadHandler, UploadHandler uploadHandler) { this.url = url; this.method = method; this.downloadHandler = downloadHandler; this.uploadHandler = uploadHandler; }

        public string url { get; set; }
        public Uri uri { get { return new Uri(url); } set { url = value.ToString(); } }
        public string method { get; set; } = kHttpVerbGET;
        public DownloadHandler downloadHandler { get; set; }
        public UploadHandler uploadHandler { get; set; }
        public int timeout { get; set; }
        public int redirectLimit { get; set; } = 32;
        public bool chunkedTransfer { get; set; }
        public bool useHttpContinue { get; set; } = true;
        public bool disposeDownloadHandlerOnDispose { get; set; } = true;
        public bool disposeUploadHandlerOnDispose { get; set; } = true;
        public long responseCode { get; private set; }
        public string error { get; private set; }
        public Result result { get; private set; } = Result.InProgress;
        // As on the player, a sent request is done from a frame after its answer came (PollAll), never within the frame that sent it.
        public bool isDone { get { return m_op != null ? m_op.isDone : m_done; } }
        public bool isNetworkError { get { return result == Result.ConnectionError; } }
        public bool isHttpError { get { return result == Result.ProtocolError; } }
        public bool isModifiable { get { return m_op == null; } }
        /// <summary>
        /// Both progress values are only 0 or 1. Unity reports the fraction transferred so far.
        /// </summary>
        public float downloadProgress { get { return m_done ? 1f : 0f; } }
        public float uploadProgress { get { return m_done ? 1f : 0f; } }
        public ulong downloadedBytes { get { return (ulong)(downloadHandler?.m_data?.Length ?? 0); } }
        public ulong uploadedBytes { get { return (ulong)(uploadHandler?.data?.Length ?? 0); } }

        public void SetRequestHeader(string name, string value) { m_requestHeaders[name] = value; }
        public string GetRequestHeader(string name) { return m_requestHeaders.TryGetValue(name, out var v) ? v : null; }
        public string GetResponseHeader(string name) { return m_responseHeaders.FirstOrDefault(kv => string.Equals(kv.Key, name, StringComparison.OrdinalIgnoreCase)).Value; }
        public Dictionary<string, string> GetResponseHeaders() { return m_responseHeaders; }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            if (m_op != null) return m_op;
            m_op = new UnityWebRequestAsyncOperation { webRequest = this };
            m_sentFrame = Time.frameCount;
            var msg = new HttpRequestMessage(new HttpMethod(method), url);
            if (uploadHandler != null && uploadHandler.data != null)
            {
                msg.Content = new ByteArrayContent(uploadHandler.data);
                string ct = uploadHandler.contentType ?? GetRequestHeader("Content-Type") ?? "application/x-www-form-urlencoded";
                msg.Content.Headers.TryAddWithoutValidation("Content-Type", ct);
            }
            foreach (var h in m_requestHeaders)
            {
                if (string.Equals(h.Key, "Content-Type", StringComparison.OrdinalIgnoreCase)) { if (msg.Content != null) { msg.Content.Headers.Remove("Content-Type"); msg.Content.Headers.TryAddWithoutValidation("Content-Type", h.Value); } }
                else if (!msg.Headers.TryAddWithoutValidation(h.Key, h.Value) && msg.Content != null) msg.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
            }
            // A timeout of 0 still cancels after 60 seconds. In Unity, 0 means no timeout.
            m_cts = timeout > 0 ? new CancellationTokenSource(TimeSpan.FromSeconds(timeout)) : new CancellationTokenSource(TimeSpan.FromSeconds(60));
            var task = Run(msg, m_cts.Token);
            lock (s_pending) s_pending.Add(task);
            Track(this);
            return m_op;
        }
        public AsyncOperation Send() { return SendWebRequest(); }

        async Task Run(HttpRequestMessage msg, CancellationToken token)
        {
            try
            {
                using (var resp = await s_client.SendAsync(msg, token).ConfigureAwait(false))
                {
                    byte[] body = await resp.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                    var headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                    foreach (var h in resp.Headers) headers[h.Key] = string.Join(", ", h.Value);
                    foreach (var h in resp.Content.Headers) headers[h.Key] = string.Join(", ", h.Value);
                    m_responseHeaders = headers;
                    responseCode = (long)resp.StatusCode;
                    if (downloadHandler != null) downloadHandler.Receive(body);
                    if (responseCode >= 400) { error = "HTTP/1.1 " + responseCode + " " + resp.ReasonPhrase; result = Result.ProtocolError; }
                    else result = Result.Success;
                }
            }
            catch (OperationCanceledException) { error = m_aborted ? "Request aborted" : "Request timeout"; result = Result.ConnectionError; }
            catch (Exception e) { error = "Cannot connect to destination host"; result = Result.ConnectionError; Debug.LogWarning("[UnityWebRequest] " + url + ": " + e.Message); }
            finally { m_done = true; }
        }
        /// <summary>Completes the operation on the main thread, at the frame after the answer came.</summary>
        internal void Poll() { if (m_done && m_op != null && !m_op.isDone) m_op.Complete(); }
        internal UnityWebRequestAsyncOperation Operation { get { return m_op; } }
        bool m_aborted;
        public void Abort() { m_aborted = true; m_cts?.Cancel(); }
        public void Dispose() { if (disposeDownloadHandlerOnDispose) downloadHandler?.Dispose(); if (disposeUploadHandlerOnDispose) uploadHandler?.Dispose(); }

        public static UnityWebRequest Get(string uri) { return new UnityWebRequest(uri, kHttpVerbGET, new DownloadHandlerBuffer(), null); }
        public static UnityWebRequest Get(Uri uri) { return Get(uri.ToString()); }
        public static UnityWebRequest Delete(string uri) { return new UnityWebRequest(uri, kHttpVerbDELETE); }
        public static UnityWebRequest Head(string uri) { return new UnityWebRequest(uri, kHttpVerbHEAD); }
        public static UnityWebRequest Put(string uri, byte[] bodyData) { return new UnityWebRequest(uri, kHttpVerbPUT, new DownloadHandlerBuffer(), new UploadHandlerRaw(bodyData)); }
        public static UnityWebRequest Put(string uri, string bodyData) { return Put(uri, Encoding.UTF8.GetBytes(bodyData ?? "")); }
        public static UnityWebRequest Post(string uri, string postData)
        {
            var r = new UnityWebRequest(uri, kHttpVerbPOST, new DownloadHandlerBuffer(), new UploadHandlerRaw(Encoding.UTF8.GetBytes(EscapeForm(postData))) { contentType = "application/x-www-form-urlencoded" });
            return r;
        }
        public static UnityWebRequest Post(string uri, string postData, string contentType)
        {
            return new UnityWebRequest(uri, kHttpVerbPOST, new DownloadHandlerBuffer(), new UploadHandlerRaw(Encoding.UTF8.GetBytes(postData ?? "")) { contentType = contentType });
        }
        public static UnityWebRequest Post(string uri, WWWForm formData)
        {
            var r = new UnityWebRequest(uri, kHttpVerbPOST, new DownloadHandlerBuffer(), new UploadHandlerRaw(formData?.data ?? new byte[0]));
            if (formData != null) { r.uploadHandler.contentType = formData.headers["Content-Type"]; }
            return r;
        }
        public static UnityWebRequest Post(string uri, Dictionary<string, string> formFields)
        {
            var f = new WWWForm(); foreach (var kv in formFields) f.AddField(kv.Key, kv.Value);
            return Post(uri, f);
        }
        static string EscapeForm(string s) { return s ?? ""; }
        public static string EscapeURL(string s) { return WWW.EscapeURL(s); }
        public static string UnEscapeURL(string s) { return WWW.UnEscapeURL(s); }
        public static byte[] SerializeSimpleForm(Dictionary<string, string> formFields) { var f = new WWWForm(); foreach (var kv in formFields) f.AddField(kv.Key, kv.Value); return f.data; }

        static readonly List<UnityWebRequest> s_live = new List<UnityWebRequest>();
        internal static void Track(UnityWebRequest r) { lock (s_live) s_live.Add(r); }
        /// <summary>Completes, on the main thread, the operations whose answer has come and whose delay is over.</summary>
        internal static void PollAll()
        {
            UnityWebRequest[] live;
            lock (s_live) { live = s_live.Where(r => r.m_done && Time.frameCount >= r.m_sentFrame + LatencyFrames).ToArray(); s_live.RemoveAll(r => live.Contains(r)); }
            foreach (var r in live) r.Poll();
        }
    }
    public static partial class UnityWebRequestTexture
    {
        public static UnityWebRequest GetTexture(string uri) { return new UnityWebRequest(uri, UnityWebRequest.kHttpVerbGET, new DownloadHandlerTexture(), null); }
        /// <summary>
        /// nonReadable is ignored.
        /// </summary>
        public static UnityWebRequest GetTexture(string uri, bool nonReadable) { return GetTexture(uri); }
    }
    public static partial class UnityWebRequestAssetBundle
    {
        public static UnityWebRequest GetAssetBundle(string uri) { return new UnityWebRequest(uri, UnityWebRequest.kHttpVerbGET, new DownloadHandlerAssetBundle(uri, 0), null); }
        /// <summary>
        /// The crc, version and hash overloads drop their arguments, so there is no cache check and
        /// no integrity check.
        /// </summary>
        public static UnityWebRequest GetAssetBundle(string uri, uint crc) { return GetAssetBundle(uri); }
        public static UnityWebRequest GetAssetBundle(string uri, uint version, uint crc) { return GetAssetBundle(uri); }
        public static UnityWebRequest GetAssetBundle(string uri, Hash128 hash, uint crc) { return GetAssetBundle(uri); }
    }
}

namespace UnityEngine
{
    using UnityEngine.Networking;

    public partial class WWWForm
    {
        readonly List<KeyValuePair<string, byte[]>> m_fields = new List<KeyValuePair<string, byte[]>>();
        readonly List<Tuple<string, byte[], string, string>> m_files = new List<Tuple<string, byte[], string, string>>();
        readonly string m_boundary = "----StandInBoundary" + Guid.NewGuid().ToString("N");
        public void AddField(string fieldName, string value) { AddField(fieldName, value, Encoding.UTF8); }
        public void AddField(string fieldName, string value, Encoding e) { m_fields.Add(new KeyValuePair<string, byte[]>(fieldName, e.GetBytes(value ?? ""))); }
        public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
        public void AddBinaryData(string fieldName, byte[] contents) { AddBinaryData(fieldName, contents, "file.dat", "application/octet-stream"); }
        public void AddBinaryData(string fieldName, byte[] contents, string fileName) { AddBinaryData(fieldName, contents, fileName, "application/octet-stream"); }
        public void AddBinaryData(string fieldName, byte[] contents, string fileName, string mimeType) { m_files.Add(Tuple.Create(fieldName, contents, fileName, mimeType)); }
        public Dictionary<string, string> headers
        {
            get { return new Dictionary<string, string> { { "Content-Type", m_files.Count > 0 ? "multipart/form-data; boundary=\"" + m_boundary + "\"" : "application/x-www-form-urlencoded" } }; }
        }
        public byte[] data
        {
            get
            {
                var ms = new MemoryStream();
                if (m_files.Count == 0)
                {
                    string s = string.Join("&", m_fields.Select(f => WWW.EscapeURL(f.Key) + "=" + WWW.EscapeURL(Encoding.UTF8.GetString(f.Value))));
                    return Encoding.UTF8.GetBytes(s);
                }
                void W(string t) { var b = Encoding.UTF8.GetBytes(t); ms.Write(b, 0, b.Length); }
                foreach (var f in m_fields) { W("--" + m_boundary + "\r\nContent-Type: text/plain; charset=\"utf-8\"\r\nContent-disposition: form-data; name=\"" + f.Key + "\"\r\n\r\n"); ms.Write(f.Value, 0, f.Value.Length); W("\r\n"); }
                foreach (var f in m_files) { W("--" + m_boundary + "\r\nContent-Type: " + f.Item4 + "\r\nContent-disposition: form-data; name=\"" + f.Item1 + "\"; filename=\"" + f.Item3 + "\"\r\n\r\n"); ms.Write(f.Item2, 0, f.Item2.Length); W("\r\n"); }
                W("--" + m_boundary + "--\r\n");
                return ms.ToArray();
            }
        }
    }

    /// <summary>The old web request: real HTTP (over UnityWebRequest's HttpClient); a yield instruction until done.</summary>
    public partial class WWW : CustomYieldInstruction, IDisposable
    {
        readonly UnityWebRequest m_request;
        public WWW(string url) { m_request = new UnityWebRequest(url, UnityWebRequest.kHttpVerbGET, new DownloadHandlerBuffer(), null); m_request.SendWebRequest(); }
        public WWW(string url, WWWForm form)
        {
            m_request = new UnityWebRequest(url, UnityWebRequest.kHttpVerbPOST, new DownloadHandlerBuffer(), new UploadHandlerRaw(form.data));
            foreach (var h in form.headers) m_request.SetRequestHeader(h.Key, h.Value);
            m_request.SendWebRequest();
        }
        public WWW(string url, byte[] postData) : this(url, postData, (Dictionary<string, string>)null) { }
        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            m_request = new UnityWebRequest(url, postData == null ? UnityWebRequest.kHttpVerbGET : UnityWebRequest.kHttpVerbPOST, new DownloadHandlerBuffer(), postData == null ? null : new UploadHandlerRaw(postData));
            if (headers != null) foreach (var h in headers) m_request.SetRequestHeader(h.Key, h.Value);
            m_request.SendWebRequest();
        }
        /// <summary>
        /// Always downloads. The version, hash and crc are ignored, and nothing is cached,
        /// consistent with Caching.IsVersionCached returning false.
        /// </summary>
        public static WWW LoadFromCacheOrDownload(string url, int version) { return new WWW(url); }
        public static WWW LoadFromCacheOrDownload(string url, int version, uint crc) { return new WWW(url); }
        public static WWW LoadFromCacheOrDownload(string url, Hash128 hash, uint crc = 0) { return new WWW(url); }
        public string url { get { return m_request.url; } }
        public bool isDone { get { return m_request.isDone; } }
        public override bool keepWaiting { get { return !m_request.isDone; } }
        public float progress { get { return m_request.isDone ? 1f : 0f; } }
        public float uploadProgress { get { return m_request.isDone ? 1f : 0f; } }
        public int bytesDownloaded { get { return (int)m_request.downloadedBytes; } }
        public string error { get { return !m_request.isDone ? null : m_request.error; } }
        public byte[] bytes { get { return m_request.isDone ? (m_request.downloadHandler.data ?? new byte[0]) : new byte[0]; } }
        public int size { get { return bytes.Length; } }
        public string text { get { return m_request.isDone ? m_request.downloadHandler.text : ""; } }
        public Texture2D texture { get { var t = new Texture2D(2, 2); t.LoadImage(bytes); return t; } }
        public Texture2D textureNonReadable { get { return texture; } }
        public void LoadImageIntoTexture(Texture2D tex) { tex.LoadImage(bytes); }
        /// <summary>
        /// Returns a blank clip and never decodes the downloaded bytes.
        /// </summary>
        public AudioClip GetAudioClip() { return new AudioClip(); }
        public AudioClip GetAudioClip(bool threeD) { return new AudioClip(); }
        public AudioClip GetAudioClip(bool threeD, bool stream) { return new AudioClip(); }
        public AssetBundle assetBundle { get { return m_request.isDone && m_request.error == null ? new AssetBundle() : null; } }
        public Dictionary<string, string> responseHeaders
        {
            get
            {
                if (!m_request.isDone) return new Dictionary<string, string>();
                var h = new Dictionary<string, string>(m_request.GetResponseHeaders(), StringComparer.OrdinalIgnoreCase);
                // The STATUS value has no reason phrase, for example "HTTP/1.1 404". Unity's
                // includes it, as in "HTTP/1.1 404 Not Found".
                if (m_request.responseCode > 0) h["STATUS"] = "HTTP/1.1 " + m_request.responseCode;
                return h;
            }
        }
        public ThreadPriority threadPriority { get; set; }
        public void Dispose() { m_request.Dispose(); }
        public static string EscapeURL(string s) { return EscapeURL(s, Encoding.UTF8); }
        /// <summary>
        /// The encoding argument is ignored, so escaping is always UTF-8 through
        /// Uri.EscapeDataString, with spaces turned into "+".
        /// </summary>
        public static string EscapeURL(string s, Encoding e) { return s == null ? null : Uri.EscapeDataString(s).Replace("%20", "+"); }
        public static string UnEscapeURL(string s) { return s == null ? null : Uri.UnescapeDataString(s.Replace('+', ' ')); }
        public static string UnEscapeURL(string s, Encoding e) { return UnEscapeURL(s); }
    }

    /// <summary>An asset bundle: none is downloaded here; its assets come back as blank placeholders, like Resources'.</summary>
    public partial class AssetBundle : Object
    {
        public bool isStreamedSceneAssetBundle { get { return false; } }
        public Object mainAsset { get { return null; } }
        /// <summary>
        /// Only checks that the file exists and never reads it. Any existing file gives a bundle,
        /// where Unity returns null for a file that is not an asset bundle.
        /// </summary>
        public static AssetBundle LoadFromFile(string path) { return File.Exists(path) ? new AssetBundle { name = Path.GetFileName(path) } : null; }
        public static AssetBundle LoadFromFile(string path, uint crc) { return LoadFromFile(path); }
        public static AssetBundle LoadFromFile(string path, uint crc, ulong offset) { return LoadFromFile(path); }
        public static AssetBundleCreateRequest LoadFromFileAsync(string path) { var r = new AssetBundleCreateRequest { assetBundle = LoadFromFile(path) }; r.Complete(); return r; }
        public static AssetBundleCreateRequest LoadFromFileAsync(string path, uint crc) { return LoadFromFileAsync(path); }
        public static AssetBundle LoadFromMemory(byte[] binary) { return new AssetBundle(); }
        public static AssetBundleCreateRequest LoadFromMemoryAsync(byte[] binary) { var r = new AssetBundleCreateRequest { assetBundle = new AssetBundle() }; r.Complete(); return r; }
        public bool Contains(string name) { return false; }
        public Object LoadAsset(string name) { return Resources.Load(name); }
        public T LoadAsset<T>(string name) where T : Object { return Resources.Load<T>(name); }
        public Object LoadAsset(string name, Type type) { return Resources.Load(name, type); }
        public AssetBundleRequest LoadAssetAsync(string name) { var r = new AssetBundleRequest { asset = LoadAsset(name) }; r.Complete(); return r; }
        public AssetBundleRequest LoadAssetAsync<T>(string name) where T : Object { var r = new AssetBundleRequest { asset = LoadAsset<T>(name) }; r.Complete(); return r; }
        public AssetBundleRequest LoadAssetAsync(string name, Type type) { var r = new AssetBundleRequest { asset = LoadAsset(name, type) }; r.Complete(); return r; }
        public Object[] LoadAllAssets() { return new Object[0]; }
        public T[] LoadAllAssets<T>() where T : Object { return new T[0]; }
        public Object[] LoadAllAssets(Type type) { return new Object[0]; }
        public AssetBundleRequest LoadAllAssetsAsync() { var r = new AssetBundleRequest(); r.Complete(); return r; }
        public string[] GetAllAssetNames() { return new string[0]; }
        public string[] GetAllScenePaths() { return new string[0]; }
        public void Unload(bool unloadAllLoadedObjects) { }
        public static void UnloadAllAssetBundles(bool unloadAllObjects) { }
    }
    public partial class AssetBundleCreateRequest : AsyncOperation { public AssetBundle assetBundle { get; internal set; } }
    public partial class AssetBundleRequest : AsyncOperation { public Object asset { get; internal set; } public Object[] allAssets { get { return asset != null ? new[] { asset } : new Object[0]; } } }
    public partial class AssetBundleManifest : Object
    {
        public string[] GetAllAssetBundles() { return new string[0]; }
        /// <summary>
        /// Derived from the bundle name through Hash128.Compute, so it varies per process. Unity
        /// reads the hash stored in the manifest.
        /// </summary>
        public Hash128 GetAssetBundleHash(string assetBundleName) { return Hash128.Compute(assetBundleName); }
        public string[] GetAllDependencies(string assetBundleName) { return new string[0]; }
        public string[] GetDirectDependencies(string assetBundleName) { return new string[0]; }
    }
}
