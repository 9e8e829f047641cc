// Stand-in for UnityEngine.JsonUtility on System.Text.Json: like Unity it writes fields only (public fields and
// [SerializeField] private ones, not [NonSerialized]), nested classes/structs, arrays and lists. For types of this
// game and its stand-ins properties are left out, except a UniRx ReactiveProperty, written as its "Value".
// Does not do: references to UnityEngine.Object (left out, Unity writes instance IDs), Unity's exact formatting.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;

namespace UnityEngine
{
    /// <summary>
    /// Builds two cached option sets, compact and indented, whose resolver modifier cuts each
    /// object type of the game assembly down to Unity-style fields before System.Text.Json reads or
    /// writes it.
    /// </summary>
    public static class JsonUtility
    {
        static readonly Assembly s_game = typeof(JsonUtility).Assembly;
        static JsonSerializerOptions s_compact, s_pretty;

        static JsonSerializerOptions Options(bool pretty)
        {
            if (s_compact == null)
            {
                s_compact = Make(false);
                s_pretty = Make(true);
            }
            return pretty ? s_pretty : s_compact;
        }

        static JsonSerializerOptions Make(bool pretty)
        {
            DefaultJsonTypeInfoResolver resolver = new DefaultJsonTypeInfoResolver();
            resolver.Modifiers.Add(UnityFieldsOnly);
            return new JsonSerializerOptions
            {
                IncludeFields = true,
                WriteIndented = pretty,
                NumberHandling = JsonNumberHandling.AllowNamedFloatingPointLiterals,
                TypeInfoResolver = resolver,
            };
        }

        static bool IsReactiveProperty(Type t)
        {
            for (; t != null; t = t.BaseType)
                if (t.IsGenericType && t.GetGenericTypeDefinition().FullName == "UniRx.ReactiveProperty`1") return true;
            return false;
        }

        static bool Skipped(Type t)
        {
            if (t.IsArray) t = t.GetElementType();
            else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) t = t.GetGenericArguments()[0];
            return typeof(Object).IsAssignableFrom(t) || typeof(Delegate).IsAssignableFrom(t);
        }

        static void UnityFieldsOnly(JsonTypeInfo info)
        {
            // Dictionaries and types from other assemblies pass through unfiltered, so a
            // Dictionary field is written and read here, though Unity's JsonUtility skips
            // dictionaries.
            if (info.Kind != JsonTypeInfoKind.Object || info.Type.Assembly != s_game) return;
            bool reactive = IsReactiveProperty(info.Type);
            for (int i = info.Properties.Count - 1; i >= 0; i--)
            {
                JsonPropertyInfo p = info.Properties[i];
                MemberInfo member = p.AttributeProvider as MemberInfo;
                bool keep;
                if (reactive) keep = member is PropertyInfo && member.Name == "Value";
                else keep = member is FieldInfo f && !f.IsDefined(typeof(NonSerializedAttribute)) && !Skipped(f.FieldType);
                if (!keep) info.Properties.RemoveAt(i);
            }
            if (reactive) return;
            for (Type t = info.Type; t != null && t.Assembly == s_game; t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!f.IsDefined(typeof(SerializeField)) || Skipped(f.FieldType)) continue;
                    JsonPropertyInfo p = info.CreateJsonPropertyInfo(f.FieldType, f.Name);
                    FieldInfo field = f;
                    p.Get = o => field.GetValue(o);
                    p.Set = (o, v) => field.SetValue(o, v);
                    info.Properties.Add(p);
                }
        }

        public static string ToJson(object obj) => ToJson(obj, false);

        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null) return "";
            return JsonSerializer.Serialize(obj, obj.GetType(), Options(prettyPrint));
        }

        public static T FromJson<T>(string json) => (T)FromJson(json, typeof(T));

        public static object FromJson(string json, Type type)
        {
            if (string.IsNullOrEmpty(json)) return null;
            return JsonSerializer.Deserialize(json, type, Options(false));
        }
    }
}
