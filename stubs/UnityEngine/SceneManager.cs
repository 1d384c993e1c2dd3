// Stand-in for the Unity engine's UnityEngine.SceneManagement: not the engine. Scenes are built by the
// builders that the start registers (EngineLoop.AddScene); LoadScene takes effect at the end of the frame,
// destroys every object not kept by DontDestroyOnLoad and runs the scene's builder. One scene is loaded at
// a time.
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        internal Scene(int _BuildIndex, string _Name)
        {
            buildIndex = _BuildIndex;
            name = _Name;
        }

        public string name { get; }
        public int buildIndex { get; }
    }

    public static class SceneManager
    {
        public static int sceneCount => EngineLoop.SceneCount;

        public static Scene GetSceneAt(int index) => EngineLoop.SceneAt(EngineLoop.ActiveScene);

        public static void LoadScene(string sceneName) => EngineLoop.RequestLoad(sceneName);

        public static void LoadScene(int sceneBuildIndex) => EngineLoop.RequestLoad(sceneBuildIndex);
    }
}
