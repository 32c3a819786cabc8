// Stand-in for the Unity engine (UnityEngine): the members the game calls, and a plain frame loop
// (Engine) in place of the engine's player loop. No renderer, physics or scene files.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y) { this.x = x; this.y = y; }

        public static Vector2 zero => new Vector2(0, 0);
        public static Vector2 up => new Vector2(0, 1);
        public float magnitude => (float)Math.Sqrt(x * x + y * y);
        public Vector2 normalized { get { var v = this; v.Normalize(); return v; } }

        public void Normalize()
        {
            var m = magnitude;
            this = m > 1e-5f ? this / m : zero;
        }

        public static float Distance(Vector2 a, Vector2 b) => (a - b).magnitude;
        public static float Angle(Vector2 from, Vector2 to) => Vector3.Angle(from, to);

        public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
        public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
        public static Vector2 operator -(Vector2 a) => new Vector2(-a.x, -a.y);
        public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
        public static Vector2 operator /(Vector2 a, float d) => new Vector2(a.x / d, a.y / d);
        public static bool operator ==(Vector2 a, Vector2 b) => (a - b).magnitude < 1e-5f;
        public static bool operator !=(Vector2 a, Vector2 b) => !(a == b);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);

        public override bool Equals(object other) => other is Vector2 v && x == v.x && y == v.y;
        public override int GetHashCode() => HashCode.Combine(x, y);
        public override string ToString() => $"({x:F1}, {y:F1})";
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 up => new Vector3(0, 1, 0);
        public static Vector3 right => new Vector3(1, 0, 0);
        public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);
        public Vector3 normalized { get { var m = magnitude; return m > 1e-5f ? this / m : zero; } }

        public static Vector3 Cross(Vector3 a, Vector3 b) => new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);

        public static float Angle(Vector3 from, Vector3 to)
        {
            var length = from.magnitude * to.magnitude;
            if (length < 1e-15f) return 0;
            var cos = (from.x * to.x + from.y * to.y + from.z * to.z) / length;
            return (float)(Math.Acos(Math.Clamp(cos, -1, 1)) * 180 / Math.PI);
        }

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator -(Vector3 a) => new Vector3(-a.x, -a.y, -a.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 operator *(float d, Vector3 a) => a * d;
        public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);
        public static bool operator ==(Vector3 a, Vector3 b) => (a - b).magnitude < 1e-5f;
        public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);

        public override bool Equals(object other) => other is Vector3 v && x == v.x && y == v.y && z == v.z;
        public override int GetHashCode() => HashCode.Combine(x, y, z);
    }

    public struct Quaternion
    {
        public float x, y, z, w;

        public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

        public static Quaternion identity => new Quaternion(0, 0, 0, 1);

        // As the engine does: z first, then x, then y, in degrees.
        public static Quaternion Euler(float x, float y, float z) => Axis(Vector3.up, y) * Axis(Vector3.right, x) * Axis(new Vector3(0, 0, 1), z);

        static Quaternion Axis(Vector3 axis, float degrees)
        {
            var half = degrees * Math.PI / 360;
            var v = axis * (float)Math.Sin(half);
            return new Quaternion(v.x, v.y, v.z, (float)Math.Cos(half));
        }

        public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
            a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
            a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
            a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
            a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            var u = new Vector3(q.x, q.y, q.z);
            var t = 2 * Vector3.Cross(u, v);
            return v + q.w * t + Vector3.Cross(u, t);
        }
    }

    public struct Color
    {
        public float r, g, b, a;
    }

    public static class Mathf
    {
        public static float Abs(float f) => Math.Abs(f);
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();

        // max is exclusive, as in the engine.
        public static int Range(int min, int max) => max > min ? random.Next(min, max) : min;
        /// <summary>
        /// This never returns max, because NextDouble stays below 1; Unity's float Range can return
        /// max itself.
        /// </summary>
        public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
    }

    public static class Time
    {
        public static float timeScale = 1;
        /// <summary>
        /// Engine.Frame sets this to timeScale / 60 every frame, a fixed step, whereas Unity
        /// measures each real frame.
        /// </summary>
        public static float deltaTime { get; internal set; }
        internal static float time;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    public class Object
    {
        public virtual string name { get; set; }

        /// <summary>
        /// The copy keeps the asset's name, whereas Unity adds "(Clone)"; lookups such as
        /// "FightPanel/Joystick" rely on the plain name.
        /// </summary>
        public static GameObject Instantiate(GameObject original) => Engine.Build(original);
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal string view;

        public GameObject(string name) : this(name, true)
        {
        }

        internal GameObject(string name, bool inScene)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            if (inScene) Engine.scene.Add(this);
        }

        public Transform transform { get; }
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            // Deactivating sends no OnDisable, and activating sends OnEnable only to this object's
            // own components; Unity calls OnDisable and also notifies active children.
            if (activeSelf == value) return;
            activeSelf = value;
            if (value) foreach (var component in components.ToArray()) Engine.Send(component, "OnEnable");
        }

        public T AddComponent<T>() where T : Component
        {
            // Awake and OnEnable are sent here even when the object is inactive; Unity waits until
            // the object becomes active.
            var component = Attach(typeof(T));
            Engine.Send(component, "Awake");
            Engine.Send(component, "OnEnable");
            return (T)component;
        }

        internal Component Attach(Type type)
        {
            var component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        // A path from a root object, e.g. "FightPanel/AttackBtn"; inactive objects are not found.
        public static GameObject Find(string path)
        {
            // A single name is matched only against root objects here; Unity's Find searches
            // active objects at any depth.
            var names = path.Split('/', 2);
            var found = Engine.Roots.FirstOrDefault(o => o.name == names[0]);
            if (found != null && names.Length > 1) found = found.transform.Find(names[1])?.gameObject;
            return found != null && found.activeInHierarchy ? found : null;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public override string name
        {
            get => gameObject.name;
            set => gameObject.name = value;
        }

        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Transform : Component, IEnumerable<Transform>
    {
        readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition;
        public Quaternion rotation = Quaternion.identity;
        public Transform parent { get; private set; }

        // Positions add up along the parents; rotations are each object's own.
        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + localPosition;
            set => localPosition = parent == null ? value : value - parent.position;
        }

        public Quaternion localRotation
        {
            get => rotation;
            set => rotation = value;
        }

        public Vector3 right => rotation * Vector3.right;

        internal void SetParent(Transform newParent)
        {
            parent = newParent;
            newParent.children.Add(this);
        }

        public Transform Find(string path)
        {
            var found = this;
            foreach (var part in path.Split('/'))
            {
                found = found.children.FirstOrDefault(child => child.name == part);
                if (found == null) return null;
            }
            return found;
        }

        public IEnumerator<Transform> GetEnumerator() => children.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        /// <summary>
        /// This starts even when the object is inactive, where Unity refuses with an error, and it
        /// returns no Coroutine handle.
        /// </summary>
        public void StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public class TextAsset : Object
    {
        public TextAsset(string text) => this.text = text;

        public string text { get; }
    }

    // Assets are the files under Resources/ beside the program: "<path>.txt", a text table or a
    // view.
    public static class Resources
    {
        public static T Load<T>(string path) where T : Object
        {
            var file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
            if (!File.Exists(file)) return null;
            var text = File.ReadAllText(file);
            if (typeof(T) == typeof(TextAsset)) return (T)(Object)new TextAsset(text);
            return (T)(Object)new GameObject(Path.GetFileName(path), false) { view = text };
        }
    }

    /// <summary>
    /// The engine's part: the scene, the frame loop and the coroutines. The host and the tests
    /// run frames with Frame and empty the scene with Clear.
    /// </summary>
    public static class Engine
    {
        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public int frame;
            public float resumeAt;
        }

        internal static readonly List<GameObject> scene = new List<GameObject>();
        static readonly List<Routine> routines = new List<Routine>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        static int frameCount;

        public static IEnumerable<GameObject> Roots => scene.Where(o => o.transform.parent == null);

        public static void Frame()
        {
            frameCount++;
            Time.deltaTime = Time.timeScale / 60;
            Time.time += Time.deltaTime;
            var behaviours = scene.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
            foreach (var behaviour in behaviours.Where(b => !b.started))
            {
                behaviour.started = true;
                Send(behaviour, "Start");
            }
            foreach (var behaviour in behaviours.Where(b => b.gameObject.activeInHierarchy)) Send(behaviour, "Update");
            foreach (var routine in routines.ToList())
            {
                // Deactivating an object stops its coroutines.
                if (!routine.owner.gameObject.activeInHierarchy) routines.Remove(routine);
                else if (routine.frame < frameCount && Time.time >= routine.resumeAt && !Step(routine)) routines.Remove(routine);
            }
        }

        public static void Clear()
        {
            scene.Clear();
            routines.Clear();
            Time.timeScale = 1;
            Time.time = 0;
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            var routine = new Routine { owner = owner, body = body };
            if (Step(routine)) routines.Add(routine);
        }

        // Runs a coroutine to its next yield; false once it has ended.
        static bool Step(Routine routine)
        {
            if (!routine.body.MoveNext()) return false;
            routine.frame = frameCount;
            routine.resumeAt = routine.body.Current is WaitForSeconds wait ? Time.time + wait.seconds : 0;
            return true;
        }

        // Calls a message such as Awake by name, private or not, declared on the class or a base.
        internal static void Send(Component component, string message)
        {
            var type = component.GetType();
            if (!messages.TryGetValue((type, message), out var method))
            {
                for (var t = type; t != null && method == null; t = t.BaseType)
                    method = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                messages[(type, message)] = method;
            }
            method?.Invoke(component, BindingFlags.DoNotWrapExceptions, null, null, null);
        }

        // A view is a line an object: its path under the root ("." for the root), the components
        // it carries, then field=value for the last of them, where the value is a text or the
        // comma-separated child paths whose components fill the field.
        internal static GameObject Build(GameObject prefab)
        {
            var root = new GameObject(prefab.name);
            var fields = new List<(Component, string)>();
            foreach (var line in prefab.view.Split('\n', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries))
            {
                var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                var target = root;
                if (words[0] != ".")
                {
                    var slash = words[0].LastIndexOf('/');
                    target = new GameObject(words[0].Substring(slash + 1));
                    target.transform.SetParent(slash < 0 ? root.transform : root.transform.Find(words[0].Substring(0, slash)));
                }
                foreach (var word in words.Skip(1))
                {
                    if (word.Contains('=')) fields.Add((target.components.Last(), word));
                    else target.Attach(ComponentType(word));
                }
            }
            foreach (var (component, word) in fields)
            {
                var parts = word.Split('=', 2);
                var field = component.GetType().GetField(parts[0]);
                field.SetValue(component, ViewValue(root, field.FieldType, parts[1]));
            }
            var tree = scene.Skip(scene.IndexOf(root)).ToList();
            foreach (var component in tree.SelectMany(o => o.components).ToList())
            {
                Send(component, "Awake");
                Send(component, "OnEnable");
            }
            return root;
        }

        static object ViewValue(GameObject root, Type type, string value)
        {
            if (type == typeof(string)) return value;
            if (!type.IsArray) return ViewComponent(root, type, value);
            var paths = value.Split(',');
            var array = Array.CreateInstance(type.GetElementType(), paths.Length);
            for (int i = 0; i < paths.Length; i++) array.SetValue(ViewComponent(root, type.GetElementType(), paths[i]), i);
            return array;
        }

        static Component ViewComponent(GameObject root, Type type, string path) =>
            root.transform.Find(path).gameObject.components.First(type.IsInstanceOfType);

        // Looked up by its plain name in this assembly and those that use it.
        static Type ComponentType(string name)
        {
            var engine = typeof(Component).Assembly;
            return AppDomain.CurrentDomain.GetAssemblies()
                .Where(a => a == engine || a.GetReferencedAssemblies().Any(r => r.Name == engine.GetName().Name))
                .SelectMany(a => a.GetTypes())
                .First(t => t.Name == name && typeof(Component).IsAssignableFrom(t));
        }
    }
}
