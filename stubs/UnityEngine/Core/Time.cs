// Stand-in for UnityEngine.Time: values set by EngineLoop.Frame (scaled time kept as double internally).
// Does not do: realtimeSinceStartup, smoothDeltaTime, maximumDeltaTime, captureFramerate.
using System;

namespace UnityEngine
{
    public static class Time
    {
        internal static double s_time, s_unscaledTime;
        internal static float s_deltaTime, s_timeScale = 1f, s_fixedDeltaTime = 0.02f;
        internal static int s_frameCount;

        public static float time => (float)s_time;
        public static float unscaledTime => (float)s_unscaledTime;
        public static float deltaTime => s_deltaTime;
        public static int frameCount => s_frameCount;

        public static float timeScale
        {
            get { return s_timeScale; }
            set { s_timeScale = Math.Max(0f, value); }
        }

        /// <summary>
        /// Read-only in this stub, unlike Unity, where fixedDeltaTime can be set.
        /// </summary>
        public static float fixedDeltaTime => s_fixedDeltaTime;

        internal static void Reset()
        {
            s_time = s_unscaledTime = 0;
            s_deltaTime = 0f;
            s_timeScale = 1f;
            s_fixedDeltaTime = 0.02f;
            s_frameCount = 0;
        }
    }
}
