// Stand-in for UnityEngine.SceneManagement: the game imports the namespace and calls nothing of it;
// the one scene is the one the start (example/) builds.
namespace UnityEngine.SceneManagement
{
    /// <summary>
    /// This class is empty and internal here, unlike Unity's public SceneManager with its scene
    /// loading and queries.
    /// </summary>
    internal static class SceneManager { }
}
