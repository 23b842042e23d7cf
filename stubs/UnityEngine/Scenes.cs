// Stand-in for the Unity engine's SceneManager: scenes are the host's builders, loaded at the end of the frame (host for the game's scripts; not Unity's code).
namespace UnityEngine
{
    public class AsyncOperation { }
}

namespace UnityEngine.SceneManagement
{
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
            return new AsyncOperation();
        }
    }
}
