// Stand-in for the Unity engine (namespace UnityEngine): objects, components, messages and the
// frame loop, with only the members that the game's scripts use. Beside the engine's API, the
// class Engine holds what the host needs to run it: load a scene, step frames, set keys and axes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    /// <summary>
    /// Unity's Object overloads == so that a destroyed object compares equal to null, but this stub
    /// keeps plain reference equality. Here a destroyed object stays non-null, and only its
    /// destroyed flag marks it.
    /// </summary>
    public class Object
    {
        static int nextId;
        [NonSerialized] readonly int id = ++nextId;
        [NonSerialized] internal bool destroyed;

        public int GetInstanceID() { return id; }

        /// <summary>
        /// Clones the whole tree of the original's object; references inside it point to the
        /// clones. The clone joins the scene as a root, active.
        /// </summary>
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            Dictionary<object, object> map = new Dictionary<object, object>();
            GameObject clone = Engine.Clone(source, map);
            // Unity gives the clone its original's active state, so an inactive original makes an
            // inactive clone; here the clone is always set active.
            clone.active = true;
            Engine.roots.Add(clone);
            clone.transform.position = position;
            clone.transform.rotation = rotation;
            if (!Engine.loading) Engine.Activate(clone);
            return (Object)map[original];
        }

        /// <summary>
        /// Unity's Destroy also destroys a component that is passed to it, and only at the end of
        /// the frame. This stub ignores anything but a GameObject and takes the object out of the
        /// scene at once.
        /// </summary>
        public static void Destroy(Object obj)
        {
            GameObject go = obj as GameObject;
            if (go == null || go.destroyed) return;
            if (go.activeInHierarchy) Engine.Deactivate(go);
            if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
            else Engine.roots.Remove(go);
            Engine.MarkDestroyed(go);
        }

        public static Object FindObjectOfType(Type type)
        {
            foreach (GameObject go in Engine.SceneObjects())
                foreach (Component c in go.components)
                    if (type.IsInstanceOfType(c)) return c;
            return null;
        }
    }

    public sealed class GameObject : Object
    {
        public string name;
        public int layer;
        [NonSerialized] internal bool active = true;
        [NonSerialized] internal readonly List<Component> components = new List<Component>();

        public GameObject(string name) : this(name, typeof(Transform)) { }

        /// <summary>An object whose transform is of the given type (RectTransform for the UI).</summary>
        public GameObject(string name, Type transformType)
        {
            this.name = name;
            Attach((Component)Activator.CreateInstance(transformType));
            Engine.roots.Add(this);
        }

        internal GameObject() { }

        public Transform transform { get { return (Transform)components[0]; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return active; } }

        public bool activeInHierarchy
        {
            get { return active && !destroyed && (transform.parent == null ? Engine.roots.Contains(this) : transform.parent.gameObject.activeInHierarchy); }
        }

        internal Component Attach(Component c)
        {
            c.go = this;
            components.Add(c);
            return c;
        }

        public T AddComponent<T>() where T : Component
        {
            T c = (T)Attach((Component)Activator.CreateInstance(typeof(T), true));
            if (!Engine.loading && activeInHierarchy) Engine.Wake(c);
            return c;
        }

        public T GetComponent<T>() where T : class
        {
            foreach (Component c in components)
                if (c is T t) return t;
            return null;
        }

        public T[] GetComponents<T>() where T : class
        {
            List<T> found = new List<T>();
            foreach (Component c in components)
                if (c is T t) found.Add(t);
            return found.ToArray();
        }

        public void SetActive(bool value)
        {
            if (active == value) return;
            bool was = activeInHierarchy;
            if (was && !Engine.loading) Engine.Deactivate(this);
            active = value;
            if (!was && activeInHierarchy && !Engine.loading) Engine.Activate(this);
        }
    }

    public class Component : Object
    {
        [NonSerialized] internal GameObject go;

        public GameObject gameObject { get { return go; } }
        public Transform transform { get { return go.transform; } }
        public T GetComponent<T>() where T : class { return go.GetComponent<T>(); }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// This is a plain field here, so setting it sends no OnEnable or OnDisable, unlike Unity's
        /// enabled property.
        /// </summary>
        public bool enabled = true;
        [NonSerialized] internal bool awoken, started;
    }

    public class MonoBehaviour : Behaviour
    {
        public void Invoke(string methodName, float time)
        {
            Engine.invokes.Add(new KeyValuePair<float, Action>(Time.time + time, () => Engine.Call(this, methodName)));
        }

        public void StartCoroutine(string methodName)
        {
            IEnumerator routine = (IEnumerator)Engine.Method(GetType(), methodName).Invoke(this, null);
            Engine.Routine r = new Engine.Routine { owner = this, body = routine };
            Engine.routines.Add(r);
            r.Step();
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Class)]
    public class ExecuteInEditMode : Attribute { }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float unscaledTime { get; internal set; }
        public static float timeScale = 1f;
    }

    public enum KeyCode { Space, P }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        internal static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
        internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static bool GetKey(KeyCode key) { return held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }

        /// <summary>
        /// An axis that was never set gives 0 here, while Unity throws an ArgumentException for an
        /// axis that is not set up.
        /// </summary>
        public static float GetAxis(string axisName)
        {
            float value;
            return axes.TryGetValue(axisName, out value) ? value : 0f;
        }
    }

    public static class Screen
    {
        /// <summary>
        /// These are fixed values, where Unity reports the real size of the screen or window.
        /// </summary>
        public static int width { get { return 1280; } }
        public static int height { get { return 720; } }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogError(object message) { Console.Error.WriteLine(message); }
        /// <summary>
        /// The body is empty, so nothing is drawn, unlike Unity, which draws the ray in the scene
        /// view.
        /// </summary>
        public static void DrawRay(Vector3 start, Vector3 dir) { }
    }

    /// <summary>Kept in the file that Engine.PrefsPath names, written on every change.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;

        static Dictionary<string, string> Values
        {
            get
            {
                if (values != null) return values;
                values = new Dictionary<string, string>();
                if (File.Exists(Engine.PrefsPath))
                    foreach (string line in File.ReadAllLines(Engine.PrefsPath))
                    {
                        int tab = line.IndexOf('\t');
                        if (tab > 0) values[line.Substring(0, tab)] = line.Substring(tab + 1);
                    }
                return values;
            }
        }

        internal static void Forget() { values = null; }

        static void Set(string key, string value)
        {
            Values[key] = value;
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, string> kv in values) lines.Add(kv.Key + "\t" + kv.Value);
            File.WriteAllLines(Engine.PrefsPath, lines);
        }

        public static int GetInt(string key, int defaultValue)
        {
            string s;
            return Values.TryGetValue(key, out s) ? int.Parse(s, CultureInfo.InvariantCulture) : defaultValue;
        }

        public static float GetFloat(string key, float defaultValue)
        {
            string s;
            return Values.TryGetValue(key, out s) ? float.Parse(s, CultureInfo.InvariantCulture) : defaultValue;
        }

        public static void SetInt(string key, int value) { Set(key, value.ToString(CultureInfo.InvariantCulture)); }
        public static void SetFloat(string key, float value) { Set(key, value.ToString("R", CultureInfo.InvariantCulture)); }
    }

    /// <summary>
    /// What the host needs to run the engine: objects made while Loading are the scene being
    /// built; Load wakes them; Step runs one fixed 0.02 s frame.
    /// </summary>
    public static class Engine
    {
        public const float FrameTime = 0.02f;
        public static string PrefsPath = "playerprefs.txt";
        public static readonly string[] LayerNames = new string[32];

        internal static bool loading;
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<KeyValuePair<float, Action>> invokes = new List<KeyValuePair<float, Action>>();
        internal static readonly List<Routine> routines = new List<Routine>();
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

        /// <summary>Forgets the last scene, time, input and loaded preferences, and starts building anew.</summary>
        public static void NewScene()
        {
            loading = true;
            roots.Clear();
            invokes.Clear();
            routines.Clear();
            DG.Tweening.DOTween.tweens.Clear();
            Physics.touching.Clear();
            Input.held.Clear();
            Input.down.Clear();
            Input.axes.Clear();
            Array.Clear(LayerNames, 0, LayerNames.Length);
            PlayerPrefs.Forget();
            Time.time = Time.deltaTime = Time.unscaledTime = 0f;
            Time.timeScale = 1f;
        }

        /// <summary>Keeps a built tree out of the scene, as a prefab: not updated, not found.</summary>
        public static GameObject Prefab(GameObject go)
        {
            roots.Remove(go);
            return go;
        }

        /// <summary>Ends building: Awake and OnEnable run on every active object, as at a scene load.</summary>
        public static void Load()
        {
            loading = false;
            foreach (GameObject go in roots.ToArray())
                if (go.activeInHierarchy) Activate(go);
        }

        public static void Step()
        {
            Time.unscaledTime += FrameTime;
            Time.deltaTime = FrameTime * Time.timeScale;
            Time.time += Time.deltaTime;

            foreach (Behaviour b in Behaviours())
                if (!b.started && b.enabled && b.go.activeInHierarchy)
                {
                    b.started = true;
                    Call(b, "Start");
                }
            // Unity may run FixedUpdate zero or several times in a frame to keep up with fixed
            // time; here it runs exactly once per frame unless time is paused.
            if (Time.timeScale > 0f)
            {
                Send("FixedUpdate");
                Physics.Triggers();
            }
            Send("Update");

            foreach (KeyValuePair<float, Action> due in invokes.ToArray())
                if (due.Key <= Time.time)
                {
                    invokes.Remove(due);
                    due.Value();
                }
            foreach (Routine r in routines.ToArray())
                if (!r.owner.go.activeInHierarchy) routines.Remove(r);
                else if (r.resumeAt <= Time.time) r.Step();
            DG.Tweening.DOTween.Update(Time.deltaTime);
            Input.down.Clear();
        }

        public static void HoldKey(KeyCode key) { Input.held.Add(key); Input.down.Add(key); }
        public static void ReleaseKey(KeyCode key) { Input.held.Remove(key); }
        public static void SetAxis(string axisName, float value) { Input.axes[axisName] = value; }

        /// <summary>Every object of the scene that is active, in tree order.</summary>
        public static List<GameObject> SceneObjects()
        {
            List<GameObject> list = new List<GameObject>();
            foreach (GameObject go in roots.ToArray()) Collect(go, list);
            return list;
        }

        static void Collect(GameObject go, List<GameObject> list)
        {
            if (!go.active) return;
            list.Add(go);
            foreach (Transform child in go.transform.children) Collect(child.gameObject, list);
        }

        static List<Behaviour> Behaviours()
        {
            List<Behaviour> list = new List<Behaviour>();
            foreach (GameObject go in SceneObjects())
                foreach (Component c in go.components)
                    if (c is MonoBehaviour b) list.Add(b);
            return list;
        }

        static void Send(string message)
        {
            foreach (Behaviour b in Behaviours())
                if (b.enabled && b.go.activeInHierarchy) Call(b, message);
        }

        internal static MethodInfo Method(Type type, string name)
        {
            string key = type.FullName + "." + name;
            MethodInfo m;
            if (!methods.TryGetValue(key, out m))
            {
                for (Type t = type; m == null && t != null; t = t.BaseType)
                    m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                methods[key] = m;
            }
            return m;
        }

        /// <summary>Calls a message if the behaviour has it; what it throws is not swallowed.</summary>
        internal static void Call(Component target, string message)
        {
            MethodInfo m = Method(target.GetType(), message);
            if (m == null || target.destroyed) return;
            // Unity instead logs an exception from a message and goes on with the other scripts.
            try { m.Invoke(target, null); }
            catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
        }

        internal static void Wake(Component c)
        {
            if (!(c is MonoBehaviour b)) return;
            if (!b.awoken)
            {
                b.awoken = true;
                Call(b, "Awake");
            }
            if (b.enabled && b.go.activeInHierarchy) Call(b, "OnEnable");
        }

        internal static void Activate(GameObject go)
        {
            if (!go.active) return;
            foreach (Component c in go.components.ToArray())
                if (go.activeInHierarchy) Wake(c);
            foreach (Transform child in go.transform.children.ToArray()) Activate(child.gameObject);
        }

        internal static void Deactivate(GameObject go)
        {
            if (!go.active) return;
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour b && b.enabled && b.awoken) Call(b, "OnDisable");
            foreach (Transform child in go.transform.children.ToArray()) Deactivate(child.gameObject);
        }

        internal static void MarkDestroyed(GameObject go)
        {
            go.destroyed = true;
            foreach (Component c in go.components) c.destroyed = true;
            foreach (Transform child in go.transform.children) MarkDestroyed(child.gameObject);
        }

        internal static GameObject Clone(GameObject source, Dictionary<object, object> map)
        {
            // Unity appends "(Clone)" to the name of the root it instantiates; here every clone
            // keeps its source's name.
            GameObject clone = new GameObject { name = source.name, layer = source.layer, active = source.active };
            map[source] = clone;
            foreach (Component c in source.components)
                map[c] = clone.Attach((Component)Activator.CreateInstance(c.GetType(), true));
            foreach (Transform child in source.transform.children)
            {
                GameObject cc = Clone(child.gameObject, map);
                cc.transform.parentTransform = clone.transform;
                clone.transform.children.Add(cc.transform);
            }
            foreach (Component c in source.components) CopyFields(c, (Component)map[c], map);
            return clone;
        }

        /// <summary>Copies the serialized fields; lists are copied and references into the tree go to the clones.</summary>
        static void CopyFields(Component from, Component to, Dictionary<object, object> map)
        {
            for (Type t = from.GetType(); t != typeof(Object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Unity copies only public fields and fields marked SerializeField; here
                    // private fields are copied too, unless they are readonly or marked
                    // NonSerialized.
                    if (f.IsDefined(typeof(NonSerializedAttribute), false) || f.IsInitOnly) continue;
                    object value = f.GetValue(from);
                    if (value is IList list && !(value is string))
                    {
                        IList copy = value is Array a ? Array.CreateInstance(a.GetType().GetElementType(), a.Length) : (IList)Activator.CreateInstance(value.GetType());
                        for (int i = 0; i < list.Count; i++)
                        {
                            object item = list[i] != null && map.ContainsKey(list[i]) ? map[list[i]] : list[i];
                            if (copy is Array) copy[i] = item; else copy.Add(item);
                        }
                        value = copy;
                    }
                    else if (value != null && map.ContainsKey(value)) value = map[value];
                    f.SetValue(to, value);
                }
        }

        internal class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public float resumeAt;

            public void Step()
            {
                if (!body.MoveNext())
                {
                    routines.Remove(this);
                    return;
                }
                WaitForSeconds wait = body.Current as WaitForSeconds;
                resumeAt = wait != null ? Time.time + wait.seconds : 0f;
            }
        }
    }
}
