// Stand-in for Unity's GameObject: components, child objects, Find by name and SendMessage.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class GameObject : Object
    {
        /// <summary>
        /// Every object of the loaded scene, children included, and those kept with DontDestroyOnLoad.
        /// </summary>
        public static List<GameObject> live = new List<GameObject>();

        public bool keptOnLoad;
        public Transform transform;
        private List<Component> components = new List<Component>();
        private bool active = true;

        public GameObject(string name = "GameObject")
        {
            this.name = name;
            AddComponent<Transform>();
            live.Add(this);
        }

        public bool activeSelf
        {
            get { return active; }
        }

        public bool activeInHierarchy
        {
            get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        /// <summary>
        /// Only the flag changes here; Unity's SetActive also calls OnEnable or OnDisable on the
        /// object's scripts when the state changes.
        /// </summary>
        public void SetActive(bool value)
        {
            active = value;
        }

        /// <summary>
        /// A RectTransform takes the place of the Transform, as in Unity.
        /// </summary>
        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            if (component is Transform newTransform)
            {
                if (transform != null)
                {
                    newTransform.parent = transform.parent;
                    components.Remove(transform);
                }
                transform = newTransform;
            }
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() where T : class
        {
            foreach (Component component in components)
            {
                if (component is T found)
                {
                    return found;
                }
            }
            return null;
        }

        public T GetComponentInParent<T>() where T : class
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                T found = t.gameObject.GetComponent<T>();
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        /// <summary>
        /// This stub searches inactive children and an inactive self too; Unity's
        /// GetComponentInChildren without includeInactive skips components on inactive GameObjects.
        /// </summary>
        public T GetComponentInChildren<T>() where T : class
        {
            T found = GetComponent<T>();
            for (int i = 0; found == null && i < transform.childCount; i++)
            {
                found = transform.GetChild(i).gameObject.GetComponentInChildren<T>();
            }
            return found;
        }

        public static GameObject Find(string name)
        {
            return live.Find(o => o.name == name && o.activeInHierarchy);
        }

        /// <summary>
        /// Calls the method of that name, public or not, on each component that has one.
        /// </summary>
        public void SendMessage(string methodName, object value = null)
        {
            object[] args = value == null ? new object[0] : new object[] { value };
            foreach (Component component in components.ToArray())
            {
                MethodInfo method = component.GetType().GetMethod(methodName,
                    BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null,
                    Array.ConvertAll(args, a => a.GetType()), null);
                // When no component has the method nothing happens here; Unity's SendMessage, with
                // its default RequireReceiver option, logs an error in that case.
                method?.Invoke(component, args);
            }
        }

        internal GameObject Clone(Transform parent)
        {
            GameObject copy = new GameObject(name);
            copy.components.Clear();
            foreach (Component component in components)
            {
                Component clone = component.Copy(copy);
                copy.components.Add(clone);
                if (clone is Transform t)
                {
                    copy.transform = t;
                }
            }
            copy.transform.parent = parent;
            copy.active = active;
            for (int i = 0; i < transform.childCount; i++)
            {
                transform.GetChild(i).gameObject.Clone(copy.transform);
            }
            return copy;
        }
    }
}
