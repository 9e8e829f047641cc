// Stand-in for UnityEngine.SceneManagement.SceneManager and UnityEngine.Resources.UnloadUnusedAssets.
// Scenes are builders the host registers by name (RegisterBuilder, extra). LoadSceneAsync: at the start of the next
// frame destroys the scene objects that are not DontDestroyOnLoad, runs the builder inside EngineLoop.Build, sets
// ActiveSceneName (extra); the AsyncOperation completes a frame later.
// Does not do: additive loading, Scene structs, sceneLoaded events, unloading assets.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        static readonly Dictionary<string, Action> s_builders = new Dictionary<string, Action>();
        static readonly List<KeyValuePair<string, AsyncOperation>> s_pending = new List<KeyValuePair<string, AsyncOperation>>();

        public static string ActiveSceneName { get; private set; } = "";

        public static void RegisterBuilder(string sceneName, Action builder) => s_builders[sceneName] = builder;

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            AsyncOperation op = new AsyncOperation();
            s_pending.Add(new KeyValuePair<string, AsyncOperation>(sceneName, op));
            return op;
        }

        internal static void ProcessPending()
        {
            while (s_pending.Count > 0)
            {
                KeyValuePair<string, AsyncOperation> e = s_pending[0];
                s_pending.RemoveAt(0);
                EngineLoop.DestroySceneObjects();
                if (s_builders.TryGetValue(e.Key, out Action builder))
                {
                    try { EngineLoop.Build(builder); }
                    catch (Exception ex) { EngineLoop.LogException(ex); }
                }
                else Debug.LogError("Scene '" + e.Key + "' couldn't be loaded because it has no registered builder");
                ActiveSceneName = e.Key;
                EngineLoop.CompleteNextFrame(e.Value);
            }
        }

        internal static void ResetState()
        {
            s_builders.Clear();
            s_pending.Clear();
            ActiveSceneName = "";
        }
    }
}

namespace UnityEngine
{
    public static class Resources
    {
        public static AsyncOperation UnloadUnusedAssets()
        {
            AsyncOperation op = new AsyncOperation();
            EngineLoop.CompleteNextFrame(op);
            return op;
        }
    }
}
