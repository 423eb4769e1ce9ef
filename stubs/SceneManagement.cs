// Stand-in for UnityEngine.SceneManagement: the build list that the host gives (Host.SetScenes),
// the active scene, and loading at the end of the frame.
using System;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    /// <summary>
    /// Only Single is defined in this stub; Unity's LoadSceneMode also has Additive.
    /// </summary>
    public enum LoadSceneMode
    {
        Single
    }

    public struct Scene
    {
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
    }

    public static class SceneManager
    {
        internal static (string name, Action build)[] buildList = new (string, Action)[0];
        private static Scene activeScene;
        private static int? pendingIndex;

        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        public static int sceneCountInBuildSettings
        {
            get { return buildList.Length; }
        }

        public static Scene GetActiveScene()
        {
            // Before any load this stub returns a default Scene with a null name and index 0,
            // unlike Unity, where a scene is always active.
            return activeScene;
        }

        public static void LoadScene(int sceneBuildIndex)
        {
            pendingIndex = sceneBuildIndex;
        }

        public static void LoadScene(string sceneName)
        {
            pendingIndex = Array.FindIndex(buildList, scene => scene.name == sceneName);
        }

        // Everything not kept by DontDestroyOnLoad goes, then the scene is built and announced.
        internal static void LoadPending()
        {
            if (pendingIndex == null)
            {
                return;
            }
            int index = pendingIndex.Value;
            pendingIndex = null;
            foreach (GameObject gameObject in Host.objects.Where(o => !o.keptOnLoad && o.transform.parent == null).ToList())
            {
                Host.DestroyNow(gameObject);
            }
            activeScene = new Scene { name = buildList[index].name, buildIndex = index };
            buildList[index].build();
            sceneLoaded?.Invoke(activeScene, LoadSceneMode.Single);
        }
    }
}
