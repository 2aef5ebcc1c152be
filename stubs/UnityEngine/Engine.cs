// A plain stand-in for the Unity engine (objects, player loop, time, prefs, scenes), not the engine.
// Only what the game's scripts, the example and the tests call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>The host side: what the engine itself would do around the scripts.</summary>
    public static class Engine
    {
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static List<Timer> timers = new List<Timer>();
        internal static Dictionary<string, int> prefs = new Dictionary<string, int>();
        public static HashSet<KeyCode> Keys = new HashSet<KeyCode>();
        public static bool QuitAsked;
        internal static int scene;

        /// <summary>A fresh game: no objects, empty PlayerPrefs, timeScale 1, scene 0.</summary>
        public static void NewGame()
        {
            foreach (var g in objects) g.dead = true;
            objects.Clear(); behaviours.Clear(); timers.Clear(); prefs.Clear(); Keys.Clear();
            QuitAsked = false; scene = 0; Time.timeScale = 1;
            AndroidJavaClass.Reset();
        }

        /// <summary>One frame of the given seconds: Start where due, every Update, then the due Invokes and coroutines.</summary>
        public static void Frame(float seconds)
        {
            Time.unscaledDeltaTime = seconds;
            Time.deltaTime = seconds * Time.timeScale;
            var due = timers.ToArray();
            foreach (var b in behaviours.ToArray())
                if (b.Running && !b.started) { b.started = true; Call(b, "Start"); }
            foreach (var b in behaviours.ToArray())
                if (b.Running) Call(b, "Update");
            foreach (var t in due)
                if (t.owner != null && (t.left -= Time.deltaTime) <= 0) { timers.Remove(t); t.run(); }
        }

        internal static void Call(object target, string method)
        {
            target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null)?.Invoke(target, null);
        }
    }

    internal class Timer { public MonoBehaviour owner; public float left; public Action run; }

    public class Object
    {
        public string name;
        internal bool dead;
        internal virtual bool Dead => dead;
        static bool Gone(Object o) => ReferenceEquals(o, null) || o.Dead;
        public static bool operator ==(Object a, Object b) => Gone(a) || Gone(b) ? Gone(a) && Gone(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => o is Object u ? this == u : o == null && Gone(this);
        public override int GetHashCode() => base.GetHashCode();

        /// <summary>
        /// Marks the object and its children dead at once; Unity defers the actual destruction to
        /// the end of the current frame, so here a destroyed object compares equal to null
        /// immediately.
        /// </summary>
        public static void Destroy(Object o)
        {
            o.dead = true;
            if (o is GameObject g) foreach (var c in g.transform.children) Destroy(c.gameObject);
        }

        public static void DontDestroyOnLoad(Object o) => ((GameObject)o).kept = true;
    }

    public class GameObject : Object
    {
        public string tag;
        public Transform transform;
        internal List<Component> components = new List<Component>();
        internal bool kept;
        bool active = true;

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            // Only RectTransform among the given types is honoured; Unity also adds every other
            // component type passed in.
            transform = Array.IndexOf(components, typeof(RectTransform)) >= 0 ? new RectTransform() : new Transform();
            transform.gameObject = this;
            this.components.Add(transform);
            Engine.objects.Add(this);
        }

        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            active = value;
            // Only this object's own behaviours get Awake; Unity also wakes scripts on children
            // that become active in the hierarchy.
            if (activeInHierarchy) foreach (var c in components) (c as MonoBehaviour)?.Wake();
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            components.Add(c);
            if (c is MonoBehaviour b) { Engine.behaviours.Add(b); if (activeInHierarchy) b.Wake(); }
            return c;
        }

        public T GetComponent<T>() where T : class
        {
            foreach (var c in components) if (c is T t) return t;
            return null;
        }

        /// <summary>Calls the named method, without arguments, on every behaviour of this object.</summary>
        public void SendMessage(string method)
        {
            // A method that no behaviour has is silently skipped, while Unity's SendMessage logs
            // an error by default when nothing receives it.
            foreach (var c in components.ToArray()) if (c is MonoBehaviour) Engine.Call(c, method);
        }

        public static GameObject Find(string name) => Engine.objects.Find(g => !g.Dead && g.activeInHierarchy && g.name == name);
        public static GameObject FindWithTag(string tag) => Engine.objects.Find(g => !g.Dead && g.activeInHierarchy && g.tag == tag);
    }

    public class Component : Object
    {
        public GameObject gameObject;
        internal override bool Dead => dead || gameObject.Dead;
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() where T : class => gameObject.GetComponent<T>();
    }

    public class Transform : Component
    {
        internal List<Transform> children = new List<Transform>();
        Transform up;
        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;

        public Transform parent
        {
            get => up;
            set { up?.children.Remove(this); up = value; value?.children.Add(this); }
        }

        public Transform Find(string name) => children.Find(c => c.gameObject.name == name);
        public Vector3 forward => rotation * Vector3.forward;
        public void LookAt(Vector3 target) => rotation = Quaternion.LookRotation(target - position);
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
        public Rect rect => new Rect { width = sizeDelta.x, height = sizeDelta.y };
    }

    public struct Rect { public float width, height; }

    public class Behaviour : Component { }

    public class MonoBehaviour : Behaviour
    {
        internal bool awake, started;
        internal bool Running => !Dead && gameObject.activeInHierarchy;

        internal void Wake()
        {
            if (awake) return;
            awake = true;
            Engine.Call(this, "Awake");
        }

        public static void print(object message) => Debug.Log(message);

        /// <summary>Calls the named method after the given seconds of scaled time.</summary>
        public void Invoke(string methodName, float time) =>
            Engine.timers.Add(new Timer { owner = this, left = time, run = () => Engine.Call(this, methodName) });

        /// <summary>Runs to the first yield now, then on later frames once each WaitForSeconds has passed in scaled time.</summary>
        public void StartCoroutine(IEnumerator routine)
        {
            if (routine.MoveNext())
                Engine.timers.Add(new Timer { owner = this, left = (routine.Current as WaitForSeconds)?.seconds ?? 0, run = () => StartCoroutine(routine) });
        }
    }

    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public static class Time
    {
        public static float timeScale = 1;
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class PlayerPrefs
    {
        public static int GetInt(string key, int defaultValue = 0) => Engine.prefs.TryGetValue(key, out var v) ? v : defaultValue;
        public static void SetInt(string key, int value) => Engine.prefs[key] = value;
    }

    public enum KeyCode { Escape }

    public static class Input
    {
        public static bool GetKey(KeyCode key) => Engine.Keys.Contains(key);
    }

    public static class Mathf
    {
        public static float Floor(float f) => MathF.Floor(f);
    }

    public static class Application
    {
        public static int loadedLevel => Engine.scene;

        public static void Quit()
        {
            // Only logs and sets QuitAsked; Unity closes the player.
            Debug.Log("==Application.Quit==");
            Engine.QuitAsked = true;
        }
    }

    public static class Resources
    {
        /// <summary>A Texture2D named after the file shipped under Resources/ at that path, any extension; null when there is none.</summary>
        public static Object Load(string path)
        {
            // Any file of that name gives a Texture2D, whatever its type; Unity returns the asset
            // as loaded.
            var dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
            var name = Path.GetFileName(path);
            return Directory.Exists(dir) && Directory.GetFiles(dir, name + ".*").Length > 0 ? new Texture2D { name = name } : null;
        }
    }

    public class Texture2D : Object { }
    public class Material : Object { public Texture2D mainTexture; }
    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool isPlaying { get; private set; }
        /// <summary>
        /// isPlaying stays true until Stop; Unity clears it when the clip ends.
        /// </summary>
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    [AttributeUsage(AttributeTargets.Field)] public class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
    [AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex;
        public string name => "Scene" + buildIndex;
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene() => new Scene { buildIndex = Engine.scene };

        /// <summary>Makes the index the active scene and destroys every object not kept by DontDestroyOnLoad.</summary>
        public static void LoadScene(int sceneBuildIndex)
        {
            // The scene changes at once, within this call; Unity's LoadScene completes in the next
            // frame.
            Debug.Log("==LoadScene " + sceneBuildIndex + "==");
            Engine.scene = sceneBuildIndex;
            foreach (var g in Engine.objects.ToArray())
            {
                var root = g.transform;
                while (root.parent != null) root = root.parent;
                if (!root.gameObject.kept) Object.Destroy(g);
            }
            Engine.objects.RemoveAll(g => g.Dead);
            Engine.behaviours.RemoveAll(b => b.Dead);
            Engine.timers.RemoveAll(t => t.owner.Dead);
        }
    }
}
