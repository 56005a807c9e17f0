// Stand-in for Unity's UI components (UnityEngine.UI), the scene manager
// (UnityEngine.SceneManagement) and the TMPro namespace, which the scripts name but never use.
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
        public Color color = new Color(0, 0, 0);
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
        public Color color = new Color(1, 1, 1);
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>
        /// The build index that LoadScene asked for, -1 for none: the host loads it after the
        /// current input, as Unity loads at the next frame.
        /// </summary>
        public static int requestedScene = -1;

        public static void LoadScene(int sceneBuildIndex)
        {
            requestedScene = sceneBuildIndex;
        }
    }
}

namespace TMPro
{
    // Only so that the namespace exists: the scripts name it and use nothing in it.
    internal class Namespace
    {
    }
}
