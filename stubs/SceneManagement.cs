// Stand-in for UnityEngine.SceneManagement: a load takes effect at the end of the frame, then sceneLoaded lets the host build the scene.
using System;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public enum LoadSceneMode { Single }

    public static class SceneManager
    {
        static Scene active;
        static string pending;
        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() => active;
        public static Scene GetSceneAt(int index) => active;
        public static void LoadScene(string sceneName) => pending = sceneName;

        /// <summary>Destroys every object not kept by DontDestroyOnLoad, names the new scene and raises sceneLoaded.</summary>
        internal static void EndOfFrame()
        {
            if (pending == null) return;
            foreach (GameObject gameObject in Host.Objects.Where(o => o.transform.parent == null && !o.kept).ToList())
                gameObject.Remove();
            active = new Scene { name = pending };
            pending = null;
            sceneLoaded?.Invoke(active, LoadSceneMode.Single);
        }

        internal static void Reset()
        {
            active = new Scene { name = "" };
            pending = null;
            sceneLoaded = null;
        }
    }
}
