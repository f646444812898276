// Stand-in for the maker's web requester (namespace WebRequestMRCore), which no registry serves:
// a working IWebRquestMrCore over HttpClient. It answers before the call returns; the priority and
// the progress callback are not used.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using VLab.WebRquest;

namespace WebRequestMRCore
{
    public class WebRquestMrCore : IWebRquestMrCore
    {
        private static readonly HttpClient client = new HttpClient { Timeout = System.Threading.Timeout.InfiniteTimeSpan };

        public void Put(string url, int timeOut, int priority, Dictionary<string, string> header, Action<float> onProgress, Action<string> onText, Action<int, string> onError)
        {
            this.Send(HttpMethod.Put, url, null, timeOut, header, onText, onError);
        }

        public void Post(string url, string postData, int timeOut, int priority, Dictionary<string, string> header, Action<float> onProgress, Action<string> onText, Action<int, string> onError)
        {
            this.Send(HttpMethod.Post, url, postData ?? string.Empty, timeOut, header, onText, onError);
        }

        private void Send(HttpMethod method, string url, string body, int timeOut, Dictionary<string, string> header, Action<string> onText, Action<int, string> onError)
        {
            int code = -1;
            string text;
            try
            {
                HttpRequestMessage message = new HttpRequestMessage(method, url);
                string contentType = null;
                if (header != null)
                {
                    foreach (KeyValuePair<string, string> pair in header)
                    {
                        if (string.Equals(pair.Key, "Content-Type", StringComparison.OrdinalIgnoreCase))
                        {
                            contentType = pair.Value;
                        }
                        else
                        {
                            message.Headers.TryAddWithoutValidation(pair.Key, pair.Value);
                        }
                    }
                }

                if (body != null)
                {
                    message.Content = new StringContent(body, Encoding.UTF8);
                    if (contentType != null)
                    {
                        message.Content.Headers.Remove("Content-Type");
                        message.Content.Headers.TryAddWithoutValidation("Content-Type", contentType);
                    }
                }

                using (System.Threading.CancellationTokenSource cancel = new System.Threading.CancellationTokenSource())
                {
                    if (timeOut > 0)
                    {
                        cancel.CancelAfter(TimeSpan.FromSeconds(timeOut));
                    }

                    using (HttpResponseMessage response = client.SendAsync(message, cancel.Token).GetAwaiter().GetResult())
                    {
                        code = (int)response.StatusCode;
                        text = response.Content.ReadAsStringAsync().GetAwaiter().GetResult();
                    }
                }
            }
            catch (Exception e)
            {
                onError?.Invoke(-1, e.Message);
                return;
            }

            if (code >= 200 && code < 300)
            {
                onText?.Invoke(text);
            }
            else
            {
                onError?.Invoke(code, string.IsNullOrEmpty(text) ? "HTTP " + code : text);
            }
        }
    }
}
