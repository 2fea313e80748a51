// A plain stand-in for the Unity engine: objects, components, the frame loop, time, input and saved
// values, with only what the game's scripts and the example host call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        // False for null and for objects of a scene that was unloaded, as in Unity.
        public static implicit operator bool(Object o) => o is { destroyed: false };
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public readonly Transform transform;
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            PlayerLoop.objects.Add(this);
        }

        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public void SetActive(bool value)
        {
            activeSelf = value;
            Console.WriteLine($"{name}: {(value ? "shown" : "hidden")}");
        }

        public void SendMessage(string method, object value = null)
        {
            // This stub calls the method whether or not the object is active, and reports nothing
            // when no behaviour has the method. Unity does not send messages to inactive objects
            // and by default reports a missing receiver.
            foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToList())
                PlayerLoop.Call(behaviour, method, value);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public bool CompareTag(string tag) => gameObject.tag == tag;
        internal void Print(string what) => Console.WriteLine($"{gameObject.name}: {what}");
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Vector3 localScale = new Vector3(1, 1, 1);
        public Transform parent;
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
        public bool isActiveAndEnabled => enabled && gameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, on, started;

        // Runs to the first yield at once; the loop resumes it when its wait is over.
        public void StartCoroutine(IEnumerator routine) => PlayerLoop.Resume(routine);

        public void Invoke(string method, float delay) => StartCoroutine(Later(method, delay));

        IEnumerator Later(string method, float delay)
        {
            yield return new WaitForSeconds(delay);
            PlayerLoop.Call(this, method);
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    public class WaitForSeconds
    {
        public readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    /// <summary>
    /// Stands in for Unity's player loop: one Frame call is one frame of fixed length times
    /// Time.timeScale. Callbacks are the scripts' own methods, found by name.
    /// </summary>
    public static class PlayerLoop
    {
        public static readonly List<GameObject> objects = new List<GameObject>();
        /// <summary>
        /// Coroutines here belong to no behaviour: deactivating the object that started one does
        /// not stop it, and only a scene load clears them. Unity stops a behaviour's coroutines
        /// when its object is deactivated.
        /// </summary>
        static List<(IEnumerator routine, float wake)> routines = new List<(IEnumerator, float)>();

        internal static List<T> All<T>() => objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>()).ToList();

        public static void Frame()
        {
            Time.time += Time.deltaTime;
            Activate();
            // FixedUpdate runs exactly once per frame with the same step as Update. Unity runs it
            // on its own fixed timestep, zero or more times per frame.
            Send("FixedUpdate");
            Physics2D.Simulate(Time.deltaTime);
            Send("Update");
            List<(IEnumerator routine, float wake)> waiting = routines;
            routines = new List<(IEnumerator, float)>();
            foreach ((IEnumerator routine, float wake) in waiting)
            {
                if (wake <= Time.time)
                    Resume(routine);
                else
                    routines.Add((routine, wake));
            }
            Input.EndFrame();
            if (SceneManager.pending is int index)
                Load(index);
        }

        // Awake, OnEnable and OnDisable for behaviours whose object or flag changed, then Start.
        static void Activate()
        {
            foreach (MonoBehaviour behaviour in objects.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList())
            {
                if (!behaviour.awoken && behaviour.gameObject.activeInHierarchy)
                {
                    behaviour.awoken = true;
                    Call(behaviour, "Awake");
                }
                if (behaviour.on != behaviour.isActiveAndEnabled)
                {
                    behaviour.on = !behaviour.on;
                    Call(behaviour, behaviour.on ? "OnEnable" : "OnDisable");
                }
            }
            foreach (MonoBehaviour behaviour in All<MonoBehaviour>().Where(b => b.on && !b.started))
            {
                behaviour.started = true;
                Call(behaviour, "Start");
            }
        }

        static void Load(int index)
        {
            SceneManager.pending = null;
            // Load sends OnDisable but never OnDestroy to the old scene's behaviours, whereas
            // Unity also calls OnDestroy.
            Send("OnDisable");
            foreach (GameObject o in objects)
            {
                o.destroyed = true;
                o.components.ForEach(c => c.destroyed = true);
            }
            objects.Clear();
            routines.Clear();
            SceneManager.active = new Scene { buildIndex = index };
            Console.WriteLine($"Scene {index} loaded");
            SceneManager.builders[index]();
            Activate();
        }

        static void Send(string method)
        {
            foreach (MonoBehaviour behaviour in All<MonoBehaviour>().Where(b => b.on))
                Call(behaviour, method);
        }

        internal static void Call(MonoBehaviour behaviour, string method, params object[] args)
        {
            MethodInfo info = behaviour.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DoNotWrapExceptions);
            info?.Invoke(behaviour, info.GetParameters().Length == 0 ? null : args);
        }

        internal static void Resume(IEnumerator routine)
        {
            if (routine.MoveNext())
                routines.Add((routine, Time.time + (routine.Current is WaitForSeconds wait ? wait.seconds : 0)));
        }
    }

    public static class Time
    {
        public static float timeScale = 1;
        /// <summary>
        /// The step is always 0.02 seconds times timeScale, whereas Unity measures the real time
        /// each frame took.
        /// </summary>
        public static float deltaTime => 0.02f * timeScale;
        public static float time { get; internal set; }
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();
        public static float Range(float min, float max) => min + random.NextSingle() * (max - min);
    }

    public enum KeyCode
    {
        Escape
    }

    /// <summary>
    /// The host sets the mouse and keys; the Down and Up queries report the changes since the last frame.
    /// </summary>
    public static class Input
    {
        public static Vector3 mousePosition;
        static readonly HashSet<int> held = new HashSet<int>(), before = new HashSet<int>();
        static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();

        public static void SetMouseButton(int button, bool down)
        {
            if (down)
                held.Add(button);
            else
                held.Remove(button);
        }

        public static void PressKey(KeyCode key) => pressed.Add(key);
        public static bool GetMouseButtonDown(int button) => held.Contains(button) && !before.Contains(button);
        public static bool GetMouseButtonUp(int button) => !held.Contains(button) && before.Contains(button);
        public static bool GetKeyDown(KeyCode key) => pressed.Contains(key);

        internal static void EndFrame()
        {
            before.Clear();
            before.UnionWith(held);
            pressed.Clear();
        }
    }

    /// <summary>
    /// Saved values, kept in memory.
    /// </summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, int> values = new Dictionary<string, int>();
        public static int GetInt(string key) => values.GetValueOrDefault(key);
        public static void DeleteAll() => values.Clear();

        public static void SetInt(string key, int value)
        {
            values[key] = value;
            Console.WriteLine($"PlayerPrefs: {key} = {value} saved");
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex;
    }

    /// <summary>
    /// A load takes effect at the end of the frame, through the builder the host registered for that
    /// build index.
    /// </summary>
    public static class SceneManager
    {
        public static readonly Dictionary<int, Action> builders = new Dictionary<int, Action>();
        internal static int? pending;
        internal static Scene active;
        public static Scene GetActiveScene() => active;
        public static void LoadScene(int buildIndex) => pending = buildIndex;
    }
}
