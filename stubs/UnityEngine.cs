// Stand-in for the Unity engine, which can't be had here: only what the plug-in and its start use.
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        /// <summary>
        /// Unlike Unity, where a destroyed object counts as false, this only checks for null.
        /// </summary>
        public static implicit operator bool(Object obj) => obj is not null;
    }

    public class MonoBehaviour : Object
    {
    }

    public class GameObject : Object
    {
        // Creates the component and sends it Awake, as Unity does.
        public T AddComponent<T>() where T : MonoBehaviour, new()
        {
            T component = new T();
            typeof(T).GetMethod("Awake", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(component, null);
            return component;
        }
    }
}
