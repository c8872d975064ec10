// Stand-in for UnityEngine.Time: the clock the frame loop advances (real elapsed time per frame,
// scaled by timeScale for time and deltaTime).
namespace UnityEngine
{
    public static class Time
    {
        internal static float s_fTime = 0f;
        internal static float s_fDeltaTime = 0f;
        internal static float s_fUnscaledTime = 0f;
        internal static int s_iFrameCount = 0;
        private static float s_fTimeScale = 1f;

        public static float time { get { return s_fTime; } }
        public static float deltaTime { get { return s_fDeltaTime; } }
        public static float unscaledTime { get { return s_fUnscaledTime; } }
        public static int frameCount { get { return s_iFrameCount; } }
        public static float timeScale
        {
            get { return s_fTimeScale; }
            set { s_fTimeScale = value < 0f ? 0f : value; }
        }
    }
}
