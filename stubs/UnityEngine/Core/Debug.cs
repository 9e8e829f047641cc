// Stand-in for UnityEngine.Debug: Log/LogWarning/LogError print to Console.Out ("[warn] "/"[error] " prefixes).
// Does not do: context objects, stack traces, assertions, drawing.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        static string Text(object message) => message == null ? "Null" : message.ToString();

        public static void Log(object message) => Console.Out.WriteLine(Text(message));
        public static void LogWarning(object message) => Console.Out.WriteLine("[warn] " + Text(message));
        public static void LogError(object message) => Console.Out.WriteLine("[error] " + Text(message));
    }
}
