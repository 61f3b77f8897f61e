// Stand-in for the Unity engine: objects, components, transforms, behaviours and one frame step.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }

        public static GameObject Instantiate(GameObject original, Transform parent)
        {
            var copy = new GameObject(original.name);
            copy.components.Clear();
            // Unlike Unity's Instantiate, the copied components get no Awake call here.
            foreach (var component in original.components) copy.Attach((Component)component.MemberwiseClone());
            // The copy starts with no children, whereas Unity clones the whole child hierarchy.
            copy.transform.children = new();
            copy.transform.parent = parent;
            parent.children.Add(copy.transform);
            return copy;
        }
    }

    public class GameObject : Object
    {
        internal List<Component> components = new();

        public GameObject(string name)
        {
            this.name = name;
            // Every object here gets a RectTransform; Unity gives a plain GameObject an ordinary
            // Transform.
            Attach(new RectTransform());
        }

        public Transform transform => GetComponent<Transform>();

        internal void Attach(Component component)
        {
            component.gameObject = this;
            components.Add(component);
            if (component is MonoBehaviour behaviour) MonoBehaviour.live.Add(behaviour);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T();
            Attach(component);
            component.Send("Awake");
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        internal void Send(string message) =>
            GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, null);
    }

    public class Transform : Component
    {
        internal Transform parent;
        internal List<Transform> children = new();

        /// <summary>
        /// Matches only a direct child's exact name; Unity's Find also accepts slash-separated
        /// paths.
        /// </summary>
        public Transform Find(string name) => children.FirstOrDefault(x => x.name == name);

        public void SetSiblingIndex(int index)
        {
            var siblings = parent.children;
            siblings.Remove(this);
            siblings.Insert(Math.Min(index, siblings.Count), this);
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 pivot;
        public Vector2 anchoredPosition;
    }

    public class MonoBehaviour : Component
    {
        internal static List<MonoBehaviour> live = new();

        // The engine's frame: Update on each live behaviour.
        public static void RunFrame()
        {
            foreach (var behaviour in live.ToList()) behaviour.Send("Update");
        }
    }

    public class ScriptableObject : Object
    {
    }

    public class AudioClip : Object
    {
    }

    public record struct Vector2(float x, float y);

    public record struct Vector4(float x, float y, float z, float w);

    public record struct Color(float r, float g, float b, float a)
    {
        public static Color yellow => new(1, 0.92f, 0.016f, 1);
    }

    public static class Input
    {
        // The mouse button that the host says was released this frame; -1 for none.
        public static int releasedButton = -1;

        public static bool GetMouseButtonUp(int button) => button == releasedButton;
    }
}

namespace UnityEngine.UI
{
    public class Button : MonoBehaviour
    {
        public bool interactable = true;
    }
}
