// Stand-in for UnityEngine.Input and KeyCode: the keys the host presses (EngineLoop.PressKey) are
// down for the one frame that follows.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0,
        Escape = 27,
    }

    public static class Input
    {
        internal static HashSet<KeyCode> s_setDown = new HashSet<KeyCode>();

        public static bool GetKeyDown(KeyCode key) { return s_setDown.Contains(key); }
    }
}
