// Stand-in for UnityEngine.Transform and RectTransform: parent/children, local position/rotation/scale with world
// values derived through the parent chain (TRS, no skew), Find("a/b"), SetParent, Translate, Transform/InverseTransformPoint.
// RectTransform: anchoredPosition maps to localPosition x/y. Does not do: anchors, pivots, layout, sizeDelta,
// sibling index editing, hasChanged.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Vector3 m_localPosition = Vector3.zero;
        internal Quaternion m_localRotation = Quaternion.identity;
        internal Vector3 m_localScale = Vector3.one;
        internal Transform m_parent;
        internal readonly List<Transform> m_children = new List<Transform>();

        internal Transform() { }

        // ---- hierarchy ----
        public Transform parent
        {
            get { return m_parent; }
            set { SetParent(value, true); }
        }

        public Transform root
        {
            get
            {
                Transform t = this;
                while (!(t.m_parent is null)) t = t.m_parent;
                return t;
            }
        }

        public int childCount => m_children.Count;

        /// <summary>
        /// An index out of range throws List's ArgumentOutOfRangeException here, where Unity's
        /// GetChild throws a UnityException.
        /// </summary>
        public Transform GetChild(int index) => m_children[index];

        public void SetParent(Transform p) => SetParent(p, true);

        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (ReferenceEquals(p, m_parent)) return;
            for (Transform t = p; !(t is null); t = t.m_parent)
                if (ReferenceEquals(t, this)) return; // would make a cycle
            Vector3 wp = position;
            Quaternion wr = rotation;
            Vector3 ws = lossyScale;
            if (!(m_parent is null)) m_parent.m_children.Remove(this);
            m_parent = p;
            if (!(p is null)) p.m_children.Add(this);
            if (worldPositionStays)
            {
                position = wp;
                rotation = wr;
                m_localScale = p is null ? ws : Div(ws, p.lossyScale);
            }
            EngineLoop.RefreshTree(m_gameObject);
        }

        public Transform Find(string n)
        {
            Transform cur = this;
            foreach (string part in n.Split('/'))
            {
                if (part.Length == 0) continue;
                Transform next = null;
                foreach (Transform ch in cur.m_children)
                    if (!ch.m_destroyed && ch.m_gameObject.name == part) { next = ch; break; }
                if (next is null) return null;
                cur = next;
            }
            return cur;
        }

        /// <summary>
        /// Enumerates a copy of the child list, so reparenting children inside a foreach visits
        /// every one of them here, while Unity's live enumeration can skip some.
        /// </summary>
        public IEnumerator GetEnumerator() => m_children.ToArray().GetEnumerator();

        // ---- local values ----
        public Vector3 localPosition
        {
            get { return m_localPosition; }
            set { m_localPosition = value; }
        }

        public Quaternion localRotation
        {
            get { return m_localRotation; }
            set { m_localRotation = value; }
        }

        public Vector3 localScale
        {
            get { return m_localScale; }
            set { m_localScale = value; }
        }

        // ---- world values ----
        public Vector3 position
        {
            get { return m_parent is null ? m_localPosition : m_parent.TransformPoint(m_localPosition); }
            set { m_localPosition = m_parent is null ? value : m_parent.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return m_parent is null ? m_localRotation : m_parent.rotation * m_localRotation; }
            set { m_localRotation = m_parent is null ? value : Inverse(m_parent.rotation) * value; }
        }

        public Vector3 eulerAngles => rotation.eulerAngles;

        public Vector3 lossyScale => m_parent is null ? m_localScale : Mul(m_parent.lossyScale, m_localScale);

        public Vector3 right => rotation * Vector3.right;

        public void Translate(Vector3 translation) => position = position + rotation * translation;

        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 local = m_localPosition + m_localRotation * Mul(m_localScale, p);
            return m_parent is null ? local : m_parent.TransformPoint(local);
        }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 local = m_parent is null ? p : m_parent.InverseTransformPoint(p);
            return Div(Inverse(m_localRotation) * (local - m_localPosition), m_localScale);
        }

        static Quaternion Inverse(Quaternion q) => new Quaternion(-q.x, -q.y, -q.z, q.w);
        static Vector3 Mul(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
        static Vector3 Div(Vector3 a, Vector3 b) => new Vector3(b.x == 0f ? 0f : a.x / b.x, b.y == 0f ? 0f : a.y / b.y, b.z == 0f ? 0f : a.z / b.z);
    }

    public sealed class RectTransform : Transform
    {
        internal RectTransform() { }

        public Vector2 anchoredPosition
        {
            get { return new Vector2(m_localPosition.x, m_localPosition.y); }
            set { m_localPosition = new Vector3(value.x, value.y, m_localPosition.z); }
        }
    }
}
