// Stand-in for CnControls' CnInputManager (virtual joystick/button input). The host sets axes and buttons:
// SetAxis, SetButton (held), SetButtonDown (down during the next EngineLoop frame only). Cleared on EngineLoop.OnReset.
// Does not read on-screen controls, touches, or fall back to UnityEngine.Input.
using System.Collections.Generic;
using UnityEngine;

namespace CnControls
{
    public static class CnInputManager
    {
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static readonly Dictionary<string, bool> held = new Dictionary<string, bool>();
        static readonly Dictionary<string, int> downFrame = new Dictionary<string, int>();
        static bool hooked;

        static void Hook()
        {
            if (hooked) return;
            hooked = true;
            EngineLoop.OnReset += () =>
            {
                axes.Clear();
                held.Clear();
                downFrame.Clear();
            };
        }

        public static float GetAxis(string axisName)
        {
            float v;
            return axes.TryGetValue(axisName, out v) ? v : 0f;
        }

        public static bool GetButton(string buttonName)
        {
            bool v;
            return held.TryGetValue(buttonName, out v) && v;
        }

        public static bool GetButtonDown(string buttonName)
        {
            int f;
            return downFrame.TryGetValue(buttonName, out f) && f == Time.frameCount;
        }

        // ---- host API (not in CnControls) ----
        public static void SetAxis(string axisName, float value)
        {
            Hook();
            axes[axisName] = value;
        }

        public static void SetButton(string buttonName, bool pressed)
        {
            Hook();
            held[buttonName] = pressed;
        }

        /// <summary>GetButtonDown(buttonName) is true during the next EngineLoop.Frame only.</summary>
        public static void SetButtonDown(string buttonName)
        {
            Hook();
            downFrame[buttonName] = Time.frameCount + 1;
        }
    }
}
