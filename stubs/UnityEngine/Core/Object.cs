// Stand-in for UnityEngine.Object: name, Unity's null semantics (a destroyed object compares equal to null),
// Instantiate (deep clone, see Cloner.cs), Destroy (of a GameObject, at the end of the frame),
// DontDestroyOnLoad, FindObjectsOfType. Does not do: hideFlags, instance IDs shared with native code, asset loading.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Gives objects Unity's null comparison and sends cloning to Cloner and destruction to
    /// EngineLoop.
    /// </summary>
    public class Object
    {
        static int s_nextId;
        internal readonly int m_id = ++s_nextId;
        internal bool m_destroyed;
        internal bool m_destroying;
        string m_name = "";

        public string name
        {
            get { return GetName(); }
            set { SetName(value); }
        }

        internal virtual string GetName() => m_name;
        internal virtual void SetName(string value) => m_name = value ?? "";

        public override string ToString() => name + " (" + GetType().FullName + ")";

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null, bNull = b is null;
            if (aNull && bNull) return true;
            if (bNull) return a.m_destroyed;
            if (aNull) return b.m_destroyed;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public override bool Equals(object other)
        {
            if (other != null && !(other is Object)) return false;
            return this == (Object)other;
        }

        public override int GetHashCode() => m_id;

        // ---- Instantiate ----
        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Cloner.Instantiate(original, null, false, default(Vector3), default(Quaternion));
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return (T)Cloner.Instantiate(original, parent, false, default(Vector3), default(Quaternion));
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            return (T)Cloner.Instantiate(original, parent, true, position, rotation);
        }

        // ---- Destroy ----
        public static void Destroy(Object obj) => EngineLoop.QueueDestroy((GameObject)obj);

        public static void DontDestroyOnLoad(Object target) => ((GameObject)target).transform.root.gameObject.m_dontDestroy = true;

        // ---- Find ----
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            List<T> list = new List<T>();
            // Only components are searched, so FindObjectsOfType<GameObject>() gives an empty
            // array here, whereas Unity returns the scene's GameObjects.
            foreach (Component c in EngineLoop.SceneComponents(false))
                if (c is T t) list.Add(t);
            return list.ToArray();
        }
    }
}
