// Part of the engine stand-in: one real HTTP request (System.Net.Http) behind WWW and
// UnityWebRequest. It runs in the background; what it got is taken over at the start of a frame, so
// a script sees it finish between frames, as in the engine.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    internal sealed class WebCall : EngineLoop.IPending
    {
        private static readonly HttpClient s_pClient = new HttpClient(new HttpClientHandler { AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate });

        private Task<WebCall> m_pTask;
        private Action m_pOnDone;
        private byte[] m_btBody = new byte[0];
        private long m_lCode = 0;
        private string m_strStatus = string.Empty;
        private string m_strFailure = null;
        private Dictionary<string, string> m_dicHeaders = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        public bool bDone = false;
        public byte[] btData = new byte[0];
        public long lResponseCode = 0;
        public string strStatusLine = string.Empty;
        public string strNetworkError = null;
        public Dictionary<string, string> dicHeaders = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        // A POST when body is not null.
        public WebCall(string url, byte[] body, Dictionary<string, string> headers, Action onDone)
        {
            m_pOnDone = onDone;
            m_pTask = Task.Run(() => Send(url, body, headers));
            EngineLoop.AddPending(this);
        }

        private async Task<WebCall> Send(string url, byte[] body, Dictionary<string, string> headers)
        {
            try
            {
                HttpRequestMessage req = new HttpRequestMessage(body == null ? HttpMethod.Get : HttpMethod.Post, url);
                if (body != null)
                {
                    req.Content = new ByteArrayContent(body);
                    req.Content.Headers.TryAddWithoutValidation("Content-Type", "application/x-www-form-urlencoded");
                }
                if (headers != null)
                {
                    foreach (KeyValuePair<string, string> kv in headers)
                    {
                        if (req.Content != null && kv.Key.StartsWith("Content-", StringComparison.OrdinalIgnoreCase))
                        {
                            req.Content.Headers.Remove(kv.Key);
                            req.Content.Headers.TryAddWithoutValidation(kv.Key, kv.Value);
                        }
                        else
                            req.Headers.TryAddWithoutValidation(kv.Key, kv.Value);
                    }
                }
                using (HttpResponseMessage res = await s_pClient.SendAsync(req))
                {
                    m_btBody = await res.Content.ReadAsByteArrayAsync();
                    m_lCode = (long)res.StatusCode;
                    m_strStatus = "HTTP/" + res.Version + " " + m_lCode + " " + res.ReasonPhrase;
                    foreach (KeyValuePair<string, IEnumerable<string>> h in res.Headers)
                        m_dicHeaders[h.Key] = string.Join(", ", h.Value);
                    foreach (KeyValuePair<string, IEnumerable<string>> h in res.Content.Headers)
                        m_dicHeaders[h.Key] = string.Join(", ", h.Value);
                    m_dicHeaders["STATUS"] = m_strStatus;
                }
            }
            catch (Exception e)
            {
                m_strFailure = "Cannot connect to destination host (" + e.GetBaseException().Message + ")";
            }
            return this;
        }

        public bool Poll()
        {
            if (!m_pTask.IsCompleted)
                return false;
            btData = m_btBody;
            lResponseCode = m_lCode;
            strStatusLine = m_strStatus;
            strNetworkError = m_strFailure;
            dicHeaders = m_dicHeaders;
            bDone = true;
            if (m_pOnDone != null)
                m_pOnDone();
            return true;
        }
    }
}
