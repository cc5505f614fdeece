// A stand-in for the Unity engine: objects, components and their cloning, as far as the game's scripts use them.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeFieldAttribute : Attribute
    {
    }

    public class Object
    {
        public static GameObject Instantiate(GameObject original)
        {
            return Instantiate(original, null);
        }

        public static GameObject Instantiate(GameObject original, Transform parent)
        {
            GameObject clone = Clone(original, parent);
            clone.name += "(Clone)";
            return clone;
        }

        static GameObject Clone(GameObject original, Transform parent)
        {
            GameObject clone = new GameObject(original.name);
            clone.transform.position = original.transform.position;
            clone.transform.parent = parent;
            clone.SetActive(original.activeSelf);
            foreach (Component component in original.Components)
            {
                // MemberwiseClone copies references as they are, so a cloned component still
                // points at the original's objects. Unity remaps references inside the cloned
                // hierarchy.
                clone.Attach(component.Clone());
            }
            foreach (GameObject child in original.Children.ToList())
            {
                Clone(child, clone.transform);
            }
            return clone;
        }
    }

    public class GameObject : Object
    {
        bool _active = true;
        internal readonly List<Component> Components = new List<Component>();
        public string name;
        public readonly Transform transform = new Transform();

        public GameObject(string name)
        {
            this.name = name;
            transform.gameObject = this;
            EngineHost.Objects.Add(this);
        }

        public bool activeSelf { get => _active; }
        public bool activeInHierarchy { get => _active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }

        internal IEnumerable<GameObject> Children { get => EngineHost.Objects.Where(o => o.transform.parent == transform); }

        public void SetActive(bool value)
        {
            _active = value;
        }

        public T GetComponent<T>()
        {
            return Components.OfType<T>().FirstOrDefault();
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            Attach(component);
            return component;
        }

        internal void Attach(Component component)
        {
            component.gameObject = this;
            Components.Add(component);
            if (component is MonoBehaviour behaviour)
            {
                behaviour.Stage = 0;
                EngineHost.Behaviours.Add(behaviour);
            }
        }

        internal IEnumerable<GameObject> SelfAndBelow()
        {
            return new[] { this }.Concat(Children.ToList().SelectMany(child => child.SelfAndBelow()));
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get => gameObject.transform; }

        internal virtual Component Clone()
        {
            return (Component)MemberwiseClone();
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public T GetComponentInParent<T>()
        {
            for (Transform current = transform; current != null; current = current.parent)
            {
                T found = current.gameObject.GetComponent<T>();
                if (found != null)
                {
                    return found;
                }
            }
            return default;
        }

        public T[] GetComponentsInChildren<T>()
        {
            // Inactive objects are included here. Unity's parameterless GetComponentsInChildren
            // skips them.
            return gameObject.SelfAndBelow().SelectMany(o => o.Components.OfType<T>()).ToArray();
        }

        public void SendMessage(string methodName)
        {
            foreach (MonoBehaviour behaviour in gameObject.Components.OfType<MonoBehaviour>().ToList())
            {
                // An object with no such method is silently ignored. Unity's default SendMessage
                // logs an error when nothing receives it.
                EngineHost.Call(behaviour, methodName);
            }
        }
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Transform parent;
    }

    public class MonoBehaviour : Component
    {
        /// <summary>
        /// 0 until Awake has run, 1 until Start has run, then 2.
        /// </summary>
        internal int Stage;
    }
}
