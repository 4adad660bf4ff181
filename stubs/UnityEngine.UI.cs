// Stand-in for Unity's UI and scene loading: Text, Button and Dropdown as plain fields; LoadScene keeps the scene's name.
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class Text : Component { public string text; }

    public class Button : Component { public bool interactable = true; }

    public class Dropdown : Component
    {
        public List<string> options = new List<string>();
        /// <summary>
        /// Setting value fires no onValueChanged here, unlike Unity.
        /// </summary>
        public int value;
        public void AddOptions(List<string> options) => this.options.AddRange(options);
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static string loaded_scene;
        public static void LoadScene(string sceneName) => loaded_scene = sceneName;
    }
}
