// Stand-in for the Unity engine: the members the game's scripts call, run for real by a small host
// (Host) that builds scenes from code, runs frames and coroutines and feeds input. No physics,
// rendering or sound output.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        public static implicit operator bool(Object o) => o != null && !o.destroyed;
        public static void Destroy(Object obj) => Host.dying.Add(obj);
        internal virtual void Die() => destroyed = true;
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        bool active = true;
        public string name;
        public Transform transform { get; }
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            Host.objects.Add(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            components.Add(c);
            if (c is MonoBehaviour b && activeInHierarchy && !Host.building)
                Host.Enable(b);
            return c;
        }

        public T GetComponent<T>() where T : class => components.OfType<T>().FirstOrDefault();

        /// <summary>
        /// Deactivating calls no OnDisable here, unlike Unity, which calls OnDisable on each
        /// enabled behaviour that leaves the hierarchy.
        /// </summary>
        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            active = value;
            if (!was && !Host.building)
                Host.Wake(this);
        }

        public void SendMessage(string methodName, SendMessageOptions options)
        {
            foreach (var c in components.ToArray())
                Host.Call(c, methodName);
        }

        internal override void Die()
        {
            base.Die();
            foreach (var c in components) c.Die();
            foreach (Transform child in transform) child.gameObject.Die();
            Host.objects.Remove(this);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string name { get => gameObject.name; set => gameObject.name = value; }
        public Light light => GetComponent<Light>();
        public T GetComponent<T>() where T : class => gameObject.GetComponent<T>();
        public void SendMessage(string methodName, SendMessageOptions options) => gameObject.SendMessage(methodName, options);
    }

    public class Transform : Component, IEnumerable
    {
        readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;
        public Vector3 position;
        public Quaternion rotation;

        public Transform parent
        {
            get => parentTransform;
            set
            {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }

        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
    }

    public class Behaviour : Component { }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        /// <summary>
        /// Writes to standard output here, unlike Unity, where print logs to the console through
        /// Debug.Log.
        /// </summary>
        public static void print(object message) => Console.WriteLine(message);

        /// <summary>
        /// Returns nothing here, unlike Unity, which returns a Coroutine handle.
        /// </summary>
        public void StartCoroutine(IEnumerator routine) => Host.Step(new Host.Routine { owner = this, body = routine });

        public void StartCoroutine(string methodName) => StartCoroutine((IEnumerator)Host.Call(this, methodName));

        public void StopCoroutine(IEnumerator routine) => Host.routines.RemoveAll(r => r.body == routine);
    }

    public enum SendMessageOptions { DontRequireReceiver }

    [AttributeUsage(AttributeTargets.Class)]
    public class RequireComponent : Attribute
    {
        public RequireComponent(Type type) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute { }

    public record struct Vector2(float x, float y);
    public record struct Vector3(float x, float y, float z);
    public record struct Quaternion(float x, float y, float z, float w);

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public class AsyncOperation
    {
        public bool isDone { get; internal set; }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float timeScale = 1;
    }

    public static class Mathf
    {
        public static float Clamp(float value, float min, float max) => value < min ? min : value > max ? max : value;
        public static int Clamp(int value, int min, int max) => value < min ? min : value > max ? max : value;
        public static int FloorToInt(float f) => (int)Math.Floor(f);
    }

    public static class Application
    {
        public static void LoadLevel(int index) => Host.pending = (index, null);

        public static AsyncOperation LoadLevelAsync(int index)
        {
            var operation = new AsyncOperation();
            Host.pending = (index, operation);
            return operation;
        }

        /// <summary>
        /// Only prints the address here, unlike Unity, which opens it.
        /// </summary>
        public static void OpenURL(string url) => Console.WriteLine("Application: open " + url);

        public static void Quit()
        {
            Console.WriteLine("Application: quit");
            Host.quit = true;
        }
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Values live in memory for one run only, unlike Unity, which saves them between runs.
        /// </summary>
        static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();
        public static int GetInt(string key) => prefs.TryGetValue(key, out var v) ? (int)v : 0;
        public static void SetInt(string key, int value) => prefs[key] = value;
        public static string GetString(string key) => prefs.TryGetValue(key, out var v) ? (string)v : "";
        public static void SetString(string key, string value) => prefs[key] = value;
        public static void DeleteAll() => prefs.Clear();
    }

    public static class AudioListener
    {
        public static float volume = 1;
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        /// <summary>
        /// Plays nothing here, unlike Unity, which plays the clip once.
        /// </summary>
        public void PlayOneShot(AudioClip clip) { }
    }

    public class Light : Behaviour
    {
        public float intensity = 1;
    }

    public class Collider : Component
    {
        public bool enabled = true;
    }

    public class BoxCollider : Collider { }

    public static class RenderSettings
    {
        public static float fogDensity;
    }

    public enum KeyCode { Escape }
    public enum TouchPhase { Moved }

    public struct Touch
    {
        public TouchPhase phase;
        public Vector2 deltaPosition;
    }

    public static class Input
    {
        internal static KeyCode? keyUp;
        internal static Touch? touch;
        public static bool GetKeyUp(KeyCode key) => keyUp == key;
        /// <summary>
        /// At most one touch here, unlike Unity, which counts every finger on the screen.
        /// </summary>
        public static int touchCount => touch.HasValue ? 1 : 0;
        /// <summary>
        /// The index is ignored here, so any index gives the one fed touch, unlike Unity, which
        /// throws for an index at or past touchCount.
        /// </summary>
        public static Touch GetTouch(int index) => touch.Value;
    }

    /// <summary>
    /// The engine's side: registers the scenes' build code, loads a scene, runs frames and feeds input.
    /// </summary>
    public static class Host
    {
        internal class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public float waited;
            public int frame;
        }

        static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> dying = new List<Object>();
        internal static readonly List<Routine> routines = new List<Routine>();
        internal static (int index, AsyncOperation operation)? pending;
        internal static bool building;
        internal static float frameLength;
        static int frameCount;

        public static int scene { get; private set; }
        public static bool quit { get; internal set; }
        public static IReadOnlyList<GameObject> sceneObjects => objects;

        public static void Register(int buildIndex, Action build) => scenes[buildIndex] = build;

        /// <summary>Drops the current scene's objects and builds scene buildIndex; Awake waits until it is built.</summary>
        public static void Load(int buildIndex)
        {
            foreach (var o in objects.ToArray()) o.Die();
            routines.Clear();
            pending = null;
            scene = buildIndex;
            building = true;
            try { scenes[buildIndex](); }
            finally { building = false; }
            foreach (var o in objects.Where(o => o.transform.parent == null).ToArray())
                Wake(o);
        }

        public static void Press(KeyCode key) => Input.keyUp = key;

        public static void Drag(float dx, float dy) => Input.touch = new Touch { phase = TouchPhase.Moved, deltaPosition = new Vector2(dx, dy) };

        /// <summary>One frame: Start, Update, coroutines, then what was destroyed or loaded in it.</summary>
        public static void Frame(float length)
        {
            frameCount++;
            frameLength = length;
            Time.deltaTime = length * Time.timeScale;
            var live = objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToArray();
            foreach (var b in live.Where(Running))
            {
                if (b.started) continue;
                b.started = true;
                if (Call(b, "Start") is IEnumerator routine) b.StartCoroutine(routine);
            }
            foreach (var b in live.Where(b => b.started && Running(b)))
                Call(b, "Update");
            foreach (var r in routines.ToArray())
            {
                if (!routines.Contains(r) || r.frame == frameCount) continue;
                if (!Running(r.owner)) { routines.Remove(r); continue; }
                bool ready = r.body.Current switch
                {
                    WaitForSeconds w => (r.waited += Time.deltaTime) >= w.seconds,
                    AsyncOperation operation => operation.isDone,
                    _ => true,
                };
                if (ready) Step(r);
            }
            foreach (var o in dying.ToArray()) o.Die();
            dying.Clear();
            Input.keyUp = null;
            Input.touch = null;
            if (pending is { } load)
            {
                Load(load.index);
                if (load.operation != null) load.operation.isDone = true;
            }
        }

        static bool Running(MonoBehaviour b) => b && b.gameObject.activeInHierarchy;

        internal static void Step(Routine r)
        {
            routines.Remove(r);
            if (!r.body.MoveNext()) return;
            r.waited = 0;
            r.frame = frameCount;
            routines.Add(r);
        }

        internal static void Wake(GameObject o)
        {
            if (!o.activeInHierarchy) return;
            foreach (var b in o.components.OfType<MonoBehaviour>().ToArray())
                Enable(b);
            foreach (Transform child in o.transform)
                Wake(child.gameObject);
        }

        internal static void Enable(MonoBehaviour b)
        {
            if (!b.awoken)
            {
                b.awoken = true;
                Call(b, "Awake");
            }
            Call(b, "OnEnable");
        }

        internal static object Call(object target, string method) =>
            target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes)
                ?.Invoke(target, BindingFlags.DoNotWrapExceptions, null, null, null);
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData { }

    public interface IPointerClickHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }
}
