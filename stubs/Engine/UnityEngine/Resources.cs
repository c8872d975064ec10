// Stand-in for UnityEngine.Resources and TextAsset: assets read from the Resources folder beside the
// program. A view (name.prefab, a plain text tree, see ViewReader) loads as a template GameObject
// outside the scene; name.txt / .bytes / .xml as a TextAsset; name.png as a Texture2D; name.wav
// as an AudioClip.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        private byte[] m_btData;

        public TextAsset(string text) { m_btData = Encoding.UTF8.GetBytes(text); }
        internal TextAsset(string name, byte[] data)
        {
            this.name = name;
            m_btData = data;
        }

        public byte[] bytes { get { return m_btData; } }
        public string text { get { return Encoding.UTF8.GetString(m_btData); } }
    }

    public static class Resources
    {
        private static readonly string[] s_strViewExts = { ".prefab" };
        private static readonly string[] s_strTextExts = { ".txt", ".bytes", ".xml", ".json" };
        private static readonly string[] s_strTextureExts = { ".png", ".jpg" };
        private static readonly string[] s_strAudioExts = { ".wav", ".ogg", ".mp3" };
        private static Dictionary<string, Object> s_dicLoaded = new Dictionary<string, Object>();

        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }

        public static Object Load(string path, Type systemTypeInstance)
        {
            string strDir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path) ?? string.Empty);
            string strName = Path.GetFileName(path);
            foreach (string[] exts in ExtsFor(systemTypeInstance))
            {
                string strFile = FindFile(strDir, strName, exts);
                if (strFile == null)
                    continue;
                Object o;
                if (!s_dicLoaded.TryGetValue(strFile, out o))
                {
                    o = AssetFromBytes(strName, Path.GetExtension(strFile), File.ReadAllBytes(strFile), strFile);
                    s_dicLoaded[strFile] = o;
                }
                return AsType(o, systemTypeInstance);
            }
            return null;
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            AsyncOperation op = new AsyncOperation();
            op.Finish();
            return op;
        }

        private static IEnumerable<string[]> ExtsFor(Type type)
        {
            if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
                yield return s_strViewExts;
            else if (type == typeof(TextAsset))
                yield return s_strTextExts;
            else if (typeof(Texture).IsAssignableFrom(type))
                yield return s_strTextureExts;
            else if (type == typeof(AudioClip))
                yield return s_strAudioExts;
            else if (type == typeof(Object))
            {
                yield return s_strViewExts;
                yield return s_strTextExts;
                yield return s_strTextureExts;
                yield return s_strAudioExts;
            }
        }

        // name + one of exts in dir; the engine's asset names ignore case, so a second look does too.
        private static string FindFile(string strDir, string strName, string[] exts)
        {
            if (!Directory.Exists(strDir))
                return null;
            foreach (string ext in exts)
            {
                string strFile = Path.Combine(strDir, strName + ext);
                if (File.Exists(strFile))
                    return strFile;
            }
            foreach (string ext in exts)
            {
                foreach (string strFile in Directory.GetFiles(strDir))
                {
                    if (string.Equals(Path.GetFileName(strFile), strName + ext, StringComparison.OrdinalIgnoreCase))
                        return strFile;
                }
            }
            return null;
        }

        // An asset made from a file's bytes, by its extension (shared with AssetBundle).
        internal static Object AssetFromBytes(string strName, string strExt, byte[] data, string strWhere)
        {
            strExt = strExt.ToLowerInvariant();
            if (strExt == ".prefab")
                return ViewReader.Read(Encoding.UTF8.GetString(data), strWhere);
            if (Array.IndexOf(s_strTextureExts, strExt) >= 0)
            {
                Texture2D tex = new Texture2D(0, 0);
                tex.name = strName;
                tex.LoadImage(data);
                return tex;
            }
            if (Array.IndexOf(s_strAudioExts, strExt) >= 0)
            {
                AudioClip clip = new AudioClip();
                clip.name = strName;
                // a RIFF wave: byte rate at 28; the "data" chunk size gives the length
                if (data.Length >= 44 && data[0] == 'R' && data[1] == 'I' && data[2] == 'F' && data[3] == 'F')
                {
                    int iByteRate = BitConverter.ToInt32(data, 28);
                    int iDataSize = BitConverter.ToInt32(data, 40);
                    if (iByteRate > 0)
                        clip.m_fLength = (float)iDataSize / iByteRate;
                }
                return clip;
            }
            return new TextAsset(strName, data);
        }

        // A view asked for by one of its components gives that component of its root object.
        internal static Object AsType(Object o, Type type)
        {
            if (o == null || type.IsInstanceOfType(o))
                return o;
            if (o is GameObject && typeof(Component).IsAssignableFrom(type))
                return ((GameObject)o).GetComponent(type);
            return null;
        }
    }
}
