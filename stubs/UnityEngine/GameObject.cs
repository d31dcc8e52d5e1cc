// Stand-in for Unity's engine: GameObject (components, name, tag, active state, messages, Find).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool self = true;      // activeSelf
        internal bool wasActive;        // activeInHierarchy as the engine last saw it (drives Awake/OnEnable/OnDisable)
        internal bool isAsset;          // a prefab root: out of the scene
        string objTag = "Untagged";

        public GameObject(string name) : this(name, true) { Engine.Register(this); }
        internal GameObject(string name, bool withTransform)
        {
            this.name = name;
            if (withTransform) components.Add(new Transform { go = this, awoken = true });
        }

        public Transform transform => (Transform)components[0];
        public string tag { get => objTag; set => objTag = value ?? "Untagged"; }
        /// <summary>
        /// Any int is kept as the layer in this stub, while Unity accepts only layers 0 to 31 and
        /// reports an error for other values.
        /// </summary>
        public int layer { get; set; }

        public bool activeInHierarchy
        {
            get
            {
                if (destroyed) return false;
                for (var g = this; ; )
                {
                    if (!g.self) return false;
                    var p = g.transform.parentT;
                    if ((object)p == null) return !g.isAsset;
                    g = p.go;
                }
            }
        }
        [Obsolete("GameObject.active is obsolete. Use GameObject.SetActive(), GameObject.activeSelf or GameObject.activeInHierarchy.")]
        public bool active { get => activeInHierarchy; set => SetActive(value); }

        public void SetActive(bool value)
        {
            if (destroyed || self == value) return;
            self = value;
            Engine.Refresh(this);
        }

        internal GameObject Root
        {
            get { var g = this; while ((object)g.transform.parentT != null) g = g.transform.parentT.go; return g; }
        }
        internal void Subtree(List<GameObject> into)
        {
            into.Add(this);
            foreach (var c in transform.children) c.go.Subtree(into);
        }

        // Components
        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type) => Engine.AddComponent(this, type);

        public T GetComponent<T>()
        {
            foreach (var c in components) if (c is T t) return t;
            return default;
        }
        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            foreach (var c in components) if (c is T t) list.Add(t);
            return list.ToArray();
        }
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var objs = new List<GameObject>();
            Subtree(objs);
            var list = new List<T>();
            foreach (var g in objs)
                if (includeInactive || g.activeInHierarchy)
                    foreach (var c in g.components) if (c is T t) list.Add(t);
            return list.ToArray();
        }

        // Unity 4 shortcuts
        public Renderer renderer => GetComponent<Renderer>();
        public Rigidbody rigidbody => GetComponent<Rigidbody>();
        public Collider collider => GetComponent<Collider>();
        public Animation animation => GetComponent<Animation>();
        public Camera camera => GetComponent<Camera>();

        // Messages: every MonoBehaviour of this (active) object that has the method, public or private.
        public void SendMessage(string methodName) => Engine.SendMessage(this, methodName, null, false, SendMessageOptions.RequireReceiver);
        public void SendMessage(string methodName, object value) => Engine.SendMessage(this, methodName, value, true, SendMessageOptions.RequireReceiver);
        public void SendMessage(string methodName, SendMessageOptions options) => Engine.SendMessage(this, methodName, null, false, options);
        public void SendMessage(string methodName, object value, SendMessageOptions options) => Engine.SendMessage(this, methodName, value, true, options);

        /// <summary>An active scene object by name, or by a path "a/b/c" (a leading '/' anchors at a root).</summary>
        public static GameObject Find(string name)
        {
            if (name == null) return null;
            bool anchored = name.StartsWith("/");
            var parts = name.Trim('/').Split('/');
            foreach (var g in Engine.objects)
            {
                if (!g.wasActive || g.isAsset || g.destroyed || !g.activeInHierarchy || g.name != parts[parts.Length - 1]) continue;
                var t = g.transform;
                bool ok = true;
                for (int i = parts.Length - 2; i >= 0 && ok; i--)
                {
                    t = t.parentT;
                    ok = (object)t != null && t.go.name == parts[i];
                }
                if (ok && anchored && (object)t.parentT != null) ok = false;
                if (ok) return g;
            }
            return null;
        }
    }
}
