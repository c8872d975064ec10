// Stand-in for UnityEngine.AssetBundle, AssetBundleManifest and Hash128, in the stand-in's own file
// format (CONTRACT "AssetBundle file"): "UBND", int32 count, then per asset a BinaryWriter string
// name, int32 length and the bytes. The manifest bundle's "AssetBundleManifest" asset is text, one
// line a bundle: name, tab, 32 hex digits of hash, tab, dependencies separated by commas.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public class AssetBundle : Object
    {
        private List<string> m_lstNames = new List<string>();
        private Dictionary<string, byte[]> m_dicData = new Dictionary<string, byte[]>();
        private Dictionary<string, Object> m_dicLoaded = new Dictionary<string, Object>();

        // null when the file is missing or not a bundle, as the engine gives.
        public static AssetBundle LoadFromFile(string path)
        {
            if (!File.Exists(path))
                return null;
            try
            {
                using (BinaryReader r = new BinaryReader(File.OpenRead(path), Encoding.UTF8))
                {
                    if (Encoding.ASCII.GetString(r.ReadBytes(4)) != "UBND")
                        throw new InvalidDataException("not a bundle");
                    AssetBundle bundle = new AssetBundle();
                    bundle.name = Path.GetFileName(path);
                    int iCount = r.ReadInt32();
                    for (int i = 0; i < iCount; ++i)
                    {
                        string strName = r.ReadString();
                        byte[] data = r.ReadBytes(r.ReadInt32());
                        bundle.m_lstNames.Add(strName);
                        bundle.m_dicData[strName] = data;
                    }
                    return bundle;
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("error: bundle " + path + " could not be read: " + e.Message);
                return null;
            }
        }

        public bool isStreamedSceneAssetBundle
        {
            get { return m_lstNames.Exists(x => x.EndsWith(".unity", StringComparison.OrdinalIgnoreCase)); }
        }

        public string[] GetAllAssetNames() { return m_lstNames.ToArray(); }

        public T LoadAsset<T>(string name) where T : Object { return (T)LoadAsset(name, typeof(T)); }

        // By its full name or by its file name without extension, case aside.
        public Object LoadAsset(string name, Type type)
        {
            string strFull = m_lstNames.Find(x => string.Equals(x, name, StringComparison.OrdinalIgnoreCase));
            if (strFull == null)
                strFull = m_lstNames.Find(x => string.Equals(Path.GetFileNameWithoutExtension(x), name, StringComparison.OrdinalIgnoreCase));
            if (strFull == null)
                return null;
            Object o;
            if (!m_dicLoaded.TryGetValue(strFull, out o))
            {
                byte[] data = m_dicData[strFull];
                string strExt = Path.GetExtension(strFull);
                if (type == typeof(AssetBundleManifest) || strFull == "AssetBundleManifest")
                    o = new AssetBundleManifest(Encoding.UTF8.GetString(data));
                else if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
                    o = Resources.AssetFromBytes(Path.GetFileNameWithoutExtension(strFull), ".prefab", data, name + " in " + this.name);
                else if (type == typeof(TextAsset))
                    o = new TextAsset(Path.GetFileNameWithoutExtension(strFull), data);
                else
                    o = Resources.AssetFromBytes(Path.GetFileNameWithoutExtension(strFull), strExt, data, name + " in " + this.name);
                m_dicLoaded[strFull] = o;
            }
            return Resources.AsType(o, type);
        }

        public void Unload(bool unloadAllLoadedObjects)
        {
            m_bDestroyed = true;
        }
    }

    public class AssetBundleManifest : Object
    {
        private List<string> m_lstBundles = new List<string>();
        private Dictionary<string, Hash128> m_dicHash = new Dictionary<string, Hash128>();
        private Dictionary<string, string[]> m_dicDepends = new Dictionary<string, string[]>();

        internal AssetBundleManifest(string text)
        {
            foreach (string line in text.Replace("\r", string.Empty).Split('\n'))
            {
                if (line.Trim().Length == 0)
                    continue;
                string[] cols = line.Split('\t');
                m_lstBundles.Add(cols[0]);
                m_dicHash[cols[0]] = cols.Length > 1 ? Hash128.Parse(cols[1]) : new Hash128();
                m_dicDepends[cols[0]] = cols.Length > 2 && cols[2].Length > 0 ? cols[2].Split(',') : new string[0];
            }
        }

        public string[] GetAllAssetBundles() { return m_lstBundles.ToArray(); }

        public Hash128 GetAssetBundleHash(string assetBundleName)
        {
            Hash128 h;
            return m_dicHash.TryGetValue(assetBundleName, out h) ? h : new Hash128();
        }

        public string[] GetAllDependencies(string assetBundleName)
        {
            string[] deps;
            return m_dicDepends.TryGetValue(assetBundleName, out deps) ? (string[])deps.Clone() : new string[0];
        }
    }

    public struct Hash128
    {
        private string m_strHex;

        public static Hash128 Parse(string hashString)
        {
            Hash128 h;
            h.m_strHex = hashString.Trim().ToLowerInvariant();
            return h;
        }

        public override bool Equals(object obj) { return obj is Hash128 && ToString() == ((Hash128)obj).ToString(); }
        public override int GetHashCode() { return ToString().GetHashCode(); }
        public override string ToString() { return m_strHex ?? "00000000000000000000000000000000"; }
        public static bool operator ==(Hash128 a, Hash128 b) { return a.Equals(b); }
        public static bool operator !=(Hash128 a, Hash128 b) { return !a.Equals(b); }
    }
}
