// Stand-in for the Unity engine (UnityEngine.Object), which can't be had here: not rebuilt, only the
// members the scripts and the example call.
namespace UnityEngine
{
    public class Object
    {
        public string name;

        /// <summary>
        /// Clones a GameObject with its components and children under the parent, and sends the
        /// clone Awake as Unity does.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            GameObject copy = (original as GameObject).Clone(parent);
            copy.transform.position = position;
            copy.SendMessage("Awake");
            return copy as T;
        }

        /// <summary>
        /// The object and its children stay when the next scene loads.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
            (target as GameObject).keptOnLoad = true;
        }
    }
}
