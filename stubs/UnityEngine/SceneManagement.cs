// Stand-in for UnityEngine.SceneManagement (not Unity's code): scenes are built by the builders that the host
// registers with EngineHost.RegisterScene; a load takes effect at the end of the frame.
namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene() => new Scene { name = World.activeScene };
        public static void LoadScene(string sceneName) => World.RequestLoad(sceneName);
        public static AsyncOperation LoadSceneAsync(string sceneName) => World.RequestLoad(sceneName);
    }
}
