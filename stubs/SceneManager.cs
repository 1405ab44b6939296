// Stand-in for Unity's scene manager: scenes are names in a build order that the host sets, and the
// host builds each scene's objects when it is loaded.
using System;

namespace UnityEngine.SceneManagement
{
    public struct Scene { public string name; public int buildIndex; }

    public static class SceneManager
    {
        public static string[] scenesInBuild = { };
        public static event Action<Scene> sceneLoaded;
        internal static string pending;
        static Scene active;

        public static int sceneCountInBuildSettings => scenesInBuild.Length;
        public static Scene GetActiveScene() => active;
        /// <summary>The load completes at the start of the next frame.</summary>
        public static void LoadScene(string sceneName) => pending = sceneName;
        public static void LoadScene(int sceneBuildIndex) => pending = scenesInBuild[sceneBuildIndex];

        internal static void Load()
        {
            active = new Scene { name = pending, buildIndex = Array.IndexOf(scenesInBuild, pending) };
            pending = null;
            sceneLoaded?.Invoke(active);
        }
    }
}
