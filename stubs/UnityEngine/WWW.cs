// Stand-in for the Unity engine: WWW (HTTP GET/POST through System.Net.Http on a background task, file:// read from disk).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : IDisposable
    {
        static readonly HttpClient http = new HttpClient { Timeout = TimeSpan.FromSeconds(60) };
        readonly CancellationTokenSource cts = new CancellationTokenSource();
        volatile bool done;
        byte[] data = new byte[0];
        string err;
        Dictionary<string, string> headersIn = new Dictionary<string, string>();

        public WWW(string url) : this(url, (byte[])null, (Dictionary<string, string>)null) { }
        public WWW(string url, byte[] postData) : this(url, postData, (Dictionary<string, string>)null) { }
        public WWW(string url, byte[] postData, Hashtable headers)
            : this(url, postData, headers?.Cast<DictionaryEntry>().ToDictionary(e => e.Key.ToString(), e => e.Value?.ToString())) { }
        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            this.url = url;
            Task.Run(() => Fetch(url, postData, headers));
        }

        async Task Fetch(string url, byte[] postData, Dictionary<string, string> headers)
        {
            try
            {
                if (url.StartsWith("file://", StringComparison.OrdinalIgnoreCase) || (!url.Contains("://") && File.Exists(url)))
                {
                    string path = url.Contains("://") ? new Uri(url).LocalPath : url;
                    if (File.Exists(path)) data = await File.ReadAllBytesAsync(path, cts.Token);
                    else err = "Couldn't open file " + path;
                    return;
                }
                using var req = new HttpRequestMessage(postData != null ? HttpMethod.Post : HttpMethod.Get, url);
                if (postData != null) req.Content = new ByteArrayContent(postData);
                string type = "application/x-www-form-urlencoded";
                foreach (var h in headers ?? new Dictionary<string, string>())
                {
                    if (h.Key.Equals("Content-Type", StringComparison.OrdinalIgnoreCase)) { type = h.Value; continue; }
                    if (!req.Headers.TryAddWithoutValidation(h.Key, h.Value)) req.Content?.Headers.TryAddWithoutValidation(h.Key, h.Value);
                }
                if (req.Content != null) req.Content.Headers.TryAddWithoutValidation("Content-Type", type);
                using var resp = await http.SendAsync(req, cts.Token);
                data = await resp.Content.ReadAsByteArrayAsync(cts.Token);
                var hs = new Dictionary<string, string> { ["STATUS"] = "HTTP/" + resp.Version + " " + (int)resp.StatusCode + " " + resp.ReasonPhrase };
                foreach (var h in resp.Headers.Concat(resp.Content.Headers)) hs[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
                headersIn = hs;
                if (!resp.IsSuccessStatusCode) err = (int)resp.StatusCode + " " + resp.ReasonPhrase;
            }
            catch (Exception e) { err = e is OperationCanceledException && !cts.IsCancellationRequested ? "Request timeout" : e.Message; }
            finally { done = true; }
        }

        public string url { get; }
        public bool isDone => done;
        /// <summary>
        /// Only 0 or 1 here, whereas Unity reports fractional progress while the download runs.
        /// </summary>
        public float progress => done ? 1f : 0f;
        public string error => done ? err : null;
        public byte[] bytes => done ? data : new byte[0];
        public string text
        {
            get
            {
                if (!done) return "";
                int skip = data.Length >= 3 && data[0] == 0xEF && data[1] == 0xBB && data[2] == 0xBF ? 3 : 0;
                return Encoding.UTF8.GetString(data, skip, data.Length - skip);
            }
        }
        public Dictionary<string, string> responseHeaders => done ? headersIn : new Dictionary<string, string>();
        public Texture2D texture { get { var t = new Texture2D(2, 2); t.LoadImage(bytes); return t; } }
        public AssetBundle assetBundle => done && err == null ? AssetBundle.CreateFromMemoryImmediate(data) : null;
        public void Dispose() { if (!done) cts.Cancel(); }
    }
}
