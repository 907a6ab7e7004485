// Stand-in for the Unity engine, not the engine: scenes are not built, so loading one only makes it
// the active scene; the scripts clear the old objects themselves.
namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single }

    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        static Scene active;

        public static Scene GetActiveScene() => active;

        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single) =>
            active = new Scene { name = sceneName };
    }
}
