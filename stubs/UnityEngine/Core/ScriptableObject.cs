// Stand-in for UnityEngine.ScriptableObject: CreateInstance runs Awake and OnEnable (by name) like Unity does.
// Does not do: asset files, OnValidate, OnDisable on unload.
using System;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));

        public static ScriptableObject CreateInstance(Type type)
        {
            ScriptableObject so = (ScriptableObject)Activator.CreateInstance(type, true);
            so.name = "";
            RunCreated(so);
            return so;
        }

        internal static void RunCreated(ScriptableObject so)
        {
            EngineLoop.CallByName(so, "Awake");
            EngineLoop.CallByName(so, "OnEnable");
        }
    }
}
