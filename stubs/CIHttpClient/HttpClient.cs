// Stand-in for the CI.HttpClient library's HttpClient, HttpResponseMessage, StringContent and UploadStatusMessage: Get/Post over System.Net.Http to loopback hosts only, each callback runs on the main thread at the next frame.
using System;
using System.IO;
using System.Threading.Tasks;
using CI.HttpClient.Core;
using UnityEngine;
using Net = System.Net.Http;

namespace CI.HttpClient
{
    public class HttpClient
    {
        static readonly Net.HttpClient http = new Net.HttpClient { Timeout = TimeSpan.FromSeconds(10) };

        public void Get(Uri uri, HttpCompletionOption completionOption, Action<HttpResponseMessage> responseCallback)
        {
            Send(new Net.HttpRequestMessage(Net.HttpMethod.Get, uri), responseCallback);
        }

        /// <summary>
        /// completionOption and uploadStatusCallback are ignored: the callback gets the whole body
        /// once and no upload progress is reported, where the library can hand over content in
        /// parts and report progress.
        /// </summary>
        public void Post(Uri uri, IHttpContent content, HttpCompletionOption completionOption, Action<HttpResponseMessage> responseCallback, Action<UploadStatusMessage> uploadStatusCallback)
        {
            var request = new Net.HttpRequestMessage(Net.HttpMethod.Post, uri);
            var body = new Net.StreamContent(content.ReadAsStream());
            body.Headers.TryAddWithoutValidation("Content-Type", content.GetContentType());
            request.Content = body;
            Send(request, responseCallback);
        }

        static void Send(Net.HttpRequestMessage request, Action<HttpResponseMessage> callback)
        {
            string what = request.Method + " " + request.RequestUri;
            Debug.Log("[HttpClient] " + what);
            int game = MainThreadDispatcher.Instance.Hook();
            // A request to any other host answers as failed without being sent, where the library
            // would send it.
            if (!request.RequestUri.IsLoopback)
            {
                Deliver(game, callback, new HttpResponseMessage(null), what + " not sent: only loopback hosts are reached");
                return;
            }
            MainThreadDispatcher.Instance.Track(Task.Run(async () =>
            {
                try
                {
                    using (var response = await http.SendAsync(request).ConfigureAwait(false))
                    {
                        byte[] data = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                        Deliver(game, callback, new HttpResponseMessage(data, response.IsSuccessStatusCode), what + " -> " + (int)response.StatusCode + ", " + data.Length + " bytes");
                    }
                }
                catch (Exception e)
                {
                    Deliver(game, callback, new HttpResponseMessage(null), what + " failed: " + e.Message);
                }
            }));
        }

        static void Deliver(int game, Action<HttpResponseMessage> callback, HttpResponseMessage response, string log)
        {
            // The drain drops a callback queued for an earlier game, so after EngineHost.Reset an
            // answer to a request from before it never runs.
            MainThreadDispatcher.Instance.Enqueue(game, () =>
            {
                Debug.Log("[HttpClient] " + log);
                if (callback != null)
                {
                    callback(response);
                }
            });
        }
    }

    // A failed request (refused, timed out, not loopback) answers without content and unsuccessful.
    public class HttpResponseMessage
    {
        readonly byte[] data;

        public HttpResponseMessage(byte[] data, bool isSuccessStatusCode = false)
        {
            this.data = data;
            IsSuccessStatusCode = isSuccessStatusCode;
        }

        public bool IsSuccessStatusCode { get; private set; }

        public bool HasContent
        {
            get { return data != null && data.Length > 0; }
        }

        public string ReadAsString()
        {
            return HasContent ? System.Text.Encoding.UTF8.GetString(data) : string.Empty;
        }
    }

    // Progress of an upload; the stand-in never reports any.
    public class UploadStatusMessage
    {
    }

    public class StringContent : IHttpContent
    {
        readonly byte[] data;

        public StringContent(string content)
        {
            data = System.Text.Encoding.UTF8.GetBytes(content ?? string.Empty);
            Headers = new System.Collections.Generic.Dictionary<string, string>();
        }

        public ContentReadAction ContentReadAction
        {
            get { return ContentReadAction.Single; }
        }

        public System.Collections.Generic.IDictionary<string, string> Headers { get; private set; }

        public long GetContentLength()
        {
            return data.Length;
        }

        public string GetContentType()
        {
            return "text/plain; charset=utf-8";
        }

        public Stream ReadAsStream()
        {
            return new MemoryStream(data);
        }
    }
}
