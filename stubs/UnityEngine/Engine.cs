// Stand-in for the Unity engine's player loop (no Unity counterpart by this name): scenes, prefab
// templates, the object lifetime (Awake, Start, OnEnable/OnDisable, Destroy), messages by name,
// Invoke timers, coroutines and the frame order. Written from the game's calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Runs the scene one frame at a time in a fixed order. Posted actions and any background load
    /// come first, then Start for new behaviours, fixed steps with physics, Update, Invoke timers,
    /// coroutines, animations, LateUpdate and the AfterUpdate hook. Queued destroys and pruning
    /// follow, and the frame ends by advancing time and clearing input. Objects built inside Prefab
    /// become templates that never wake or join the scene list. Behaviours attached while a scene
    /// is being built wait for Awake until the build ends.
    /// </summary>
    public static class Engine
    {
        static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
        internal static readonly List<GameObject> objects = new List<GameObject>();        // scene objects, creation order
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static List<MonoBehaviour> pendingAwake;                                             // non-null while a scene is built
        static int prefabDepth;
        static readonly List<Object> destroyQueue = new List<Object>();
        static List<Action> posted = new List<Action>();
        static readonly List<Coroutine> routines = new List<Coroutine>();
        static readonly List<Timer> timers = new List<Timer>();
        static AsyncOperation loading;
        static int loadingIndex, loadingFrames;
        const int LoadFrames = 100;
        static float fixedAcc;

        class Timer { public MonoBehaviour owner; public string method; public double due; public float repeat; public bool dead; }

        public static bool QuitRequested { get; internal set; }
        internal static event Action AfterUpdate;

        public static void RegisterScene(int index, Action build) => scenes[index] = build;

        public static void LoadScene(int index)
        {
            if (!scenes.TryGetValue(index, out Action build)) throw new ArgumentException("No scene registered at index " + index);
            foreach (GameObject go in objects.ToArray())
                if (!go.destroyed && go.transform.parent == null && !go.dontDestroy) DestroyNow(go);
            var pending = pendingAwake = new List<MonoBehaviour>();
            try { build(); }
            finally { pendingAwake = null; }
            foreach (MonoBehaviour mb in pending)
                if (!mb.destroyed && !mb.awoken && mb.gameObject.activeInHierarchy) Wake(mb);
        }

        public static GameObject Prefab(Func<GameObject> build)
        {
            prefabDepth++;
            try { return build(); }
            finally { prefabDepth--; }
        }

        public static IEnumerable<GameObject> SceneObjects => objects.Where(o => !o.destroyed).ToArray();

        public static void Post(Action a) => posted.Add(a);
        public static void SetTouch(Vector3 screenPos) { Input.touch = true; Input.mousePosition = screenPos; }
        public static void SetKeyDown(KeyCode key) => Input.keys.Add(key);

        public static void Broadcast(string method, object arg = null)
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (!mb.destroyed && mb.awoken && mb.gameObject.activeInHierarchy) Send(mb, method, arg);
        }

        public static void Quit()
        {
            Broadcast("OnApplicationQuit");
            PlayerPrefs.Save();
        }

        public static void Frame()
        {
            // Posted actions and a scene loading in the background.
            List<Action> now = posted;
            posted = new List<Action>();
            foreach (Action a in now) Guard(a);
            if (loading != null)
            {
                if (++loadingFrames > LoadFrames + 5) { AsyncOperation op = loading; loading = null; LoadScene(loadingIndex); op.isDone = true; }
                else loading.progress = Math.Min(1f, loadingFrames / (float)LoadFrames);
            }
            // Start, once, before the first Update.
            RunStarts();
            // Fixed steps.
            fixedAcc += Time.deltaTime;
            while (fixedAcc >= Time.fixedDeltaTime - 1e-5f)
            {
                Time.inFixed = true;
                try
                {
                    Each("FixedUpdate");
                    Physics.Simulate(Time.fixedDeltaTime);
                }
                finally { Time.inFixed = false; }
                fixedAcc -= Time.fixedDeltaTime;
            }
            // Update, timers, coroutines.
            Each("Update");
            RunTimers();
            RunRoutines();
            // Animations, LateUpdate, the player's hook.
            Animation.Tick(Time.deltaTime);
            Each("LateUpdate");
            if (AfterUpdate != null) Guard(AfterUpdate);
            // Destroy queue.
            while (destroyQueue.Count > 0)
            {
                Object o = destroyQueue[0];
                destroyQueue.RemoveAt(0);
                DestroyNow(o);
            }
            behaviours.RemoveAll(b => b.destroyed);
            routines.RemoveAll(r => r.done);
            timers.RemoveAll(t => t.dead);
            // Time and input.
            Time.Advance();
            Input.Clear();
        }

        internal static void LoadAsync(int index, AsyncOperation op) { loading = op; loadingIndex = index; loadingFrames = 0; }

        static void RunStarts()
        {
            bool any = true;
            while (any)
            {
                any = false;
                foreach (MonoBehaviour mb in behaviours.ToArray())
                    if (!mb.started && mb.awoken && Runs(mb))
                    {
                        mb.started = true; any = true;
                        Send(mb, "Start", null);
                    }
            }
        }

        static bool Runs(MonoBehaviour mb) => !mb.destroyed && mb.isEnabled && mb.gameObject.activeInHierarchy;

        static void Each(string method)
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (mb.started && Runs(mb)) Send(mb, method, null);
        }

        // ---- objects and components ----

        internal static void Register(GameObject go)
        {
            if (prefabDepth > 0) go.template = true;
            else objects.Add(go);
        }

        internal static void Attach(GameObject go, Component c)
        {
            c.gameObject = go;
            go.components.Add(c);
            if (c is MonoBehaviour mb && !go.template)
            {
                behaviours.Add(mb);
                pendingAwake?.Add(mb);
            }
        }

        internal static bool CanWake(GameObject go) => !go.template && pendingAwake == null && go.activeInHierarchy;

        internal static void Wake(MonoBehaviour mb)
        {
            mb.awoken = true;
            Send(mb, "Awake", null);
            if (mb.isEnabled && !mb.destroyed && mb.gameObject.activeInHierarchy) Send(mb, "OnEnable", null);
        }

        // The object's activeInHierarchy changed: wake or enable (or disable) the subtree's behaviours.
        internal static void ActiveChanged(GameObject go, bool nowActive)
        {
            if (go.template || go.destroyed) return;
            Walk(go.transform, go, nowActive);
        }
        static void Walk(Transform t, GameObject root, bool nowActive)
        {
            GameObject go = t.gameObject;
            if (go != root && !go.active) return;
            foreach (Component c in go.components.ToArray())
            {
                if (!(c is MonoBehaviour mb) || mb.destroyed) continue;
                if (nowActive)
                {
                    if (!go.activeInHierarchy) return;
                    if (!mb.awoken) { if (pendingAwake != null) pendingAwake.Add(mb); else Wake(mb); }
                    else if (mb.isEnabled) Send(mb, "OnEnable", null);
                }
                else
                {
                    if (mb.awoken && mb.isEnabled) Send(mb, "OnDisable", null);
                    StopRoutines(mb, null);
                }
            }
            foreach (Transform child in t.children.ToArray()) Walk(child, root, nowActive);
        }

        internal static void QueueDestroy(Object obj)
        {
            // A Transform is ignored here without a message, where Unity logs an error that it
            // cannot be destroyed.
            if (obj is null || obj.destroyed || obj is Transform) return;
            destroyQueue.Add(obj);
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj is null || obj.destroyed || obj is Transform) return;
            if (obj is GameObject go)
            {
                bool active = go.activeInHierarchy;
                Transform t = go.transform;
                t.parent?.children.Remove(t);
                DestroyTree(go, active);
            }
            else if (obj is Component c)
            {
                Retire(c, c.gameObject.activeInHierarchy);
                c.gameObject.components.Remove(c);
            }
            else obj.destroyed = true;
        }
        static void DestroyTree(GameObject go, bool active)
        {
            active = active && go.active;
            foreach (Component c in go.components.ToArray()) Retire(c, active);
            foreach (Transform child in go.transform.children.ToArray()) DestroyTree(child.gameObject, active);
            go.destroyed = true;
            objects.Remove(go);
        }
        static void Retire(Component c, bool active)
        {
            if (c.destroyed) return;
            if (c is MonoBehaviour mb && mb.awoken && !c.gameObject.template)
            {
                if (active && mb.isEnabled) Send(mb, "OnDisable", null);
                Send(mb, "OnDestroy", null);
            }
            c.destroyed = true;
        }

        // ---- Instantiate: deep clone of a GameObject tree ----

        internal static GameObject Clone(GameObject original, Vector3 position, Quaternion rotation, Dictionary<object, object> map)
        {
            if (original is null || original.destroyed) throw new ArgumentException("The Object you want to instantiate is null.");
            map ??= new Dictionary<object, object>();
            var pairs = new List<(Component, Component)>();
            GameObject root = CloneNode(original, null, map, pairs);
            foreach (var (src, dst) in pairs) CopyFields(src, dst, map);
            root.name = original.name + "(Clone)";
            root.transform.lpos = position;
            root.transform.lrot = rotation;
            if (CanWake(root)) ActiveChanged(root, true);
            return root;
        }

        static GameObject CloneNode(GameObject o, Transform parent, Dictionary<object, object> map, List<(Component, Component)> pairs)
        {
            var g = new GameObject(o.name) { layer = o.layer, tag = o.tag };
            g.active = o.active;
            map[o] = g;
            Transform ot = o.transform, t = g.transform;
            map[ot] = t;
            t.lpos = ot.lpos; t.lrot = ot.lrot; t.lscale = ot.lscale;
            if (parent != null) { t.parentT = parent; parent.children.Add(t); }
            foreach (Component c in o.components)
            {
                if (c is Transform) continue;
                var n = (Component)Activator.CreateInstance(c.GetType(), true);
                if (c is Behaviour b) ((Behaviour)n).isEnabled = b.isEnabled;
                Attach(g, n);
                map[c] = n;
                pairs.Add((c, n));
            }
            foreach (Transform child in ot.children) CloneNode(child.gameObject, t, map, pairs);
            return g;
        }

        static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();
        static void CopyFields(Component src, Component dst, Dictionary<object, object> map)
        {
            Type type = src.GetType();
            if (!fieldCache.TryGetValue(type, out FieldInfo[] fields))
            {
                var list = new List<FieldInfo>();
                // Every instance field up to MonoBehaviour is copied here, private ones and
                // auto-property backing fields included. Unity's Instantiate copies only
                // serialized fields and leaves the rest at their initial values.
                for (Type t = type; t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (!Skipped(f.FieldType)) list.Add(f);
                fieldCache[type] = fields = list.ToArray();
            }
            foreach (FieldInfo f in fields) f.SetValue(dst, Remap(f.GetValue(src), map));
        }
        // Not copied (the clone keeps its own constructor value, as Unity does for what it cannot serialise):
        // delegates/events, and collections other than arrays and List<T> (dictionaries, sets).
        static bool Skipped(Type t) =>
            typeof(Delegate).IsAssignableFrom(t) ||
            (!t.IsArray && t != typeof(string) && !typeof(Object).IsAssignableFrom(t) && typeof(IEnumerable).IsAssignableFrom(t) &&
             !(t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)));

        static object Remap(object v, Dictionary<object, object> map)
        {
            if (v == null) return null;
            if (v is Object) return map.TryGetValue(v, out object m) ? m : v;
            if (v is Array a)
            {
                var copy = (Array)a.Clone();
                // Arrays of any rank are copied here, though Unity does not serialize
                // multidimensional ones. Only one-dimensional arrays of reference types have their
                // elements remapped to the clones.
                if (a.Rank == 1 && !a.GetType().GetElementType().IsValueType)
                    for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(a.GetValue(i), map), i);
                return copy;
            }
            if (v is IList list && v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>))
            {
                var copy = (IList)Activator.CreateInstance(v.GetType());
                foreach (object e in list) copy.Add(Remap(e, map));
                return copy;
            }
            // Any other reference, such as an instance of a plain class, is shared with the
            // original here, where Unity deep-copies the fields of a Serializable class.
            return v;
        }

        // ---- messages ----

        static readonly Dictionary<(Type, string), MethodInfo[]> methodCache = new Dictionary<(Type, string), MethodInfo[]>();

        // [0]: the parameterless method, [1]: the one-parameter method; public or private, most derived first.
        static MethodInfo[] Find(Type type, string name)
        {
            if (methodCache.TryGetValue((type, name), out MethodInfo[] found)) return found;
            found = new MethodInfo[2];
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    int n = m.GetParameters().Length;
                    if (m.Name == name && n < 2 && found[n] == null && !m.ContainsGenericParameters) found[n] = m;
                }
            methodCache[(type, name)] = found;
            return found;
        }

        // Calls the method by name with the argument if it takes one (arg null: the parameterless one first).
        internal static object CallMethod(MonoBehaviour mb, string method, object arg)
        {
            MethodInfo[] m = Find(mb.GetType(), method);
            MethodInfo one = m[1];
            if (one != null && arg != null && !Accepts(one, arg)) one = null;
            MethodInfo pick = arg != null ? one ?? m[0] : m[0] ?? one;
            if (pick == null) return null;
            object[] args = pick == m[0] ? null : new[] { arg ?? Default(pick.GetParameters()[0].ParameterType) };
            try { return pick.Invoke(mb, args); }
            catch (TargetInvocationException e) { LogException(e.InnerException); return null; }
        }
        static bool Accepts(MethodInfo m, object arg) => m.GetParameters()[0].ParameterType.IsInstanceOfType(arg);
        static object Default(Type t) => t.IsValueType ? Activator.CreateInstance(t) : null;

        internal static void Send(MonoBehaviour mb, string method, object arg) => CallMethod(mb, method, arg);

        static void Guard(Action a)
        {
            try { a(); }
            catch (Exception e) { LogException(e); }
        }

        // As Unity's console: the error is reported and the frame goes on.
        internal static void LogException(Exception e)
        {
            Console.WriteLine("Exception: " + e.GetType().Name + ": " + e.Message);
            Console.Error.WriteLine(e);
        }

        // ---- Invoke timers ----

        internal static void AddTimer(MonoBehaviour mb, string method, float delay, float repeat) =>
            timers.Add(new Timer { owner = mb, method = method, due = Time.t + delay, repeat = repeat });

        internal static void CancelTimers(MonoBehaviour mb, string method)
        {
            foreach (Timer t in timers)
                if (t.owner == (object)mb && t.method == method) t.dead = true;
        }

        static void RunTimers()
        {
            foreach (Timer t in timers.ToArray())
            {
                if (t.dead) continue;
                if (t.owner.destroyed) { t.dead = true; continue; }
                if (Time.t + 1e-6 < t.due) continue;
                if (t.repeat > 0) t.due += t.repeat; else t.dead = true;
                Send(t.owner, t.method, null);
            }
        }

        // ---- coroutines: every yield waits one frame ----

        internal static Coroutine StartRoutine(MonoBehaviour mb, string name, IEnumerator e)
        {
            if (!mb.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + mb.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine(mb, name, e) { startFrame = Time.frameCount };
            routines.Add(co);
            Step(co);
            return co;
        }

        internal static void StopRoutines(MonoBehaviour mb, string name)
        {
            foreach (Coroutine co in routines)
                if (co.owner == (object)mb && (name == null || co.methodName == name)) co.done = true;
        }

        static void RunRoutines()
        {
            foreach (Coroutine co in routines.ToArray())
                if (!co.done && co.startFrame != Time.frameCount) Step(co);
        }

        static void Step(Coroutine co)
        {
            if (co.owner.destroyed) { co.done = true; return; }
            // The value a coroutine yields is never read. So WaitForSeconds, WaitForEndOfFrame or
            // a nested coroutine each wait just one frame here, unlike in Unity.
            try { if (!co.routine.MoveNext()) co.done = true; }
            catch (Exception e) { co.done = true; LogException(e); }
        }
    }
}
