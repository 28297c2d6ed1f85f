// Stand-in for the Unity engine (UnityEngine, UnityEngine.UI, UnityEngine.SceneManagement), which
// can't run here. Only what the game's scripts call, plus what the host needs to build scenes and run
// frames: a plain list of objects and a frame loop, with no rendering, physics or real animation.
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

        public static implicit operator bool(Object o) => o != null;

        /// <summary>Copies a GameObject (the placeholders have no components) into the scene.</summary>
        public static Object Instantiate(Object original) =>
            new GameObject(original.name + "(Clone)") { tag = ((GameObject)original).tag };

        public static T FindObjectOfType<T>() where T : Component => FindObjectsOfType<T>().FirstOrDefault();

        /// <summary>Components of active objects only.</summary>
        public static T[] FindObjectsOfType<T>() where T : Component =>
            SceneManager.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public readonly Transform transform;
        internal readonly List<Component> components = new List<Component>();
        bool active = true;

        public GameObject(string name) : this(name, true) { }

        internal GameObject(string name, bool inScene)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            if (inScene) SceneManager.objects.Add(this);
        }

        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            active = value;
            SceneManager.Wake();
        }

        public static GameObject Find(string name) => SceneManager.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        public static GameObject FindWithTag(string tag) => SceneManager.objects.FirstOrDefault(g => g.tag == tag && g.activeInHierarchy);

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            SceneManager.Wake();
            return component;
        }

        public void SendMessage(string methodName, params object[] args)
        {
            foreach (Component c in components.ToList()) c.Call(methodName, args);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        internal bool awoken, started;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        internal void Call(string method, params object[] args) =>
            GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, args);
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        /// <summary>Calls the method after that many seconds of game time.</summary>
        public void Invoke(string methodName, float time) => SceneManager.Schedule(time, () => Call(methodName));

        public void StartCoroutine(IEnumerator routine)
        {
            if (routine.MoveNext())
                SceneManager.Schedule(routine.Current is WaitForSeconds wait ? wait.seconds : 0, () => StartCoroutine(routine));
        }

        public static void print(object message) => Debug.Log(message);
    }

    public class WaitForSeconds
    {
        public readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class Transform : Component
    {
        Transform parentTransform;
        readonly List<Transform> children = new List<Transform>();
        public Vector3 eulerAngles;

        public Transform parent
        {
            get => parentTransform;
            set { parentTransform?.children.Remove(this); parentTransform = value; value?.children.Add(this); }
        }

        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public void Rotate(Vector3 eulers) => eulerAngles = eulerAngles + eulers;
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 up => new Vector3(0, 1, 0);
        public static Vector3 operator *(Vector3 v, float f) => new Vector3(v.x * f, v.y * f, v.z * f);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public override string ToString() => "(" + x + ", " + y + ", " + z + ")";
    }

    public static class Time
    {
        public static float timeScale = 1;
        /// <summary>Game time of the last frame: its real length times timeScale.</summary>
        public static float deltaTime;
        public static float time;
    }

    public static class PlayerPrefs
    {
        public static readonly SortedDictionary<string, int> values = new SortedDictionary<string, int>(StringComparer.Ordinal);
        public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out int value) ? value : defaultValue;
        public static void SetInt(string key, int value) => values[key] = value;
        public static void DeleteAll() => values.Clear();
    }

    public static class Application
    {
        public static string loadedLevelName => SceneManager.current;
        public static int loadedLevel => SceneManager.buildList.IndexOf(SceneManager.current);
        /// <summary>The scene loads at the end of the frame.</summary>
        public static void LoadLevel(string name) => SceneManager.Request(name);
        public static void LoadLevel(int index) => LoadLevel(index < SceneManager.buildList.Count ? SceneManager.buildList[index] : "#" + index);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }

    public static class Resources
    {
        /// <summary>The art is missing: every resource is a blank placeholder, not in any scene.</summary>
        public static Object Load(string path) => new GameObject(path, false);
    }

    public class Camera : Behaviour
    {
        public static Camera main => FindObjectsOfType<Camera>().FirstOrDefault(c => c.tag == "MainCamera");
    }

    public class Collider : Component { }

    public class Collision
    {
        public readonly GameObject gameObject;
        public Collision(GameObject gameObject) { this.gameObject = gameObject; }
    }

    public class AudioSource : Behaviour
    {
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public class Animator : Behaviour
    {
        /// <summary>The animation event that the closing clip sends; the scene names it.</summary>
        public string closingEvent;

        /// <summary>A bool set true starts the closing clip: it ends the next frame and sends its event
        /// to its object's components.</summary>
        public void SetBool(string name, bool value)
        {
            if (value) SceneManager.Schedule(0, () => { if (gameObject.activeInHierarchy) gameObject.SendMessage(closingEvent); });
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour { public string text = ""; }
    public class Image : Behaviour { }
    public class Button : Behaviour { }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>The build list, the loaded scene's objects and the frame loop, which the host drives.</summary>
    public static class SceneManager
    {
        public static readonly List<string> buildList = new List<string>();
        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        /// <summary>Every object of the loaded scene, in the order it was made.</summary>
        public static readonly List<GameObject> objects = new List<GameObject>();
        public static string current;
        static string pending;
        static bool building;
        static readonly List<(float due, Action action)> scheduled = new List<(float, Action)>();

        public static void AddToBuild(string name, Action build)
        {
            buildList.Add(name);
            builders[name] = build;
        }

        static bool InBuild(string name)
        {
            if (builders.ContainsKey(name)) return true;
            Debug.LogError("Scene '" + name + "' is not in the build list; nothing loads");
            return false;
        }

        internal static void Request(string name)
        {
            if (InBuild(name)) pending = name;
        }

        /// <summary>Loads at once: the old scene's objects, Invokes and coroutines go, the new scene is
        /// built, then its active components wake.</summary>
        public static void LoadScene(string name)
        {
            if (!InBuild(name)) return;
            objects.Clear();
            scheduled.Clear();
            pending = null;
            current = name;
            building = true;
            builders[name]();
            building = false;
            Wake();
        }

        /// <summary>Awake, once, for each component of an active object.</summary>
        internal static void Wake()
        {
            if (building) return;
            foreach (GameObject g in objects.ToList())
                foreach (Component c in g.components.ToList())
                    if (!c.awoken && g.activeInHierarchy) { c.awoken = true; c.Call("Awake"); }
        }

        internal static void Schedule(float delay, Action action) => scheduled.Add((Time.time + delay, action));

        static IEnumerable<Behaviour> Running() =>
            objects.ToList().SelectMany(g => g.components.OfType<Behaviour>().ToList()).Where(b => b.enabled && b.gameObject.activeInHierarchy);

        /// <summary>One frame of that many real seconds: Start, Update, what has come due on game time,
        /// then a pending scene load. True when a scene loaded.</summary>
        public static bool Frame(float seconds)
        {
            Time.deltaTime = seconds * Time.timeScale;
            Time.time += Time.deltaTime;
            foreach (Behaviour b in Running().Where(b => !b.started).ToList()) { b.started = true; b.Call("Start"); }
            foreach (Behaviour b in Running().Where(b => b.started)) b.Call("Update");
            foreach (var due in scheduled.Where(s => s.due <= Time.time).ToList())
            {
                scheduled.Remove(due);
                due.action();
            }
            if (pending == null) return false;
            LoadScene(pending);
            return true;
        }
    }
}
