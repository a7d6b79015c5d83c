// Stand-in for Unity's SceneManager, Scene and LoadSceneMode: the active scene's name and the sceneLoaded event.
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    /// <summary>A loaded scene.</summary>
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public enum LoadSceneMode
    {
        Single,
        Additive,
    }

    /// <summary>No scene content is loaded here: loading names the active scene and raises sceneLoaded.</summary>
    public static class SceneManager
    {
        static string active = "MainMenu";

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() => new Scene { name = active };
        public static void LoadScene(string sceneName) => Host.LoadScene(sceneName);

        internal static void Loaded(string sceneName)
        {
            active = sceneName;
            sceneLoaded?.Invoke(GetActiveScene(), LoadSceneMode.Single);
        }

        internal static void Reset()
        {
            active = "MainMenu";
            sceneLoaded = null;
        }
    }
}
