// Stand-in for the Unity engine's web requests (namespace UnityEngine.Networking): real HTTP GETs through
// HttpClient (with the http_proxy setting), file:// read from disk.
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine.Networking {
    public class DownloadHandler {
        internal byte[] data;

        public string text { get { return data == null ? null : Encoding.UTF8.GetString(data); } }
    }

    public class DownloadHandlerBuffer : DownloadHandler {
    }

    public class DownloadHandlerTexture : DownloadHandler {
        public DownloadHandlerTexture(bool readable) {
        }

        // The size is read from the PNG header.
        public Texture2D texture {
            // Anything that is not a PNG gives null, and a PNG gives an empty texture of that
            // size; Unity's handler decodes the image itself and also takes JPEG data.
            get {
                if (data == null || data.Length < 24 || data[1] != 'P' || data[2] != 'N' || data[3] != 'G') return null;
                return new Texture2D(BigEndian(16), BigEndian(20));
            }
        }

        int BigEndian(int at) { return data[at] << 24 | data[at + 1] << 16 | data[at + 2] << 8 | data[at + 3]; }
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation {
        internal Task task;

        public override bool isDone { get { return task.IsCompleted; } }
    }

    public class UnityWebRequest : IDisposable {
        public string url;
        public DownloadHandler downloadHandler;
        public long responseCode;
        public bool isHttpError, isNetworkError;
        public string error;

        public UnityWebRequest(string url) {
            this.url = url;
        }

        public static UnityWebRequest Get(string url) {
            UnityWebRequest r = new UnityWebRequest(url);
            r.downloadHandler = new DownloadHandlerBuffer();
            return r;
        }

        // Lets go of the downloaded bytes.
        public void Dispose() {
            if (downloadHandler != null) downloadHandler.data = null;
        }

        public UnityWebRequestAsyncOperation SendWebRequest() {
            UnityWebRequestAsyncOperation op = new UnityWebRequestAsyncOperation();
            op.task = Task.Run(Fetch);
            return op;
        }

        async Task Fetch() {
            byte[] body;
            try {
                if (url.StartsWith("file://")) {
                    body = File.ReadAllBytes("/" + url.Substring(7).TrimStart('/'));
                    responseCode = 200;
                } else {
                    string proxy = Environment.GetEnvironmentVariable("http_proxy");
                    HttpClientHandler handler = new HttpClientHandler();
                    handler.UseProxy = !string.IsNullOrEmpty(proxy);
                    if (handler.UseProxy) handler.Proxy = new WebProxy(proxy);
                    using (HttpClient client = new HttpClient(handler)) {
                        // Requests here give up after ten seconds, while a Unity request by
                        // default has no timeout.
                        client.Timeout = TimeSpan.FromSeconds(10);
                        HttpResponseMessage response = await client.GetAsync(url);
                        responseCode = (long)response.StatusCode;
                        body = await response.Content.ReadAsByteArrayAsync();
                        if (responseCode >= 400) {
                            isHttpError = true;
                            error = "HTTP/1.1 " + responseCode + " " + response.ReasonPhrase;
                        }
                    }
                }
                if (downloadHandler != null) downloadHandler.data = body;
            } catch (Exception e) {
                isNetworkError = true;
                error = e.Message;
            }
        }
    }
}
