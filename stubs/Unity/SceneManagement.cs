// A plain stand-in for the Unity engine's scene management, not the engine: scenes load at the end
// of the frame through Engine.
using System;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public enum LoadSceneMode { Single, Additive }

    public static class SceneManager
    {
        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        public static void LoadScene(string name) => Engine.pending_scene = name;
        public static Scene GetActiveScene() => new Scene { name = Engine.scene_name };

        internal static void Clear() => sceneLoaded = null;

        internal static void Loaded()
        {
            if (sceneLoaded == null) return;
            foreach (Action<Scene, LoadSceneMode> handler in sceneLoaded.GetInvocationList())
            {
                try { handler(GetActiveScene(), LoadSceneMode.Single); }
                catch (Exception e) { Engine.Error(e, "sceneLoaded"); }
            }
        }
    }
}
