// Stand-in for the Unity engine: only what src/ calls, plus EngineLoop.Frame, which plays one frame
// of Unity's loop. It renders nothing.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        public static implicit operator bool(Object obj) { return (object)obj != null && !obj.destroyed; }

        /// <summary>
        /// Unity copies the original with all its components; this stub makes a new, empty
        /// GameObject that only takes the "(Clone)" name.
        /// </summary>
        public static GameObject Instantiate(GameObject original) { return new GameObject(original.name + "(Clone)"); }

        public static void Destroy(Object obj)
        {
            // Unity destroys the object only after the current Update loop; here it is marked at
            // once, so it tests false straight away.
            obj.destroyed = true;
            GameObject gameObject = obj as GameObject;
            if (gameObject != null) gameObject.components.ForEach(c => c.destroyed = true);
        }
    }

    public class GameObject : Object
    {
        internal static readonly List<GameObject> scene = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        public readonly Transform transform;

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            scene.Add(this);
        }

        /// <summary>Runs the new component's Awake, as Unity does.</summary>
        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this, name = name };
            components.Add(component);
            component.Call("Awake");
            return component;
        }

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            // The options argument is ignored; Unity reports an error under RequireReceiver when
            // no component has the method.
            foreach (Component component in components.ToArray()) component.Call(methodName, value);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        internal bool started;

        public Transform transform { get { return gameObject.transform; } }

        internal void Call(string methodName, params object[] args)
        {
            MethodInfo method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method != null) method.Invoke(this, args);
        }
    }

    public class MonoBehaviour : Component { }

    public class Renderer : Component { }

    public class Transform : Component
    {
        public Vector3 localScale = Vector3.one;
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

        public static Vector3 one { get { return new Vector3(1f, 1f, 1f); } }

        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
    }

    public static class Time
    {
        /// <summary>
        /// Unity's deltaTime is read-only and set by the engine; here EngineLoop.Frame writes it.
        /// </summary>
        public static float deltaTime;
        public static float timeScale = 1f;
    }

    public enum KeyCode { Escape = 27 }

    public static class Input
    {
        internal static KeyCode[] down = new KeyCode[0];

        public static bool GetKeyDown(KeyCode key) { return Array.IndexOf(down, key) >= 0; }
    }

    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }

        public static void LogWarning(object message) { Console.WriteLine(message); }
    }

    public static class Mathf
    {
        public static int FloorToInt(float f) { return (int)Math.Floor(f); }
    }

    /// <summary>The device: a 1280x720 screen at 320 dpi.</summary>
    public static class Screen
    {
        public static int width { get; } = 1280;
        public static int height { get; } = 720;
        public static float dpi { get; } = 320f;
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class RequireComponent : Attribute
    {
        /// <summary>
        /// The type is ignored; Unity adds the required component when the script is added.
        /// </summary>
        public RequireComponent(Type type) { }
    }

    public class HideInInspector : Attribute { }

    public static class EngineLoop
    {
        /// <summary>
        /// One frame: the given keys are down, deltaTime is seconds scaled by timeScale, Start runs once
        /// on each live component before its first Update, then Update runs on each live component.
        /// </summary>
        public static void Frame(float seconds, params KeyCode[] keys)
        {
            Input.down = keys;
            Time.deltaTime = seconds * Time.timeScale;
            List<Component> live = new List<Component>();
            foreach (GameObject gameObject in GameObject.scene.ToArray()) live.AddRange(gameObject.components);
            foreach (Component component in live)
            {
                if (component && !component.started)
                {
                    component.started = true;
                    component.Call("Start");
                }
            }
            foreach (Component component in live)
            {
                if (component) component.Call("Update");
            }
        }
    }
}
