// Stand-in for UnityEngine.Advertisements (Unity Ads). No ad network here: once initialized an ad
// is ready, and an ad "shown" is logged and ends Finished at once.
namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Finished }

    public class ShowOptions
    {
        public System.Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        private static bool m_bInitialized = false;

        public static bool isSupported { get { return true; } }

        public static bool isInitialized { get { return m_bInitialized; } }

        public static void Initialize(string gameId, bool testMode)
        {
            m_bInitialized = true;
        }

        public static bool IsReady(string placementId)
        {
            return m_bInitialized;
        }

        public static void Show(string placementId, ShowOptions options)
        {
            Debug.Log("ads: " + placementId + " shown");
            if (options != null && options.resultCallback != null)
                options.resultCallback(ShowResult.Finished);
        }
    }
}
