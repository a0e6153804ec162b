// Stands in for the Unity engine: only the members that the game's scripts, the start and the
// tests use, doing the engine's work that the scripts rest on (objects, components, the frame
// loop, Invoke, coroutines, time and PlayerPrefs). Host at the bottom is the player loop's part.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        /// <summary>
        /// Only a null reference tests false here; in Unity a destroyed object also tests false.
        /// </summary>
        public static implicit operator bool(Object o) { return !ReferenceEquals(o, null); }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        public Transform transform;
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy { get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Host.objects.Add(this);
        }

        /// <summary>
        /// Only the flag changes here: no OnEnable or OnDisable is called and coroutines keep
        /// running, whereas Unity stops them when the object is deactivated.
        /// </summary>
        public void SetActive(bool value) { activeSelf = value; }

        /// <summary>
        /// Awake waits for the next Host.Frame here, whereas Unity calls it inside AddComponent on
        /// an active object.
        /// </summary>
        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this, name = name };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() where T : Component { return components.OfType<T>().FirstOrDefault(); }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform { get { return gameObject.transform; } }

        public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
    }

    public struct Vector3
    {
        public float x, y, z;
    }

    public class Transform : Component
    {
        public Transform parent;
        readonly List<Transform> children = new List<Transform>();
        /// <summary>
        /// Each position stands alone: moving a parent does not move its children, unlike Unity's
        /// world position.
        /// </summary>
        public Vector3 position { get; set; }

        public void SetParent(Transform parent)
        {
            this.parent = parent;
            parent.children.Add(this);
        }

        /// <summary>Walks the children by name along a path such as "a/b/c"; null when one is missing.</summary>
        public Transform FindChild(string path)
        {
            Transform found = this;
            foreach (string part in path.Split('/'))
                found = found?.children.Find(child => child.name == part);
            return found;
        }
    }

    public class Texture : Object { }

    public class Material
    {
        public Texture mainTexture;
    }

    public class Renderer : Component
    {
        public Material material = new Material();
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken, started;

        public static void print(object message) { Console.WriteLine(message); }

        internal object Call(string method)
        {
            return GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, null);
        }

        public void Invoke(string method, float delay)
        {
            Host.invokes.Add((this, method, Time.time + delay));
        }

        public void StartCoroutine(string method)
        {
            Host.Step((IEnumerator)Call(method));
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    public class WaitForSeconds
    {
        public readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public static class Time
    {
        public static float timeScale = 1;
        public static float deltaTime { get; internal set; }
        public static float realtimeSinceStartup { get; internal set; }
        /// <summary>Scaled seconds since the scene started.</summary>
        public static float time { get; internal set; }
    }

    public static class Mathf
    {
        public static int Min(int a, int b) { return Math.Min(a, b); }
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Values live in memory only and are lost when the process ends, whereas Unity saves them
        /// to storage.
        /// </summary>
        static readonly Dictionary<string, int> ints = new Dictionary<string, int>();

        public static int GetInt(string key, int defaultValue = 0) { return ints.TryGetValue(key, out int value) ? value : defaultValue; }
        public static void SetInt(string key, int value) { ints[key] = value; }
        public static void DeleteAll() { ints.Clear(); }
    }

    public class AudioListener
    {
        public static float volume = 1;
    }

    public enum KeyCode { Escape = 27 }

    public static class Input
    {
        internal static KeyCode? down;

        public static bool GetKeyDown(KeyCode key) { return down == key; }
    }

    public static class Application
    {
        public static string loadedLevelName = "";

        /// <summary>There are no scene files: records the name as the loaded level and says so.</summary>
        public static void LoadLevel(string name)
        {
            loadedLevelName = name;
            Console.WriteLine("load level " + name);
        }
    }

    /// <summary>
    /// The host's part, what the Unity player loop does: the scene's objects, a frame of the loop,
    /// a key press for the next frame, and clearing the scene and the clock.
    /// </summary>
    public static class Host
    {
        public static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<(MonoBehaviour behaviour, string method, float due)> invokes = new List<(MonoBehaviour, string, float)>();
        static readonly List<(IEnumerator routine, float due)> coroutines = new List<(IEnumerator, float)>();
        static KeyCode? pressed;

        public static void Press(KeyCode key) { pressed = key; }

        /// <summary>Runs one frame of the given real seconds: Awake and Start where due, Update, due Invokes, then one step of each coroutine that was waiting.</summary>
        public static void Frame(float seconds)
        {
            Time.realtimeSinceStartup += seconds;
            Time.deltaTime = seconds * Time.timeScale;
            Time.time += Time.deltaTime;
            Input.down = pressed;
            pressed = null;
            var waiting = coroutines.ToArray();
            var behaviours = objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
            foreach (MonoBehaviour behaviour in behaviours.Where(b => !b.awoken))
            {
                behaviour.awoken = true;
                behaviour.Call("Awake");
            }
            foreach (MonoBehaviour behaviour in behaviours.Where(b => !b.started))
            {
                behaviour.started = true;
                behaviour.Call("Start");
            }
            foreach (MonoBehaviour behaviour in behaviours)
                behaviour.Call("Update");
            foreach (var invoke in invokes.ToArray())
            {
                if (invoke.due > Time.time)
                    continue;
                invokes.Remove(invoke);
                invoke.behaviour.Call(invoke.method);
            }
            foreach (var coroutine in waiting)
            {
                if (coroutine.due > Time.time)
                    continue;
                coroutines.Remove(coroutine);
                Step(coroutine.routine);
            }
            Input.down = null;
        }

        internal static void Step(IEnumerator routine)
        {
            if (routine.MoveNext())
                coroutines.Add((routine, Time.time + ((routine.Current as WaitForSeconds)?.seconds ?? 0)));
        }

        public static void Clear()
        {
            objects.Clear();
            invokes.Clear();
            coroutines.Clear();
            pressed = null;
            Time.timeScale = 1;
            Time.deltaTime = Time.realtimeSinceStartup = Time.time = 0;
        }
    }
}
