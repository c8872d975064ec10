// Stand-in for UnityEngine.SceneManagement.SceneManager: a scene is a name the host registers with
// the script its root object carries (EngineLoop.RegisterScene); a name not registered loads an
// empty scene. Loading destroys the objects not kept by DontDestroyOnLoad.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        private class CLoad
        {
            public string strName;
            public AsyncOperation pOperation;
        }

        private static List<CLoad> s_lstLoads = new List<CLoad>();

        // The load is read in the next frame (progress 0.9); it is put in place in the first frame
        // after that in which allowSceneActivation is true.
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            CLoad load = new CLoad();
            load.strName = sceneName;
            load.pOperation = new AsyncOperation();
            s_lstLoads.Add(load);
            return load.pOperation;
        }

        internal static bool IsLoading() { return s_lstLoads.Count > 0; }

        // Called at the start of each frame.
        internal static void Advance()
        {
            if (s_lstLoads.Count == 0)
                return;
            CLoad load = s_lstLoads[0];
            if (load.pOperation.m_fProgress < 0.9f)
            {
                load.pOperation.m_fProgress = 0.9f;
                return;
            }
            if (!load.pOperation.allowSceneActivation)
                return;
            s_lstLoads.RemoveAt(0);
            Activate(load.strName);
            load.pOperation.Finish();
        }

        internal static void Activate(string sceneName)
        {
            foreach (GameObject go in EngineLoop.Roots())
            {
                if (!go.m_bKeepOnLoad)
                    EngineLoop.DestroyNow(go);
            }
            Console.WriteLine("scene: " + sceneName);
            Type type;
            if (EngineLoop.s_dicScenes.TryGetValue(sceneName, out type))
                new GameObject(type.Name, type);
        }
    }
}
