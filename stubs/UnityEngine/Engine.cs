// Stand-in for the Unity engine, which can't be had here: a plain scene of objects and components
// and a frame loop that calls the game's behaviours the way the engine does. Only what the game's
// scripts call, and the few members the console host needs to play the engine's part.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// The host's side of the engine: the current scene's objects, the frame loop, pending invokes
    /// and destroys, and the scene builder that Application.LoadLevel reaches.
    /// </summary>
    public static class Engine
    {
        public static readonly List<GameObject> objects = new List<GameObject>();
        public static Action<string> sceneBuilder;

        internal static string levelToLoad;
        internal static readonly List<(MonoBehaviour behaviour, string method, float time, float repeatRate)> invokes = new List<(MonoBehaviour, string, float, float)>();
        internal static readonly List<(GameObject gameObject, float time)> destroys = new List<(GameObject, float)>();

        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static int frameCount;

        /// <summary>
        /// Takes a prefab's hierarchy out of the scene; only Object.Instantiate brings copies back.
        /// </summary>
        public static GameObject Prefab(GameObject root)
        {
            objects.RemoveAll(root.Hierarchy().Contains);
            return root;
        }

        /// <summary>
        /// Runs one frame of Time.deltaTime seconds.
        /// </summary>
        public static void RunFrame()
        {
            Time.time = ++frameCount * Time.deltaTime;
            Input.NextFrame();
            StartNew();
            CallAll("FixedUpdate");
            CallAll("Update");

            foreach (var invoke in invokes.Where(i => IsDue(i.time)).ToList())
            {
                invokes.Remove(invoke);
                if (invoke.repeatRate > 0)
                {
                    invokes.Add((invoke.behaviour, invoke.method, invoke.time + invoke.repeatRate, invoke.repeatRate));
                }
                Call(invoke.behaviour, invoke.method);
            }

            Triggers();

            foreach (var agent in Active<NavMeshAgent>().Where(a => a.destination.HasValue))
            {
                agent.transform.position = Vector3.MoveTowards(agent.transform.position, agent.destination.Value, agent.speed * Time.deltaTime);
            }

            foreach (var destroy in destroys.Where(d => IsDue(d.time)).ToList())
            {
                destroys.Remove(destroy);
                Remove(destroy.gameObject);
            }

            if (levelToLoad != null)
            {
                string name = levelToLoad;
                levelToLoad = null;
                objects.Clear();
                invokes.Clear();
                destroys.Clear();
                touching.Clear();
                Application.loadedLevelName = name;
                sceneBuilder(name);
                StartNew();
            }
        }

        /// <summary>
        /// A small margin keeps float rounding from putting a due call or destroy off by a frame.
        /// </summary>
        static bool IsDue(float time)
        {
            return time <= Time.time + 0.001f;
        }

        internal static List<T> Active<T>() where T : Component
        {
            return objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>()).ToList();
        }

        /// <summary>
        /// Calls a method by name, public or not, as the engine does for Awake, Update and
        /// SendMessage. An exception is logged and the frame goes on, as in the engine.
        /// </summary>
        internal static bool Call(object target, string methodName, params object[] args)
        {
            var key = (target.GetType(), methodName);
            if (!methods.TryGetValue(key, out MethodInfo method))
            {
                methods[key] = method = key.Item1.GetMethod(methodName, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static);
            }
            if (method == null)
            {
                return false;
            }
            try
            {
                var values = method.GetParameters().Select((p, i) => p.ParameterType.IsInstanceOfType(args[i]) ? args[i] : Convert.ChangeType(args[i], p.ParameterType));
                method.Invoke(method.IsStatic ? null : target, values.ToArray());
            }
            catch (Exception e)
            {
                e = e.InnerException ?? e;
                Console.WriteLine(e.GetType().Name + ": " + e.Message);
            }
            return true;
        }

        /// <summary>
        /// Behaviours new to the scene get Awake, then Start, once every one of them exists.
        /// </summary>
        static void StartNew()
        {
            var fresh = Active<MonoBehaviour>().Where(b => !b.awoken).ToList();
            foreach (var behaviour in fresh)
            {
                behaviour.awoken = true;
                Call(behaviour, "Awake");
            }
            foreach (var behaviour in fresh)
            {
                Call(behaviour, "Start");
            }
        }

        static void CallAll(string methodName)
        {
            foreach (var behaviour in Active<MonoBehaviour>().Where(b => b.awoken && b.enabled))
            {
                Call(behaviour, methodName);
            }
        }

        /// <summary>
        /// OnTriggerEnter goes to both objects of each pair of colliders, one of them a trigger,
        /// that began to overlap this frame.
        /// </summary>
        static void Triggers()
        {
            var colliders = Active<Collider>();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    if ((a.isTrigger || b.isTrigger) && Vector3.Distance(a.transform.position, b.transform.position) < a.radius + b.radius && now.Add((a, b)) && !touching.Contains((a, b)))
                    {
                        a.gameObject.SendMessage("OnTriggerEnter", b, false);
                        b.gameObject.SendMessage("OnTriggerEnter", a, false);
                    }
                }
            }
            touching = now;
        }

        static void Remove(GameObject gameObject)
        {
            var gone = gameObject.Hierarchy();
            objects.RemoveAll(gone.Contains);
            invokes.RemoveAll(i => gone.Contains(i.behaviour.gameObject));
        }
    }

    public class Object
    {
        public string name;

        /// <summary>
        /// Copies an object, its children and their components with their field values into the
        /// scene. Clones are named as in the engine, with "(Clone)" behind the name.
        /// </summary>
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            GameObject copy = Copy((GameObject)original, null);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return copy;
        }

        static GameObject Copy(GameObject original, Transform parent)
        {
            var copy = new GameObject(parent == null ? original.name + "(Clone)" : original.name) { layer = original.layer, tag = original.tag };
            copy.SetActive(original.activeSelf);
            copy.transform.parent = parent;
            copy.transform.localPosition = original.transform.localPosition;
            copy.transform.rotation = original.transform.rotation;
            copy.components.AddRange(original.components.Skip(1).Select(c => c.CloneFor(copy)));
            foreach (var child in original.transform.children.ToList())
            {
                Copy(child.gameObject, copy.transform);
            }
            return copy;
        }

        /// <summary>
        /// The object and its children leave the scene at the end of the frame, or t seconds on.
        /// </summary>
        public static void Destroy(Object obj, float t = 0f)
        {
            Engine.destroys.Add(((GameObject)obj, Time.time + t));
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        public int layer;
        public string tag = "Untagged";
        public bool activeSelf { get; private set; } = true;

        /// <summary>
        /// A new object joins the current scene.
        /// </summary>
        public GameObject(string name)
        {
            this.name = name;
            AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public Transform transform
        {
            get { return (Transform)components[0]; }
        }

        public Light light
        {
            get { return GetComponent<Light>(); }
        }

        public bool activeInHierarchy
        {
            get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            activeSelf = value;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() where T : Component
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public void SendMessage(string methodName)
        {
            SendMessage(methodName, null);
        }

        /// <summary>
        /// Calls the method on each of this object's behaviours that has it; as in the engine, it
        /// says so when none has.
        /// </summary>
        public void SendMessage(string methodName, object value, bool requireReceiver = true)
        {
            bool received = false;
            foreach (var behaviour in components.OfType<MonoBehaviour>().ToList())
            {
                received |= Engine.Call(behaviour, methodName, value);
            }
            if (!received && requireReceiver)
            {
                Console.WriteLine("SendMessage " + methodName + " has no receiver!");
            }
        }

        /// <summary>
        /// Active scene objects only.
        /// </summary>
        public static GameObject Find(string name)
        {
            return Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            return Engine.objects.FirstOrDefault(o => o.tag == tag && o.activeInHierarchy);
        }

        internal List<GameObject> Hierarchy()
        {
            return transform.children.SelectMany(c => c.gameObject.Hierarchy()).Prepend(this).ToList();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public string tag
        {
            get { return gameObject.tag; }
        }

        public T GetComponent<T>() where T : Component
        {
            return gameObject.GetComponent<T>();
        }

        internal Component CloneFor(GameObject owner)
        {
            var copy = (Component)MemberwiseClone();
            copy.gameObject = owner;
            if (copy is MonoBehaviour behaviour)
            {
                behaviour.awoken = false;
            }
            return copy;
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;

        public void Invoke(string methodName, float time)
        {
            InvokeRepeating(methodName, time, 0);
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            Engine.invokes.Add((this, methodName, Time.time + time, repeatRate));
        }

        public void CancelInvoke(string methodName)
        {
            Engine.invokes.RemoveAll(i => i.behaviour == this && i.method == methodName);
        }
    }

    /// <summary>
    /// A child's position is its parent's plus its own offset; rotations are not combined.
    /// </summary>
    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;
        public Vector3 localPosition;
        public Quaternion rotation = Quaternion.identity;

        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }

        public Vector3 position
        {
            get { return parent == null ? localPosition : parent.position + localPosition; }
            set { localPosition = parent == null ? value : value - parent.position; }
        }

        public Vector3 forward
        {
            get { return rotation * new Vector3(0, 0, 1); }
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public void LookAt(Vector3 worldPosition)
        {
            rotation = Quaternion.LookRotation(worldPosition - position);
        }
    }
}
