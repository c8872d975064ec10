// Stand-in for UnityEngine.AudioSource and AudioClip: nothing is heard; a source keeps its clip,
// volume and mute, and plays for the clip's length or until stopped.
namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        internal float m_fLength;

        public float length { get { return m_fLength; } }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool mute = false;
        private bool m_bPlaying = false;
        private bool m_bPaused = false;
        private float m_fEndTime = 0f;

        public bool isPlaying
        {
            get
            {
                if (m_bPlaying && !m_bPaused && Time.unscaledTime >= m_fEndTime)
                    m_bPlaying = false;
                return m_bPlaying && !m_bPaused;
            }
        }

        public void Play()
        {
            if (clip == null)
                return;
            m_bPlaying = true;
            m_bPaused = false;
            m_fEndTime = Time.unscaledTime + clip.length;
        }
        public void Pause() { m_bPaused = m_bPlaying; }
        public void Stop() { m_bPlaying = false; m_bPaused = false; }
        public void PlayOneShot(AudioClip clip) { }

        /// <summary>
        /// Does nothing in this stub, unlike Unity, which creates a temporary object in the scene
        /// that plays the clip and is destroyed when it ends.
        /// </summary>
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { }
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume) { }
    }
}
