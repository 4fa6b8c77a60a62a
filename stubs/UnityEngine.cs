// Stand-in for the game engine (UnityEngine): only the members that the plugin and its skill state use.
// There is no scene, physics or rendering; an object is a name and a list of components.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        // Removes a component from its object at once, as the engine does.
        public static void DestroyImmediate(Object obj)
        {
            Component component = (Component)obj;
            component.gameObject.components.Remove(component);
        }
    }

    public class GameObject : Object
    {
        public List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            // As in the engine, assets can't be loaded while a component is being constructed.
            Resources.loadAllowed = false;
            T component;
            try
            {
                component = new T();
            }
            finally
            {
                Resources.loadAllowed = true;
            }
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T[] GetComponents<T>()
        {
            return components.OfType<T>().ToArray();
        }

        // Objects here have no child objects, so the children's components are the object's own.
        public T GetComponentInChildren<T>()
        {
            return GetComponent<T>();
        }

        public T[] GetComponentsInChildren<T>()
        {
            return GetComponents<T>();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;

        // A copy of this component for a cloned object; fields keep the references they hold.
        public Component Copy()
        {
            return (Component)MemberwiseClone();
        }
    }

    public class Transform : Component
    {
    }

    public class MonoBehaviour : Component
    {
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject, new()
        {
            return new T();
        }
    }

    public class Sprite : Object
    {
    }

    public struct Color
    {
        public float r, g, b;

        public Color(float r, float g, float b)
        {
            this.r = r;
            this.g = g;
            this.b = b;
        }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }
    }

    public struct Ray
    {
        public Vector3 origin, direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction;
        }
    }

    public struct LayerMask
    {
    }

    public static class Time
    {
        public static float fixedDeltaTime = 0.02f;
    }

    // Serves the game's stock assets by path, ignoring case, and null where there is none.
    public static class Resources
    {
        public static Dictionary<string, Object> assets = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);
        public static bool loadAllowed = true;

        public static T Load<T>(string path) where T : Object
        {
            if (!loadAllowed)
            {
                throw new InvalidOperationException("Load is not allowed in a component constructor or field initializer; call it in Awake.");
            }
            assets.TryGetValue(path, out Object asset);
            return asset as T;
        }
    }
}
