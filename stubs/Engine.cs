// Stand-in for the Unity engine's scene objects and frame loop, which can't run here. It keeps the
// scene's objects, wakes and enables their components as Unity does, and runs their frames when the
// host asks. Nothing is drawn.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name { get; set; }

        /// <summary>
        /// Clones the original's object with its children and components, copies their public and
        /// [SerializeField] fields, points references into the original at their clones, then
        /// parents the clone and wakes it.
        /// </summary>
        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            GameObject source = original as GameObject ?? (original as Component).gameObject;
            var map = new Dictionary<object, object>();
            GameObject clone = source.Clone(map);
            foreach (var pair in map.Where(p => p.Key is Component).ToList())
                for (Type type = pair.Key.GetType(); type != typeof(Component); type = type.BaseType)
                    foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (field.IsPublic || field.IsDefined(typeof(SerializeField)))
                            field.SetValue(pair.Value, Remap(field.GetValue(pair.Key), map));
            clone.transform.SetParent(parent, false);
            clone.SetActive(source.activeSelf);
            return (T)map[original];
        }

        /// <summary>
        /// Only an array of Objects gets a new array with remapped elements. Any other array, list
        /// or reference value stays shared between original and clone, whereas Unity gives the
        /// clone its own copy of serialized arrays and lists.
        /// </summary>
        static object Remap(object value, Dictionary<object, object> map)
        {
            if (value is Object[] array)
            {
                var copy = (Object[])array.Clone();
                for (int i = 0; i < copy.Length; i++)
                    copy[i] = (Object)Remap(copy[i], map);
                return copy;
            }
            return value != null && map.TryGetValue(value, out object clone) ? clone : value;
        }

        /// <summary>Destroys the object and its children at the end of the frame.</summary>
        public static void Destroy(GameObject obj)
        {
            // Only a whole GameObject can be passed here; Unity's Destroy also takes a single
            // component or asset.
            GameObject.doomed.Add(obj);
        }
    }

    public class GameObject : Object
    {
        internal static readonly List<GameObject> all = new List<GameObject>();
        internal static readonly List<GameObject> doomed = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        internal bool destroyed;

        public Transform transform { get; }
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>Of the components, only RectTransform is looked at: it becomes the transform.</summary>
        public GameObject(string name = "GameObject", params Type[] components)
        {
            this.name = name;
            // Unity's constructor adds every listed component; here RectTransform only picks the
            // transform type, and the rest are ignored.
            transform = components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
            transform.gameObject = this;
            all.Add(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            return (T)Attach(new T());
        }

        Component Attach(Component component)
        {
            component.gameObject = this;
            components.Add(component);
            component.Refresh();
            return component;
        }

        public T GetComponent<T>() where T : Component
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            activeSelf = value;
            if (was != activeInHierarchy)
                Refresh();
        }

        /// <summary>Wakes, enables or disables the components below after activeInHierarchy changed.</summary>
        internal void Refresh()
        {
            foreach (Component component in components.ToArray())
                component.Refresh();
            foreach (Transform child in transform.children.ToArray())
                if (child.gameObject.activeSelf)
                    child.gameObject.Refresh();
        }

        internal GameObject Clone(Dictionary<object, object> map)
        {
            var copy = new GameObject(name, transform is RectTransform ? new[] { typeof(RectTransform) } : new Type[0]) { activeSelf = false };
            map[this] = copy;
            map[transform] = copy.transform;
            copy.transform.localPosition = transform.localPosition;
            foreach (Component component in components)
                map[component] = copy.Attach((Component)Activator.CreateInstance(component.GetType()));
            foreach (Transform child in transform.children)
            {
                GameObject childCopy = child.gameObject.Clone(map);
                childCopy.transform.SetParent(copy.transform, false);
                childCopy.activeSelf = child.gameObject.activeSelf;
            }
            return copy;
        }

        internal static void DestroyDoomed()
        {
            foreach (GameObject obj in doomed.ToArray())
            {
                obj.Kill();
                obj.transform.parent?.children.Remove(obj.transform);
            }
            doomed.Clear();
        }

        void Kill()
        {
            if (destroyed)
                return;
            destroyed = true;
            all.Remove(this);
            // Components of a destroyed object get OnDisable but no OnDestroy message, which Unity
            // also sends.
            foreach (Component component in components)
                component.Refresh();
            foreach (Transform child in transform.children)
                child.gameObject.Kill();
        }
    }

    public class Component : Object
    {
        internal bool awoken, live, started;

        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T GetComponent<T>() where T : Component
        {
            return gameObject.GetComponent<T>();
        }

        internal virtual bool isEnabled => true;

        /// <summary>Awake on the first activation, then OnEnable or OnDisable as the state turns.</summary>
        internal void Refresh()
        {
            if (gameObject.activeInHierarchy && !awoken)
            {
                awoken = true;
                Send("Awake");
            }
            bool on = isEnabled && awoken && gameObject.activeInHierarchy;
            if (on != live)
            {
                live = on;
                Send(on ? "OnEnable" : "OnDisable");
            }
        }

        /// <summary>Calls the most derived method of that name and argument count, private ones too.</summary>
        internal void Send(string method, params object[] args)
        {
            for (Type type = GetType(); type != typeof(Component); type = type.BaseType)
                foreach (MethodInfo info in type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (info.Name == method && info.GetParameters().Length == args.Length)
                    {
                        // With DoNotWrapExceptions, an exception from a message leaves Run and
                        // ends the frame there; Unity logs such an exception and goes on with the
                        // other scripts.
                        info.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args, null);
                        return;
                    }
        }
    }

    public class Behaviour : Component
    {
        [SerializeField]
        bool on = true;

        public bool enabled
        {
            get { return on; }
            set { on = value; Refresh(); }
        }

        internal override bool isEnabled => on;
    }

    public class MonoBehaviour : Behaviour
    {
        public void Invoke(string methodName, float time)
        {
            Time.invokes.Add((this, methodName, Time.time + time));
        }

        public void CancelInvoke(string methodName)
        {
            Time.invokes.RemoveAll(call => call.target == this && call.method == methodName);
        }
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();

        public Transform parent { get; private set; }
        public Vector3 localPosition { get; set; }
        public int childCount => children.Count;

        public Vector3 position
        {
            // World position here is only the sum of local positions; Unity's also applies each
            // parent's rotation and scale.
            get { return parent == null ? localPosition : parent.position + localPosition; }
            set { localPosition = parent == null ? value : value - parent.position; }
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public void SetParent(Transform parent, bool worldPositionStays = true)
        {
            Vector3 world = position;
            bool was = gameObject.activeInHierarchy;
            this.parent?.children.Remove(this);
            this.parent = parent;
            parent?.children.Add(this);
            if (worldPositionStays)
                position = world;
            if (was != gameObject.activeInHierarchy)
                gameObject.Refresh();
        }

        public void SetSiblingIndex(int index)
        {
            parent.children.Remove(this);
            parent.children.Insert(index, this);
        }
    }

    public class RectTransform : Transform
    {
    }

    public class ScriptableObject : Object
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class CreateAssetMenuAttribute : Attribute
    {
        public string fileName { get; set; }
        public string menuName { get; set; }
    }

    public static class Time
    {
        internal static readonly List<(MonoBehaviour target, string method, float due)> invokes = new List<(MonoBehaviour, string, float)>();
        static readonly RenderTexture screen = new RenderTexture();

        public static float deltaTime { get; private set; }
        public static float time { get; private set; }

        /// <summary>
        /// For the host alone: runs frames of step seconds for the given time. Each frame calls
        /// Start and Update, fires the invokes that are due, renders, then destroys.
        /// </summary>
        public static void Run(float step, float seconds)
        {
            for (int frame = 0; frame < Math.Round(seconds / step); frame++)
            {
                deltaTime = step;
                time += step;
                foreach (Component component in Live())
                {
                    if (!component.started)
                    {
                        component.started = true;
                        component.Send("Start");
                    }
                    if (component.live)
                        component.Send("Update");
                }
                foreach (var call in invokes.Where(call => call.due <= time).ToList())
                {
                    invokes.Remove(call);
                    if (call.target.gameObject.activeInHierarchy)
                        call.target.Send(call.method);
                }
                foreach (Component component in Live())
                    component.Send("OnRenderImage", screen, screen);
                GameObject.DestroyDoomed();
            }
        }

        static IEnumerable<Component> Live()
        {
            return GameObject.all.ToArray().SelectMany(obj => obj.components.ToArray()).Where(component => component.live);
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }
}
