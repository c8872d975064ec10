// Stand-in for UnityEngine.Transform: parent and children of a GameObject, and its local position,
// rotation and scale (world values are composed through the parents).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        [NonSerialized] internal Transform m_pParent;
        [NonSerialized] internal List<Transform> m_lstChildren = new List<Transform>();
        private Vector3 m_v3LocalPosition = Vector3.zero;
        private Quaternion m_qLocalRotation = Quaternion.identity;
        private Vector3 m_v3LocalScale = Vector3.one;

        public Transform parent
        {
            get { return m_pParent; }
            set { SetParent(value, true); }
        }

        private void SetParent(Transform parent, bool worldPositionStays)
        {
            if (ReferenceEquals(parent, m_pParent))
                return;
            Vector3 v3Position = position;
            Quaternion qRotation = rotation;
            if (m_pParent != null)
                m_pParent.m_lstChildren.Remove(this);
            else
                EngineLoop.RemoveRoot(gameObject);
            m_pParent = parent;
            if (parent != null)
                parent.m_lstChildren.Add(this);
            else
                EngineLoop.AddRoot(gameObject);
            if (worldPositionStays)
            {
                position = v3Position;
                rotation = qRotation;
            }
            EngineLoop.RefreshActive(gameObject);
        }

        // Links a child under construction (a clone, a view) without running anything.
        internal void Attach(Transform parent)
        {
            m_pParent = parent;
            parent.m_lstChildren.Add(this);
        }

        public int childCount { get { return m_lstChildren.Count; } }
        public Transform GetChild(int index) { return m_lstChildren[index]; }
        public IEnumerator GetEnumerator() { return new List<Transform>(m_lstChildren).GetEnumerator(); }

        // A name, or a path of names separated by '/', below this transform (inactive ones too).
        public Transform Find(string n)
        {
            Transform t = this;
            foreach (string part in n.Split('/'))
            {
                Transform next = null;
                for (int i = 0; i < t.m_lstChildren.Count && next == null; ++i)
                {
                    if (t.m_lstChildren[i].name == part)
                        next = t.m_lstChildren[i];
                }
                if (next == null)
                    return null;
                t = next;
            }
            return t;
        }

        public Vector3 localPosition { get { return m_v3LocalPosition; } set { m_v3LocalPosition = value; } }
        public Quaternion localRotation { get { return m_qLocalRotation; } set { m_qLocalRotation = value; } }
        public Vector3 localScale { get { return m_v3LocalScale; } set { m_v3LocalScale = value; } }
        public Vector3 localEulerAngles { get { return m_qLocalRotation.eulerAngles; } set { m_qLocalRotation = Quaternion.Euler(value); } }

        private Vector3 lossyScale
        {
            // World scale here is the product of the local scales axis by axis, with rotation left
            // out. When a parent has non-uniform scale and a child is rotated, position and
            // TransformPoint give other values than in Unity, whose matrices carry the skew.
            // lossyScale and TransformPoint are also private here, while Unity makes them public.
            get { return m_pParent == null ? m_v3LocalScale : Vector3.Scale(m_pParent.lossyScale, m_v3LocalScale); }
        }

        public Quaternion rotation
        {
            get { return m_pParent == null ? m_qLocalRotation : m_pParent.rotation * m_qLocalRotation; }
            set { m_qLocalRotation = m_pParent == null ? value : Quaternion.Inverse(m_pParent.rotation) * value; }
        }

        public Vector3 position
        {
            get { return m_pParent == null ? m_v3LocalPosition : m_pParent.TransformPoint(m_v3LocalPosition); }
            set { m_v3LocalPosition = m_pParent == null ? value : m_pParent.InverseTransformPoint(value); }
        }

        private Vector3 TransformPoint(Vector3 p) { return position + rotation * Vector3.Scale(lossyScale, p); }
        private Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 v = Quaternion.Inverse(rotation) * (p - position);
            Vector3 s = lossyScale;
            return new Vector3(s.x == 0f ? 0f : v.x / s.x, s.y == 0f ? 0f : v.y / s.y, s.z == 0f ? 0f : v.z / s.z);
        }
    }
}
