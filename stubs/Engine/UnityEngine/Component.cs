// Stand-in for UnityEngine.Component and UnityEngine.Behaviour: a part attached to a GameObject; a
// Behaviour can be switched off with enabled.
using System;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject m_pGameObject;

        public GameObject gameObject { get { return m_pGameObject; } }
        public Transform transform { get { return m_pGameObject.transform; } }

        public override string name
        {
            get { return m_pGameObject.name; }
            set { m_pGameObject.name = value; }
        }

        public Component GetComponent(Type type) { return m_pGameObject.GetComponent(type); }
        public T GetComponent<T>() { return m_pGameObject.GetComponent<T>(); }
        public T[] GetComponents<T>() { return m_pGameObject.GetComponents<T>(); }
        public T GetComponentInChildren<T>(bool includeInactive) { return m_pGameObject.GetComponentInChildren<T>(includeInactive); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return m_pGameObject.GetComponentsInChildren<T>(includeInactive); }
    }

    public class Behaviour : Component
    {
        internal bool m_bEnabled = true;

        public bool enabled
        {
            get { return m_bEnabled; }
            set
            {
                if (m_bEnabled == value)
                    return;
                m_bEnabled = value;
                if (m_pGameObject != null)
                    EngineLoop.RefreshActive(m_pGameObject);
            }
        }

        /// <summary>
        /// Internal in this stub, so scripts cannot read it, unlike Unity, where
        /// Behaviour.isActiveAndEnabled is public.
        /// </summary>
        internal bool isActiveAndEnabled { get { return m_bEnabled && m_pGameObject != null && m_pGameObject.activeInHierarchy; } }
    }
}
