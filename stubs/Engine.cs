// Stand-in for the Unity engine's player loop, scene loading, prefab copying and physics messages: not a
// Unity API, but what the host drives (see host/). Frames are 0.02 s; callbacks are found by name.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Runs a simulated player loop for the host: objects, behaviours, coroutines, delayed calls
    /// and delayed destroys live in static lists, and each Frame advances time by 0.02 s scaled by
    /// timeScale, then calls Start, fixed steps with FixedUpdate, the Rigidbody step and trigger
    /// stays, Update, due Invokes, coroutines, LateUpdate and OnGUI, and last the due destroys and
    /// any pending scene load. Callbacks are found by name through reflection and cached per type.
    /// Scene builders and prefabs are registered by name, and Reset empties all of it and reloads
    /// PlayerPrefs. Contacts are never detected here: the host reports them through Enter, Exit and
    /// Hit.
    /// </summary>
    public static class Engine
    {
        public const float FrameTime = 0.02f;
        public static string PrefsFile;
        public static List<string> Labels { get; } = new List<string>();
        public static string ActiveScene { get; private set; } = string.Empty;
        internal static string pendingScene;

        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(MonoBehaviour owner, string method, double time)> invokes = new List<(MonoBehaviour, string, double)>();
        static readonly List<(Object obj, double time)> destroys = new List<(Object, double)>();
        static readonly List<(GameObject a, GameObject b)> staying = new List<(GameObject, GameObject)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static int suspended, frame;
        static bool buildingAsset;
        static double fixedTime;

        public static IEnumerable<GameObject> Objects => objects.ToArray();
        public static GameObject Find(string name) => objects.FirstOrDefault(o => o.name == name);
        public static void RegisterScene(string name, Action build) => scenes[name] = build;
        internal static Object Prefab(string name) => prefabs.TryGetValue(name, out GameObject p) ? p : null;

        public static GameObject RegisterPrefab(string name, Action<GameObject> build)
        {
            buildingAsset = true;
            var root = new GameObject(name);
            build(root);
            buildingAsset = false;
            return prefabs[name] = root;
        }

        public static void Reset()
        {
            foreach (GameObject o in objects.ToArray())
            {
                MarkDestroyed(o);
            }
            objects.Clear();
            behaviours.Clear();
            scenes.Clear();
            prefabs.Clear();
            coroutines.Clear();
            invokes.Clear();
            destroys.Clear();
            staying.Clear();
            Labels.Clear();
            pendingScene = null;
            ActiveScene = string.Empty;
            Time.now = fixedTime = 0;
            Time.timeScale = 1;
            PlayerPrefs.Load();
        }

        public static void LoadScene(string name)
        {
            pendingScene = null;
            foreach (GameObject o in objects.ToArray())
            {
                if (o.transform.parent == null && !o.kept)
                {
                    DestroyNow(o);
                }
            }
            ActiveScene = name;
            if (scenes.TryGetValue(name, out Action build))
            {
                int first = objects.Count;
                suspended++;
                build();
                suspended--;
                // As after deserialising a scene: every object is wired before the first Awake.
                foreach (GameObject o in objects.GetRange(first, objects.Count - first).ToArray())
                {
                    if (o.activeInHierarchy)
                    {
                        foreach (Component c in o.components.ToArray())
                        {
                            if (!c.awoken)
                            {
                                Awaken(c);
                            }
                        }
                    }
                }
            }
        }

        public static void Run(float seconds)
        {
            for (int i = (int)Math.Round(seconds / FrameTime); i > 0; i--)
            {
                Frame();
            }
        }

        static void Frame()
        {
            frame++;
            Time.unscaledDeltaTime = FrameTime;
            Time.deltaTime = FrameTime * Time.timeScale;
            Time.now += Time.deltaTime;
            foreach (MonoBehaviour mb in Live(false).Where(Runs))
            {
                mb.started = true;
                Call(mb, "Start");
            }
            // Fixed steps follow scaled time, so a slowed game takes fewer of them.
            for (fixedTime += Time.deltaTime; fixedTime >= FrameTime - 1e-6; fixedTime -= FrameTime)
            {
                Time.deltaTime = FrameTime;
                Broadcast("FixedUpdate");
                foreach (GameObject o in objects.Where(o => o.activeInHierarchy).ToArray())
                {
                    // The body only integrates its own motion; nothing here stops it at or pushes
                    // it off another collider, unlike Unity's physics.
                    o.GetComponent<Rigidbody>()?.Step(FrameTime);
                }
                foreach (var pair in staying.ToArray())
                {
                    if (!Touching(pair.a, pair.b))
                    {
                        staying.Remove(pair);
                        continue;
                    }
                    Send(pair.a, "OnTriggerStay", pair.b.GetComponent<Collider>());
                    Send(pair.b, "OnTriggerStay", pair.a.GetComponent<Collider>());
                }
            }
            Time.deltaTime = FrameTime * Time.timeScale;
            Broadcast("Update");
            foreach (var due in invokes.Where(i => i.time <= Time.now + 1e-6).OrderBy(i => i.time).ToArray())
            {
                invokes.Remove(due);
                if (due.owner && due.owner.gameObject.activeInHierarchy && !Call(due.owner, due.method))
                {
                    Debug.LogError("Trying to Invoke method: " + due.owner.GetType().Name + "." + due.method + " couldn't be called.");
                }
            }
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (!c.owner || !c.owner.gameObject.activeInHierarchy)
                {
                    coroutines.Remove(c);
                }
                else if (c.startFrame != frame && c.resumeAt <= Time.now + 1e-6)
                {
                    Step(c);
                }
            }
            Broadcast("LateUpdate");
            Labels.Clear();
            Broadcast("OnGUI");
            foreach (var due in destroys.Where(d => d.time <= Time.now + 1e-6).ToArray())
            {
                destroys.Remove(due);
                DestroyNow(due.obj);
            }
            behaviours.RemoveAll(b => b.destroyed);
            if (pendingScene != null)
            {
                LoadScene(pendingScene);
            }
        }

        // Checked again as each is called: an earlier callback may have turned it off.
        static bool Runs(MonoBehaviour b) => !b.destroyed && b.enabled && b.gameObject.activeInHierarchy;

        static IEnumerable<MonoBehaviour> Live(bool started) => behaviours.Where(b => b.awoken && b.started == started && Runs(b)).ToArray();

        static void Broadcast(string method)
        {
            foreach (MonoBehaviour mb in Live(true).Where(Runs))
            {
                Call(mb, method);
            }
        }

        internal static MethodInfo Method(Type type, string name)
        {
            if (!methods.TryGetValue((type, name), out MethodInfo m))
            {
                for (Type t = type; m == null && t != null; t = t.BaseType)
                {
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
                }
                methods[(type, name)] = m;
            }
            return m;
        }

        /// <summary>
        /// Calls a method by name, converting the argument to its parameter type; an exception is printed as the
        /// engine's console would. False when the component has no such method.
        /// </summary>
        internal static bool Call(Component target, string name, object value = null)
        {
            MethodInfo m = Method(target.GetType(), name);
            if (m == null)
            {
                return false;
            }
            ParameterInfo[] ps = m.GetParameters();
            try
            {
                object[] args = null;
                if (ps.Length == 1)
                {
                    Type pt = ps[0].ParameterType;
                    args = new[] { value == null || pt.IsInstanceOfType(value) ? value
                        : pt.IsEnum ? Enum.Parse(pt, value.ToString(), true) : Convert.ChangeType(value, pt, CultureInfo.InvariantCulture) };
                }
                m.Invoke(target, args);
            }
            catch (Exception e)
            {
                Exception inner = e is TargetInvocationException && e.InnerException != null ? e.InnerException : e;
                Console.WriteLine(inner.GetType().Name + ": " + inner.Message + " (in " + target.GetType().Name + "." + name + ")");
            }
            return true;
        }

        static void Send(GameObject o, string method, object value)
        {
            foreach (Component c in o.components.ToArray())
            {
                Call(c, method, value);
            }
        }

        internal static void Invoke(MonoBehaviour owner, string method, float delay) => invokes.Add((owner, method, Time.now + delay));

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
        {
            var c = new Coroutine { owner = owner, routine = routine, methodName = name, startFrame = frame };
            coroutines.Add(c);
            Step(c);
            return c;
        }

        internal static void StopCoroutine(MonoBehaviour owner, string name) =>
            coroutines.RemoveAll(c => ReferenceEquals(c.owner, owner) && c.methodName == name);

        static void Step(Coroutine c)
        {
            try
            {
                if (!c.routine.MoveNext())
                {
                    coroutines.Remove(c);
                }
                else
                {
                    // Only WaitForSeconds delays the routine. Any other yielded value, including a
                    // Coroutine or a nested IEnumerator, resumes it on the next frame, whereas
                    // Unity waits for a yielded coroutine to finish.
                    c.resumeAt = c.routine.Current is WaitForSeconds w ? Time.now + w.seconds : 0;
                }
            }
            catch (Exception e)
            {
                coroutines.Remove(c);
                Console.WriteLine(e.GetType().Name + ": " + e.Message + " (in coroutine " + c.methodName + ")");
            }
        }

        internal static void Register(GameObject o)
        {
            o.isAsset = buildingAsset;
            if (!buildingAsset)
            {
                objects.Add(o);
            }
        }

        internal static void Added(Component c)
        {
            if (c.gameObject.isAsset)
            {
                return;
            }
            if (c is MonoBehaviour mb)
            {
                behaviours.Add(mb);
            }
            if (suspended == 0 && c.gameObject.activeInHierarchy)
            {
                Awaken(c);
            }
        }

        static void Awaken(Component c)
        {
            c.awoken = true;
            Call(c, "Awake");
            if (c is Behaviour b && b.enabled && !c.destroyed)
            {
                Call(c, "OnEnable");
            }
        }

        /// <summary>
        /// The object and those below it that follow its active state, whatever its own flag now says.
        /// </summary>
        static IEnumerable<GameObject> Tree(GameObject root, bool onlyActive)
        {
            yield return root;
            foreach (Transform child in root.transform.children.ToArray())
            {
                if (!onlyActive || child.gameObject.activeSelf)
                {
                    foreach (GameObject o in Tree(child.gameObject, onlyActive))
                    {
                        yield return o;
                    }
                }
            }
        }

        internal static void SetTreeActive(GameObject root, bool active)
        {
            if (suspended > 0 || root.isAsset)
            {
                return;
            }
            foreach (GameObject o in Tree(root, true).ToArray())
            {
                foreach (Component c in o.components.ToArray())
                {
                    if (active && !c.awoken)
                    {
                        Awaken(c);
                    }
                    else if (c.awoken && c is Behaviour b && b.enabled)
                    {
                        Call(c, active ? "OnEnable" : "OnDisable");
                    }
                }
            }
        }

        internal static void Keep(Object obj)
        {
            Transform t = (obj as GameObject ?? ((Component)obj).gameObject).transform;
            while (t.parent != null)
            {
                t = t.parent;
            }
            t.gameObject.kept = true;
        }

        internal static void Destroy(Object obj, float delay) => destroys.Add((obj, Time.now + delay));

        static void DestroyNow(Object obj)
        {
            if (!obj)
            {
                return;
            }
            if (obj is GameObject o)
            {
                if (o.activeInHierarchy)
                {
                    SetTreeActive(o, false);
                }
                o.transform.SetParentKeepLocal(null);
                MarkDestroyed(o);
            }
            else if (obj is Component c)
            {
                if (c.awoken && c is Behaviour b && b.enabled && c.gameObject.activeInHierarchy)
                {
                    Call(c, "OnDisable");
                }
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
        }

        static void MarkDestroyed(GameObject root)
        {
            foreach (GameObject o in Tree(root, false))
            {
                o.destroyed = true;
                o.components.ForEach(c => c.destroyed = true);
                objects.Remove(o);
            }
        }

        /// <summary>
        /// Copies an object with its children and components; references that point inside the copied tree
        /// are pointed at the copies, others are shared. The copy wakes as a new scene object.
        /// </summary>
        internal static Object Instantiate(Object original, Vector3? position, Quaternion? rotation)
        {
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            suspended++;
            GameObject copy = Copy(source, null, map);
            suspended--;
            // Every instance field declared on the script's own classes, public or private and
            // serialized or not, is copied, while Unity copies only serialized fields. Arrays and
            // generic lists get new containers with their items remapped, but any other class
            // instance is shared by original and copy, where Unity would give a serializable class
            // its own copy.
            foreach (var pair in map.Where(p => p.Key is Component && !(p.Key is Transform)).ToArray())
            {
                for (Type t = pair.Key.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        f.SetValue(pair.Value, MapValue(f.GetValue(pair.Key), map));
                    }
                }
                if (pair.Key is Behaviour b)
                {
                    ((Behaviour)pair.Value).enabled = b.enabled;
                }
            }
            copy.name = source.name + "(Clone)";
            copy.transform.position = position ?? source.transform.position;
            copy.transform.rotation = rotation ?? source.transform.rotation;
            if (copy.activeSelf)
            {
                SetTreeActive(copy, true);
            }
            return (Object)map[original];
        }

        static GameObject Copy(GameObject source, GameObject parent, Dictionary<object, object> map)
        {
            var o = new GameObject(source.name) { tag = source.tag };
            o.SetActive(source.activeSelf);
            map[source] = o;
            map[source.transform] = o.transform;
            o.transform.SetParentKeepLocal(parent?.transform);
            o.transform.localPosition = source.transform.localPosition;
            o.transform.localRotation = source.transform.localRotation;
            o.transform.localScale = source.transform.localScale;
            foreach (Component c in source.components.Where(c => !(c is Transform)))
            {
                map[c] = o.AddComponent(c.GetType());
            }
            foreach (Transform child in source.transform.children)
            {
                Copy(child.gameObject, o, map);
            }
            return o;
        }

        static object MapValue(object value, Dictionary<object, object> map)
        {
            if (value is Object o)
            {
                return map.TryGetValue(o, out object copy) ? copy : value;
            }
            if (value is Array array)
            {
                var copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    copy.SetValue(MapValue(array.GetValue(i), map), i);
                }
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list)
                {
                    copy.Add(MapValue(item, map));
                }
                return copy;
            }
            return value;
        }

        static bool Touching(GameObject a, GameObject b) =>
            a && b && a.activeInHierarchy && b.activeInHierarchy
            && a.GetComponent<Collider>() is Collider ca && ca.enabled && b.GetComponent<Collider>() is Collider cb && cb.enabled;

        /// <summary>
        /// The object <paramref name="by"/> enters the trigger: both hear OnTriggerEnter, then OnTriggerStay every
        /// fixed step until Exit. False when either has no enabled collider or is not active.
        /// </summary>
        public static bool Enter(GameObject by, GameObject trigger)
        {
            if (!Touching(by, trigger))
            {
                return false;
            }
            // Only active objects with enabled colliders are checked; no Rigidbody is needed on
            // either object here, unlike Unity, which sends trigger messages only when one of the
            // two has one.
            staying.Add((by, trigger));
            Send(by, "OnTriggerEnter", trigger.GetComponent<Collider>());
            Send(trigger, "OnTriggerEnter", by.GetComponent<Collider>());
            return true;
        }

        public static void Exit(GameObject by, GameObject trigger)
        {
            staying.RemoveAll(p => ReferenceEquals(p.a, by) && ReferenceEquals(p.b, trigger));
            if (by && trigger)
            {
                Send(by, "OnTriggerExit", trigger.GetComponent<Collider>());
                Send(trigger, "OnTriggerExit", by.GetComponent<Collider>());
            }
        }

        public static bool Hit(GameObject by, GameObject other)
        {
            if (!Touching(by, other))
            {
                return false;
            }
            // The single contact point is the midpoint of the two object positions rather than a
            // computed surface point, and only OnCollisionEnter is sent, with no Stay or Exit
            // afterwards.
            var contact = new[] { new ContactPoint { point = (by.transform.position + other.transform.position) / 2 } };
            Send(by, "OnCollisionEnter", new Collision { gameObject = other, contacts = contact });
            Send(other, "OnCollisionEnter", new Collision { gameObject = by, contacts = contact });
            return true;
        }
    }
}
