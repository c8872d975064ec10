// Stand-in for UnityEngine.Application, Screen, SleepTimeout, QualitySettings, SystemInfo and
// ScreenCapture: the device the game runs on. persistentDataPath comes from GAME_DATA_PATH (default
// "userdata" under the current directory), version from GAME_APP_VERSION (default 1.0.0).
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        LinuxPlayer = 13,
        Android = 11,
    }

    public static class Application
    {
        private static string s_strDataPath = null;

        public static string persistentDataPath
        {
            get
            {
                if (s_strDataPath == null)
                {
                    string strPath = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
                    if (string.IsNullOrEmpty(strPath))
                        strPath = Path.Combine(Directory.GetCurrentDirectory(), "userdata");
                    s_strDataPath = Path.GetFullPath(strPath);
                    Directory.CreateDirectory(s_strDataPath);
                }
                return s_strDataPath;
            }
        }

        public static string version
        {
            get
            {
                string strVersion = Environment.GetEnvironmentVariable("GAME_APP_VERSION");
                return string.IsNullOrEmpty(strVersion) ? "1.0.0" : strVersion;
            }
        }

        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }

        // Frames stay paced at 60 a second whatever is asked.
        public static int targetFrameRate = -1;

        public static void OpenURL(string url) { Console.WriteLine("open url: " + url); }

        public static void Quit()
        {
            Console.WriteLine("application quit");
            EngineLoop.s_bQuitRequested = true;
        }
    }

    public static class Screen
    {
        public static int width { get { return 720; } }
        public static int height { get { return 1280; } }
        public static int sleepTimeout = SleepTimeout.SystemSetting;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public static class QualitySettings
    {
        public static int vSyncCount = 1;
    }

    public static class SystemInfo
    {
        // Stable for one user data folder: derived from its full path.
        public static string deviceUniqueIdentifier
        {
            get
            {
                byte[] btHash = SHA256.HashData(Encoding.UTF8.GetBytes(Application.persistentDataPath));
                return Convert.ToHexString(btHash, 0, 16).ToLowerInvariant();
            }
        }
    }

    public static class ScreenCapture
    {
        // Nothing is drawn: the screenshot is an empty file in the user data folder.
        public static void CaptureScreenshot(string filename)
        {
            File.WriteAllBytes(Path.Combine(Application.persistentDataPath, filename), new byte[0]);
        }
    }
}
