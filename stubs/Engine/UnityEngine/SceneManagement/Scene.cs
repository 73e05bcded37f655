// Stand-in for Unity's Scene, SceneManager and LoadSceneMode: scenes are built from views in Resources/Scenes.
using System;
using Engine;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        private readonly SceneData _data;

        internal Scene(SceneData data) { _data = data; }

        public string name { get { return _data?.Name; } set { if (_data != null) _data.Name = value; } }
        public bool isLoaded { get { return _data != null && _data.IsLoaded; } set { if (_data != null) _data.IsLoaded = value; } }

        public GameObject[] GetRootGameObjects() { return _data == null ? new GameObject[0] : _data.Roots.ToArray(); }
    }

    public static class SceneManager
    {
        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        // Loads at the end of the current frame (the next one when called between frames), as Unity does.
        public static void LoadScene(string sceneName) { Runtime.RequestScene(sceneName); }
        public static void LoadScene(int sceneBuildIndex) { Runtime.RequestScene(Runtime.BuildScenes[sceneBuildIndex]); }
        public static Scene GetActiveScene() { return new Scene(Runtime.ActiveScene); }

        internal static void RaiseSceneLoaded(Scene scene)
        {
            Action<Scene, LoadSceneMode> handlers = sceneLoaded;
            if (handlers == null)
            {
                return;
            }
            foreach (Action<Scene, LoadSceneMode> handler in handlers.GetInvocationList())
            {
                Runtime.Guard(() => handler(scene, LoadSceneMode.Single));
            }
        }

        internal static void ClearHandlers() { sceneLoaded = null; }
    }
}
