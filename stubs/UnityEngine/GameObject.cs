// Stand-in for the Unity engine's objects and components: not the engine, only the members that
// the game's scripts and the example host call. The host builds the scene and sends the messages.
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class GameObject
    {
        public string name;
        public Transform transform;
        List<Component> components_ = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            components_.Add(component);
            return component;
        }

        public T GetComponent<T>() where T : Component
        {
            foreach (Component component in components_)
                if (component is T found)
                    return found;
            return null;
        }

        /// <summary>Calls the named method, private ones too, on each MonoBehaviour of this object.</summary>
        public void SendMessage(string methodName)
        {
            foreach (Component component in components_.ToArray())
                if (component is MonoBehaviour)
                    component.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                        ?.Invoke(component, null);
        }
    }

    public class Component
    {
        public GameObject gameObject;
        public Transform transform { get { return gameObject.transform; } }
        public string name { get { return gameObject.name; } }
        /// <summary>The old shortcut for the object's AudioSource.</summary>
        public AudioSource audio { get { return GetComponent<AudioSource>(); } }

        public T GetComponent<T>() where T : Component
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class MonoBehaviour : Component
    {
    }

    public class Transform : Component
    {
        public Vector3 position;
    }

    public class BoxCollider : Component
    {
        public Vector3 size = new Vector3(1, 1, 1);

        public BoxCollider()
        {
            Physics.colliders.Add(this);
        }
    }

    public struct Ray
    {
        public Vector3 origin;
    }

    public struct RaycastHit
    {
        public BoxCollider collider;
    }

    public class Camera
    {
        public static Camera main = new Camera();

        /// <summary>One screen pixel is one world unit, so the ray starts at the screen point.</summary>
        public Ray ScreenPointToRay(Vector3 position)
        {
            return new Ray { origin = position };
        }
    }

    public static class Physics
    {
        /// <summary>Every BoxCollider of the scene; the host clears it when it builds a new scene.</summary>
        public static List<BoxCollider> colliders = new List<BoxCollider>();

        /// <summary>Hits the first collider whose box, centred on its object, holds the ray's point.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            hitInfo = new RaycastHit();
            foreach (BoxCollider box in colliders)
            {
                Vector3 centre = box.transform.position;
                if (System.Math.Abs(ray.origin.x - centre.x) <= box.size.x / 2 && System.Math.Abs(ray.origin.y - centre.y) <= box.size.y / 2)
                {
                    hitInfo.collider = box;
                    return true;
                }
            }
            return false;
        }
    }
}
