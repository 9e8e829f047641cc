// Stand-in for UnityEngine.ScriptableObject: CreateInstance runs Awake and OnEnable (by name) like Unity does.
// Does not do: asset files, OnValidate, OnDisable on unload.
using System;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            T so = (T)Activator.CreateInstance(typeof(T), true);
            EngineLoop.CallByName(so, "Awake");
            EngineLoop.CallByName(so, "OnEnable");
            return so;
        }
    }
}
