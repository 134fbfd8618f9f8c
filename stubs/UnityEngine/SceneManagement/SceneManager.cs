// Stand-in for Unity's UnityEngine.SceneManagement.SceneManager: loading a scene only logs its name.
namespace UnityEngine.SceneManagement
{
    /// <summary>
    /// Scene loading (logged only).
    /// </summary>
    public static class SceneManager
    {
        public static void LoadScene(string sceneName) => Debug.Log("LoadScene " + sceneName);
    }
}
