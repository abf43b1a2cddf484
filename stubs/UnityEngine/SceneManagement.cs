// A plain stand-in for the Unity engine: UI text, and scene loading that the host is told of.
using System;

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
        public Color color;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static Action<string> sceneLoaded;

        public static void LoadScene(string sceneName)
        {
            Engine.Clear();
            sceneLoaded(sceneName);
        }

        /// <summary>
        /// Loads at once, unlike Unity, which finishes loading on a later frame.
        /// </summary>
        public static void LoadSceneAsync(string sceneName) => LoadScene(sceneName);
    }
}
