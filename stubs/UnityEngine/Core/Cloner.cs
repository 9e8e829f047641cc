// Instantiate's deep copy (Unity's serialization-based clone, approximated by reflection).
// A GameObject hierarchy is rebuilt with all components (created with their field initializers), then fields are
// copied: for the game's own scripts (global namespace) public and [SerializeField] fields, like Unity serialization;
// for stand-in types (any namespace) all instance fields. References to objects inside the cloned hierarchy are
// remapped to the clone, other UnityEngine.Object references (assets, outside objects) are shared. Arrays, List<T>
// and [Serializable] classes/structs of this assembly are deep copied; a UniRx ReactiveProperty keeps the clone's
// own (initializer) instance, given the same Value; delegates, observables, IDisposables and other runtime
// objects keep the clone's own (initializer) value.
// Does not do: ScriptableObjects, prefab links, ISerializationCallbackReceiver, [SerializeReference], multi-dimensional arrays.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal sealed class Cloner
    {
        static readonly object Skip = new object();
        static readonly Assembly s_game = typeof(Cloner).Assembly;
        static readonly Dictionary<Type, FieldInfo[]> s_fields = new Dictionary<Type, FieldInfo[]>();
        static readonly Dictionary<Type, bool> s_plainStruct = new Dictionary<Type, bool>();

        readonly Dictionary<object, object> m_map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);

        internal static Object Instantiate(Object original, Transform parent, bool placed, Vector3 position, Quaternion rotation)
        {
            Cloner cl = new Cloner();
            GameObject srcGo = original as GameObject ?? ((Component)original).gameObject;

            List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
            GameObject root = cl.Shell(srcGo, null, pairs);
            foreach (KeyValuePair<Component, Component> p in pairs) cl.CopyFields(p.Key, p.Value);
            root.name = srcGo.name + "(Clone)";

            Transform rt = root.m_transform;
            if (parent is null)
            {
                rt.m_localPosition = srcGo.m_transform.position;
                rt.m_localRotation = srcGo.m_transform.rotation;
            }
            else
            {
                rt.m_parent = parent;
                parent.m_children.Add(rt);
            }
            if (placed)
            {
                rt.position = position;
                rt.rotation = rotation;
            }
            // The clone's Awake and OnEnable run here before Instantiate returns, as in Unity,
            // except inside EngineLoop.Build, where they wait until the outermost Build ends.
            EngineLoop.RefreshTree(root);
            return (Object)cl.m_map[original];
        }

        // Creates the clone's objects and components (no lifecycle, no [RequireComponent]) and fills the map.
        GameObject Shell(GameObject src, Transform parentClone, List<KeyValuePair<Component, Component>> pairs)
        {
            GameObject go = new GameObject(src.name, src.m_transform is RectTransform);
            go.m_activeSelf = src.m_activeSelf;
            go.tag = src.tag;
            go.layer = src.layer;
            m_map[src] = go;
            Transform st = src.m_transform, t = go.m_transform;
            m_map[st] = t;
            t.m_localPosition = st.m_localPosition;
            t.m_localRotation = st.m_localRotation;
            t.m_localScale = st.m_localScale;
            if (!(parentClone is null))
            {
                t.m_parent = parentClone;
                parentClone.m_children.Add(t);
            }
            foreach (Component c in src.m_components.ToArray())
            {
                if (c is Transform) continue;
                Component nc = go.AddRaw(c.GetType());
                if (c is Behaviour b) ((Behaviour)nc).m_enabled = b.m_enabled;
                m_map[c] = nc;
                pairs.Add(new KeyValuePair<Component, Component>(c, nc));
            }
            foreach (Transform ch in st.m_children.ToArray()) Shell(ch.m_gameObject, t, pairs);
            return go;
        }

        static bool IsCore(Type t) =>
            t == typeof(object) || t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) ||
            t == typeof(MonoBehaviour) || t == typeof(ScriptableObject) || t == typeof(Transform) || t == typeof(RectTransform);

        static FieldInfo[] Fields(Type type)
        {
            if (s_fields.TryGetValue(type, out FieldInfo[] fs)) return fs;
            List<FieldInfo> list = new List<FieldInfo>();
            for (Type t = type; t != null && !IsCore(t); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsDefined(typeof(NonSerializedAttribute))) continue;
                    bool own = f.DeclaringType.Namespace == null; // the game's scripts: Unity's serialization rule
                    if (own && !((f.IsPublic && !f.IsInitOnly) || f.IsDefined(typeof(SerializeField)))) continue;
                    list.Add(f);
                }
            fs = list.ToArray();
            s_fields[type] = fs;
            return fs;
        }

        void CopyFields(object src, object dst)
        {
            foreach (FieldInfo f in Fields(src.GetType()))
            {
                object v = f.GetValue(src);
                object nv = v != null && IsReactive(v.GetType()) ? Reactive(v, f.GetValue(dst)) : Copy(v);
                if (nv != Skip) f.SetValue(dst, nv);
            }
        }

        static bool IsReactive(Type t) => ValueProperty(t) != null;

        static PropertyInfo ValueProperty(Type t)
        {
            for (; t != null; t = t.BaseType)
                if (t.IsGenericType && t.GetGenericTypeDefinition().FullName == "UniRx.ReactiveProperty`1")
                    return t.GetProperty("Value", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
            return null;
        }

        // The clone's own ReactiveProperty (from its initializer) given the same Value.
        object Reactive(object v, object existing)
        {
            PropertyInfo p = ValueProperty(v.GetType());
            object value = Copy(p.GetValue(v));
            if (value != Skip) p.SetValue(existing, value);
            return existing;
        }

        object Copy(object v)
        {
            if (v == null) return null;
            if (v is Object uo) return m_map.TryGetValue(uo, out object m) ? m : uo;
            Type t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || v is string || v is decimal) return v;
            if (v is Delegate) return Skip;
            if (v is IDisposable || IsObservable(t)) return Skip;
            if (t.IsValueType) return CopyStruct(v, t);
            // Shared or cyclic references to arrays, lists and serializable classes stay shared in
            // the clone through the map; Unity's serializer gives each field its own copy instead.
            if (m_map.TryGetValue(v, out object seen)) return seen;

            // Nested arrays and lists such as int[][] or List<int[]> are deep copied here; Unity's
            // serializer skips fields of nested collection types.
            if (t.IsArray)
            {
                Array a = (Array)v;
                Array na = Array.CreateInstance(t.GetElementType(), a.Length);
                m_map[v] = na;
                for (int i = 0; i < a.Length; i++)
                {
                    object e = Copy(a.GetValue(i));
                    na.SetValue(e == Skip ? null : e, i);
                }
                return na;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList nl = (IList)Activator.CreateInstance(t);
                m_map[v] = nl;
                foreach (object e in (IList)v)
                {
                    object c = Copy(e);
                    nl.Add(c == Skip ? null : c);
                }
                return nl;
            }
            // Classes from other assemblies keep the clone's own initializer value even when
            // marked [Serializable]; Unity copies serializable classes from any assembly.
            if (t.Assembly != s_game) return Skip;  // Unity does not serialize other collections/classes
            bool ownType = t.Namespace == null;
            if (ownType && !t.IsDefined(typeof(SerializableAttribute), false)) return Skip;
            object n = Activator.CreateInstance(t, true);
            m_map[v] = n;
            CopyFields(v, n);
            return n;
        }

        object CopyStruct(object boxed, Type t)
        {
            if (!s_plainStruct.TryGetValue(t, out bool plain))
            {
                plain = true;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    if (!f.FieldType.IsPrimitive && !f.FieldType.IsEnum) { plain = false; break; }
                s_plainStruct[t] = plain;
            }
            if (plain) return boxed;
            object copy = RuntimeHelpers.GetUninitializedObject(t); // a new box
            foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                f.SetValue(copy, f.GetValue(boxed));
            CopyFields(boxed, copy);
            return copy;
        }

        static bool IsObservable(Type t)
        {
            foreach (Type i in t.GetInterfaces())
                if (i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IObservable<>)) return true;
            return false;
        }
    }
}
