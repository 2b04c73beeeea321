// Stand-in for UnityEngine's object model: Object, GameObject, Component, Behaviour, MonoBehaviour,
// Transform and Collider, with the lifetime calls (Awake, OnEnable, OnDisable, OnDestroy) that Unity
// makes as objects are made, switched and destroyed. The player loop itself is in Engine.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        public virtual string name { get; set; }

        static bool Alive(Object o) => (object)o != null && !o.destroyed;
        public static implicit operator bool(Object o) => Alive(o);
        /// <summary>
        /// Two different destroyed objects compare equal here. Unity compares such objects by
        /// instance id, so there they differ.
        /// </summary>
        public static bool operator ==(Object a, Object b) => !Alive(a) && !Alive(b) || ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => base.Equals(o);
        public override int GetHashCode() => base.GetHashCode();

        /// <summary>Clones the object with its children; fields that refer inside the clone refer to the clone's own.</summary>
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            var root = Clone(original is Component c ? c.gameObject : (GameObject)original, null, map);
            root.name += "(Clone)";
            root.transform.position = position;
            root.transform.rotation = rotation;
            foreach (var pair in map)
                if (pair.Key is Component from && from is not Transform) CopyFields(from, (Component)pair.Value, map);
            foreach (var g in root.Hierarchy().ToList())
                foreach (var comp in g.components.ToList()) Engine.Added(comp);
            return map[original];
        }

        static GameObject Clone(GameObject from, Transform parent, Dictionary<Object, Object> map)
        {
            var g = new GameObject(from.name) { tag = from.tag, activeSelf = from.activeSelf };
            if (from.transform is RectTransform) g.components[0] = new RectTransform { gameObject = g };
            var t = g.transform;
            (t.localPosition, t.localRotation, t.localScale, t.parent) = (from.transform.localPosition, from.transform.localRotation, from.transform.localScale, parent);
            (map[from], map[from.transform]) = (g, t);
            foreach (var c in from.components.Skip(1)) map[c] = g.Attach((Component)Activator.CreateInstance(c.GetType()));
            foreach (Transform child in from.transform) Clone(child.gameObject, t, map);
            return g;
        }

        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            for (var type = from.GetType(); type != typeof(Component); type = type.BaseType)
                if (type != typeof(MonoBehaviour))
                    foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        var v = f.GetValue(from);
                        // Copies every instance field, private ones too, and shares arrays and
                        // other references with the original unless they point inside the clone.
                        // Unity's Instantiate copies serialized fields only, into new arrays.
                        f.SetValue(to, v is Object o && map.TryGetValue(o, out var own) ? own : v);
                    }
        }

        /// <summary>At once, not at the end of the frame: no script relies on the delay.</summary>
        public static void Destroy(Object obj) => DestroyImmediate(obj);

        /// <summary>The scripts destroy whole GameObjects only.</summary>
        public static void DestroyImmediate(Object obj)
        {
            var all = ((GameObject)obj).Hierarchy().ToList();
            foreach (var g in all.Where(g => g.inScene))
                foreach (var b in g.components.OfType<MonoBehaviour>().Where(b => b.awoken).ToList())
                {
                    if (b.enabled && g.activeInHierarchy) Engine.Call(b, "OnDisable");
                    Engine.Call(b, "OnDestroy");
                }
            foreach (var g in all)
            {
                g.destroyed = true;
                g.components.ForEach(c => c.destroyed = true);
                Engine.objects.Remove(g);
            }
            ((GameObject)obj).transform.parent = null;
        }

        public static void DontDestroyOnLoad(Object target) => ((GameObject)target).kept = true;
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new();
        internal bool inScene = true, kept;
        public string tag = "Untagged";

        public GameObject(string name)
        {
            this.name = name;
            Attach(new Transform());
            Engine.objects.Add(this);
        }

        public Transform transform => (Transform)components[0];
        public bool activeSelf { get; internal set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        internal Component Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
            return c;
        }

        internal IEnumerable<GameObject> Hierarchy() => new[] { this }.Concat(transform.children.SelectMany(t => t.gameObject.Hierarchy()));

        /// <summary>The host's call. A RectTransform takes the place of the Transform (on a new object, before it is parented).</summary>
        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T();
            if (c is Transform) { c.gameObject = this; components[0] = c; return c; }
            Attach(c);
            Engine.Added(c);
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T GetComponentInParent<T>() where T : class
        {
            // Looks at inactive parents too, unlike Unity's default, which finds only components
            // on active objects.
            for (var t = transform; t; t = t.parent)
                if (t.GetComponent<T>() is T found) return found;
            return null;
        }

        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            activeSelf = value;
            if (was != activeInHierarchy && inScene && !Engine.Building) Switch(this, value);
        }

        static void Switch(GameObject g, bool on)
        {
            foreach (var b in g.components.OfType<MonoBehaviour>().ToList())
                if (on) Engine.Activate(b);
                else if (b.awoken)
                {
                    if (b.enabled) Engine.Call(b, "OnDisable");
                    Engine.StopCoroutines(b);
                }
            foreach (Transform child in g.transform)
                if (child.gameObject.activeSelf) Switch(child.gameObject, on);
        }

        public void SendMessage(string methodName, object value = null)
        {
            object[] args = value == null ? [] : [value];
            var receivers = components.OfType<MonoBehaviour>().Where(b => Engine.Method(b.GetType(), methodName, args.Length) != null).ToList();
            if (receivers.Count == 0) Console.WriteLine($"Error: SendMessage {methodName} has no receiver!");
            foreach (var b in receivers) Engine.Call(b, methodName, args);
        }

        static IEnumerable<GameObject> Seen => Engine.objects.Where(g => g.activeInHierarchy);
        /// <summary>
        /// Matches the whole name exactly; Unity also takes a path such as "Parent/Child".
        /// </summary>
        public static GameObject Find(string name) => Seen.FirstOrDefault(g => g.name == name);
        public static GameObject FindGameObjectWithTag(string tag) => Seen.FirstOrDefault(g => g.tag == tag);
        public static GameObject[] FindGameObjectsWithTag(string tag) => Seen.Where(g => g.tag == tag).ToArray();
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public void SendMessage(string methodName, object value = null) => gameObject.SendMessage(methodName, value);
    }

    public class Behaviour : Component
    {
        bool on = true;
        public bool enabled
        {
            get => on;
            set
            {
                if (on == value) return;
                on = value;
                if (this is MonoBehaviour b && b.awoken && gameObject.inScene && gameObject.activeInHierarchy)
                    Engine.Call(b, value ? "OnEnable" : "OnDisable");
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;
        internal bool isLive => this && enabled && gameObject.inScene && gameObject.activeInHierarchy;

        public void StartCoroutine(string methodName, object value = null) =>
            Engine.StartCoroutine(this, (IEnumerator)Engine.Call(this, methodName, value == null ? [] : [value]));
        public void Invoke(string methodName, float time) => Engine.Schedule(this, methodName, time, 0);
        public void InvokeRepeating(string methodName, float time, float repeatRate) => Engine.Schedule(this, methodName, time, repeatRate);
    }

    public class Collider : Component { }

    public class Transform : Component, IEnumerable
    {
        Transform parentT;
        internal readonly List<Transform> children = new();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = new Vector3(1, 1, 1);

        public Transform parent { get => parentT; set => SetParent(value); }

        /// <summary>
        /// Keeps localPosition and localRotation, so the world position changes. Unity's SetParent
        /// and parent setter keep the world position.
        /// </summary>
        public void SetParent(Transform p)
        {
            parentT?.children.Remove(this);
            parentT = p;
            p?.children.Add(this);
        }

        public Vector3 position
        {
            // Ignores the parents' localScale; in Unity a scaled parent also scales its children's
            // offset.
            get => parentT ? parentT.position + parentT.rotation * localPosition : localPosition;
            set => localPosition = parentT ? parentT.rotation.Inverse() * (value - parentT.position) : value;
        }

        public Quaternion rotation
        {
            get => parentT ? parentT.rotation * localRotation : localRotation;
            set => localRotation = parentT ? parentT.rotation.Inverse() * value : value;
        }

        public Vector3 TransformDirection(Vector3 direction) => rotation * direction;
        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
    }

    public class RectTransform : Transform { }
}
