// Stand-in for the Unity engine: the frame loop that Unity runs, its script messages, coroutines,
// Invoke timers, plain trigger physics, agents and scene loading. The host calls Frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.AI;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        internal class Job
        {
            public MonoBehaviour owner;
            public IEnumerator routine;
            public string method;
            public float due, rate;
            public int frame;
        }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<GameObject> destroying = new List<GameObject>();
        internal static readonly List<Job> jobs = new List<Job>();
        static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static bool loading;
        static int frame;

        /// <summary>One frame: Start where due, trigger events, Update, agents, coroutines and
        /// timers, LateUpdate; then destroys and a scene load take effect.</summary>
        public static void Frame()
        {
            frame++;
            // Time advances by the fixed deltaTime each frame whatever the wall-clock time, unlike
            // Unity, where it follows real elapsed time.
            Time.time += Time.deltaTime;
            Time.timeSinceLevelLoad += Time.deltaTime;
            var scripts = Live<MonoBehaviour>().ToList();
            foreach (var b in scripts.Where(b => !b.started))
                if (Running(b)) { b.started = true; Send(b, "Start"); }
            Triggers();
            foreach (var b in scripts) if (b.started && Running(b)) Send(b, "Update");
            foreach (var agent in Live<NavMeshAgent>().Where(a => a.destination != null))
                agent.transform.position = Vector3.MoveTowards(agent.transform.position, agent.destination.Value, agent.speed * Time.deltaTime);
            foreach (var job in jobs.ToList())
                if (job.due <= Time.time && job.frame < frame) Run(job);
            foreach (var b in scripts) if (b.started && Running(b)) Send(b, "LateUpdate");

            // Destroyed objects and their children are only marked and detached; no OnDisable or
            // OnDestroy is sent to their scripts, unlike Unity.
            foreach (var o in destroying) { Mark(o); o.transform.parent = null; }
            destroying.Clear();
            if (SceneManager.pending != null) Load(SceneManager.pending);
            Sweep();
            Input.EndFrame();
        }

        internal static IEnumerable<T> Live<T>() =>
            objects.Where(o => !o.prefab && o.activeInHierarchy).SelectMany(o => o.components.OfType<T>());

        static bool Running(Behaviour b) => b.enabled && b.gameObject.activeInHierarchy;

        static MethodInfo Method(Type type, string name)
        {
            if (!methods.TryGetValue((type, name), out var m))
                methods[(type, name)] = m = type.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            return m;
        }

        /// <summary>Calls a script message by name; an exception is logged and the frame goes on, as in Unity.</summary>
        static object Send(MonoBehaviour b, string name, params object[] args)
        {
            var m = Method(b.GetType(), name);
            try { return m?.Invoke(b, args); }
            catch (TargetInvocationException e) { Report(e.InnerException, b, name); return null; }
        }

        static void Report(Exception e, MonoBehaviour b, string name) =>
            Console.WriteLine($"{e.GetType().Name} in {b.GetType().Name}.{name}: {e.Message}");

        /// <summary>Awake once when first active, OnEnable at each activation, for the object and its active children.</summary>
        internal static void Activate(GameObject go)
        {
            if (loading || go.prefab || !go.activeInHierarchy) return;
            foreach (var b in go.components.OfType<MonoBehaviour>().ToList())
            {
                if (!b.awoken) { b.awoken = true; Send(b, "Awake"); }
                if (!go.activeInHierarchy) return;
                if (b.enabled) Send(b, "OnEnable");
                if (!go.activeInHierarchy) return;
            }
            foreach (var child in go.transform.children.ToList()) Activate(child.gameObject);
        }

        internal static void StartCoroutine(MonoBehaviour owner, string method)
        {
            var job = new Job { owner = owner, routine = (IEnumerator)Send(owner, method) };
            if (job.routine != null) { jobs.Add(job); Run(job); }
        }

        static void Run(Job job)
        {
            job.frame = frame;
            if (job.routine == null)
            {
                if (job.rate > 0) job.due += job.rate; else jobs.Remove(job);
                Send(job.owner, job.method);
                return;
            }
            try
            {
                if (job.routine.MoveNext())
                    job.due = Time.time + (job.routine.Current is WaitForSeconds w ? w.seconds : 0);
                else jobs.Remove(job);
            }
            catch (Exception e) { jobs.Remove(job); Report(e, job.owner, "coroutine"); }
        }

        /// <summary>OnTriggerEnter once when two active colliders start to overlap on X and Z, again only after they part.</summary>
        static void Triggers()
        {
            // Only CapsuleColliders count, and neither a Rigidbody nor a trigger flag is needed,
            // unlike Unity, where one of the pair needs a Rigidbody and one must be a trigger.
            var colliders = Live<CapsuleCollider>().ToList();
            foreach (var a in colliders.Where(c => c.gameObject.components.OfType<MonoBehaviour>().Any(m => Method(m.GetType(), "OnTriggerEnter") != null)))
                foreach (var b in colliders)
                {
                    if (a == b) continue;
                    Vector3 d = a.transform.position - b.transform.position;
                    float reach = a.radius + b.radius;
                    bool overlap = d.x * d.x + d.z * d.z < reach * reach
                        && a.gameObject.activeInHierarchy && b.gameObject.activeInHierarchy;
                    if (!overlap) touching.Remove((a, b));
                    else if (touching.Add((a, b)))
                        foreach (var m in a.gameObject.components.OfType<MonoBehaviour>().ToList()) Send(m, "OnTriggerEnter", b);
                }
        }

        /// <summary>Instantiate: a copy of the whole object; fields that point into the original's
        /// hierarchy point at the copy's, and lists are copied.</summary>
        internal static GameObject Clone(GameObject original)
        {
            var map = new Dictionary<Object, Object>();
            var copy = Copy(original, null, map);
            copy.name = original.name + "(Clone)";
            foreach (var c in map.Values.OfType<Component>())
                for (var t = c.GetType(); t != typeof(Component); t = t.BaseType)
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        var value = f.GetValue(c);
                        if (value is Object o && map.TryGetValue(o, out var mapped)) f.SetValue(c, mapped);
                        else if (value is IList list && !(value is Array)) f.SetValue(c, Activator.CreateInstance(value.GetType(), list));
                    }
            Activate(copy);
            return copy;
        }

        static GameObject Copy(GameObject original, Transform parent, Dictionary<Object, Object> map)
        {
            var go = new GameObject(original.name) { activeSelf = original.activeSelf };
            var t = go.transform;
            t.parent = parent;
            t.localPosition = original.transform.localPosition;
            t.rotation = original.transform.rotation;
            t.localScale = original.transform.localScale;
            map[original] = go;
            map[original.transform] = t;
            foreach (var c in original.components.Where(c => !(c is Transform)))
            {
                var k = c.Copy();
                k.gameObject = go;
                if (k is Behaviour b) b.awoken = b.started = false;
                go.components.Add(k);
                map[c] = k;
            }
            foreach (var child in original.transform.children) Copy(child.gameObject, t, map);
            return go;
        }

        static void Mark(GameObject go)
        {
            go.destroyed = true;
            foreach (var child in go.transform.children) Mark(child.gameObject);
        }

        static void Sweep()
        {
            objects.RemoveAll(o => o.destroyed);
            jobs.RemoveAll(j => j.owner.gameObject.destroyed);
        }

        static bool Kept(GameObject go) => go.keep || go.transform.parent != null && Kept(go.transform.parent.gameObject);

        /// <summary>Drops every object but the DontDestroyOnLoad ones, builds the scene that the host
        /// registered, then wakes its objects.</summary>
        static void Load(string scene)
        {
            SceneManager.pending = null;
            foreach (var o in objects) if (!Kept(o)) o.destroyed = true;
            Sweep();
            touching.Clear();
            SceneManager.active = scene;
            Time.timeSinceLevelLoad = 0;
            int before = objects.Count;
            loading = true;
            try { SceneManager.builders[scene](); }
            finally { loading = false; }
            foreach (var o in objects.Skip(before).Where(o => o.transform.parent == null).ToList()) Activate(o);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene { public string name; }

    public static class SceneManager
    {
        internal static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        internal static string active, pending;

        /// <summary>The host registers how a scene is built, as Unity would load it from its file.</summary>
        public static void Register(string name, Action build) => builders[name] = build;
        public static void LoadScene(string sceneName) => pending = sceneName;
        public static void LoadSceneAsync(string sceneName) => pending = sceneName;
        public static Scene GetActiveScene() => new Scene { name = active };
    }
}
