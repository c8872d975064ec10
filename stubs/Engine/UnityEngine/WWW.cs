// Stand-in for UnityEngine.WWW: a GET (or a POST when data is given) over real HTTP. Yielded, it
// waits until the answer is in; error is null on success.
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        private string m_strUrl;
        private WebCall m_pCall;

        public WWW(string url) : this(url, null, null) { }
        public WWW(string url, byte[] postData) : this(url, postData, null) { }
        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            m_strUrl = url;
            m_pCall = new WebCall(url, postData, headers, null);
        }

        public string url { get { return m_strUrl; } }
        public bool isDone { get { return m_pCall.bDone; } }
        public override bool keepWaiting { get { return !m_pCall.bDone; } }
        public float progress { get { return m_pCall.bDone ? 1f : 0f; } }

        public string error
        {
            get
            {
                if (!m_pCall.bDone)
                    return null;
                if (m_pCall.strNetworkError != null)
                    return m_pCall.strNetworkError;
                if (m_pCall.lResponseCode >= 400)
                    return m_pCall.strStatusLine;
                return null;
            }
        }

        public byte[] bytes { get { return m_pCall.btData; } }
        public string text { get { return Encoding.UTF8.GetString(m_pCall.btData); } }
        public Dictionary<string, string> responseHeaders { get { return m_pCall.dicHeaders; } }

        public Texture2D texture
        {
            get
            {
                Texture2D tex = new Texture2D(2, 2);
                tex.LoadImage(m_pCall.btData);
                return tex;
            }
        }

        public void Dispose() { }
    }
}
