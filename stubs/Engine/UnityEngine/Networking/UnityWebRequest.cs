// Stand-in for UnityEngine.Networking.UnityWebRequest (GET), its DownloadHandler and
// UnityWebRequestAsyncOperation: real HTTP, finished at the start of a frame.
using System;

namespace UnityEngine.Networking
{
    public class DownloadHandler
    {
        internal byte[] m_btData = new byte[0];

        public byte[] data { get { return m_btData; } }
        public string text { get { return System.Text.Encoding.UTF8.GetString(m_btData); } }
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        public UnityWebRequest webRequest { get; internal set; }
    }

    public class UnityWebRequest : IDisposable
    {
        private string m_strUrl;
        private WebCall m_pCall;
        private DownloadHandler m_pDownload = new DownloadHandler();

        public UnityWebRequest() { }
        public UnityWebRequest(string url) { m_strUrl = url; }

        public static UnityWebRequest Get(string uri) { return new UnityWebRequest(uri); }

        public string url
        {
            get { return m_strUrl; }
            set { m_strUrl = value; }
        }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            UnityWebRequestAsyncOperation op = new UnityWebRequestAsyncOperation();
            op.webRequest = this;
            m_pCall = new WebCall(m_strUrl, null, null, () =>
            {
                m_pDownload.m_btData = m_pCall.btData;
                op.Finish();
            });
            return op;
        }

        public bool isDone { get { return m_pCall != null && m_pCall.bDone; } }
        public bool isNetworkError { get { return isDone && m_pCall.strNetworkError != null; } }
        public bool isHttpError { get { return isDone && m_pCall.strNetworkError == null && m_pCall.lResponseCode >= 400; } }
        public long responseCode { get { return isDone ? m_pCall.lResponseCode : 0; } }

        public string error
        {
            get
            {
                if (isNetworkError)
                    return m_pCall.strNetworkError;
                if (isHttpError)
                    return m_pCall.strStatusLine;
                return null;
            }
        }

        public DownloadHandler downloadHandler { get { return m_pDownload; } }
        public float downloadProgress { get { return isDone ? 1f : 0f; } }
        public ulong downloadedBytes { get { return (ulong)m_pDownload.m_btData.Length; } }

        public void Dispose() { }
    }
}
