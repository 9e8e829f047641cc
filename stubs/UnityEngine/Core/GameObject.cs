// Stand-in for UnityEngine.GameObject: component list (AddComponent honouring [RequireComponent], GetComponent*
// incl. interfaces), SetActive/activeSelf/activeInHierarchy with OnEnable/OnDisable via EngineLoop, tag, layer,
// SendMessage (calls the method by name on every component).
// Does not do: scenes as objects, static batching flags, BroadcastMessage, Find, FindWithTag.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Keeps the object's components in one list that starts with its Transform, and leaves the
    /// OnEnable/OnDisable calls that follow SetActive and AddComponent to EngineLoop.
    /// </summary>
    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_components = new List<Component>();
        internal Transform m_transform;
        internal bool m_activeSelf = true;
        internal bool m_asset;        // EngineLoop.MakePrefab
        internal bool m_dontDestroy;  // DontDestroyOnLoad (on the root)

        /// <summary>
        /// Any string is accepted as a tag here, whereas Unity throws when a tag that is not
        /// defined is set.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }

        public GameObject(string name) : this(name, false) { }

        internal GameObject(string name, bool rect)
        {
            this.name = name;
            m_transform = rect ? new RectTransform() : new Transform();
            m_transform.m_gameObject = this;
            m_components.Add(m_transform);
            EngineLoop.RegisterObject(this);
        }

        public Transform transform => m_transform;
        public GameObject gameObject => this;

        public bool activeSelf => m_activeSelf;

        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = m_transform; !(t is null); t = t.m_parent)
                    if (!t.m_gameObject.m_activeSelf) return false;
                return true;
            }
        }

        public void SetActive(bool value)
        {
            if (m_activeSelf == value || m_destroyed) return;
            m_activeSelf = value;
            EngineLoop.RefreshTree(this);
        }

        /// <summary>
        /// A tag that is not defined just compares false here, whereas Unity logs an error for it.
        /// </summary>
        public bool CompareTag(string t) => tag == t;

        // ---- components ----
        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (GetComponent(rc.m_Type0) is null) AddComponent(rc.m_Type0);
            }

            if (typeof(Transform).IsAssignableFrom(type))
            {
                if (type == typeof(RectTransform) && !(m_transform is RectTransform)) ReplaceTransform();
                return m_transform;
            }
            Component c = AddRaw(type);
            EngineLoop.RefreshComponent(c);
            return c;
        }

        // Creates and attaches a component without lifecycle calls or [RequireComponent] (used by AddComponent and Cloner).
        internal Component AddRaw(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c.m_gameObject = this;
            m_components.Add(c);
            EngineLoop.RegisterComponent(c);
            return c;
        }

        void ReplaceTransform()
        {
            Transform old = m_transform;
            RectTransform rt = new RectTransform();
            rt.m_gameObject = this;
            rt.m_localPosition = old.m_localPosition;
            rt.m_localRotation = old.m_localRotation;
            rt.m_localScale = old.m_localScale;
            rt.m_parent = old.m_parent;
            if (!(old.m_parent is null))
            {
                int i = old.m_parent.m_children.IndexOf(old);
                old.m_parent.m_children[i] = rt;
            }
            foreach (Transform ch in old.m_children) { ch.m_parent = rt; rt.m_children.Add(ch); }
            old.m_children.Clear();
            m_components[m_components.IndexOf(old)] = rt;
            m_transform = rt;
            old.m_destroyed = true;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in m_components)
                if (!c.m_destroyed && c is T t) return t;
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in m_components)
                if (!c.m_destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }

        public T[] GetComponents<T>()
        {
            List<T> list = new List<T>();
            foreach (Component c in m_components)
                if (!c.m_destroyed && c is T t) list.Add(t);
            return list.ToArray();
        }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            List<T> list = new List<T>();
            Collect(this, list, includeInactive, true);
            return list.Count > 0 ? list[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> list = new List<T>();
            Collect(this, list, includeInactive, false);
            return list.ToArray();
        }

        static bool Collect<T>(GameObject go, List<T> list, bool includeInactive, bool firstOnly)
        {
            if (go.m_destroyed || (!includeInactive && !go.activeInHierarchy)) return false;
            foreach (Component c in go.m_components)
                if (!c.m_destroyed && c is T t)
                {
                    list.Add(t);
                    if (firstOnly) return true;
                }
            foreach (Transform ch in go.m_transform.m_children.ToArray())
                if (Collect(ch.m_gameObject, list, includeInactive, firstOnly) && firstOnly) return true;
            return false;
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = m_transform; !(t is null); t = t.m_parent)
            {
                GameObject go = t.m_gameObject;
                if (!go.activeInHierarchy) continue;
                T found = go.GetComponent<T>();
                if (found != null) return found;
            }
            return default(T);
        }

        // ---- messages ----
        public void SendMessage(string methodName, object value = null)
        {
            if (m_destroyed || m_asset || EngineLoop.IsAsset(this) || !activeInHierarchy) return;
            foreach (Component c in m_components.ToArray())
            {
                if (c.m_destroyed || c is Transform) continue;
                MethodInfo m = EngineLoop.FindMessage(c.GetType(), methodName, value);
                // A message that no component answers is skipped silently here, whereas Unity's
                // default SendMessageOptions.RequireReceiver logs an error.
                if (m == null) continue;
                EngineLoop.Invoke(c, m, m.GetParameters().Length == 1 ? new[] { value } : null);
            }
        }
    }
}
