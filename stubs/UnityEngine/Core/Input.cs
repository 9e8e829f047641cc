// Stand-in for UnityEngine.Input and KeyCode: the host sets axes (kept until changed), and button/key presses
// that are "down" during the next EngineLoop.Frame only (SetAxis, SetButtonDown, SetKeyDown: extras).
// Does not do: held buttons/keys, mouse, touches, acceleration, input manager settings.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        Escape = 27,
    }

    public static class Input
    {
        static readonly Dictionary<string, float> s_axes = new Dictionary<string, float>();
        static readonly HashSet<string> s_nextButtons = new HashSet<string>(), s_buttons = new HashSet<string>();
        static readonly HashSet<KeyCode> s_nextKeys = new HashSet<KeyCode>(), s_keys = new HashSet<KeyCode>();

        public static void SetAxis(string axisName, float value) => s_axes[axisName] = value;
        public static void SetButtonDown(string buttonName) => s_nextButtons.Add(buttonName);
        public static void SetKeyDown(KeyCode key) => s_nextKeys.Add(key);

        public static float GetAxis(string axisName) => s_axes.TryGetValue(axisName, out float v) ? v : 0f;
        public static bool GetButtonDown(string buttonName) => s_buttons.Contains(buttonName);
        public static bool GetKeyDown(KeyCode key) => s_keys.Contains(key);

        internal static void BeginFrame()
        {
            s_buttons.Clear(); s_buttons.UnionWith(s_nextButtons); s_nextButtons.Clear();
            s_keys.Clear(); s_keys.UnionWith(s_nextKeys); s_nextKeys.Clear();
        }

        internal static void EndFrame()
        {
            s_buttons.Clear();
            s_keys.Clear();
        }

        internal static void ResetState()
        {
            s_axes.Clear();
            s_nextButtons.Clear(); s_buttons.Clear();
            s_nextKeys.Clear(); s_keys.Clear();
        }
    }
}
