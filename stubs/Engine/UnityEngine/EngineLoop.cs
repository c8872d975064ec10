// The engine's own frame loop, which the host drives (there is no engine here to do it): scene
// registry, frames paced at real time, the life cycle of scripts, Invoke, coroutines, end-of-frame
// destruction, keys, and the idle test. See /work/notes/ENGINE.md.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using System.Threading;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class EngineLoop
    {
        private class CInvoke
        {
            public MonoBehaviour pOwner;
            public string strMethod;
            public float fTime;
        }

        private class CTimedDestroy
        {
            public Object pObject;
            public float fTime;
        }

        // Something that finishes in the background (a web request); Poll is called at the start of a
        // frame and returns true once it has finished.
        internal interface IPending
        {
            bool Poll();
        }

        internal static readonly Stopwatch s_swClock = Stopwatch.StartNew();
        private const double FRAME_SECONDS = 1.0 / 60.0;
        private const float MAX_DELTA_TIME = 1f / 3f;
        private static double s_dLastFrame = -1.0;

        private static List<GameObject> s_lstRoots = new List<GameObject>();
        private static List<MonoBehaviour> s_lstBehaviours = new List<MonoBehaviour>();
        private static List<CInvoke> s_lstInvokes = new List<CInvoke>();
        private static List<Coroutine> s_lstCoroutines = new List<Coroutine>();
        private static List<Object> s_lstDestroy = new List<Object>();
        private static List<CTimedDestroy> s_lstTimedDestroy = new List<CTimedDestroy>();
        private static List<IPending> s_lstPending = new List<IPending>();
        private static List<Func<bool>> s_lstBusyChecks = new List<Func<bool>>();
        private static HashSet<KeyCode> s_setNextKeys = new HashSet<KeyCode>();
        private static Dictionary<string, MethodInfo> s_dicMethods = new Dictionary<string, MethodInfo>();
        internal static Dictionary<string, Type> s_dicScenes = new Dictionary<string, Type>();
        internal static bool s_bQuitRequested = false;
        private static bool s_bQuitDone = false;
        private static int s_iErrorCount = 0;

        #region Host API
        // A scene by name: loading it makes one root object carrying rootScript.
        public static void RegisterScene(string name, Type rootScript) { s_dicScenes[name] = rootScript; }

        // Loads a scene at once (the first scene); the game itself uses SceneManager.
        public static void LoadScene(string name) { SceneManager.Activate(name); }

        public static void AddBusyCheck(Func<bool> check) { s_lstBusyChecks.Add(check); }

        // The key is down (Input.GetKeyDown) during the next frame.
        public static void PressKey(KeyCode key) { s_setNextKeys.Add(key); }

        public static bool quitRequested { get { return s_bQuitRequested; } }
        public static int errorCount { get { return s_iErrorCount; } }

        // Every live component of the type (derived types too) on the objects of the scene and the
        // objects kept by DontDestroyOnLoad, inactive ones included, in tree order. View templates
        // (Resources.Load) are not in it.
        public static List<Component> FindAll(Type type)
        {
            List<Component> lst = new List<Component>();
            foreach (GameObject go in SceneObjects())
            {
                foreach (Component c in go.m_lstComponents)
                {
                    if (type.IsInstanceOfType(c) && !c.m_bDestroyed)
                        lst.Add(c);
                }
            }
            return lst;
        }

        // Runs frames until the game is idle (see IsIdle), at least one, for at most maxSeconds of
        // frame time. Returns whether it ended idle.
        public static bool RunUntilIdle(float maxSeconds)
        {
            float fStart = Time.s_fUnscaledTime;
            do
            {
                Frame();
            } while (!IsIdle() && !s_bQuitRequested && Time.s_fUnscaledTime - fStart < maxSeconds);
            return IsIdle();
        }

        // Runs frames for the given seconds of frame time.
        public static void RunFor(float seconds)
        {
            float fStart = Time.s_fUnscaledTime;
            do
            {
                Frame();
            } while (!s_bQuitRequested && Time.s_fUnscaledTime - fStart < seconds);
        }

        public static bool IsIdle()
        {
            if (s_lstInvokes.Count > 0 || s_lstTimedDestroy.Count > 0 || s_lstPending.Count > 0 || SceneManager.IsLoading())
                return false;
            for (int i = 0; i < s_lstCoroutines.Count; ++i)
            {
                object pWait = s_lstCoroutines[i].m_pWait;
                if (s_lstCoroutines[i].m_bMoved || pWait is WaitForSeconds || (pWait is AsyncOperation && !((AsyncOperation)pWait).isDone))
                    return false;
            }
            for (int i = 0; i < s_lstBehaviours.Count; ++i)
            {
                if (!s_lstBehaviours[i].m_bStarted && s_lstBehaviours[i].isActiveAndEnabled)
                    return false;
            }
            for (int i = 0; i < s_lstBusyChecks.Count; ++i)
            {
                if (s_lstBusyChecks[i]())
                    return false;
            }
            return true;
        }

        // Sends OnApplicationQuit to every script (once), after the frame in which Application.Quit
        // was called.
        private static void Quit()
        {
            if (s_bQuitDone)
                return;
            s_bQuitDone = true;
            s_bQuitRequested = true;
            // Only OnApplicationQuit is sent; scene objects are not destroyed afterwards, unlike
            // Unity, which then also sends OnDisable and OnDestroy as it tears the scene down.
            foreach (MonoBehaviour mb in new List<MonoBehaviour>(s_lstBehaviours))
                SendMessage(mb, "OnApplicationQuit", null);
        }

        // One frame: waits so that frames start 1/60 s apart, then runs the scene loads, Start,
        // FixedUpdate, Update, due Invokes, coroutines, LateUpdate, end-of-frame coroutines and the
        // destruction asked for.
        public static void Frame()
        {
            double dNow = s_swClock.Elapsed.TotalSeconds;
            if (s_dLastFrame >= 0.0 && dNow - s_dLastFrame < FRAME_SECONDS)
            {
                Thread.Sleep(TimeSpan.FromSeconds(FRAME_SECONDS - (dNow - s_dLastFrame)));
                dNow = s_swClock.Elapsed.TotalSeconds;
            }
            float fDelta = s_dLastFrame < 0.0 ? (float)FRAME_SECONDS : (float)(dNow - s_dLastFrame);
            if (fDelta > MAX_DELTA_TIME)
                fDelta = MAX_DELTA_TIME;
            s_dLastFrame = dNow;

            Time.s_iFrameCount++;
            Time.s_fUnscaledTime += fDelta;
            Time.s_fDeltaTime = fDelta * Time.timeScale;
            Time.s_fTime += Time.s_fDeltaTime;

            Input.s_setDown = s_setNextKeys;
            s_setNextKeys = new HashSet<KeyCode>();
            try
            {
                foreach (IPending p in s_lstPending.ToArray())
                {
                    if (p.Poll())
                        s_lstPending.Remove(p);
                }
                SceneManager.Advance();

                RunStarts();
                // FixedUpdate runs exactly once a frame here, with the frame's own time step,
                // unlike Unity, which calls it zero or more times a frame at Time.fixedDeltaTime
                // intervals.
                foreach (MonoBehaviour mb in s_lstBehaviours.ToArray())
                {
                    if (mb.m_bStarted && mb.isActiveAndEnabled && !mb.m_bDestroyed)
                        SendMessage(mb, "FixedUpdate", null);
                }
                foreach (MonoBehaviour mb in s_lstBehaviours.ToArray())
                {
                    if (mb.m_bStarted && mb.isActiveAndEnabled && !mb.m_bDestroyed)
                        SendMessage(mb, "Update", null);
                }
                RunInvokes();
                RunCoroutines(false);
                foreach (MonoBehaviour mb in s_lstBehaviours.ToArray())
                {
                    if (mb.m_bStarted && mb.isActiveAndEnabled && !mb.m_bDestroyed)
                        SendMessage(mb, "LateUpdate", null);
                }
                RunCoroutines(true);
                RunDestroys();
            }
            finally
            {
                Input.s_setDown = new HashSet<KeyCode>();
            }
            if (s_bQuitRequested)
                Quit();
        }
        #endregion

        #region Objects
        internal static void AddRoot(GameObject go)
        {
            if (go.m_bInScene && !s_lstRoots.Contains(go))
                s_lstRoots.Add(go);
        }

        internal static void RemoveRoot(GameObject go) { s_lstRoots.Remove(go); }

        internal static void AddBehaviour(MonoBehaviour mb) { s_lstBehaviours.Add(mb); }

        // Every object of the scene, in tree order.
        internal static IEnumerable<GameObject> SceneObjects()
        {
            foreach (GameObject root in s_lstRoots.ToArray())
            {
                foreach (GameObject go in Tree(root))
                    yield return go;
            }
        }

        internal static List<GameObject> Tree(GameObject root)
        {
            List<GameObject> lst = new List<GameObject>();
            Stack<Transform> stack = new Stack<Transform>();
            stack.Push(root.transform);
            while (stack.Count > 0)
            {
                Transform t = stack.Pop();
                lst.Add(t.gameObject);
                for (int i = t.childCount - 1; i >= 0; --i)
                    stack.Push(t.GetChild(i));
            }
            return lst;
        }

        internal static GameObject[] Roots() { return s_lstRoots.ToArray(); }

        // Brings the scripts under go in line with their active state: Awake the first time the
        // object is active, OnEnable / OnDisable as they become active and enabled or stop being so.
        // An object that goes inactive loses its coroutines.
        internal static void RefreshActive(GameObject go)
        {
            if (!go.m_bInScene || go.m_bDestroyed)
                return;
            foreach (GameObject g in Tree(go))
            {
                if (g.m_bDestroyed)
                    continue;
                foreach (Component c in g.m_lstComponents.ToArray())
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (mb == null || mb.m_bDestroyed)
                        continue;
                    bool bActive = g.activeInHierarchy;
                    if (bActive && !mb.m_bAwoken)
                    {
                        mb.m_bAwoken = true;
                        SendMessage(mb, "Awake", null);
                    }
                    bool bWant = g.activeInHierarchy && mb.m_bEnabled && !mb.m_bDestroyed;
                    if (bWant && !mb.m_bOnEnabled)
                    {
                        mb.m_bOnEnabled = true;
                        SendMessage(mb, "OnEnable", null);
                    }
                    else if (!bWant && mb.m_bOnEnabled)
                    {
                        mb.m_bOnEnabled = false;
                        SendMessage(mb, "OnDisable", null);
                    }
                    if (!g.activeInHierarchy)
                        StopCoroutines(mb, null, null);
                }
            }
        }

        internal static void ScheduleDestroy(Object obj, float t)
        {
            if (t <= 0f)
            {
                if (!s_lstDestroy.Contains(obj))
                    s_lstDestroy.Add(obj);
            }
            else
            {
                CTimedDestroy d = new CTimedDestroy();
                d.pObject = obj;
                d.fTime = Time.time + t;
                s_lstTimedDestroy.Add(d);
            }
        }

        private static void RunDestroys()
        {
            foreach (CTimedDestroy d in s_lstTimedDestroy.ToArray())
            {
                if (d.fTime <= Time.time)
                {
                    s_lstTimedDestroy.Remove(d);
                    ScheduleDestroy(d.pObject, 0f);
                }
            }
            while (s_lstDestroy.Count > 0)
            {
                Object o = s_lstDestroy[0];
                s_lstDestroy.RemoveAt(0);
                DestroyNow(o);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.m_bDestroyed)
                return;
            GameObject go = obj as GameObject;
            if (go != null)
            {
                List<GameObject> lstTree = Tree(go);
                foreach (GameObject g in lstTree)
                {
                    foreach (Component c in g.m_lstComponents.ToArray())
                    {
                        MonoBehaviour mb = c as MonoBehaviour;
                        if (mb != null && mb.m_bOnEnabled)
                        {
                            mb.m_bOnEnabled = false;
                            SendMessage(mb, "OnDisable", null);
                        }
                    }
                }
                foreach (GameObject g in lstTree)
                {
                    foreach (Component c in g.m_lstComponents.ToArray())
                        DestroyComponent(c, false);
                    g.m_bDestroyed = true;
                }
                if (go.transform.m_pParent != null)
                    go.transform.m_pParent.m_lstChildren.Remove(go.transform);
                else
                    RemoveRoot(go);
                return;
            }
            Component comp = obj as Component;
            if (comp != null)
            {
                // A Transform is silently left alone here; Unity refuses too, but logs an error
                // saying a Transform can't be destroyed.
                if (comp is Transform)
                    return;
                DestroyComponent(comp, true);
                comp.m_pGameObject.m_lstComponents.Remove(comp);
                return;
            }
            obj.m_bDestroyed = true;
        }

        private static void DestroyComponent(Component c, bool bDisable)
        {
            if (c.m_bDestroyed)
                return;
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null)
            {
                if (bDisable && mb.m_bOnEnabled)
                {
                    mb.m_bOnEnabled = false;
                    SendMessage(mb, "OnDisable", null);
                }
                if (mb.m_bAwoken)
                    SendMessage(mb, "OnDestroy", null);
                CancelInvoke(mb, null);
                StopCoroutines(mb, null, null);
                s_lstBehaviours.Remove(mb);
            }
            c.m_bDestroyed = true;
        }
        #endregion

        #region Messages
        // The method the engine calls for a message: the most derived declaration of that name with
        // that many parameters, private ones included.
        internal static MethodInfo FindMethod(Type type, string name, int iParams)
        {
            string strKey = type.FullName + ":" + name + ":" + iParams;
            MethodInfo m;
            if (s_dicMethods.TryGetValue(strKey, out m))
                return m;
            for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (mi.Name == name && mi.GetParameters().Length == iParams)
                    {
                        m = mi;
                        break;
                    }
                }
            }
            s_dicMethods[strKey] = m;
            return m;
        }

        private static void SendMessage(MonoBehaviour mb, string name, object arg)
        {
            MethodInfo m = FindMethod(mb.GetType(), name, arg == null ? 0 : 1);
            if (m == null)
                return;
            object ret = Call(mb, m, arg == null ? null : new object[] { arg }, name);
            if (ret is IEnumerator && name == "Start")
                StartCoroutine(mb, (IEnumerator)ret);
        }

        private static object Call(MonoBehaviour mb, MethodInfo m, object[] args, string what)
        {
            try
            {
                return m.Invoke(mb, args);
            }
            catch (TargetInvocationException e)
            {
                ReportException(mb, what, e.InnerException);
            }
            return null;
        }

        internal static void ReportException(MonoBehaviour mb, string what, Exception e)
        {
            ReportException(mb.GetType().Name + "." + what, e);
        }

        // How a script's exception is reported (the engine goes on with the frame); the host reports
        // the ones its own calls meet the same way.
        public static void ReportException(string where, Exception e)
        {
            s_iErrorCount++;
            Console.WriteLine("exception: " + where + ": " + e);
        }

        private static void RunStarts()
        {
            for (int iPass = 0; iPass < 10; ++iPass)
            {
                bool bAny = false;
                foreach (MonoBehaviour mb in s_lstBehaviours.ToArray())
                {
                    if (mb.m_bStarted || mb.m_bDestroyed || !mb.isActiveAndEnabled)
                        continue;
                    mb.m_bStarted = true;
                    bAny = true;
                    SendMessage(mb, "Start", null);
                }
                if (!bAny)
                    break;
            }
        }
        #endregion

        #region Invoke
        internal static void AddInvoke(MonoBehaviour mb, string name, float time)
        {
            if (FindMethod(mb.GetType(), name, 0) == null)
            {
                Console.WriteLine("Trying to Invoke method: " + mb.GetType().Name + "." + name + " couldn't be called.");
                return;
            }
            CInvoke inv = new CInvoke();
            inv.pOwner = mb;
            inv.strMethod = name;
            inv.fTime = Time.time + time;
            s_lstInvokes.Add(inv);
        }

        internal static void CancelInvoke(MonoBehaviour mb, string name)
        {
            s_lstInvokes.RemoveAll(x => ReferenceEquals(x.pOwner, mb) && (name == null || x.strMethod == name));
        }

        private static void RunInvokes()
        {
            foreach (CInvoke inv in s_lstInvokes.ToArray())
            {
                if (inv.fTime > Time.time || !s_lstInvokes.Contains(inv))
                    continue;
                s_lstInvokes.Remove(inv);
                if (!inv.pOwner.m_bDestroyed)
                    Call(inv.pOwner, FindMethod(inv.pOwner.GetType(), inv.strMethod, 0), null, inv.strMethod);
            }
        }
        #endregion

        #region Coroutines
        internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine)
        {
            if (routine == null)
                throw new NullReferenceException("routine is null");
            if (!mb.gameObject.activeInHierarchy || mb.m_bDestroyed)
            {
                Console.WriteLine("Coroutine couldn't be started because the the game object '" + mb.name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine();
            co.m_pOwner = mb;
            co.m_pRoutine = routine;
            co.m_stack.Push(routine);
            s_lstCoroutines.Add(co);
            Step(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour mb, Coroutine co, IEnumerator routine)
        {
            foreach (Coroutine c in s_lstCoroutines.ToArray())
            {
                if (!ReferenceEquals(c.m_pOwner, mb))
                    continue;
                if ((co == null && routine == null) || ReferenceEquals(c, co) || ReferenceEquals(c.m_pRoutine, routine))
                {
                    c.m_bDone = true;
                    s_lstCoroutines.Remove(c);
                }
            }
        }

        // Runs the coroutine until it waits or ends. A yielded iterator runs nested in it.
        private static void Step(Coroutine co)
        {
            while (!co.m_bDone && co.m_stack.Count > 0)
            {
                IEnumerator e = co.m_stack.Peek();
                bool bMore;
                try
                {
                    bMore = e.MoveNext();
                }
                catch (Exception ex)
                {
                    ReportException(co.m_pOwner, "coroutine", ex);
                    break;
                }
                if (co.m_bDone)
                    return;
                if (!bMore)
                {
                    co.m_stack.Pop();
                    continue;
                }
                object y = e.Current;
                if (y is IEnumerator)
                {
                    co.m_stack.Push((IEnumerator)y);
                    continue;
                }
                co.m_bMoved = !ReferenceEquals(e, co.m_pWaitIter) || !Equals(y, co.m_pWait);
                co.m_pWaitIter = e;
                co.m_pWait = y;
                co.m_iWaitFrame = Time.frameCount;
                if (y is WaitForSeconds)
                    co.m_fWakeTime = Time.time + ((WaitForSeconds)y).m_fSeconds;
                return;
            }
            co.m_bDone = true;
            co.m_pWait = null;
            s_lstCoroutines.Remove(co);
        }

        private static void RunCoroutines(bool bEndOfFrame)
        {
            foreach (Coroutine co in s_lstCoroutines.ToArray())
            {
                if (co.m_bDone)
                    continue;
                object w = co.m_pWait;
                if (bEndOfFrame != (w is WaitForEndOfFrame))
                    continue;
                if (!bEndOfFrame && co.m_iWaitFrame >= Time.frameCount)
                    continue;
                if (w is WaitForSeconds && co.m_fWakeTime > Time.time)
                    continue;
                if (w is AsyncOperation && !((AsyncOperation)w).isDone)
                    continue;
                if (w is Coroutine && !((Coroutine)w).m_bDone)
                    continue;
                Step(co);
            }
        }
        #endregion

        internal static void AddPending(IPending p) { s_lstPending.Add(p); }
    }
}
