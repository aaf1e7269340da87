// Stand-in for the Unity engine (UnityEngine): objects, components, transforms, coroutines and the
// frame loop, only as far as the game's scripts and the start (host/) call them. Nothing is drawn.
// The 2D physics simulation is not rebuilt: Rigidbody2D and Collision2D are declared only, so the
// fruit bouncing inside the blender (FruitBlender) never runs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
    public class Object
    {
        [NonSerialized] internal bool destroyed;
        private string objectName;

        public virtual string name { get { return objectName; } set { objectName = value; } }

        // A destroyed object compares equal to null, as in the engine.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed;
            bool bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !(o is null) && !o.destroyed; }
        /// <summary>
        /// Equals compares references only, so a destroyed object is not Equals(null) in this stub.
        /// Unity overrides Equals with the same destroyed-means-null check as ==.
        /// </summary>
        public override bool Equals(object other) { return ReferenceEquals(this, other); }
        public override int GetHashCode() { return base.GetHashCode(); }

        /// <summary>
        /// Engine.Clone casts the original to GameObject, so passing a component throws
        /// InvalidCastException in this stub. Unity also accepts a component and returns the
        /// matching component of the copy.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object { return (T)Engine.Clone(original); }
        public static void Destroy(Object obj) { Engine.destroyQueue.Add(obj); }
        public static void DontDestroyOnLoad(Object target) { ((target as Component)?.gameObject ?? (GameObject)target).keep = true; }

        public static T FindObjectOfType<T>() where T : Object
        {
            return Engine.live.OfType<T>().FirstOrDefault(c => c is Component x && x.gameObject.activeInHierarchy);
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool isAsset;
        internal bool keep;
        private bool active = true;

        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }
        public Transform transform { get; }

        public GameObject(string name)
        {
            this.name = name;
            // Every object gets a RectTransform here, while Unity gives a new GameObject a plain
            // Transform; this is why the RectTransform casts in Engine.CopyTree hold.
            transform = new RectTransform { go = this };
            components.Add(transform);
            Engine.roots.Add(this);
        }

        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy { get { return active && (transform.parent is null || transform.parent.gameObject.activeInHierarchy); } }

        internal bool InScene
        {
            get
            {
                Transform t = transform;
                while (!(t.parent is null)) t = t.parent;
                return !t.gameObject.isAsset && !t.gameObject.destroyed;
            }
        }

        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            active = value;
            if (was != activeInHierarchy) Engine.ActiveChanged(this, !was);
        }

        internal void SetActiveQuiet(bool value) { active = value; }

        public bool CompareTag(string tag) { return this.tag == tag; }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c.go = this;
            components.Add(c);
            if (c is MonoBehaviour m) Engine.FillDefaults(m);
            if (InScene) Engine.Register(new[] { c });
            return c;
        }

        public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }
        public Component GetComponent(Type type) { return components.FirstOrDefault(type.IsInstanceOfType); }

        /// <summary>
        /// A method that no script of the object defines is skipped silently here. Unity's default
        /// SendMessage logs an error when there is no receiver.
        /// </summary>
        public void SendMessage(string methodName, object value = null)
        {
            foreach (MonoBehaviour m in components.OfType<MonoBehaviour>().ToArray())
                Engine.Call(m, methodName, value == null ? Array.Empty<object>() : new[] { value });
        }
    }

    public class Component : Object
    {
        [NonSerialized] internal GameObject go;

        public GameObject gameObject { get { return go; } }
        public Transform transform { get { return go.transform; } }
        public override string name { get { return go.name; } set { go.name = value; } }
        public string tag { get { return go.tag; } set { go.tag = value; } }
        public T GetComponent<T>() { return go.GetComponent<T>(); }
        public bool CompareTag(string tag) { return go.CompareTag(tag); }
    }

    public class Transform : Component
    {
        [NonSerialized] internal Transform parentTransform;
        [NonSerialized] internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = Vector3.one;
        internal Vector3 lossyScale { get { return parent is null ? localScale : Vector3.Scale(parent.lossyScale, localScale); } }

        /// <summary>
        /// World position comes from parent positions and scales alone, because this Transform has
        /// no rotation. Unity's also applies each parent's rotation.
        /// </summary>
        public Vector3 position
        {
            get { return parent is null ? localPosition : parent.position + Vector3.Scale(parent.lossyScale, localPosition); }
            set
            {
                if (parent is null) { localPosition = value; return; }
                Vector3 s = parent.lossyScale, d = value - parent.position;
                localPosition = new Vector3(s.x == 0 ? 0 : d.x / s.x, s.y == 0 ? 0 : d.y / s.y, s.z == 0 ? 0 : d.z / s.z);
            }
        }

        public Transform parent { get { return parentTransform; } set { SetParent(value); } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }
        /// <summary>
        /// Only a direct child with exactly this name matches. Unlike Unity, a name with slashes is
        /// not followed down as a path into grandchildren.
        /// </summary>
        public Transform Find(string n) { return children.FirstOrDefault(c => c.name == n); }

        public void SetParent(Transform p) { SetParent(p, true); }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            Vector3 world = position;
            if (parentTransform is null) Engine.roots.Remove(go); else parentTransform.children.Remove(this);
            parentTransform = p;
            if (p is null) Engine.roots.Add(go); else p.children.Add(this);
            if (worldPositionStays) position = world;
        }

        public void SetSiblingIndex(int index)
        {
            parentTransform.children.Remove(this);
            parentTransform.children.Insert(Math.Min(index, parentTransform.children.Count), this);
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta { get; set; }
        public Vector2 anchoredPosition { get; set; }
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
        internal virtual void Tick() { }
        internal virtual void OnActive() { }
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartRoutine(this, routine, null); }

        public Coroutine StartCoroutine(string methodName)
        {
            return Engine.StartRoutine(this, Engine.Call(this, methodName) as IEnumerator, methodName);
        }

        public void StopCoroutine(string methodName)
        {
            foreach (Coroutine r in Engine.routines.Where(r => r.owner == this && r.name == methodName)) r.done = true;
        }
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string name;
        internal object wait;
        internal int frame;
        internal double resumeAt;
        internal bool done;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }

    public class ScriptableObject : Object { }
    /// <summary>
    /// Sprite and Texture2D have no members of their own in this stub, unlike Unity's, which expose
    /// sizes, rects and pixel data.
    /// </summary>
    public class Sprite : Object { }
    public class Texture2D : Object { }

    /// <summary>
    /// The frame loop and the object registry that the engine would run; the start (host/) builds
    /// the scenes, registers them here and drives the frames.
    /// </summary>
    public static class Engine
    {
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<Component> live = new List<Component>();
        internal static readonly List<Coroutine> routines = new List<Coroutine>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        private static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
        private static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        internal static int? pendingScene;
        private static Stopwatch clock = Stopwatch.StartNew();
        private static double lastFrame;
        private static int frameCount;

        public static bool HasQuit { get; internal set; }

        /// <summary>Starts a fresh world: every object, coroutine, tween, pool and cached pref goes.</summary>
        public static void Reset()
        {
            foreach (GameObject g in roots.ToArray()) DestroyNow(g);
            roots.Clear(); live.Clear(); routines.Clear(); destroyQueue.Clear(); scenes.Clear();
            pendingScene = null;
            SceneManagement.SceneManager.Clear();
            DG.Tweening.DOTween.Clear();
            PathologicalGames.PoolManager.Pools.all.Clear();
            CryptoPrefs.Clear();
            Facebook.Unity.FB.IsInitialized = false;
            HasQuit = false;
            Application.targetFrameRate = -1;
            Time.time = 0; Time.deltaTime = 0; frameCount = 0; lastFrame = 0;
            clock = Stopwatch.StartNew();
        }

        public static void RegisterScene(int buildIndex, Action build) { scenes[buildIndex] = build; }

        /// <summary>An object that lives outside the scenes, as a prefab asset: its scripts never run.</summary>
        public static GameObject Prefab(string name)
        {
            GameObject g = new GameObject(name) { isAsset = true };
            roots.Remove(g);
            return g;
        }

        /// <summary>Every object of the loaded scenes in hierarchy order.</summary>
        public static IEnumerable<GameObject> Hierarchy()
        {
            return roots.ToArray().SelectMany(r => Walk(r.transform)).Select(t => t.gameObject);
        }

        private static IEnumerable<Transform> Walk(Transform t)
        {
            return new[] { t }.Concat(t.children.ToArray().SelectMany(Walk));
        }

        public static void RunFor(double seconds)
        {
            double end = clock.Elapsed.TotalSeconds + seconds;
            while (!HasQuit && clock.Elapsed.TotalSeconds < end) Step();
        }

        /// <summary>One frame at the pace of Application.targetFrameRate, in real time.</summary>
        public static void Step()
        {
            double frame = 1.0 / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 60);
            double sleep = lastFrame + frame - clock.Elapsed.TotalSeconds;
            if (sleep > 0) Thread.Sleep(TimeSpan.FromSeconds(sleep));
            double now = clock.Elapsed.TotalSeconds;
            // deltaTime is the raw real time since the last frame with no upper cap. Unity clamps
            // it to Time.maximumDeltaTime after a long stall.
            Time.deltaTime = (float)(now - lastFrame);
            Time.time = (float)now;
            lastFrame = now;
            frameCount++;

            if (pendingScene.HasValue) LoadScene();

            List<MonoBehaviour> toStart;
            while ((toStart = live.OfType<MonoBehaviour>().Where(m => !m.started && Runs(m)).ToList()).Count > 0)
            {
                foreach (MonoBehaviour m in toStart)
                {
                    if (m.started || !Runs(m)) continue;
                    m.started = true;
                    if (Call(m, "Start") is IEnumerator e) StartRoutine(m, e, null);
                }
            }

            foreach (Behaviour b in live.OfType<Behaviour>().ToArray())
            {
                if (!Runs(b)) continue;
                if (b is MonoBehaviour m) { if (m.started) Call(m, "Update"); }
                else b.Tick();
            }

            foreach (Coroutine r in routines.ToArray())
            {
                if (r.done || r.wait is WaitForEndOfFrame) continue;
                if (r.wait is WaitForSeconds ? Time.time >= r.resumeAt
                    : r.wait is Coroutine inner ? inner.done : r.frame < frameCount) Resume(r);
            }

            foreach (Coroutine r in routines.ToArray())
                if (!r.done && r.wait is WaitForEndOfFrame) Resume(r);
            routines.RemoveAll(r => r.done);

            Object[] doomed = destroyQueue.ToArray();
            destroyQueue.Clear();
            foreach (Object o in doomed) DestroyNow(o);
        }

        private static bool Runs(Behaviour b)
        {
            return !b.destroyed && b.enabled && b.gameObject.activeInHierarchy;
        }

        private static void LoadScene()
        {
            int index = pendingScene.Value;
            pendingScene = null;
            foreach (GameObject g in roots.ToArray()) if (!g.keep) DestroyNow(g);
            Guard(scenes[index]);
            SceneManagement.SceneManager.Loaded(index);
        }

        internal static void Register(IEnumerable<Component> components)
        {
            Component[] added = components.ToArray();
            live.AddRange(added);
            foreach (MonoBehaviour m in added.OfType<MonoBehaviour>()) Call(m, "Awake");
            foreach (Behaviour b in added.OfType<Behaviour>()) if (b.gameObject.activeInHierarchy) b.OnActive();
        }

        internal static void ActiveChanged(GameObject g, bool nowActive)
        {
            foreach (Transform t in Walk(g.transform))
            {
                if (!t.gameObject.activeInHierarchy && nowActive) continue;
                foreach (Component c in t.gameObject.components)
                {
                    if (nowActive) (c as Behaviour)?.OnActive();
                    else StopRoutines(c);
                }
            }
        }

        private static void DestroyNow(Object o)
        {
            if (o is GameObject g)
            {
                if (g.destroyed) return;
                foreach (Transform t in Walk(g.transform).ToArray()) DestroyNow(t.gameObject, t.gameObject.components.ToArray());
                if (g.transform.parent is null) roots.Remove(g); else g.transform.parent.children.Remove(g.transform);
            }
            else if (o is Component c && !c.destroyed)
            {
                c.gameObject.components.Remove(c);
                DestroyNow(c.gameObject, new[] { c });
            }
        }

        private static void DestroyNow(GameObject g, Component[] components)
        {
            if (components.Contains(g.transform)) g.destroyed = true;
            foreach (Component c in components)
            {
                c.destroyed = true;
                live.Remove(c);
                StopRoutines(c);
            }
        }

        private static void StopRoutines(Component owner)
        {
            foreach (Coroutine r in routines) if (r.owner == owner) r.done = true;
        }

        internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator routine, string name)
        {
            if (routine == null) return null;
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine r = new Coroutine { owner = owner, routine = routine, name = name };
            routines.Add(r);
            Resume(r);
            return r;
        }

        private static void Resume(Coroutine r)
        {
            try
            {
                if (!r.routine.MoveNext()) { r.done = true; return; }
                r.wait = r.routine.Current;
                r.frame = frameCount;
                if (r.wait is WaitForSeconds w) r.resumeAt = Time.time + w.seconds;
            }
            catch (Exception e)
            {
                r.done = true;
                Debug.LogException(e);
            }
        }

        /// <summary>Calls a script's method by name, private ones too; absent methods are skipped.</summary>
        internal static object Call(MonoBehaviour m, string method, params object[] args)
        {
            (Type, string, int) key = (m.GetType(), method, args.Length);
            if (!methods.TryGetValue(key, out MethodInfo info))
            {
                for (Type t = m.GetType(); info == null && t != null; t = t.BaseType)
                    info = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(x => x.Name == method && x.GetParameters().Length == args.Length);
                methods[key] = info;
            }
            object result = null;
            if (info != null) Guard(() => result = info.Invoke(m, args));
            return result;
        }

        /// <summary>Runs a script callback; an exception is logged as the engine does and the game goes on.</summary>
        public static void Guard(Action action)
        {
            try { action(); }
            catch (Exception e) { Debug.LogException(e is TargetInvocationException && e.InnerException != null ? e.InnerException : e); }
        }

        /// <summary>Sends a message to every script of the loaded scenes (focus, pause, quit).</summary>
        public static void Broadcast(string method, params object[] args)
        {
            foreach (MonoBehaviour m in live.OfType<MonoBehaviour>().ToArray())
                if (!m.destroyed && m.gameObject.activeInHierarchy) Call(m, method, args);
        }

        // What the engine's serializer gives a component that no scene file describes.
        private static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (Type t = type; t != typeof(Component) && t != null; t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsDefined(typeof(NonSerializedAttribute)) && !f.IsInitOnly && Serializable(f.FieldType)
                        && (f.IsPublic || f.IsDefined(typeof(SerializeField)) || t.Assembly == typeof(Engine).Assembly))
                        yield return f;
        }

        private static bool Serializable(Type t)
        {
            return t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || t.IsArray
                || (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
                || (t.IsDefined(typeof(SerializableAttribute)) && !typeof(Delegate).IsAssignableFrom(t));
        }

        internal static void FillDefaults(MonoBehaviour m)
        {
            if (m.GetType().Assembly == typeof(Engine).Assembly) return;
            foreach (FieldInfo f in SerializedFields(m.GetType()))
            {
                Type t = f.FieldType;
                if (!(f.GetValue(m) is null)) continue;
                if (t.IsArray) f.SetValue(m, Array.CreateInstance(t.GetElementType(), 0));
                else if (t.IsGenericType) f.SetValue(m, Activator.CreateInstance(t));
                else if (t == typeof(Sprite) || t == typeof(U2D.SpriteAtlas)) f.SetValue(m, Activator.CreateInstance(t));
                else if (t == typeof(GameObject) || (typeof(Component).IsAssignableFrom(t) && !t.IsAbstract))
                {
                    GameObject child = new GameObject(f.Name);
                    child.transform.SetParent(m.transform, false);
                    f.SetValue(m, t == typeof(GameObject) ? child : t == typeof(Transform) ? child.transform : (object)child.AddComponent(t));
                }
            }
        }

        /// <summary>Instantiate: a deep copy of the object and its children, references inside the tree remapped.</summary>
        internal static Object Clone(Object original)
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject copy = CopyTree((GameObject)original, null, map);
            foreach (KeyValuePair<Object, Object> pair in map)
                if (pair.Key is Component from && !(from is Transform))
                    foreach (FieldInfo f in SerializedFields(from.GetType())) f.SetValue(pair.Value, Remap(f.GetValue(from), map));
            Register(map.Values.OfType<Component>());
            return copy;
        }

        private static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject g = new GameObject(source.name) { tag = source.tag, layer = source.layer };
            if (!(parent is null)) g.transform.SetParent(parent, false);
            g.SetActiveQuiet(source.activeSelf);
            RectTransform from = (RectTransform)source.transform, to = (RectTransform)g.transform;
            to.localPosition = from.localPosition; to.localScale = from.localScale;
            to.sizeDelta = from.sizeDelta; to.anchoredPosition = from.anchoredPosition;
            map[source] = g;
            map[from] = to;
            foreach (Component c in source.components.Where(c => !(c is Transform)))
            {
                Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.go = g;
                g.components.Add(copy);
                map[c] = copy;
            }
            foreach (Transform child in source.transform.children.ToArray()) CopyTree(child.gameObject, g.transform, map);
            return g;
        }

        private static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o) return map.TryGetValue(o, out Object mapped) ? mapped : o;
            if (value is Array a)
            {
                Array copy = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) copy.SetValue(Remap(a.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType)
            {
                IList copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list) copy.Add(Remap(item, map));
                return copy;
            }
            return value;
        }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
    }

    public static class Application
    {
        public static int targetFrameRate { get; set; } = -1;

        public static string persistentDataPath
        {
            get
            {
                // The PERSISTENT_DATA_PATH environment variable wins when set and non-empty;
                // otherwise a fixed folder under the user's home is used. Unity instead picks a
                // platform-specific folder from the company and product names.
                return Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH") is string path && path.Length > 0 ? path
                    : System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".fruit-merge");
            }
        }

        public static void Quit()
        {
            Engine.Broadcast("OnApplicationQuit");
            Engine.HasQuit = true;
        }
    }

    public static class Screen
    {
        /// <summary>
        /// Width and height are plain settable values that start at 0 and follow no window. Unity's
        /// are read-only and report the actual screen or window size.
        /// </summary>
        public static int width { get; set; }
        public static int height { get; set; }
    }

    public static class Input
    {
        /// <summary>
        /// The mouse position is only what callers set, starting at zero, with no device behind it.
        /// Unity's is read-only and tracks the pointer.
        /// </summary>
        public static Vector3 mousePosition { get; set; }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine("log: " + message); }
        public static void LogError(object message) { Console.WriteLine("error: " + message); }
        internal static void LogException(Exception exception) { Console.WriteLine("exception: " + exception); }
    }

    public static class Random
    {
        private static readonly System.Random random = new System.Random();
        /// <summary>
        /// NextDouble stays below 1, so max itself is never returned. Unity's float Range includes
        /// max. For example, Range(2, 4) with NextDouble 0.5 gives 2 + 0.5 × 2 = 3.
        /// </summary>
        public static float Range(float min, float max) { return min + (float)random.NextDouble() * (max - min); }
    }
}
