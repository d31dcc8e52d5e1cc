// Stand-in for Unity's engine: Component, Behaviour, MonoBehaviour (coroutines, Invoke) and Transform.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject go;
        internal bool awoken;

        public GameObject gameObject => go;
        public Transform transform => go.transform;
        internal override string GetName() => go != null ? go.name : "";
        internal override void SetName(string value) { if (go != null) go.name = value; }
        public string tag => go.tag;

        public T GetComponent<T>() => go.GetComponent<T>();
        public T[] GetComponents<T>() => go.GetComponents<T>();
        public T[] GetComponentsInChildren<T>() => go.GetComponentsInChildren<T>(false);

        public Renderer renderer => go.renderer;
        public Rigidbody rigidbody => go.rigidbody;
        public Collider collider => go.collider;
        public Animation animation => go.animation;

        public void SendMessage(string methodName) => go.SendMessage(methodName);

        /// <summary>Instantiate: a shallow copy of every field; the engine then remaps references and resets its own state.</summary>
        internal Component CloneFor(GameObject owner)
        {
            var c = (Component)MemberwiseClone();
            c.go = owner; c.awoken = false; c.destroyed = false; c.id = Engine.NextId();
            if (c is Behaviour b) b.enableSent = false;
            if (c is MonoBehaviour m) m.started = false;
            return c;
        }
        /// <summary>Engine components deep-copy their own state here (after the copy's references were remapped).</summary>
        internal virtual void OnCloned() { }
    }

    public class Behaviour : Component
    {
        bool on = true;
        internal bool enableSent;   // OnEnable delivered, OnDisable not yet

        public bool enabled
        {
            get => on;
            set
            {
                if (on == value) return;
                on = value;
                if (awoken && !destroyed && go != null && go.wasActive) Engine.SyncEnabled(this);
            }
        }
        public bool isActiveAndEnabled => on && go != null && go.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public static void print(object message) => Debug.Log(message);

        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine, null);
        public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);
        public Coroutine StartCoroutine(string methodName, object value)
        {
            var m = Engine.FindMethod(GetType(), methodName);
            if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            var e = Engine.Call(this, m, value, m.GetParameters().Length == 1, false) as IEnumerator;
            return e == null ? null : Engine.StartCoroutine(this, e, methodName);
        }
        public void StopCoroutine(string methodName) => Engine.StopCoroutines(this, c => c.name == methodName);
        public void StopAllCoroutines() => Engine.StopCoroutines(this, c => true);

        public void InvokeRepeating(string methodName, float time, float repeatRate) => Engine.AddInvoke(this, methodName, time, repeatRate);
    }

    /// <summary>Positions compose by the parent's position and lossy scale; rotation is kept but does not move children.</summary>
    public class Transform : Component, IEnumerable
    {
        internal Transform parentT;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = Vector3.one;

        public Vector3 position
        {
            // Unity turns localPosition by the parent's rotation before adding it to the parent's
            // position, but this stub does not, so a child of a rotated parent lands somewhere
            // other than in Unity.
            get => (object)parentT == null ? localPosition : parentT.position + Vector3.Scale(parentT.lossyScale, localPosition);
            set => localPosition = (object)parentT == null ? value : Divide(value - parentT.position, parentT.lossyScale);
        }
        public Quaternion rotation
        {
            get => (object)parentT == null ? localRotation : parentT.rotation * localRotation;
            set => localRotation = (object)parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value;
        }
        /// <summary>
        /// Unity's lossyScale also takes the parents' rotations into account, but here it is only
        /// the per-axis product of the local scales up the chain, so the two differ under rotated
        /// parents.
        /// </summary>
        public Vector3 lossyScale => (object)parentT == null ? localScale : Vector3.Scale(parentT.lossyScale, localScale);

        static Vector3 Divide(Vector3 v, Vector3 s) => new Vector3(D(v.x, s.x), D(v.y, s.y), D(v.z, s.z));
        static float D(float a, float b) => Math.Abs(b) < 1e-12f ? 0f : a / b;

        public Transform parent { get => parentT; set => SetParent(value, true); }
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if ((object)p != null && p.destroyed) p = null;
            if (ReferenceEquals(p, parentT)) return;
            for (var t = p; (object)t != null; t = t.parentT)
                if (ReferenceEquals(t, this)) { Debug.LogError("Can't make a Transform the child of its own child."); return; }
            Vector3 wp = position, ws = lossyScale; Quaternion wr = rotation;
            parentT?.children.Remove(this);
            parentT = p;
            p?.children.Add(this);
            if (worldPositionStays)
            {
                position = wp; rotation = wr;
                localScale = (object)p == null ? ws : Divide(ws, p.lossyScale);
            }
            Engine.Refresh(go);
        }
        public Transform root { get { var t = this; while ((object)t.parentT != null) t = t.parentT; return t; } }
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        /// <summary>A child by name (inactive ones too), or a relative path "a/b".</summary>
        public Transform Find(string name)
        {
            var t = this;
            foreach (var part in name.Split('/'))
            {
                Transform next = null;
                foreach (var c in t.children) if (c.go.name == part) { next = c; break; }
                if (next == null) return null;
                t = next;
            }
            return t;
        }
        public Transform FindChild(string name) => Find(name);
        public IEnumerator GetEnumerator() => new List<Transform>(children).GetEnumerator();
    }
}
