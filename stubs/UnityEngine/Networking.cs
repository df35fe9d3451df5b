// Stand-in for Unity's engine (UnityEngine.Networking): UnityWebRequest doing real HTTP through HttpClient.
// SendWebRequest starts the request in the background and returns an operation that completes on a later
// frame of the EngineLoop (yield-able in coroutines). Only this machine is ever asked: with the setting
// GAME_SERVER (e.g. http://127.0.0.1:5057) a request for any other host (the game's server hosts in
// DYServerUrl, the addresses the shell names) goes to that server, path and query kept; without it such a
// request fails as a connection error, as the game's servers cannot be reached from here.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    public class DownloadHandler : IDisposable
    {
        internal byte[] m_Data;
        public bool isDone { get; internal set; }
        /// <summary>
        /// This stub always decodes the body as UTF-8, while Unity uses the charset named in the
        /// response's Content-Type header and falls back to UTF-8.
        /// </summary>
        public string text => m_Data == null ? null : Encoding.UTF8.GetString(m_Data);
        public virtual void Dispose() { }
    }

    public sealed class DownloadHandlerBuffer : DownloadHandler
    {
    }

    public class UploadHandler : IDisposable
    {
        internal byte[] m_Data;
        public byte[] data => m_Data;
        public string contentType { get; set; }
        public virtual void Dispose() { }
    }

    public sealed class UploadHandlerRaw : UploadHandler
    {
        public UploadHandlerRaw(byte[] data) { m_Data = data ?? new byte[0]; }
    }

    public sealed class UnityWebRequestAsyncOperation : AsyncOperation
    {
        public UnityWebRequest webRequest { get; internal set; }
    }

    public class UnityWebRequest : IDisposable
    {
        public enum Result
        {
            InProgress = 0,
            Success = 1,
            ConnectionError = 2,
            ProtocolError = 3,
        }

        public const string kHttpVerbGET = "GET";
        public const string kHttpVerbPOST = "POST";

        static readonly HttpClient s_Client = new HttpClient(new HttpClientHandler
        {
            ServerCertificateCustomValidationCallback = (m, c, ch, e) => true,
        }) { Timeout = Timeout.InfiniteTimeSpan };

        readonly Dictionary<string, string> m_Headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        Task m_Task;
        bool m_Sent;
        CancellationTokenSource m_Cancel;

        public UnityWebRequest(string url, string method) { this.url = url; this.method = method; }

        public string url { get; set; }
        public string method { get; set; }
        public int timeout { get; set; }
        public DownloadHandler downloadHandler { get; set; }
        public UploadHandler uploadHandler { get; set; }
        public bool disposeDownloadHandlerOnDispose { get; set; } = true;
        public bool disposeUploadHandlerOnDispose { get; set; } = true;

        public Result result { get; private set; } = Result.InProgress;
        public string error { get; private set; }
        public long responseCode { get; private set; }
        public bool isDone { get; private set; }

        /// <summary>
        /// This stub stores any header name, an empty one included, and a null name throws from the
        /// dictionary, while Unity rejects a null or empty name with its own argument error.
        /// </summary>
        public void SetRequestHeader(string name, string value) => m_Headers[name] = value;
        public string GetRequestHeader(string name) => m_Headers.TryGetValue(name, out string v) ? v : null;

        // ---- factories ----

        // ---- sending ----

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            var op = new UnityWebRequestAsyncOperation { webRequest = this };
            if (m_Sent) throw new InvalidOperationException("UnityWebRequest has already been sent; its field cannot be altered");
            m_Sent = true;
            m_Cancel = timeout > 0 ? new CancellationTokenSource(TimeSpan.FromSeconds(timeout)) : new CancellationTokenSource();
            string target = Redirect.Apply(url);
            m_Task = Task.Run(() => Run(target, m_Cancel.Token));
            return AsyncOperation.Schedule(op, 1, () => m_Task.IsCompleted, () => isDone = true);
        }

        async Task Run(string target, CancellationToken token)
        {
            try
            {
                if (target == null) throw new HttpRequestException("Cannot connect to destination host");
                using var msg = new HttpRequestMessage(new HttpMethod(method ?? kHttpVerbGET), target);
                if (uploadHandler != null && uploadHandler.data != null)
                {
                    msg.Content = new ByteArrayContent(uploadHandler.data);
                    string ct = GetRequestHeader("Content-Type") ?? uploadHandler.contentType ?? "application/octet-stream";
                    msg.Content.Headers.TryAddWithoutValidation("Content-Type", ct);
                }
                foreach (var kv in m_Headers)
                {
                    if (string.Equals(kv.Key, "Content-Type", StringComparison.OrdinalIgnoreCase)) continue;
                    if (!msg.Headers.TryAddWithoutValidation(kv.Key, kv.Value))
                        msg.Content?.Headers.TryAddWithoutValidation(kv.Key, kv.Value);
                }
                using HttpResponseMessage resp = await s_Client.SendAsync(msg, token).ConfigureAwait(false);
                byte[] body = await resp.Content.ReadAsByteArrayAsync(token).ConfigureAwait(false);
                responseCode = (long)resp.StatusCode;
                if (downloadHandler != null)
                {
                    downloadHandler.m_Data = body;
                    downloadHandler.isDone = true;
                }
                if (responseCode >= 400)
                {
                    result = Result.ProtocolError;
                    error = "HTTP/1.1 " + responseCode + " " + resp.ReasonPhrase;
                }
                else result = Result.Success;
            }
            catch (OperationCanceledException)
            {
                result = Result.ConnectionError;
                error = "Request timeout";
            }
            catch (Exception e)
            {
                result = Result.ConnectionError;
                error = e.InnerException?.Message ?? e.Message;
                if (string.IsNullOrEmpty(error)) error = "Cannot connect to destination host";
            }
        }

        public void Dispose()
        {
            if (disposeDownloadHandlerOnDispose) downloadHandler?.Dispose();
            if (disposeUploadHandlerOnDispose) uploadHandler?.Dispose();
        }
    }

    /// <summary>Where a request goes: loopback addresses as they are, any other host to GAME_SERVER
    /// (null when it is not set).</summary>
    internal static class Redirect
    {
        internal static string Apply(string url)
        {
            if (!Uri.TryCreate(url, UriKind.Absolute, out Uri u) || u.IsLoopback) return url;
            string server = Environment.GetEnvironmentVariable("GAME_SERVER");
            return string.IsNullOrEmpty(server) ? null : server.TrimEnd('/') + u.PathAndQuery;
        }
    }
}

namespace UnityEngine
{
}
