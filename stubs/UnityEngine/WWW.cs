// Stand-ins for UnityEngine.WWW, WWWForm and AssetBundle: real HTTP through .NET, polled by the
// frame loop; a bundle is named after the file that was downloaded.
using System;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : IDisposable
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
        readonly Task<HttpResponseMessage> request;
        byte[] body;
        string failure;

        public string url { get; private set; }
        public ThreadPriority threadPriority = ThreadPriority.Normal;

        public WWW(string url)
        {
            this.url = url;
            try
            {
                if (url.StartsWith("file://"))
                {
                    string path = url.Substring(7);
                    if (System.IO.File.Exists(path)) body = System.IO.File.ReadAllBytes(path);
                    else failure = "The requested URL was not found on this server: " + path;
                    return;
                }
                request = client.GetAsync(url);
                EngineHost.pendingRequests.Add(this);
            }
            catch (Exception e)
            {
                failure = e.Message;
            }
        }

        public bool isDone { get { return request == null || request.IsCompleted; } }

        void Finish()
        {
            if (body != null || failure != null || !isDone) return;
            try
            {
                HttpResponseMessage response = request.Result;
                body = response.Content.ReadAsByteArrayAsync().Result;
                if (!response.IsSuccessStatusCode) failure = (int)response.StatusCode + " " + response.ReasonPhrase;
            }
            catch (AggregateException e)
            {
                failure = e.InnerException.Message;
            }
        }

        public string error { get { Finish(); return failure; } }
        public byte[] bytes { get { Finish(); return body ?? new byte[0]; } }
        public string text { get { return Encoding.UTF8.GetString(bytes); } }

        public Texture2D texture
        {
            get
            {
                var t = new Texture2D(2, 2);
                t.LoadImage(bytes);
                return t;
            }
        }

        public AssetBundle assetBundle
        {
            get { return error == null ? new AssetBundle { name = url.Substring(url.LastIndexOf('/') + 1) } : null; }
        }

        /// <summary>
        /// Version and crc are ignored and each call downloads again, unlike Unity, which caches
        /// the bundle by version and checks a crc that is not zero.
        /// </summary>
        public static WWW LoadFromCacheOrDownload(string url, int version, uint crc = 0) { return new WWW(url); }

        public static string EscapeURL(string s) { return Uri.EscapeDataString(s ?? string.Empty); }

        public void Dispose() { }
    }

    public class WWWForm
    {
        readonly MultipartFormDataContent content = new MultipartFormDataContent();

        public void AddField(string fieldName, string value) { content.Add(new StringContent(value), fieldName); }

        public void AddBinaryData(string fieldName, byte[] contents, string fileName = null, string mimeType = null)
        {
            // The mimeType argument is dropped here, so the part carries no content type, while
            // Unity sends it, with application/octet-stream as the default.
            content.Add(new ByteArrayContent(contents), fieldName, fileName ?? fieldName);
        }
    }

    /// A downloaded bundle, named after its file.
    public class AssetBundle : Object
    {
        public void Unload(bool unloadAllLoadedObjects)
        {
            destroyed = true;
        }
    }
}
