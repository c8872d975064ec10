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
        public void CancelInvoke() { EngineLoop.CancelInvoke(this, null); }
        public void CancelInvoke(string methodName) { EngineLoop.CancelInvoke(this, methodName); }
        public bool IsInvoking() { return EngineLoop.IsInvoking(this, null); }
        public bool IsInvoking(string methodName) { return EngineLoop.IsInvoking(this, methodName); }

        public Coroutine StartCoroutine(IEnumerator routine) { return EngineLoop.StartCoroutine(this, routine); }
        public void StopCoroutine(Coroutine routine) { EngineLoop.StopCoroutines(this, routine, null); }
        public void StopCoroutine(IEnumerator routine) { EngineLoop.StopCoroutines(this, null, routine); }
        public void StopAllCoroutines() { EngineLoop.StopCoroutines(this, null, null); }

        public static void print(object message) { Debug.Log(message); }
    }
}
