// Stand-in for the Unity player loop (UnityEngine): scenes by build index, messages, the frame with its fixed
// steps, coroutines and Invoke, end-of-frame destroys, 2D physics and triggers. The host drives it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public float wakeAt;
            public int wakeFrame;
            public bool done;
        }

        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
        static readonly List<(Object obj, float due)> destroys = new List<(Object, float)>();
        static readonly List<Routine> routines = new List<Routine>();
        static readonly List<(MonoBehaviour owner, string method, float due)> invokes = new List<(MonoBehaviour, string, float)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
        static List<GameObject> created;
        static int? pendingScene;
        static float fixedLeft;
        internal static bool loading;

        /// <summary>The build index of the scene loaded last.</summary>
        public static int scene { get; private set; } = -1;

        public static void RegisterScene(int buildIndex, Action build) => scenes[buildIndex] = build;

        /// <summary>An asset object outside the scene: it gets no messages and no Find sees it.</summary>
        public static GameObject Prefab(string name) => new GameObject(name) { asset = true };

        /// <summary>Empties the world: every object, timer and input, as at a fresh start.</summary>
        public static void Reset()
        {
            foreach (var go in objects.ToList()) DestroyNow(go);
            objects.Clear(); destroys.Clear(); routines.Clear(); invokes.Clear(); touching.Clear();
            pendingScene = null; fixedLeft = 0; scene = -1;
            Time.Reset();
            Input.Reset();
            AudioListener.pause = false;
        }

        internal static void Register(GameObject go)
        {
            objects.Add(go);
            created?.Add(go);
        }

        internal static GameObject Root(GameObject go)
        {
            while (go.transform.parent is not null) go = go.transform.parent.gameObject;
            return go;
        }

        /// <summary>Live objects of the loaded scenes, in the order they were made.</summary>
        public static IEnumerable<GameObject> SceneObjects() => objects.Where(g => !g.destroyed && !g.isAsset).ToList();

        static IEnumerable<MonoBehaviour> Behaviours() => SceneObjects().Where(g => g.activeInHierarchy)
            .SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();

        static void Broadcast(string message)
        {
            foreach (var mb in Behaviours())
                if (mb.started && mb.enabledFlag && !mb.destroyed && mb.go.activeInHierarchy) Send(mb, message);
        }

        // ---- loading and running ----

        public static void LoadScene(int buildIndex) => pendingScene = buildIndex;

        static void Load(int index)
        {
            foreach (var go in objects.Where(g => g.transform.parent is null && !g.kept && !g.asset).ToList()) DestroyNow(go);
            created = new List<GameObject>();
            loading = true;
            try { scenes[index](); }
            finally { loading = false; }
            var fresh = created;
            created = null;
            scene = index;
            foreach (var go in fresh.Where(g => g.transform.parent is null && !g.asset && !g.destroyed && g.active)) Activate(go);
        }

        /// <summary>Loads a scene now, as the player does at start.</summary>
        public static void Start(int buildIndex)
        {
            Load(buildIndex);
            EndOfFrame();
        }

        /// <summary>Runs frames at 60 a second for the given time.</summary>
        public static void Run(float seconds)
        {
            for (int n = (int)Math.Round(seconds * 60); n > 0; n--) Frame();
        }

        public static void Frame(float dt = 1 / 60f)
        {
            Time.NewFrame(dt);
            RunStarts();
            fixedLeft += Time.deltaTime;
            // No cap limits how many fixed steps one long frame catches up, unlike Unity, where
            // Time.maximumDeltaTime bounds them.
            while (fixedLeft >= Time.fixedDeltaTime - 1e-5f)
            {
                fixedLeft -= Time.fixedDeltaTime;
                Time.inFixedStep = true;
                Broadcast("FixedUpdate");
                Physics2D.Step(Time.fixedDeltaTime);
                Triggers();
                Time.inFixedStep = false;
                RunStarts();
            }
            Broadcast("Update");
            RunRoutines();
            Broadcast("LateUpdate");
            EndOfFrame();
        }

        static void RunStarts()
        {
            foreach (var mb in Behaviours().Where(m => m.awoken && !m.started && m.enabledFlag))
            {
                if (mb.destroyed || !mb.go.activeInHierarchy) continue;
                mb.started = true;
                Send(mb, "Start");
            }
        }

        static void EndOfFrame()
        {
            do
            {
                foreach (var d in destroys.Where(d => d.due <= Time.time).ToList())
                {
                    destroys.Remove(d);
                    DestroyNow(d.obj);
                }
                if (pendingScene is int next)
                {
                    pendingScene = null;
                    Load(next);
                }
            } while (pendingScene != null || destroys.Any(d => d.due <= Time.time));
        }

        // ---- messages ----

        internal static void FillEmpty(Component c)
        {
            foreach (var f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                if (f.GetValue(c) != null) continue;
                if (f.FieldType.IsArray) f.SetValue(c, Array.CreateInstance(f.FieldType.GetElementType(), 0));
                else if (IsList(f.FieldType)) f.SetValue(c, Activator.CreateInstance(f.FieldType));
            }
        }

        static bool IsList(Type t) => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);

        static MethodInfo Find(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out var m)) return m;
            for (var t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name);
            return methods[(type, name)] = m;
        }

        internal static void Send(MonoBehaviour mb, string message, params object[] args)
        {
            var m = Find(mb.GetType(), message);
            if (m == null) return;
            try { m.Invoke(mb, m.GetParameters().Length == 0 ? null : args); }
            catch (TargetInvocationException e) { Debug.LogError(e.InnerException); }
        }

        internal static void Wake(MonoBehaviour mb)
        {
            if (!mb.awoken)
            {
                mb.awoken = true;
                Send(mb, "Awake");
            }
            if (mb.enabledFlag && !mb.destroyed && mb.go.activeInHierarchy) Send(mb, "OnEnable");
        }

        internal static void Activate(GameObject go)
        {
            foreach (var mb in go.components.OfType<MonoBehaviour>().ToList())
                if (!mb.destroyed && go.activeInHierarchy) Wake(mb);
            foreach (var child in go.transform.children.ToList())
                if (child.gameObject.active && go.activeInHierarchy) Activate(child.gameObject);
        }

        internal static void Deactivate(GameObject go)
        {
            foreach (var mb in go.components.OfType<MonoBehaviour>().ToList())
            {
                StopRoutines(mb);
                if (mb.awoken && mb.enabledFlag) Send(mb, "OnDisable");
            }
            foreach (var child in go.transform.children.ToList())
                if (child.gameObject.active) Deactivate(child.gameObject);
        }

        // ---- destroying ----

        internal static void Destroy(Object obj, float t)
        {
            if (obj == null) return;
            destroys.Add((obj, Time.time + t));
        }

        /// <summary>
        /// Removes objects without sending OnDisable or OnDestroy, which Unity sends to each
        /// MonoBehaviour it destroys; this also holds for objects cleared by a scene load or by
        /// Reset.
        /// </summary>
        static void DestroyNow(Object obj)
        {
            if (obj is null || obj.destroyed) return;
            obj.destroyed = true;
            if (obj is GameObject go)
            {
                go.transform.parentT?.children.Remove(go.transform);
                foreach (var child in go.transform.children.ToList()) DestroyNow(child.gameObject);
                foreach (var c in go.components.ToList()) DestroyNow(c);
                objects.Remove(go);
            }
            else if (obj is Component c)
            {
                c.go.components.Remove(c);
                if (c is MonoBehaviour mb) StopRoutines(mb);
            }
        }

        // ---- coroutines and Invoke ----

        internal static void StartRoutine(MonoBehaviour owner, IEnumerator body)
        {
            var r = new Routine { owner = owner, body = body };
            routines.Add(r);
            Step(r);
        }

        internal static void StopRoutines(MonoBehaviour owner)
        {
            foreach (var r in routines.Where(r => r.owner == (object)owner)) r.done = true;
            invokes.RemoveAll(i => i.owner == (object)owner);
        }

        static void Step(Routine r)
        {
            try
            {
                if (!r.body.MoveNext()) { r.done = true; return; }
            }
            catch (Exception e)
            {
                r.done = true;
                Debug.LogError(e);
                return;
            }
            r.wakeFrame = Time.frameCount + 1;
            // Only WaitForSeconds waits on time; any other yielded value, a Coroutine,
            // WaitForEndOfFrame or WaitForFixedUpdate included, resumes the next frame after
            // Update, whereas Unity waits for the nested coroutine to finish or for the named
            // point in the frame.
            r.wakeAt = r.body.Current is WaitForSeconds w ? Time.time + w.seconds : 0;
        }

        internal static void Invoke(MonoBehaviour owner, string method, float time) => invokes.Add((owner, method, Time.time + time));

        static void RunRoutines()
        {
            foreach (var r in routines.ToList())
            {
                if (r.done || r.owner.destroyed || !r.owner.go.activeInHierarchy) { r.done = true; continue; }
                if (Time.frameCount >= r.wakeFrame && Time.time >= r.wakeAt - 1e-4f) Step(r);
            }
            routines.RemoveAll(r => r.done);
            foreach (var i in invokes.Where(i => i.due <= Time.time + 1e-4f).ToList())
            {
                invokes.Remove(i);
                if (!i.owner.destroyed) Send(i.owner, i.method);
            }
        }

        // ---- triggers ----

        static void Triggers()
        {
            // Each overlapping pair of enabled circle colliders gets OnTriggerEnter2D, with no
            // isTrigger test and no OnTriggerStay2D or OnTriggerExit2D; the distance also counts z
            // and the radius ignores scale, while Unity's 2D physics works in the xy plane and
            // scales the radius.
            var cols = SceneObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<CircleCollider2D>())
                .Where(c => c.enabled).ToList();
            var now = new HashSet<(Collider2D, Collider2D)>();
            var entered = new List<(Collider2D, Collider2D)>();
            for (int i = 0; i < cols.Count; i++)
                for (int j = i + 1; j < cols.Count; j++)
                {
                    CircleCollider2D a = cols[i], b = cols[j];
                    if (a.attachedRigidbody is null && b.attachedRigidbody is null) continue;
                    if (Vector3.Distance(a.transform.position, b.transform.position) > a.radius + b.radius) continue;
                    now.Add((a, b));
                    if (!touching.Contains((a, b))) entered.Add((a, b));
                }
            touching = now;
            foreach (var (a, b) in entered)
            {
                foreach (var mb in a.go.components.OfType<MonoBehaviour>().ToList()) if (!a.destroyed) Send(mb, "OnTriggerEnter2D", b);
                foreach (var mb in b.go.components.OfType<MonoBehaviour>().ToList()) if (!b.destroyed) Send(mb, "OnTriggerEnter2D", a);
            }
        }

        // ---- Instantiate ----

        internal static T Clone<T>(T original, Vector3? position, Quaternion rotation) where T : Object
        {
            GameObject source = original is Component oc ? oc.gameObject : original as GameObject;
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<(Component, Component)>();
            GameObject copy = CopyTree(source, map, pairs);
            foreach (var (from, to) in pairs) CopyFields(from, to, map);
            copy.name = source.name + "(Clone)";
            copy.transform.position = position ?? source.transform.position;
            if (position != null) copy.transform.rotation = rotation;
            if (!loading && copy.active) Activate(copy);
            return (T)map[original];
        }

        static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map, List<(Component, Component)> pairs)
        {
            var copy = new GameObject(source.name) { tag = source.tag, active = source.active };
            map[source] = copy;
            map[source.transform] = copy.transform;
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.rotation = source.transform.rotation;
            copy.transform.localScale = source.transform.localScale;
            foreach (var c in source.components.Where(c => c is not Transform))
            {
                var n = (Component)Activator.CreateInstance(c.GetType(), true);
                if (c is Behaviour b) ((Behaviour)n).enabledFlag = b.enabledFlag;
                copy.Attach(n);
                map[c] = n;
                pairs.Add((c, n));
            }
            foreach (var child in source.transform.children)
                CopyTree(child.gameObject, map, pairs).transform.SetParent(copy.transform);
            return copy;
        }

        static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            // Copies public instance fields only; Unity also copies private fields marked
            // SerializeField, an attribute this stub does not define.
            foreach (var f in from.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
                if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute)) && Serialized(f.FieldType)) f.SetValue(to, CopyValue(f.GetValue(from), map));
        }

        static bool Serialized(Type t) =>
            t.IsPrimitive || t.IsEnum || t == typeof(string) || t.IsValueType || typeof(Object).IsAssignableFrom(t)
            || (t.IsArray && Serialized(t.GetElementType())) || (IsList(t) && Serialized(t.GetGenericArguments()[0])) || Custom(t);

        static bool Custom(Type t) => t.IsClass && t.IsDefined(typeof(SerializableAttribute), false)
            && !t.IsGenericType && !(t.Namespace ?? "").StartsWith("System") && !typeof(Delegate).IsAssignableFrom(t);

        static object CopyValue(object v, Dictionary<Object, Object> map)
        {
            switch (v)
            {
                // A field of a [Serializable] class type that holds null stays null in the clone,
                // whereas Unity's serializer gives such a field a fresh instance.
                case null: return null;
                case Object o: return map.TryGetValue(o, out var m) ? m : o;
                case Array a:
                    var arr = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) arr.SetValue(CopyValue(a.GetValue(i), map), i);
                    return arr;
                case IList l when IsList(l.GetType()):
                    var list = (IList)Activator.CreateInstance(l.GetType());
                    foreach (var e in l) list.Add(CopyValue(e, map));
                    return list;
            }
            if (!Custom(v.GetType())) return v;
            var copy = Activator.CreateInstance(v.GetType(), true);
            CopyFields(v, copy, map);
            return copy;
        }
    }
}
