// Stand-in for the Firebase SDK (app and analytics): the dependency check answers Available at
// once, and each analytics event is recorded in a log line.
using System.Threading.Tasks;

namespace Firebase
{
    public enum DependencyStatus { Available }

    public class FirebaseApp
    {
        public static Task<DependencyStatus> CheckAndFixDependenciesAsync()
        {
            return Task.FromResult(DependencyStatus.Available);
        }
    }
}

namespace Firebase.Analytics
{
    public static class FirebaseAnalytics
    {
        public static void LogEvent(string name, string parameterName, double parameterValue)
        {
            UnityEngine.Debug.Log("firebase: " + name + " " + parameterName + " " + parameterValue);
        }
    }
}
