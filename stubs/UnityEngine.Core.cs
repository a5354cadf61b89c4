// Stand-in for the Unity engine's object model (UnityEngine.Object, GameObject, Component, Behaviour,
// MonoBehaviour, Transform) and its small services (Time, Debug, PlayerPrefs, Application, Resources, Screen,
// GUI). Only what the game calls; the frame loop behind it is in Engine.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Holds the object model and small services driven by the loop in Engine: creating a
    /// GameObject or adding a component registers it with Engine, and activation, enabling,
    /// destroying, Invoke and coroutines go to Engine's lists and callbacks. Time, PlayerPrefs and
    /// the scene name are read from state that Engine sets.
    /// </summary>
    public class Object
    {
        string objectName;
        internal bool destroyed;

        public virtual string name
        {
            get => objectName;
            set => objectName = value;
        }

        static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;
        public static implicit operator bool(Object o) => !IsNull(o);
        public static bool operator ==(Object a, Object b) => IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => o is Object other && this == other;
        public override int GetHashCode() => base.GetHashCode();
        public override string ToString() => name;

        public static void Destroy(Object obj, float t = 0) => Engine.Destroy(obj, t);
        public static void DontDestroyOnLoad(Object obj) => Engine.Keep(obj);
        public static T Instantiate<T>(T original) where T : Object => (T)Engine.Instantiate(original, null, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object =>
            (T)Engine.Instantiate(original, position, rotation);
        public static Object Instantiate(Object original) => Engine.Instantiate(original, null, null);
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) =>
            Engine.Instantiate(original, position, rotation);
    }

    public class Component : Object
    {
        internal bool awoken;
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public override string name
        {
            get => gameObject.name;
            set => gameObject.name = value;
        }

        public string tag
        {
            get => gameObject.tag;
            set => gameObject.tag = value;
        }

        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public bool CompareTag(string t) => gameObject.tag == t;
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;

        public bool enabled
        {
            get => isEnabled;
            set
            {
                if (isEnabled == value)
                {
                    return;
                }
                isEnabled = value;
                if (awoken && gameObject.activeInHierarchy)
                {
                    Engine.Call(this, value ? "OnEnable" : "OnDisable");
                }
            }
        }
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string methodName;
        internal double resumeAt;
        internal int startFrame;
    }

    public class WaitForSeconds
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public void Invoke(string methodName, float time) => Engine.Invoke(this, methodName, time);
        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine, null);

        public Coroutine StartCoroutine(string methodName, object value = null)
        {
            var method = Engine.Method(GetType(), methodName);
            if (method == null)
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            object[] args = method.GetParameters().Length == 0 ? null : new[] { value };
            return Engine.StartCoroutine(this, (IEnumerator)method.Invoke(this, args), methodName);
        }

        public void StopCoroutine(string methodName) => Engine.StopCoroutine(this, methodName);
        public static void print(object message) => Debug.Log(message);
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool isAsset, kept;
        public Transform transform { get; }
        public string tag { get; set; } = "Untagged";
        public bool activeSelf { get; private set; } = true;
        public GameObject gameObject => this;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            Engine.Register(this);
        }

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (activeSelf == value)
            {
                return;
            }
            bool wasActive = activeInHierarchy;
            activeSelf = value;
            if (wasActive != activeInHierarchy)
            {
                Engine.SetTreeActive(this, value);
            }
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (c is T found && !c.destroyed)
                {
                    return found;
                }
            }
            return default(T);
        }

        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        public T AddComponent<T>() where T : Component, new() => (T)AddComponent(typeof(T));

        internal Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            components.Add(c);
            Engine.Added(c);
            return c;
        }

        public static GameObject Find(string name) => Engine.Objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);

        public void SendMessage(string methodName, object value = null)
        {
            bool received = false;
            foreach (Component c in components.ToArray())
            {
                received |= Engine.Call(c, methodName, value);
            }
            if (!received)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }
    }

    public class Transform : Component
    {
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = Vector3.one;

        public Transform parent
        {
            get => parentTransform;
            set
            {
                Vector3 p = position;
                Quaternion r = rotation;
                SetParentKeepLocal(value);
                position = p;
                rotation = r;
            }
        }

        internal void SetParentKeepLocal(Transform value)
        {
            parentTransform?.children.Remove(this);
            parentTransform = value;
            value?.children.Add(this);
        }

        public Vector3 position
        {
            // Position and rotation combine only the parents' rotation and offset; a parent's
            // localScale does not scale child positions here, unlike Unity.
            get => parent == null ? localPosition : parent.position + parent.rotation * localPosition;
            set => localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position);
        }

        public Quaternion rotation
        {
            get => parent == null ? localRotation : parent.rotation * localRotation;
            set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
        }

        public Vector3 eulerAngles
        {
            get => rotation.eulerAngles;
            set => rotation = Quaternion.Euler(value);
        }

        public Vector3 localEulerAngles
        {
            get => localRotation.eulerAngles;
            set => localRotation = Quaternion.Euler(value);
        }

        public Vector3 forward => rotation * Vector3.forward;
        public void Rotate(float x, float y, float z) => localRotation = localRotation * Quaternion.Euler(x, y, z);
        public void Rotate(Vector3 eulers) => Rotate(eulers.x, eulers.y, eulers.z);
        public Vector3 InverseTransformPoint(Vector3 point) => Quaternion.Inverse(rotation) * (point - position);
        /// <summary>
        /// Only direct children are matched, by exact name; a slash-separated path, which Unity's
        /// Transform.Find accepts, finds nothing here.
        /// </summary>
        public Transform Find(string childName) => children.FirstOrDefault(c => c.name == childName);
    }

    public class SerializeField : Attribute { }
    public class HideInInspector : Attribute { }

    public static class Time
    {
        internal static double now;
        public static float time => (float)now;
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float fixedDeltaTime => Engine.FrameTime;
        public static float timeScale { get; set; } = 1;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Values live in memory and reach disk only on Save, and only when Engine.PrefsFile is
        /// set, as tab-separated key, type flag and value; Engine.Reset reloads them from that
        /// file.
        /// </summary>
        static readonly SortedDictionary<string, object> values = new SortedDictionary<string, object>();
        public static IEnumerable<KeyValuePair<string, object>> All => values;

        public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static void SetInt(string key, int value) => values[key] = value;
        public static string GetString(string key, string defaultValue = "") => values.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
        public static void SetString(string key, string value) => values[key] = value;
        public static bool HasKey(string key) => values.ContainsKey(key);
        public static void DeleteAll() => values.Clear();

        public static void Save()
        {
            if (Engine.PrefsFile != null)
            {
                File.WriteAllLines(Engine.PrefsFile, values.Select(p => p.Key + "\t" + (p.Value is int ? "i" : "s") + "\t" + p.Value));
            }
        }

        internal static void Load()
        {
            DeleteAll();
            if (Engine.PrefsFile == null || !File.Exists(Engine.PrefsFile))
            {
                return;
            }
            foreach (string line in File.ReadAllLines(Engine.PrefsFile))
            {
                string[] parts = line.Split('\t', 3);
                if (parts.Length == 3)
                {
                    values[parts[0]] = parts[1] == "i" ? int.Parse(parts[2], CultureInfo.InvariantCulture) : parts[2];
                }
            }
        }
    }

    public static class Application
    {
        public static string loadedLevelName => Engine.ActiveScene;
        public static void OpenURL(string url) => Console.WriteLine("OpenURL: " + url);
        public static void LoadLevel(string name) => Engine.pendingScene = name;
    }

    public static class Resources
    {
        public static Object Load(string path) => Engine.Prefab(path);
    }

    public static class Screen
    {
        /// <summary>
        /// The screen size is fixed at 1920 by 1080 in this stub, whatever the display.
        /// </summary>
        public static int width => 1920;
        public static int height => 1080;
    }

    public enum TextAnchor { UpperLeft }

    public class GUIStyleState
    {
        public Color textColor;
    }

    public class GUIStyle
    {
        public TextAnchor alignment;
        public int fontSize;
        public GUIStyleState normal = new GUIStyleState();
    }

    public static class GUI
    {
        /// <summary>
        /// Nothing is drawn: the text is only recorded in Engine.Labels, which the loop clears just
        /// before each OnGUI pass.
        /// </summary>
        public static void Label(Rect position, string text, GUIStyle style) => Engine.Labels.Add(text);
    }
}
