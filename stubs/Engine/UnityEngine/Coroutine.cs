// Stand-in for the engine's yield instructions: Coroutine (a running StartCoroutine),
// WaitForSeconds (scaled time), WaitForEndOfFrame, CustomYieldInstruction and AsyncOperation.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_pOwner;
        internal IEnumerator m_pRoutine;
        internal Stack<IEnumerator> m_stack = new Stack<IEnumerator>();
        internal object m_pWait;        // what the innermost iterator yielded last
        internal IEnumerator m_pWaitIter;   // the iterator that yielded it
        internal bool m_bMoved;         // it yielded something else, or from elsewhere, than the time before
        internal int m_iWaitFrame;      // the frame it yielded in
        internal float m_fWakeTime;     // for WaitForSeconds
        internal bool m_bDone;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float m_fSeconds;
        public WaitForSeconds(float seconds) { m_fSeconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    // Yielded, it keeps its coroutine waiting (a frame at a time) while keepWaiting is true.
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public virtual void Reset() { }
    }

    // A background operation (scene load, web request); isDone changes at the start of a frame.
    public class AsyncOperation : YieldInstruction
    {
        internal bool m_bDone;
        internal float m_fProgress;
        internal bool m_bAllowSceneActivation = true;

        public bool isDone { get { return m_bDone; } }
        public float progress { get { return m_fProgress; } }
        public bool allowSceneActivation
        {
            get { return m_bAllowSceneActivation; }
            set { m_bAllowSceneActivation = value; }
        }

        internal void Finish()
        {
            m_fProgress = 1f;
            m_bDone = true;
        }
    }
}
