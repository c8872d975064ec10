// Stand-in for UnityEngine.MonoBehaviour: a game script. The frame loop (EngineLoop) calls its
// messages (Awake, Start, Update, ...) by name; Invoke calls a method by name after a delay, and
// StartCoroutine runs an iterator across frames.
using System.Collections;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool m_bAwoken = false;
        internal bool m_bStarted = false;
        internal bool m_bOnEnabled = false;

        public void Invoke(string methodName, float time) { EngineLoop.AddInvoke(this, methodName, time); }
        public void CancelInvoke(string methodName) { EngineLoop.CancelInvoke(this, methodName); }

        public Coroutine StartCoroutine(IEnumerator routine) { return EngineLoop.StartCoroutine(this, routine); }
        public void StopAllCoroutines() { EngineLoop.StopCoroutines(this, null, null); }
    }
}
