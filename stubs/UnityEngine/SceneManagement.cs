// Stand-in for Unity's SceneManager and AsyncOperation: scenes are built by actions registered with EngineHost.RegisterScene.
namespace UnityEngine
{
    // progress rises by 0.3 a frame up to 0.9; with allowSceneActivation the scene loads at the end of that frame, then progress is 1 and isDone true.
    public class AsyncOperation : YieldInstruction
    {
        internal string sceneName;
        internal int steps;

        public float progress { get; internal set; }
        public bool isDone { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // From a script during a frame the load happens at the end of that frame; from the host outside a frame at once.
        public static void LoadScene(string sceneName)
        {
            Engine.LoadScene(sceneName);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            return Engine.LoadSceneAsync(sceneName);
        }
    }
}
