// Stand-in for the Unity engine (UnityEngine): plain working members that the game's scripts call; not Unity's code.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
    /// <summary>
    /// A real HTTP request (GET, or POST when post data is given) run on a worker task.
    /// As a yield instruction it waits until the request is done.
    /// </summary>
    public class WWW : CustomYieldInstruction, IDisposable
    {
        private static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };

        private readonly CancellationTokenSource cancel = new CancellationTokenSource();
        private volatile bool done;
        private byte[] body = Array.Empty<byte>();
        private string failure;
        private Texture2D tex;
        private readonly Task fetch;

        public string url { get; }

        public WWW(string url) : this(url, null, null) { }

        public WWW(string url, byte[] postData) : this(url, postData, null) { }

        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            this.url = url;
            fetch = Task.Run(() => Fetch(postData, headers));
        }

        private async Task Fetch(byte[] postData, Dictionary<string, string> headers)
        {
            try
            {
                using var request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, url);
                if (postData != null)
                {
                    request.Content = new ByteArrayContent(postData);
                    request.Content.Headers.TryAddWithoutValidation("Content-Type", "application/x-www-form-urlencoded");
                }
                if (headers != null)
                {
                    foreach (var h in headers)
                    {
                        if (!request.Headers.TryAddWithoutValidation(h.Key, h.Value) && request.Content != null)
                        {
                            request.Content.Headers.Remove(h.Key);
                            request.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
                        }
                    }
                }
                using var response = await client.SendAsync(request, cancel.Token);
                body = await response.Content.ReadAsByteArrayAsync(cancel.Token);
                if (!response.IsSuccessStatusCode)
                    failure = "HTTP " + (int)response.StatusCode + " " + response.ReasonPhrase;
            }
            catch (Exception e)
            {
                failure = e.Message;
            }
            finally
            {
                done = true;
            }
        }

        public bool isDone => done;

        /// <summary>
        /// Frames here run faster than real time, so a frame that asks waits up to two real seconds
        /// for the answer (a local server answers within the frame that yields on the request).
        /// </summary>
        public override bool keepWaiting => !done && !fetch.Wait(2000);

        /// <summary>Null on success; otherwise the failure text ("HTTP 404 Not Found", or the exception message).</summary>
        public string error => done ? failure : null;

        public byte[] bytes => done ? body : Array.Empty<byte>();

        public string text => done ? Encoding.UTF8.GetString(body) : "";

        /// <summary>A blank texture holding the downloaded bytes.</summary>
        public Texture2D texture
        {
            get
            {
                if (tex == null)
                {
                    tex = new Texture2D(2, 2);
                    tex.LoadImage(bytes);
                }
                return tex;
            }
        }

        public void Dispose() => cancel.Cancel();
    }
}
