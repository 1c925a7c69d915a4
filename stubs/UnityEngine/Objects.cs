// Stand-in for the Unity engine: objects, components and transforms, as far as the game's scripts
// and the host call them.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }

        public static T FindObjectOfType<T>() where T : Object => Engine.Live<T>().FirstOrDefault();
        public static T[] FindObjectsOfType<T>() where T : Object => Engine.Live<T>().ToArray();
        public static GameObject Instantiate(GameObject original) => Engine.Clone(original);
        public static void Destroy(GameObject obj) => Engine.destroying.Add(obj);
        public static void DontDestroyOnLoad(GameObject target) => target.keep = true;
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool asset, keep, destroyed;

        /// <summary>A prefab (asset) stays outside the scene: not updated, not found, not touched.</summary>
        public GameObject(string name, bool prefab = false)
        {
            this.name = name;
            asset = prefab;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public Transform transform { get; }
        public bool activeSelf { get; internal set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        internal bool prefab => asset || transform.parent != null && transform.parent.gameObject.prefab;

        public void SetActive(bool value)
        {
            if (activeSelf == value) return;
            activeSelf = value;
            // Only activation sends messages; hiding sends no OnDisable to the scripts, unlike
            // Unity.
            if (value) Engine.Activate(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            // No Awake or OnEnable is sent here, unlike Unity, which sends them at once when a
            // script is added to an active object.
            var c = new T { gameObject = this };
            components.Add(c);
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        /// <summary>The scene object of that name, a hidden one too, so the host can press a hidden panel's button.</summary>
        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.name == name && !o.prefab);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        internal Component Copy() => (Component)MemberwiseClone();
    }

    /// <summary>Its position is the parent's position plus localPosition; rotation and scale are kept as set.</summary>
    public class Transform : Component
    {
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Quaternion rotation = Quaternion.identity;
        public Quaternion localRotation { get => rotation; set => rotation = value; }

        public Transform parent
        {
            get => parentTransform;
            set
            {
                parentTransform?.children.Remove(this);
                // Reparenting keeps localPosition, so the world position moves, unlike Unity's
                // parent setter, which keeps the world position.
                parentTransform = value;
                value?.children.Add(this);
            }
        }

        public Vector3 position
        {
            // Parent rotation and scale are ignored here, unlike Unity.
            get => parent == null ? localPosition : parent.position + localPosition;
            set => localPosition = parent == null ? value : value - parent.position;
        }

        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
        internal bool awoken, started;
    }

    public class MonoBehaviour : Behaviour
    {
        public void StartCoroutine(string methodName) => Engine.StartCoroutine(this, methodName);
        public void Invoke(string methodName, float time) => InvokeRepeating(methodName, time, 0);
        public void InvokeRepeating(string methodName, float time, float repeatRate) =>
            Engine.jobs.Add(new Engine.Job { owner = this, method = methodName, due = Time.time + time, rate = repeatRate });
    }

    public class Collider : Component { }
    public class CapsuleCollider : Collider { public float radius; }
    public class Collision { public Collider collider; }
    public class Rigidbody : Component { }
    public class Material : Object { }
    public class Sprite : Object { }
    public class MeshRenderer : Component { public Material material; }

    public class Animator : Behaviour
    {
        public readonly List<string> triggers = new List<string>();
        public void SetTrigger(string name) => triggers.Add(name);
    }

    /// <summary>No speaker: Play and Stop print a line.</summary>
    public class AudioSource : Behaviour
    {
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; Console.WriteLine(name + ": music playing"); }
        public void Stop() { isPlaying = false; Console.WriteLine(name + ": music stopped"); }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public class SerializeField : Attribute { }
    public class HideInInspector : Attribute { }
    public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour { public string text; }
    public class Image : Behaviour { }
}

namespace UnityEngine.AI
{
    /// <summary>Open ground, no mesh: each frame the agent goes straight toward its destination at its speed.</summary>
    public class NavMeshAgent : Behaviour
    {
        public float speed;
        internal Vector3? destination;
        public void SetDestination(Vector3 target) => destination = target;
    }
}
