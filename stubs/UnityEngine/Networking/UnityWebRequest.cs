// Stand-in for Unity's UnityWebRequest (UnityEngine.Networking), written for this project from the
// game's callers; not Unity's code. Real HTTP through HttpClient on a worker thread; the result is
// handed to the main thread with EngineHost.Post, so coroutines see it on a frame.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    public class UnityWebRequest : IDisposable
    {
        public const string kHttpVerbGET = "GET";
        public const string kHttpVerbHEAD = "HEAD";

        public enum Result
        {
            InProgress,
            Success,
            ConnectionError,
            ProtocolError,
            DataProcessingError
        }

        private static readonly HttpClient Client = new HttpClient();

        private readonly Dictionary<string, string> requestHeaders = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        private Dictionary<string, string> responseHeaders = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        private readonly CancellationTokenSource cancel = new CancellationTokenSource();
        private UnityWebRequestAsyncOperation operation;

        public UnityWebRequest(string url, string method)
        {
            this.url = url;
            this.method = method;
        }

        public UnityWebRequest(Uri uri, string method) : this(uri.AbsoluteUri, method)
        {
        }

        public string url { get; set; }
        public string method { get; set; }
        public UploadHandler uploadHandler { get; set; }
        public DownloadHandler downloadHandler { get; set; }
        public bool useHttpContinue { get; set; } = true;
        public Result result { get; private set; } = Result.InProgress;
        public string error { get; private set; }
        public float downloadProgress { get; private set; }
        public bool isDone => operation != null && operation.isDone;

        public static UnityWebRequest Get(string uri) => new UnityWebRequest(uri, kHttpVerbGET) { downloadHandler = new DownloadHandlerBuffer() };
        public static UnityWebRequest Get(Uri uri) => Get(uri.AbsoluteUri);
        public static UnityWebRequest Head(string uri) => new UnityWebRequest(uri, kHttpVerbHEAD);

        public void SetRequestHeader(string name, string value)
        {
            requestHeaders[name] = value;
        }

        /// <summary>Null when the response did not have that header (or there was no response).</summary>
        public string GetResponseHeader(string name)
        {
            return responseHeaders.TryGetValue(name, out var value) ? value : null;
        }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            if (operation != null)
            {
                throw new InvalidOperationException("UnityWebRequest has already been sent; create a new one");
            }
            operation = new UnityWebRequestAsyncOperation();
            HttpRequestMessage message;
            try
            {
                message = BuildMessage();
            }
            catch (Exception e) when (e is UriFormatException || e is ArgumentException || e is NotSupportedException)
            {
                EngineHost.Post(() => Finish(null, Result.ConnectionError, "Cannot resolve destination host"));
                return operation;
            }
            var handler = downloadHandler;
            Task.Run(() => Transfer(message, handler));
            return operation;
        }

        private HttpRequestMessage BuildMessage()
        {
            var message = new HttpRequestMessage(new HttpMethod(method), new Uri(url, UriKind.Absolute));
            if (uploadHandler != null)
            {
                message.Content = new ByteArrayContent(uploadHandler.data ?? Array.Empty<byte>());
                message.Headers.ExpectContinue = useHttpContinue;
                message.Content.Headers.TryAddWithoutValidation("Content-Type", "application/octet-stream");
            }
            foreach (var header in requestHeaders)
            {
                if (message.Content != null && header.Key.StartsWith("Content-", StringComparison.OrdinalIgnoreCase))
                {
                    message.Content.Headers.Remove(header.Key);
                    message.Content.Headers.TryAddWithoutValidation(header.Key, header.Value);
                }
                else
                {
                    message.Headers.TryAddWithoutValidation(header.Key, header.Value);
                }
            }
            return message;
        }

        /// <summary>Worker thread: sends, reads the body (posting progress), lets the handler take it, then posts the end.</summary>
        private async Task Transfer(HttpRequestMessage message, DownloadHandler handler)
        {
            long code = 0;
            var headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            Result outcome;
            string failure = null;
            byte[] body = Array.Empty<byte>();
            try
            {
                using var response = await Client.SendAsync(message, HttpCompletionOption.ResponseHeadersRead, cancel.Token);
                code = (long)response.StatusCode;
                foreach (var header in response.Headers.Concat(response.Content.Headers))
                {
                    headers[header.Key] = string.Join(", ", header.Value);
                }
                body = await ReadBody(response, cancel.Token);
                outcome = code >= 400 ? Result.ProtocolError : Result.Success;
                if (outcome == Result.ProtocolError)
                {
                    failure = $"HTTP/{response.Version} {code} {response.ReasonPhrase}";
                }
            }
            catch (Exception)
            {
                outcome = Result.ConnectionError;
                failure = cancel.IsCancellationRequested ? "Request aborted" : "Cannot connect to destination host";
            }
            finally
            {
                message.Dispose();
            }

            if (handler != null)
            {
                try
                {
                    handler.Receive(body, outcome == Result.Success);
                }
                catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
                {
                    outcome = Result.DataProcessingError;
                    failure = e.Message;
                }
            }
            EngineHost.Post(() => Finish(headers, outcome, failure));
        }

        private async Task<byte[]> ReadBody(HttpResponseMessage response, CancellationToken token)
        {
            long? length = response.Content.Headers.ContentLength;
            using var stream = await response.Content.ReadAsStreamAsync(token);
            using var buffer = new MemoryStream();
            var chunk = new byte[16384];
            int read;
            int reportedPercent = 0;
            while ((read = await stream.ReadAsync(chunk, 0, chunk.Length, token)) > 0)
            {
                buffer.Write(chunk, 0, read);
                if (length > 0)
                {
                    int percent = (int)(100 * buffer.Length / length.Value);
                    if (percent > reportedPercent && percent < 100)
                    {
                        reportedPercent = percent;
                        EngineHost.Post(() => ReportProgress(percent / 100f));
                    }
                }
            }
            return buffer.ToArray();
        }

        private void ReportProgress(float progress)
        {
            if (operation.isDone) return;
            downloadProgress = progress;
        }

        /// <summary>Main thread.</summary>
        private void Finish(Dictionary<string, string> headers, Result outcome, string failure)
        {
            if (headers != null) responseHeaders = headers;
            result = outcome;
            error = failure;
            downloadProgress = 1f;
            downloadHandler?.Complete(outcome == Result.Success, this);
            operation.Complete();
        }

        /// <summary>Aborts a request still in flight (it then ends with "Request aborted").</summary>
        public void Dispose()
        {
            // This only cancels a request still in flight and leaves the upload and download
            // handlers usable. By default Unity's Dispose also disposes those handlers.
            if (operation != null && !operation.isDone)
            {
                cancel.Cancel();
            }
        }
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
    }
}
