// Stand-in for UnityEngine.AndroidJavaClass and AndroidJavaObject: the game is not on Android here
// (Application.platform), so the code that calls Java is never reached; if it were, it fails.
using System;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        public AndroidJavaObject(string className) { throw new NotSupportedException("no Java VM: " + className); }
        protected AndroidJavaObject() { }

        public T Call<T>(string methodName, params object[] args) { throw new NotSupportedException("no Java VM"); }
        public T GetStatic<T>(string fieldName) { throw new NotSupportedException("no Java VM"); }
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) { throw new NotSupportedException("no Java VM: " + className); }
    }
}
