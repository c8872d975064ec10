// Stand-in for UnityEngine.GameObject: a named node of the scene tree holding its components (the
// Transform first). Objects built from a view template stay outside the scene and run nothing.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal List<Component> m_lstComponents = new List<Component>();
        internal bool m_bActiveSelf = true;
        internal bool m_bInScene = true;
        internal bool m_bKeepOnLoad = false;
        private Transform m_pTransform;

        public GameObject(string name) : this(name, true)
        {
            EngineLoop.AddRoot(this);
        }
        public GameObject(string name, params Type[] components) : this(name)
        {
            for (int i = 0; i < components.Length; ++i)
                AddComponent(components[i]);
        }

        // A bare object (clone or template under construction): the caller places it.
        internal GameObject(string name, bool bInScene)
        {
            this.name = name;
            m_bInScene = bInScene;
            m_pTransform = new Transform();
            m_pTransform.m_pGameObject = this;
            m_lstComponents.Add(m_pTransform);
        }

        public Transform transform { get { return m_pTransform; } }

        public bool activeSelf { get { return m_bActiveSelf; } }
        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = m_pTransform; t != null; t = t.parent)
                {
                    if (!t.gameObject.m_bActiveSelf)
                        return false;
                }
                return true;
            }
        }

        public void SetActive(bool value)
        {
            if (m_bActiveSelf == value)
                return;
            m_bActiveSelf = value;
            EngineLoop.RefreshActive(this);
        }

        public Component AddComponent(Type componentType)
        {
            Component c = AddComponentNoLife(componentType);
            EngineLoop.RefreshActive(this);
            return c;
        }
        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        internal Component AddComponentNoLife(Type componentType)
        {
            if (componentType == typeof(Transform))
                return m_pTransform;
            // Unlike Unity, which first adds any components named by the type's RequireComponent
            // attributes, this stub adds only the requested component.
            Component c = (Component)Activator.CreateInstance(componentType, true);
            c.m_pGameObject = this;
            m_lstComponents.Add(c);
            if (c is MonoBehaviour && m_bInScene)
                EngineLoop.AddBehaviour((MonoBehaviour)c);
            return c;
        }

        public Component GetComponent(Type type)
        {
            for (int i = 0; i < m_lstComponents.Count; ++i)
            {
                if (type.IsInstanceOfType(m_lstComponents[i]) && !m_lstComponents[i].m_bDestroyed)
                    return m_lstComponents[i];
            }
            return null;
        }
        public T GetComponent<T>()
        {
            Component c = GetComponent(typeof(T));
            return c == null ? default(T) : (T)(object)c;
        }

        public T[] GetComponents<T>() { return Collect<T>(typeof(T), false, false).ToArray(); }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            List<T> lst = Collect<T>(typeof(T), true, includeInactive);
            return lst.Count > 0 ? lst[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return Collect<T>(typeof(T), true, includeInactive).ToArray(); }

        // Tree order: this object's components (Transform first), then each child's, depth first.
        private List<T> Collect<T>(Type type, bool bChildren, bool bIncludeInactive)
        {
            List<T> lst = new List<T>();
            CollectInto(lst, type, bChildren, bIncludeInactive);
            return lst;
        }

        private void CollectInto<T>(List<T> lst, Type type, bool bChildren, bool bIncludeInactive)
        {
            if (bChildren && !bIncludeInactive && !m_bActiveSelf)
                return;
            for (int i = 0; i < m_lstComponents.Count; ++i)
            {
                if (type.IsInstanceOfType(m_lstComponents[i]) && !m_lstComponents[i].m_bDestroyed)
                    lst.Add((T)(object)m_lstComponents[i]);
            }
            if (!bChildren)
                return;
            for (int i = 0; i < m_pTransform.childCount; ++i)
                m_pTransform.GetChild(i).gameObject.CollectInto(lst, type, true, bIncludeInactive);
        }

        // Active objects only; a name with '/' is a path from a root object.
        public static GameObject Find(string name)
        {
            string[] parts = name.Split('/');
            foreach (GameObject go in EngineLoop.SceneObjects())
            {
                if (!go.activeInHierarchy)
                    continue;
                if (parts.Length == 1)
                {
                    if (go.name == name)
                        return go;
                    continue;
                }
                if (go.transform.parent != null || go.name != parts[0])
                    continue;
                Transform t = go.transform.Find(name.Substring(parts[0].Length + 1));
                if (t != null && t.gameObject.activeInHierarchy)
                    return t.gameObject;
            }
            return null;
        }
    }
}
