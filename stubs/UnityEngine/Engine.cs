// Stand-in for Unity's engine: the player loop behind the API (frames, messages by name, coroutines, Invoke, physics steps, Instantiate, Destroy).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class YieldInstruction { }

    /// <summary>Waits in scaled time: frozen while Time.timeScale is 0.</summary>
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal string name;               // set when started by name (or by SendMessage): StopCoroutine(name) stops it
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object wait;
        internal double resumeAt;
        internal bool done;
        internal int lastFrame;
    }

    internal static class Engine
    {
        sealed class InvokeEntry { public MonoBehaviour owner; public MethodInfo method; public double due; public float repeat; public bool dead; }

        static int lastId;
        internal static int NextId() => ++lastId;

        internal static readonly List<GameObject> objects = new List<GameObject>();   // scene objects and prefab assets, in creation order
        internal static bool loading;
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
        static readonly List<KeyValuePair<Object, double>> doomed = new List<KeyValuePair<Object, double>>();
        static Dictionary<(int, int), (Collider, Collider)> contacts = new Dictionary<(int, int), (Collider, Collider)>();
        static double physicsAccum;
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static readonly Dictionary<MethodInfo, Type[]> parameters = new Dictionary<MethodInfo, Type[]>();
        static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

        // ---------- world ----------
        internal static void Register(GameObject g) { objects.Add(g); g.wasActive = g.activeInHierarchy; }

        internal static void Reset()
        {
            foreach (var g in objects)
            {
                g.destroyed = true;
                foreach (var c in g.components) c.destroyed = true;
            }
            objects.Clear(); coroutines.Clear(); invokes.Clear(); doomed.Clear(); contacts.Clear();
            physicsAccum = 0; loading = false;
        }

        internal static IEnumerable<Component> ActiveComponents(Type type)
        {
            foreach (var g in objects.ToArray())
                if (!g.destroyed && g.activeInHierarchy)
                    foreach (var c in g.components.ToArray())
                        if (type.IsInstanceOfType(c)) yield return c;
        }

        /// <summary>Brings every object of the subtree in line with its activeInHierarchy: Awake/OnEnable or OnDisable.</summary>
        internal static void Refresh(GameObject root)
        {
            var list = new List<GameObject>();
            root.Subtree(list);
            foreach (var g in list)
            {
                if (g.destroyed) continue;
                bool now = g.activeInHierarchy;
                if (now == g.wasActive) continue;
                g.wasActive = now;
                if (now) Activate(g); else Deactivate(g);
            }
        }

        internal static void Activate(GameObject g)
        {
            if (loading) return;
            for (int i = 0; i < g.components.Count; i++)
            {
                if (!g.wasActive || g.destroyed) return;
                Awaken(g.components[i]);
            }
        }

        static void Awaken(Component c)
        {
            if (!c.awoken)
            {
                c.awoken = true;
                if (c is MonoBehaviour mb) Message(mb, "Awake");
            }
            if (c is Behaviour b && !c.destroyed && c.go.wasActive) SyncEnabled(b);
        }

        internal static void SyncEnabled(Behaviour b)
        {
            if (b.enabled && !b.enableSent) { b.enableSent = true; if (b is MonoBehaviour mb) Message(mb, "OnEnable"); }
            else if (!b.enabled && b.enableSent) { b.enableSent = false; if (b is MonoBehaviour mb) Message(mb, "OnDisable"); }
        }

        static void Deactivate(GameObject g)
        {
            foreach (var c in g.components.ToArray())
            {
                if (c is Behaviour b && b.enableSent) { b.enableSent = false; if (b is MonoBehaviour m) Message(m, "OnDisable"); }
                if (c is MonoBehaviour mb) { StopCoroutines(mb, co => true); CancelInvokes(mb); }
            }
        }

        internal static Component AddComponent(GameObject go, Type type)
        {
            if (Object.IsNull(go)) throw new NullReferenceException("AddComponent on a destroyed GameObject");
            if (!typeof(Component).IsAssignableFrom(type) || type.IsAbstract || type == typeof(Transform))
            {
                Debug.LogError("AddComponent asking for invalid type " + type.Name);
                return null;
            }
            var c = (Component)Activator.CreateInstance(type, true);
            c.go = go;
            go.components.Add(c);
            if (go.wasActive && !loading) Awaken(c);
            return c;
        }

        // ---------- messages ----------
        internal static MethodInfo FindMethod(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out var found)) return found;
            for (var k = type; k != null && k != typeof(MonoBehaviour) && k != typeof(Behaviour) && k != typeof(Component); k = k.BaseType)
            {
                foreach (var m in k.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1) { found = m; break; }
                if (found != null) break;
            }
            methods[(type, name)] = found;
            return found;
        }

        /// <summary>Calls a script method: the value goes to a one-parameter method; an IEnumerator result is started as a coroutine.
        /// An exception is logged and the caller goes on, as in Unity.</summary>
        internal static object Call(MonoBehaviour mb, MethodInfo m, object arg, bool hasArg, bool startCoroutine)
        {
            if (!parameters.TryGetValue(m, out var ps))
            {
                var pi = m.GetParameters();
                ps = new Type[pi.Length];
                for (int i = 0; i < pi.Length; i++) ps[i] = pi[i].ParameterType;
                parameters[m] = ps;
            }
            try
            {
                object[] args = null;
                if (ps.Length == 1)
                    args = new[] { hasArg ? arg : (ps[0].IsValueType ? Activator.CreateInstance(ps[0]) : null) };
                var r = m.Invoke(mb, BindingFlags.DoNotWrapExceptions, null, args, null);
                if (startCoroutine && r is IEnumerator e) return StartCoroutine(mb, e, m.Name);
                return r;
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                return null;
            }
        }

        internal static bool Message(MonoBehaviour mb, string name, object arg = null, bool hasArg = false)
        {
            var m = FindMethod(mb.GetType(), name);
            if (m == null) return false;
            Call(mb, m, arg, hasArg, true);
            return true;
        }

        internal static void SendMessage(GameObject go, string name, object value, bool hasValue, SendMessageOptions options)
        {
            bool received = false;
            if (go.activeInHierarchy)
                foreach (var c in go.components.ToArray())
                    if (c is MonoBehaviour mb && !mb.destroyed && FindMethod(mb.GetType(), name) is MethodInfo m)
                    {
                        received = true;
                        Call(mb, m, value, hasValue, true);
                    }
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + name + " has no receiver!");
        }

        static void ForEachBehaviour(string name)
        {
            foreach (var g in objects.ToArray())
            {
                if (g.destroyed || !g.wasActive) continue;
                var comps = g.components;
                for (int i = 0; i < comps.Count && g.wasActive; i++)
                    if (comps[i] is MonoBehaviour mb && mb.started && mb.enabled && !mb.destroyed)
                    {
                        var m = FindMethod(mb.GetType(), name);
                        if (m != null) Call(mb, m, null, false, true);
                    }
            }
        }

        static void StartPhase()
        {
            for (int pass = 0; pass < 20; pass++)
            {
                bool any = false;
                foreach (var g in objects.ToArray())
                {
                    if (g.destroyed || !g.wasActive) continue;
                    var comps = g.components;
                    for (int i = 0; i < comps.Count && g.wasActive; i++)
                        if (comps[i] is MonoBehaviour mb && mb.awoken && !mb.started && mb.enabled && !mb.destroyed)
                        {
                            mb.started = true;
                            any = true;
                            Message(mb, "Start");
                        }
                }
                if (!any) break;
            }
        }

        // ---------- coroutines and invokes ----------
        internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine, string name)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (mb.destroyed || !mb.go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + mb.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = mb, name = name };
            co.stack.Push(routine);
            coroutines.Add(co);
            Advance(co);   // the first step runs at once, as in Unity
            return co;
        }

        static void Advance(Coroutine co)
        {
            co.lastFrame = Time.frameCount;
            while (!co.done)
            {
                var top = co.stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); Finish(co); return; }
                if (co.done) return;
                if (!moved)
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0) { Finish(co); return; }
                    continue;
                }
                var y = top.Current;
                if (y is IEnumerator nested) { co.stack.Push(nested); continue; }
                co.wait = y;
                if (y is WaitForSeconds w) co.resumeAt = Time.now + w.seconds;
                return;
            }
        }

        static bool Ready(Coroutine co)
        {
            switch (co.wait)
            {
                case WaitForSeconds _: return Time.now >= co.resumeAt;
                case WWW w: return w.isDone;
                case Coroutine c: return c.done;
                default: return true;
            }
        }

        static void Finish(Coroutine co) { co.done = true; coroutines.Remove(co); }

        internal static void StopCoroutines(MonoBehaviour mb, Predicate<Coroutine> which)
        {
            foreach (var co in coroutines)
                if (ReferenceEquals(co.owner, mb) && which(co)) co.done = true;
            coroutines.RemoveAll(c => c.done);
        }

        static void CoroutinePhase()
        {
            foreach (var co in coroutines.ToArray())
                if (!co.done && co.lastFrame != Time.frameCount && Ready(co)) Advance(co);
        }

        internal static void AddInvoke(MonoBehaviour mb, string name, float time, float repeat)
        {
            var m = FindMethod(mb.GetType(), name);
            if (m == null) { Debug.LogError("Trying to Invoke method: " + mb.GetType().Name + "." + name + " couldn't be called."); return; }
            invokes.Add(new InvokeEntry { owner = mb, method = m, due = Time.now + time, repeat = repeat });
        }

        internal static void CancelInvokes(MonoBehaviour mb)
        {
            foreach (var e in invokes)
                if (ReferenceEquals(e.owner, mb)) e.dead = true;
            invokes.RemoveAll(e => e.dead);
        }

        static void InvokePhase()
        {
            foreach (var e in invokes.ToArray())
            {
                if (e.dead || e.owner.destroyed) { e.dead = true; continue; }
                if (Time.now < e.due) continue;
                if (e.repeat > 0) e.due += e.repeat; else e.dead = true;
                Call(e.owner, e.method, null, false, true);
            }
            invokes.RemoveAll(e => e.dead);
        }

        // ---------- Instantiate ----------
        internal static Object Instantiate(Object original, Vector3? position, Quaternion? rotation)
        {
            var src = original as GameObject ?? (original as Component)?.go;
            if (Object.IsNull(original) || Object.IsNull(src)) throw new ArgumentException("The Object you want to instantiate is null.");
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            var created = new List<GameObject>();
            var root = CloneTree(src, null, map, created);
            root.name = src.name + "(Clone)";
            root.transform.localPosition = position ?? src.transform.position;
            root.transform.localRotation = rotation ?? src.transform.rotation;
            foreach (var g in created)
                foreach (var c in g.components)
                    if (!(c is Transform)) { Remap(c, map); c.OnCloned(); }
            foreach (var g in created) objects.Add(g);
            Refresh(root);   // Awake / OnEnable for what is active
            return map[original];
        }

        static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map, List<GameObject> created)
        {
            var g = new GameObject(src.name, false) { tag = src.tag, layer = src.layer };
            g.self = src.self;
            created.Add(g);
            map[src] = g;
            foreach (var c in src.components)
            {
                if (c is Transform st)
                {
                    var t = new Transform { go = g, awoken = true, localPosition = st.localPosition, localRotation = st.localRotation, localScale = st.localScale };
                    t.parentT = parent;
                    parent?.children.Add(t);
                    g.components.Add(t);
                    map[st] = t;
                }
                else
                {
                    var copy = c.CloneFor(g);
                    g.components.Add(copy);
                    map[c] = copy;
                }
            }
            foreach (var child in src.transform.children) CloneTree(child.go, g.transform, map, created);
            return g;
        }

        static FieldInfo[] FieldsOf(Type type)
        {
            if (fieldCache.TryGetValue(type, out var fs)) return fs;
            var list = new List<FieldInfo>();
            for (var k = type; k != null && k != typeof(MonoBehaviour) && k != typeof(Behaviour) && k != typeof(Component); k = k.BaseType)
                list.AddRange(k.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic));
            return fieldCache[type] = list.ToArray();
        }

        /// <summary>References into the copied hierarchy point to the copies; arrays and lists get their own copy; delegates are not copied.</summary>
        static void Remap(Component c, Dictionary<Object, Object> map)
        {
            // Every instance field keeps its value from the shallow copy, private and unserialized
            // ones included, whereas Unity's Instantiate copies only serialized fields and leaves
            // the rest at their initial values.
            foreach (var f in FieldsOf(c.GetType()))
            {
                var v = f.GetValue(c);
                if (v == null) continue;
                if (v is Delegate) { f.SetValue(c, null); continue; }
                if (v is Object o) { if (map.TryGetValue(o, out var n)) f.SetValue(c, n); continue; }
                if (v is Array arr)
                {
                    var copy = (Array)arr.Clone();
                    if (copy.Rank == 1 && typeof(Object).IsAssignableFrom(arr.GetType().GetElementType()))
                        for (int i = 0; i < copy.Length; i++)
                            if (copy.GetValue(i) is Object e && map.TryGetValue(e, out var ne)) copy.SetValue(ne, i);
                    f.SetValue(c, copy);
                }
                else if (v is IList list && v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>))
                {
                    var copy = (IList)Activator.CreateInstance(v.GetType(), v);
                    for (int i = 0; i < copy.Count; i++)
                        if (copy[i] is Object e && map.TryGetValue(e, out var ne)) copy[i] = ne;
                    f.SetValue(c, copy);
                }
            }
        }

        // ---------- Destroy ----------
        static GameObject OwnerOf(Object o) => o as GameObject ?? (o as Component)?.go;

        internal static void Destroy(Object obj, float t)
        {
            if (Object.IsNull(obj)) return;
            if (obj is Transform) { Debug.LogError("Can't destroy Transform component of '" + obj.name + "'. If you want to destroy the game object, please call 'Destroy' on the game object instead."); return; }
            var owner = OwnerOf(obj);
            if (owner != null && owner.Root.isAsset) { Debug.LogError("Destroying assets is not permitted to avoid data loss."); return; }
            doomed.Add(new KeyValuePair<Object, double>(obj, Time.now + t));
        }

        internal static void DestroyNow(Object obj)
        {
            if (Object.IsNull(obj)) return;
            if (obj is GameObject g)
            {
                var list = new List<GameObject>();
                g.Subtree(list);
                foreach (var x in list) if (x.wasActive) { x.wasActive = false; Deactivate(x); }
                foreach (var x in list)
                    foreach (var c in x.components.ToArray())
                        if (c is MonoBehaviour mb && mb.awoken) Message(mb, "OnDestroy");
                foreach (var x in list)
                {
                    foreach (var c in x.components)
                    {
                        if (c is MonoBehaviour mb) { StopCoroutines(mb, co => true); CancelInvokes(mb); }
                        c.destroyed = true;
                    }
                    x.destroyed = true;
                }
                g.transform.parentT?.children.Remove(g.transform);
                objects.RemoveAll(o => o.destroyed);
            }
            else if (obj is Component c)
            {
                if (c is Transform) return;
                if (c is Behaviour b && b.enableSent) { b.enableSent = false; if (b is MonoBehaviour m) Message(m, "OnDisable"); }
                if (c is MonoBehaviour mb)
                {
                    if (mb.awoken) Message(mb, "OnDestroy");
                    StopCoroutines(mb, co => true);
                    CancelInvokes(mb);
                }
                c.destroyed = true;
                c.go.components.Remove(c);
            }
            else obj.destroyed = true;
        }

        static void DestroyPhase()
        {
            for (int pass = 0; pass < 20; pass++)
            {
                var due = doomed.FindAll(p => p.Value <= Time.now);
                if (due.Count == 0) break;
                doomed.RemoveAll(p => p.Value <= Time.now);
                foreach (var p in due) DestroyNow(p.Key);
            }
        }

        // ---------- physics ----------
        static void PhysicsPhase()
        {
            float fdt = Time.fixedDeltaTime;
            if (fdt <= 0f) { physicsAccum = 0; return; }
            physicsAccum += Time.deltaTime;
            int steps = 0;
            // At most ten fixed steps run per frame, and any time still left over is dropped;
            // Unity limits catch-up by Time.maximumDeltaTime instead.
            while (physicsAccum >= fdt && steps < 10)
            {
                physicsAccum -= fdt;
                steps++;
                Time.inFixedStep = true;
                try { FixedStep(fdt); } finally { Time.inFixedStep = false; }
            }
            if (steps == 10) physicsAccum = 0;
        }

        static void FixedStep(float dt)
        {
            foreach (var g in objects.ToArray())
            {
                if (g.destroyed || !g.wasActive) continue;
                var rb = g.GetComponent<Rigidbody>();
                if (rb == null || rb.isKinematic) continue;
                var an = g.GetComponent<Animation>();
                if (an != null && an.enabled && an.DrivesPosition) continue;
                rb.Integrate(dt);
            }
            Triggers();
        }

        static void Triggers()
        {
            var cols = new List<Collider>();
            foreach (var g in objects)
                if (!g.destroyed && g.wasActive)
                    foreach (var c in g.components)
                        if (c is Collider col) cols.Add(col);
            var body = new Rigidbody[cols.Count];
            var box = new Bounds[cols.Count];
            for (int i = 0; i < cols.Count; i++) { body[i] = cols[i].attachedRigidbody; box[i] = cols[i].bounds; }
            var now = new Dictionary<(int, int), (Collider, Collider)>();
            var order = new List<(int, int)>();
            for (int i = 0; i < cols.Count; i++)
                for (int j = i + 1; j < cols.Count; j++)
                {
                    Collider a = cols[i], b = cols[j];
                    if (ReferenceEquals(a.go, b.go) || !(a.isTrigger || b.isTrigger)) continue;
                    if ((object)body[i] == null ? (object)body[j] == null : ReferenceEquals(body[i], body[j])) continue;   // no body, or the same one
                    // Only the axis-aligned bounds are tested for overlap, whereas Unity tests the
                    // colliders' actual shapes.
                    if (!box[i].Intersects(box[j])) continue;
                    var key = (a.id, b.id);
                    now[key] = (a, b);
                    order.Add(key);
                }
            // A pair that touched before but no longer does is simply dropped, so OnTriggerExit is
            // never sent, unlike in Unity.
            var before = contacts;
            contacts = now;
            foreach (var key in order)
            {
                var (a, b) = now[key];
                string msg = before.ContainsKey(key) ? "OnTriggerStay" : "OnTriggerEnter";
                TriggerMessage(a, msg, b);
                TriggerMessage(b, msg, a);
            }
        }

        static void TriggerMessage(Collider self, string msg, Collider other)
        {
            if (self.destroyed || other.destroyed || !self.go.wasActive || !other.go.wasActive) return;
            foreach (var c in self.go.components.ToArray())
                if (c is MonoBehaviour mb && mb.awoken && !mb.destroyed) Message(mb, msg, other, true);
        }

        internal static bool Raycast(Ray ray, out RaycastHit hit)
        {
            hit = default;
            float best = float.PositiveInfinity;
            foreach (var g in objects)
            {
                if (g.destroyed || !g.wasActive || g.layer == 2) continue;   // layer 2: Ignore Raycast
                foreach (var c in g.components)
                {
                    if (!(c is Collider col)) continue;
                    // Each collider is tested through its axis-aligned bounds, not its shape as in
                    // Unity.
                    if (!Slab(ray, col.bounds, out float d) || d >= best) continue;
                    best = d;
                    // Only the collider is set on the hit; Unity also fills in the point, normal
                    // and distance.
                    hit = new RaycastHit { collider = col };
                }
            }
            return hit.collider != null;
        }

        static bool Slab(Ray ray, Bounds b, out float dist)
        {
            dist = 0;
            float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
            Vector3 o = ray.origin, d = ray.direction, lo = b.min, hi = b.max;
            for (int axis = 0; axis < 3; axis++)
            {
                float oa = axis == 0 ? o.x : axis == 1 ? o.y : o.z, da = axis == 0 ? d.x : axis == 1 ? d.y : d.z;
                float la = axis == 0 ? lo.x : axis == 1 ? lo.y : lo.z, ha = axis == 0 ? hi.x : axis == 1 ? hi.y : hi.z;
                if (Math.Abs(da) < 1e-9f) { if (oa < la || oa > ha) return false; continue; }
                float t1 = (la - oa) / da, t2 = (ha - oa) / da;
                if (t1 > t2) (t1, t2) = (t2, t1);
                tmin = Math.Max(tmin, t1); tmax = Math.Min(tmax, t2);
                if (tmin > tmax) return false;
            }
            if (tmin < 0) return false;   // no hit from inside a collider, as in Unity
            dist = tmin;
            return true;
        }

        // ---------- the frame ----------
        internal static void Step()
        {
            Time.BeginFrame();
            WWW.AwaitPending(Time.FrameSeconds);
            Input.BeginFrame();
            PhysicsPhase();
            StartPhase();
            // Update and OnGUI are the only messages sent every frame; unlike Unity, FixedUpdate
            // and LateUpdate are never sent.
            ForEachBehaviour("Update");
            CoroutinePhase();
            InvokePhase();
            foreach (var g in objects.ToArray())
                if (!g.destroyed && g.wasActive)
                    foreach (var c in g.components.ToArray())
                        if (c is Animation a && a.enabled && !a.destroyed) a.Advance(Time.deltaTime);
            GUI.labels.Clear();
            // OnGUI runs once per frame here, whereas Unity calls it once per GUI event, often
            // several times in a frame.
            ForEachBehaviour("OnGUI");
            DestroyPhase();
        }

        /// <summary>Builds the scene as a load does: no Awake while building, then Awake/OnEnable for everything active.</summary>
        internal static void LoadScene(Action build)
        {
            loading = true;
            try { build(); }
            finally { loading = false; }
            foreach (var g in objects.ToArray())
                if (!g.destroyed && g.wasActive && g.activeInHierarchy) Activate(g);
        }

        internal static void Quit()
        {
            foreach (var g in objects.ToArray())
                if (!g.destroyed && g.wasActive)
                    foreach (var c in g.components.ToArray())
                        if (c is MonoBehaviour mb && mb.awoken && !mb.destroyed) Message(mb, "OnApplicationQuit");
        }
    }
}
