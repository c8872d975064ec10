// Stand-in for UnityEngine.Object: the base of every engine object. A destroyed object compares equal
// to null and converts to false, as the engine's objects do; Instantiate clones a whole tree.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        private string m_strName = string.Empty;
        internal bool m_bDestroyed = false;

        public virtual string name
        {
            get { return m_strName; }
            set { m_strName = value; }
        }

        public int GetInstanceID() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }

        public override string ToString() { return name + " (" + GetType().FullName + ")"; }
        public override bool Equals(object other)
        {
            if (other != null && !(other is Object))
                return false;
            return this == (Object)other;
        }
        public override int GetHashCode() { return GetInstanceID(); }

        private static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.m_bDestroyed; }

        public static implicit operator bool(Object o) { return !IsNull(o); }
        public static bool operator ==(Object a, Object b)
        {
            bool bNullA = IsNull(a), bNullB = IsNull(b);
            if (bNullA || bNullB)
                return bNullA && bNullB;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }

        // Destroy waits for the end of the frame (or t seconds), as the engine does.
        public static void Destroy(Object obj) { Destroy(obj, 0f); }
        public static void Destroy(Object obj, float t)
        {
            if (IsNull(obj))
                return;
            EngineLoop.ScheduleDestroy(obj, t);
        }
        public static void DestroyImmediate(Object obj)
        {
            if (!IsNull(obj))
                EngineLoop.DestroyNow(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject;
            if (go == null && target is Component)
                go = ((Component)target).gameObject;
            if (go != null)
                go.m_bKeepOnLoad = true;
        }

        public static Object FindObjectOfType(Type type)
        {
            foreach (GameObject go in EngineLoop.SceneObjects())
            {
                if (!go.activeInHierarchy)
                    continue;
                Component c = go.GetComponent(type);
                if (c != null)
                    return c;
            }
            return null;
        }
        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }

        public static Object Instantiate(Object original)
        {
            if (ReferenceEquals(original, null))
                throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject go = original as GameObject;
            Component c = original as Component;
            if (go == null && c != null)
                go = c.gameObject;
            if (go == null)
                return original;    // assets (textures, text) are shared, not copied
            Dictionary<Object, Object> dicMap = new Dictionary<Object, Object>();
            GameObject clone = CloneTree(go, null, dicMap);
            clone.name = go.name + "(Clone)";
            CopyFields(dicMap);
            EngineLoop.RefreshActive(clone);
            return c != null ? dicMap[c] : clone;
        }
        public static Object Instantiate(Object original, Transform parent) { return Instantiate(original, parent, false); }
        public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace)
        {
            Object o = Instantiate(original);
            Transform t = o is GameObject ? ((GameObject)o).transform : ((Component)o).transform;
            t.SetParent(parent, instantiateInWorldSpace);
            return o;
        }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            Object o = Instantiate(original);
            Transform t = o is GameObject ? ((GameObject)o).transform : ((Component)o).transform;
            t.position = position;
            t.rotation = rotation;
            return o;
        }
        public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }
        public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Instantiate((Object)original, parent, false); }

        // Builds the copy of the tree (objects and components, no life cycle yet), filling the map.
        private static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> dicMap)
        {
            GameObject dst = new GameObject(src.name, true);
            dst.m_bActiveSelf = src.m_bActiveSelf;
            dst.tag = src.tag;
            dst.layer = src.layer;
            dicMap[src] = dst;
            dicMap[src.transform] = dst.transform;
            if (parent != null)
                dst.transform.Attach(parent);
            else
                EngineLoop.AddRoot(dst);
            for (int i = 1; i < src.m_lstComponents.Count; ++i)
            {
                Component c = src.m_lstComponents[i];
                dicMap[c] = dst.AddComponentNoLife(c.GetType());
            }
            for (int i = 0; i < src.transform.childCount; ++i)
                CloneTree(src.transform.GetChild(i).gameObject, dst.transform, dicMap);
            return dst;
        }

        private static void CopyFields(Dictionary<Object, Object> dicMap)
        {
            foreach (KeyValuePair<Object, Object> kv in dicMap)
            {
                if (kv.Key is Component)
                    CopyObjectFields(kv.Key, kv.Value, dicMap, 0);
                if (kv.Key is Behaviour)
                    ((Behaviour)kv.Value).m_bEnabled = ((Behaviour)kv.Key).m_bEnabled;
            }
        }

        // The fields an instance carries into its copy: public and [SerializeField] ones; every field of
        // the engine's own components (declared below Component, tree links aside).
        internal static IEnumerable<FieldInfo> CopiedFields(Type type)
        {
            for (Type t = type; t != null && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
            {
                bool bEngine = t.Assembly == typeof(Object).Assembly;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false))
                        continue;
                    if (bEngine || f.IsPublic || f.IsDefined(typeof(SerializeField), true))
                        yield return f;
                }
            }
        }

        private static void CopyObjectFields(object src, object dst, Dictionary<Object, Object> dicMap, int iDepth)
        {
            foreach (FieldInfo f in CopiedFields(src.GetType()))
            {
                object value = CopyValue(f.GetValue(src), dicMap, iDepth);
                if (value != s_pSkip)
                    f.SetValue(dst, value);
            }
        }

        // What the copy leaves as the clone built it (dictionaries, delegates and other kinds not carried).
        private static readonly object s_pSkip = new object();

        private static object CopyValue(object value, Dictionary<Object, Object> dicMap, int iDepth)
        {
            if (value == null)
                return null;
            Object o = value as Object;
            if (o != null)
            {
                Object mapped;
                return dicMap.TryGetValue(o, out mapped) ? mapped : o;
            }
            Type type = value.GetType();
            if (type.IsPrimitive || type.IsEnum || type.IsValueType || value is string)
                return value;
            if (iDepth > 8)
                return s_pSkip;
            if (type.IsArray)
            {
                Array a = (Array)value;
                Array b = Array.CreateInstance(type.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; ++i)
                {
                    object e = CopyValue(a.GetValue(i), dicMap, iDepth + 1);
                    b.SetValue(e == s_pSkip ? null : e, i);
                }
                return b;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList a = (IList)value;
                IList b = (IList)Activator.CreateInstance(type);
                for (int i = 0; i < a.Count; ++i)
                {
                    object e = CopyValue(a[i], dicMap, iDepth + 1);
                    b.Add(e == s_pSkip ? null : e);
                }
                return b;
            }
            if (type.IsClass && type.IsDefined(typeof(SerializableAttribute), false) && type.GetConstructor(Type.EmptyTypes) != null)
            {
                object b = Activator.CreateInstance(type);
                foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false) || !(f.IsPublic || f.IsDefined(typeof(SerializeField), true)))
                        continue;
                    object e = CopyValue(f.GetValue(value), dicMap, iDepth + 1);
                    if (e != s_pSkip)
                        f.SetValue(b, e);
                }
                return b;
            }
            return s_pSkip;
        }
    }
}
