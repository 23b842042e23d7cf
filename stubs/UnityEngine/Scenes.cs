// Stand-in for the Unity engine's SceneManager: scenes are the host's builders, loaded at the end of the frame (host for the game's scripts; not Unity's code).
namespace UnityEngine
{
    public class AsyncOperation
    {
        public bool isDone { get; private set; }
        public float progress { get; private set; }
        public bool allowSceneActivation { get; set; } = true;

        internal void Done()
        {
            isDone = true;
            progress = 1;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name => UnityHost.SceneName(buildIndex);
        public int buildIndex { get; internal set; }
    }

    public static class SceneManager
    {
        public static void LoadScene(int buildIndex) => UnityHost.PendingLoad = buildIndex;

        public static void LoadScene(string name)
        {
            int index = UnityHost.SceneIndexOf(name);
            if (index < 0) Debug.LogError("Scene '" + name + "' is not registered");
            else LoadScene(index);
        }

        public static AsyncOperation LoadSceneAsync(string name)
        {
            LoadScene(name);
            return UnityHost.PendingOperation = new AsyncOperation();
        }

        public static Scene GetActiveScene() => new Scene { buildIndex = UnityHost.SceneIndex };
    }
}
