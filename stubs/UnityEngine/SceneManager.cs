// Stand-in for Unity's scene loading (UnityEngine.SceneManagement: SceneManager, Scene): a load
// takes effect at the end of the frame, through the builder that the host registered for the name.
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        public static void LoadScene(string sceneName) { PlayerLoop.pendingScene = sceneName; }
        public static Scene GetActiveScene() { return new Scene { name = PlayerLoop.activeScene }; }
    }
}
