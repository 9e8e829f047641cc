// Stands in for UnityEngine.RemoteSettings: there is no server, so every Get* returns the default
// given, and nothing here raises Updated. Subscribers are dropped on EngineLoop.Reset.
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
    }
}
