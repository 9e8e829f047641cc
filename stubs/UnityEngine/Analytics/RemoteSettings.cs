// Stands in for UnityEngine.RemoteSettings: there is no server, so every Get* returns the default
// given, and Updated fires only when the host calls the extra RaiseUpdated(). Subscribers are
// dropped on EngineLoop.Reset.
namespace UnityEngine
{
    public static class RemoteSettings
    {
        public delegate void UpdatedEventHandler();

        public static event UpdatedEventHandler Updated;

        static RemoteSettings()
        {
            EngineLoop.OnReset += () => Updated = null;
        }

        public static bool GetBool(string key, bool defaultValue = false) => defaultValue;
        public static string GetString(string key, string defaultValue = "") => defaultValue;
        public static int GetInt(string key, int defaultValue = 0) => defaultValue;
        public static float GetFloat(string key, float defaultValue = 0f) => defaultValue;

        /// <summary>Extra: fires Updated, as a fetch from the server would.</summary>
        public static void RaiseUpdated() => Updated?.Invoke();
    }
}
