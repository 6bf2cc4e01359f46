// Stand-in for the Unity engine (UnityEngine, UnityEngine.SceneManagement, UnityEngine.UI): only the members
// that the game's scripts and the other stand-ins call, and the frame loop that Unity runs. Engine is this
// stand-in's host side: the start registers its scenes there, loads them and runs frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        string objectName;
        internal bool destroyed;
        public virtual string name { get => objectName; set => objectName = value; }

        // As in Unity, a destroyed object tests false.
        public static implicit operator bool(Object o) => o is not null && !o.destroyed;

        internal Object Copy() => (Object)MemberwiseClone();

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var clone = original.Clone(null);
            clone.name = original.name + "(Clone)";
            clone.transform.position = position;
            clone.transform.rotation = rotation;
            Engine.Wake(clone);
            return clone;
        }

        public static void Destroy(Object o)
        {
            // Only GameObjects are destroyed, and at once. Unity also destroys a component passed
            // to it, and does all destruction at the end of the frame.
            if (o is not GameObject g || g.destroyed) return;
            foreach (var child in g.transform.children.ToList()) Destroy(child.gameObject);
            g.transform.parent?.children.Remove(g.transform);
            Engine.objects.Remove(g);
            g.destroyed = true;
            foreach (var k in g.components) k.destroyed = true;
        }

        /// <summary>
        /// Marks the root of any object given. Unity honours this only for root objects and warns
        /// otherwise.
        /// </summary>
        public static void DontDestroyOnLoad(Object o) => ((o as Component)?.gameObject ?? (GameObject)o).transform.root.gameObject.kept = true;
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new();
        internal bool kept;
        bool active = true;
        public string tag = "Untagged";
        public Transform transform { get; }
        public GameObject gameObject => this;
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public GameObject(string name, params Type[] with)
        {
            this.name = name;
            transform = with.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
            transform.gameObject = this;
            components.Add(transform);
            Engine.objects.Add(this);
            foreach (var t in with.Where(t => !typeof(Transform).IsAssignableFrom(t))) AddComponent(t);
        }

        public void SetActive(bool value)
        {
            // Only Awake is sent on activation. Unity also sends OnEnable and OnDisable when an
            // object's active state changes.
            active = value;
            Engine.Wake(this);
        }

        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            components.Add(c);
            Engine.Wake(this);
            return c;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            bool received = false;
            foreach (var m in components.OfType<MonoBehaviour>().ToList())
                received |= Engine.Send(m, methodName, value == null ? new object[0] : new[] { value });
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        /// <summary>
        /// Matches the whole name only; Unity's GameObject.Find also takes a path such as A/B.
        /// </summary>
        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);

        internal GameObject Clone(Transform parent)
        {
            var g = new GameObject(name, transform.GetType()) { tag = tag, active = active };
            g.transform.parent = parent;
            g.transform.localPosition = transform.localPosition;
            g.transform.localScale = transform.localScale;
            g.transform.rotation = transform.rotation;
            foreach (var c in components.Where(c => c is not Transform))
            {
                // A shallow copy: fields that point at the original's other objects still point
                // there, where Unity's Instantiate points them at the matching parts of the clone.
                var k = (Component)c.Copy();
                k.gameObject = g;
                if (k is MonoBehaviour m) m.awoken = m.started = false;
                g.components.Add(k);
            }
            foreach (var child in transform.children.ToList()) child.gameObject.Clone(g.transform);
            return g;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public T GetComponentInParent<T>()
        {
            for (var t = transform; t != null; t = t.parent)
                if (t.GetComponent<T>() is T found) return found;
            return default;
        }

        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) =>
            gameObject.SendMessage(methodName, value, options);
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public void Invoke(string methodName, float time) => Engine.invokes.Add((this, methodName, Engine.now + time));

        /// <summary>
        /// On an inactive object the routine is dropped silently, while Unity logs an error and
        /// does not start it.
        /// </summary>
        public void StartCoroutine(IEnumerator routine) => Engine.Step(new Engine.Routine { owner = this, steps = routine });

        public static void print(object message) => Debug.Log(message);
    }

    public class Transform : Component
    {
        Transform parentTransform;
        internal readonly List<Transform> children = new();
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);
        public Quaternion rotation = Quaternion.identity;

        public Vector3 position
        {
            // Only parent positions are added; the parent rotation and scale that Unity applies
            // are ignored.
            get => parentTransform == null ? localPosition : parentTransform.position + localPosition;
            set => localPosition = parentTransform == null ? value : value - parentTransform.position;
        }

        // Setting the parent keeps the world position, as Unity does.
        public Transform parent
        {
            get => parentTransform;
            set
            {
                var world = position;
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
                position = world;
            }
        }

        public Transform root => parentTransform == null ? this : parentTransform.root;
        /// <summary>
        /// Searches direct children only, by exact name; Unity's Transform.Find also follows paths
        /// such as A/B.
        /// </summary>
        public Transform Find(string name) => children.FirstOrDefault(c => c.name == name);
    }

    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition
        {
            // This is just the local x and y, while Unity measures anchoredPosition from the
            // anchors.
            get => new Vector2(localPosition.x, localPosition.y);
            set => localPosition = new Vector3(value.x, value.y, localPosition.z);
        }
    }

    public class Collider : Behaviour { }
    public class BoxCollider : Collider { }
    public class Animator : Behaviour { }

    public class Rigidbody : Component
    {
        public RigidbodyConstraints constraints;
    }

    public enum RigidbodyConstraints { None = 0, FreezePosition = 14, FreezeAll = 126 }
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float k) => new Vector3(a.x * k, a.y * k, a.z * k);
        public override string ToString() => $"({x}, {y}, {z})";
    }

    public struct Quaternion
    {
        public float x, y, z, w;
        public static Quaternion identity => new Quaternion { w = 1 };
    }

    public static class Mathf
    {
        public static float Abs(float f) => Math.Abs(f);
        /// <summary>
        /// An empty call throws here, while Unity's Mathf.Min returns 0 for no values.
        /// </summary>
        public static float Min(params float[] values) => values.Min();
        public static int RoundToInt(float f) => (int)Math.Round(f, MidpointRounding.ToEven);
        public static float Lerp(float a, float b, float t) => a + (b - a) * Math.Clamp(t, 0f, 1f);
    }

    public static class Random
    {
        static readonly System.Random draw = new();
        public static int Range(int min, int max) => draw.Next(min, max);
    }

    public static class Time
    {
        public static float deltaTime = 0.02f;
    }

    public static class Debug
    {
        public static void Log(object message) => Engine.Output(message?.ToString());
        public static void LogWarning(object message) => Engine.Output("warning: " + message);
        public static void LogError(object message) => Engine.Output("error: " + message);
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, int> saved = new();
        /// <summary>
        /// Kept in memory and cleared by Engine.Reset. Unity saves prefs between runs and also
        /// stores floats and strings.
        /// </summary>
        public static int GetInt(string key) => saved.TryGetValue(key, out var v) ? v : 0;
        public static void SetInt(string key, int value) => saved[key] = value;
        public static bool HasKey(string key) => saved.ContainsKey(key);
        public static void DeleteAll() => saved.Clear();
        public static IEnumerable<string> Keys => saved.Keys.OrderBy(k => k, StringComparer.Ordinal);
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
    }

    public static class Application
    {
        public static string loadedLevelName => Engine.scene;
        public static void LoadLevel(string name) => Engine.pending = name;
        public static void OpenURL(string url) => Debug.Log("url " + url);
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public class AsyncOperation
    {
        internal string scene;
        public bool allowSceneActivation = true;
        public bool isDone { get; internal set; }
    }

    /// <summary>The host side: scenes, frames, messages by name, Invoke, coroutines and scene loads.</summary>
    public static class Engine
    {
        public static Action<string> Output = Console.WriteLine;
        public static readonly Dictionary<string, Action> Scenes = new();
        internal static readonly List<GameObject> objects = new();
        internal static readonly List<(MonoBehaviour owner, string method, double at)> invokes = new();
        static readonly List<Routine> routines = new();
        internal static readonly List<AsyncOperation> loading = new();
        static readonly Queue<Action> later = new();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new();
        internal static string scene = "", pending;
        internal static double now;
        static bool building;

        public static IEnumerable<GameObject> Objects => objects;

        internal class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator steps;
            public double at;
        }

        public static void Reset()
        {
            objects.Clear(); invokes.Clear(); routines.Clear(); loading.Clear(); later.Clear();
            scene = ""; pending = null; now = 0;
            PlayerPrefs.DeleteAll();
            Physics.gravity = new Vector3(0, -9.81f, 0);
        }

        /// <summary>Takes a built object out of the scene, as a prefab that Instantiate clones.</summary>
        public static GameObject Asset(GameObject g)
        {
            objects.Remove(g);
            foreach (var child in g.transform.children) Asset(child.gameObject);
            return g;
        }

        /// <summary>Runs an action at the start of the next frame (the answers of a network).</summary>
        public static void Later(Action action) => later.Enqueue(action);

        static bool Live(MonoBehaviour m) => m && m.enabled && m.gameObject.activeInHierarchy;

        public static IEnumerable<MonoBehaviour> Behaviours() => objects.ToList().SelectMany(g => g.components.OfType<MonoBehaviour>()).Where(Live);

        /// <summary>Calls the method of that name, public or not, as Unity's messages do; false when there is none.</summary>
        public static bool Send(object target, string name, params object[] args)
        {
            var key = (target.GetType(), name);
            if (!methods.TryGetValue(key, out var method))
            {
                for (var t = target.GetType(); t != null && method == null; t = t.BaseType)
                    method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).FirstOrDefault(m => m.Name == name);
                methods[key] = method;
            }
            if (method == null) return false;
            int count = method.GetParameters().Length;
            try
            {
                var result = method.Invoke(target, count == 0 ? null : args.Length == count ? args : new object[count]);
                if (result is IEnumerator routine && target is MonoBehaviour owner) owner.StartCoroutine(routine);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException.GetType().Name + ": " + e.InnerException.Message);
            }
            return true;
        }

        internal static void Wake(GameObject g)
        {
            if (building || !g.activeInHierarchy || !objects.Contains(g)) return;
            foreach (var m in g.components.OfType<MonoBehaviour>().Where(m => !m.awoken).ToList())
            {
                m.awoken = true;
                Send(m, "Awake");
            }
            foreach (var child in g.transform.children.ToList()) Wake(child.gameObject);
        }

        internal static void Step(Routine r)
        {
            routines.Remove(r);
            if (!r.owner || !r.owner.gameObject.activeInHierarchy) return;
            try
            {
                if (!r.steps.MoveNext()) return;
            }
            catch (Exception e)
            {
                Debug.LogError(e.GetType().Name + ": " + e.Message);
                return;
            }
            // Any yielded value other than WaitForSeconds waits one frame, including another
            // IEnumerator, which Unity would run first as a nested coroutine.
            r.at = now + (r.steps.Current is WaitForSeconds w ? w.seconds - 1e-6 : 1e-6);
            routines.Add(r);
        }

        /// <summary>One frame: the network's answers, Start, Update, coroutines, Invokes, then a scene load asked for.</summary>
        public static void Frame()
        {
            now += Time.deltaTime;
            for (int n = later.Count; n > 0; n--) later.Dequeue()();
            var live = Behaviours().ToList();
            foreach (var m in live.Where(m => !m.started))
            {
                m.started = true;
                Send(m, "Start");
            }
            // Only Start and Update are sent; Unity also sends FixedUpdate and LateUpdate.
            foreach (var m in live.Where(Live)) Send(m, "Update");
            foreach (var r in routines.Where(r => r.at <= now).ToList()) Step(r);
            foreach (var i in invokes.Where(i => i.at <= now + 1e-6).ToList())
            {
                invokes.Remove(i);
                if (i.owner) Send(i.owner, i.method);
            }
            Flush();
        }

        public static void Run(float seconds)
        {
            for (int n = (int)Math.Round(seconds / Time.deltaTime); n > 0; n--) Frame();
        }

        /// <summary>The end of a frame: a scene load asked for, or let go by an AsyncOperation, is done now.</summary>
        public static void Flush()
        {
            foreach (var op in loading.Where(op => op.allowSceneActivation).ToList())
            {
                op.isDone = true;
                pending = op.scene;
            }
            if (pending == null) return;
            string name = pending;
            pending = null;
            Debug.Log("scene " + name);
            foreach (var g in objects.ToList().Where(g => !g.transform.root.gameObject.kept)) Object.Destroy(g);
            loading.Clear();
            scene = name;
            building = true;
            try { if (Scenes.TryGetValue(name, out var build)) build(); }
            finally { building = false; }
            foreach (var g in objects.ToList()) Wake(g);
            int index = Scenes.Keys.ToList().IndexOf(name);
            foreach (var m in Behaviours().ToList()) Send(m, "OnLevelWasLoaded", index);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static AsyncOperation LoadSceneAsync(string name)
        {
            var op = new AsyncOperation { scene = name };
            Engine.loading.Add(op);
            return op;
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Button : Behaviour { }
}
