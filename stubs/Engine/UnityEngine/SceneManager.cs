// Stand-in for the Unity engine (UnityEngine.SceneManagement, AsyncOperation): loads come from EngineLoop.SceneTable.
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
        readonly string _name;
        internal Scene(string name) { _name = name; }
        public string name { get { return _name; } }
    }

    // A load happens at the start of the next frame: the objects not kept by DontDestroyOnLoad go first.
    public static class SceneManager
    {
        public static void LoadScene(string sceneName) { EngineLoop.QueueLoad(sceneName, null); }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            var op = new AsyncOperation();
            EngineLoop.QueueLoad(sceneName, op);
            return op;
        }

        public static Scene GetActiveScene() { return new Scene(EngineLoop._activeScene); }
    }
}
