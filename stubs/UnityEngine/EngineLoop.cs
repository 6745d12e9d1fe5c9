// Stand-in of the Unity engine, written from the project's callers: EngineLoop (no Unity counterpart) is the world and
// the frame loop that the host and the tests drive. Messages go by name through reflection as in Unity; a frame is 1/30 s.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineLoop
    {
        internal const int RandomSeed = 12345;
        internal static bool BuildingAsset;

        private sealed class Msgs { public MethodInfo Awake, OnEnable, Start, FixedUpdate, Update, LateUpdate, OnDisable, OnDestroy; }

        private sealed class InvokeEntry
        {
            public MonoBehaviour Owner;
            public string Name;
            public MethodInfo Method;
            public float Due, Rate;
            public int Frame;
            public bool Cancelled;
        }

        private sealed class SceneLoad { public string Name; public AsyncOperation Op; public int Frame; }

        private static readonly object[] NoArgs = new object[0];
        private const BindingFlags AnyInstance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        private static readonly List<GameObject> _roots = new List<GameObject>();
        private static readonly List<Behaviour> _behaviours = new List<Behaviour>();
        private static readonly List<Coroutine> _coroutines = new List<Coroutine>();
        private static readonly List<InvokeEntry> _invokes = new List<InvokeEntry>();
        private static readonly List<Object> _toDestroy = new List<Object>();
        private static readonly List<KeyValuePair<float, Object>> _destroyLater = new List<KeyValuePair<float, Object>>();
        private static readonly Dictionary<Type, Msgs> _msgs = new Dictionary<Type, Msgs>();
        private static readonly Dictionary<string, MethodInfo> _methods = new Dictionary<string, MethodInfo>();
        private static readonly Dictionary<string, Type> _types = new Dictionary<string, Type>();
        private static SceneLoad _pendingLoad;
        private static bool _referencesLoaded;
        internal static bool _quitRequested;

        public static string ResourcesRoot { get; set; } = Path.Combine(AppContext.BaseDirectory, "Resources");
        public static string StreamingAssetsRoot { get; set; } = Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
        public static GameObject TapTarget { get; set; }
        public static IList<GameObject> Roots { get { return _roots.ToArray(); } }

        public static void Reset(string persistentDataPath)
        {
            foreach (Transform t in AllTransforms(false))
            {
                t._gameObject._destroyed = true;
                foreach (Component c in t._gameObject._components) c._destroyed = true;
            }
            _roots.Clear();
            _behaviours.Clear();
            _coroutines.Clear();
            _invokes.Clear();
            _toDestroy.Clear();
            _destroyLater.Clear();
            _pendingLoad = null;
            _quitRequested = false;
            BuildingAsset = false;
            TapTarget = null;
            Time._time = Time._unscaledTime = 0f;
            Time._frameCount = 0;
            Time.timeScale = 1f;
            // Random is reseeded here with the fixed RandomSeed on every Reset, so runs repeat the
            // same sequence; Unity seeds its generator differently on each launch and has no such
            // reset.
            Random.InitState(RandomSeed);
            Application._persistentDataPath = Path.GetFullPath(persistentDataPath);
            Directory.CreateDirectory(Application._persistentDataPath);
            Application._loadedLevelName = "";
            Application._isLoadingLevel = false;
            PlayerPrefs.Reload();
            Resources.ClearCache();
        }

        public static void RunFrames(int n) { for (int i = 0; i < n; i++) RunFrame(); }

        // True while a coroutine waits on a WWW that has not finished (the host lets it finish, as real frames would).
        public static bool WaitingForWWW { get { return _coroutines.Exists(c => !c._done && c._wait is WWW w && !w.isDone); } }

        public static void RunFrame()
        {
            foreach (Behaviour b in _behaviours.ToArray())
            {
                if (b._started || !b._awoken || b._destroyed || !b._enabled || !b._gameObject.activeInHierarchy) continue;
                b._started = true;
                MethodInfo start = MsgsOf(b.GetType()).Start;
                if (start != null && Call(b, start, NoArgs) is IEnumerator routine && b is MonoBehaviour mb) StartCoroutine(mb, routine);
            }
            Behaviour[] live = _behaviours.ToArray();
            // FixedUpdate is called exactly once per frame, just ahead of Update; Unity calls it
            // on its own fixed timestep, which can mean zero, one or several calls in a frame.
            CallAll(live, m => m.FixedUpdate);
            CallAll(live, m => m.Update);
            RunInvokes();
            RunCoroutines();
            CallAll(live, m => m.LateUpdate);
            if (_pendingLoad != null && Time._frameCount > _pendingLoad.Frame) CompleteSceneLoad();
            RunDestroys();
            if (_quitRequested)
            {
                _quitRequested = false;
                SendToAll("OnApplicationQuit");
                Application.RaiseQuitting();
            }
            Time._frameCount++;
            Time._time += Time.deltaTime;
            Time._unscaledTime += Time.FrameTime;
        }

        // Calls the method by name (private and inherited included) on every enabled MonoBehaviour of go that has it.
        public static void Send(GameObject go, string method, params object[] args)
        {
            if (Object.IsNull(go)) return;
            if (args == null) args = new object[] { null };
            foreach (Component c in go._components.ToArray())
            {
                if (!(c is MonoBehaviour mb) || !mb._enabled || mb._destroyed) continue;
                MethodInfo m = FindMethod(c.GetType(), method, args.Length);
                if (m != null) Call(c, m, args);
            }
        }

        public static void SendToAll(string method, params object[] args)
        {
            foreach (Transform t in AllTransforms(true)) Send(t._gameObject, method, args);
        }

        // ---- object model ----

        // Lists of objects are searched by reference: Object.Equals follows == (destroyed objects equal null).
        internal static void AddRoot(GameObject go) { if (!_roots.Exists(r => (object)r == go)) _roots.Add(go); }

        internal static void RemoveRoot(GameObject go) { _roots.RemoveAll(r => (object)r == go); }

        internal static List<Transform> AllTransforms(bool activeOnly)
        {
            List<Transform> list = new List<Transform>();
            foreach (GameObject root in _roots.ToArray()) Walk(root._transform, list, activeOnly);
            return list;
        }

        private static void Walk(Transform t, List<Transform> list, bool activeOnly)
        {
            if (activeOnly && !t._gameObject._activeSelf) return;
            list.Add(t);
            foreach (Transform c in t._children) Walk(c, list, activeOnly);
        }

        internal static IEnumerable<Object> FindObjects(Type type)
        {
            foreach (Transform t in AllTransforms(true))
            {
                GameObject go = t._gameObject;
                if (go._destroyed) continue;
                if (type.IsInstanceOfType(go)) yield return go;
                foreach (Component c in go._components.ToArray())
                    if (!c._destroyed && type.IsInstanceOfType(c)) yield return c;
            }
        }

        internal static Type FindType(string name)
        {
            if (_types.TryGetValue(name, out Type found)) return found;
            for (int pass = 0; pass < 2; pass++)
            {
                Type byName = null;
                foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
                {
                    Type t = a.GetType(name, false);
                    if (t != null) return _types[name] = t;
                    string an = a.GetName().Name;
                    if (byName != null || a.IsDynamic || an.StartsWith("System") || an.StartsWith("Microsoft") || an == "netstandard" || an == "mscorlib") continue;
                    Type[] types;
                    try { types = a.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types; }
                    foreach (Type x in types)
                        if (x != null && x.Name == name && typeof(Component).IsAssignableFrom(x)) { byName = x; break; }
                }
                if (byName != null) return _types[name] = byName;
                if (_referencesLoaded) break;
                _referencesLoaded = true;
                Assembly entry = Assembly.GetEntryAssembly();
                if (entry == null) break;
                foreach (AssemblyName r in entry.GetReferencedAssemblies())
                    try { Assembly.Load(r); } catch (Exception) { }
            }
            return null;
        }

        // Builds a copy or a scene placeholder into the scene: Awake/OnEnable for what is active.
        internal static void EnterScene(GameObject root)
        {
            List<Transform> all = new List<Transform>();
            Walk(root._transform, all, false);
            foreach (Transform t in all)
            {
                t._gameObject._isAsset = false;
                foreach (Component c in t._gameObject._components) if (c is Behaviour b) _behaviours.Add(b);
            }
            if (root._transform._parent == null) AddRoot(root);
            if (root.activeInHierarchy) ActiveChanged(root, true);
        }

        internal static void ComponentAdded(Component c)
        {
            if (!(c is Behaviour b)) return;
            _behaviours.Add(b);
            if (!b._gameObject.activeInHierarchy) return;
            DoAwake(b);
            if (!b._destroyed && b._gameObject.activeInHierarchy) DoEnable(b);
        }

        internal static void ActiveChanged(GameObject go, bool active)
        {
            List<Behaviour> list = new List<Behaviour>();
            CollectBehaviours(go._transform, list, true);
            foreach (Behaviour b in list)
            {
                if (b._destroyed) continue;
                if (active)
                {
                    if (!b._gameObject.activeInHierarchy) continue;
                    DoAwake(b);
                    if (!b._destroyed && b._gameObject.activeInHierarchy) DoEnable(b);
                }
                else
                {
                    DoDisable(b);
                    if (b is MonoBehaviour mb) StopCoroutines(mb, null);
                }
            }
        }

        private static void CollectBehaviours(Transform t, List<Behaviour> list, bool activeOnly)
        {
            foreach (Component c in t._gameObject._components) if (c is Behaviour b) list.Add(b);
            foreach (Transform child in t._children.ToArray())
                if (!activeOnly || child._gameObject._activeSelf) CollectBehaviours(child, list, activeOnly);
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (b._enabled) DoEnable(b);
            else DoDisable(b);
        }

        private static void DoAwake(Behaviour b)
        {
            if (b._awoken) return;
            b._awoken = true;
            MethodInfo m = MsgsOf(b.GetType()).Awake;
            if (m != null) Call(b, m, NoArgs);
        }

        private static void DoEnable(Behaviour b)
        {
            if (b._onEnabled || !b._enabled) return;
            b._onEnabled = true;
            MethodInfo m = MsgsOf(b.GetType()).OnEnable;
            if (m != null) Call(b, m, NoArgs);
        }

        private static void DoDisable(Behaviour b)
        {
            if (!b._onEnabled) return;
            b._onEnabled = false;
            MethodInfo m = MsgsOf(b.GetType()).OnDisable;
            if (m != null) Call(b, m, NoArgs);
        }

        // ---- destruction (Destroy takes effect at frame end) ----

        internal static void MarkDestroy(Object o) { if (!_toDestroy.Exists(x => (object)x == o)) _toDestroy.Add(o); }

        internal static void DestroyLater(Object o, float t) { _destroyLater.Add(new KeyValuePair<float, Object>(Time.time + t, o)); }

        private static void RunDestroys()
        {
            for (int i = _destroyLater.Count - 1; i >= 0; i--)
                if (_destroyLater[i].Key <= Time.time + 1e-4f) { MarkDestroy(_destroyLater[i].Value); _destroyLater.RemoveAt(i); }
            while (_toDestroy.Count > 0)
            {
                Object o = _toDestroy[0];
                _toDestroy.RemoveAt(0);
                DestroyNow(o);
            }
            _behaviours.RemoveAll(b => b._destroyed);
        }

        internal static void DestroyNow(Object o)
        {
            if (o._destroyed) return;
            if (o is GameObject go) DestroyGameObject(go);
            else if (o is Transform) Debug.LogError("Can't destroy Transform component of '" + o.name + "'.");
            else if (o is Component c)
            {
                if (c is Behaviour b && c._gameObject.IsLive) Finish(new List<Behaviour> { b });
                c._gameObject._components.Remove(c);
                c._destroyed = true;
            }
            else o._destroyed = true;
        }

        private static void DestroyGameObject(GameObject go)
        {
            if (go.IsLive)
            {
                List<Behaviour> list = new List<Behaviour>();
                CollectBehaviours(go._transform, list, false);
                Finish(list);
                if (go._destroyed) return;
            }
            Transform tr = go._transform;
            if (tr._parent != null) { tr._parent._children.Remove(tr); tr._parent = null; }
            else RemoveRoot(go);
            MarkDestroyed(tr);
        }

        private static void Finish(List<Behaviour> list)
        {
            foreach (Behaviour b in list) DoDisable(b);
            foreach (Behaviour b in list)
            {
                if (!b._awoken || b._destroyed) continue;
                MethodInfo m = MsgsOf(b.GetType()).OnDestroy;
                if (m != null) Call(b, m, NoArgs);
            }
        }

        private static void MarkDestroyed(Transform t)
        {
            t._gameObject._destroyed = true;
            foreach (Component c in t._gameObject._components) c._destroyed = true;
            foreach (Transform child in t._children) MarkDestroyed(child);
        }

        // ---- scene loading ----

        internal static AsyncOperation BeginSceneLoad(string name)
        {
            AsyncOperation op = new AsyncOperation();
            _pendingLoad = new SceneLoad { Name = name, Op = op, Frame = Time._frameCount };
            Application._isLoadingLevel = true;
            return op;
        }

        // Destroys the roots not kept by DontDestroyOnLoad, then builds Resources/Scenes/<name>.prefab (if any) named <name>.
        private static void CompleteSceneLoad()
        {
            SceneLoad load = _pendingLoad;
            _pendingLoad = null;
            foreach (GameObject root in _roots.ToArray())
                if (!root._dontDestroyOnLoad) DestroyNow(root);
            if (Resources.Load("Scenes/" + load.Name, typeof(GameObject)) is GameObject scene) Cloner.Instantiate(scene, null, null, load.Name);
            Application._loadedLevelName = load.Name;
            Application._isLoadingLevel = _pendingLoad != null;
            load.Op._progress = 1f;
            load.Op._isDone = true;
        }

        // ---- Invoke ----

        internal static void AddInvoke(MonoBehaviour owner, string name, float time, float rate)
        {
            MethodInfo m = FindMethod(owner.GetType(), name, 0);
            if (m == null) { Debug.LogError("Trying to Invoke method: " + owner.GetType().Name + "." + name + " couldn't be called."); return; }
            _invokes.Add(new InvokeEntry { Owner = owner, Name = name, Method = m, Due = Time.time + time, Rate = rate, Frame = Time._frameCount });
        }

        internal static void CancelInvoke(MonoBehaviour owner, string name)
        {
            foreach (InvokeEntry e in _invokes) if (e.Owner == (object)owner && (name == null || e.Name == name)) e.Cancelled = true;
            _invokes.RemoveAll(e => e.Cancelled);
        }

        internal static bool IsInvoking(MonoBehaviour owner, string name)
        {
            foreach (InvokeEntry e in _invokes) if (!e.Cancelled && e.Owner == (object)owner && (name == null || e.Name == name)) return true;
            return false;
        }

        private static void RunInvokes()
        {
            foreach (InvokeEntry e in _invokes.ToArray())
            {
                if (e.Cancelled) continue;
                if (e.Owner._destroyed) { e.Cancelled = true; continue; }
                if (Time._frameCount <= e.Frame || Time.time + 1e-4f < e.Due) continue;
                if (e.Rate > 0f) { e.Due += e.Rate; e.Frame = Time._frameCount; }
                else e.Cancelled = true;
                Call(e.Owner, e.Method, NoArgs);
            }
            _invokes.RemoveAll(e => e.Cancelled);
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) return null;
            if (!owner._gameObject.IsLive || owner._destroyed || !owner._gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine { _owner = owner, _routine = routine };
            _coroutines.Add(c);
            Advance(c);
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour owner, IEnumerator routine)
        {
            foreach (Coroutine c in _coroutines)
                if (c._owner == (object)owner && (routine == null || c._routine == routine)) c._done = true;
        }

        private static void Advance(Coroutine c)
        {
            try
            {
                if (!c._routine.MoveNext())
                {
                    c._done = true;
                    Coroutine waiter = c._waiter;
                    if (waiter != null && !waiter._done && waiter._wait == c) Advance(waiter);
                    return;
                }
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                c._done = true;
                return;
            }
            object y = c._routine.Current;
            c._wait = y;
            c._waitFrame = Time._frameCount;
            if (y is WaitForSeconds w) c._waitUntil = Time.time + w._seconds;
            else if (y is IEnumerator nested)
            {
                Coroutine child = StartCoroutine(c._owner, nested);
                c._wait = child;
                if (child != null) child._waiter = c;
            }
            else if (y is Coroutine started && !started._done) started._waiter = c;
        }

        private static bool Ready(Coroutine c)
        {
            object w = c._wait;
            if (Time._frameCount <= c._waitFrame) return false;
            if (w is Coroutine child) return child._done;
            if (w is WWW www) return www.isDone;
            if (w is AsyncOperation op) return op.isDone;
            if (w is WaitForSeconds) return Time.time + 1e-4f >= c._waitUntil;
            // Any other yielded value, null included, resumes in the next frame's coroutine step
            // after Update; Unity instead resumes a WaitForEndOfFrame at the end of the current
            // frame and a WaitForFixedUpdate after the physics step.
            return true;
        }

        private static void RunCoroutines()
        {
            foreach (Coroutine c in _coroutines.ToArray())
            {
                if (c._done) continue;
                if (c._owner._destroyed || !c._owner._gameObject.activeInHierarchy) { c._done = true; continue; }
                if (Ready(c)) Advance(c);
            }
            _coroutines.RemoveAll(c => c._done);
        }

        // ---- messages by name ----

        private static Msgs MsgsOf(Type t)
        {
            if (_msgs.TryGetValue(t, out Msgs m)) return m;
            m = new Msgs
            {
                Awake = FindMethod(t, "Awake", 0), OnEnable = FindMethod(t, "OnEnable", 0), Start = FindMethod(t, "Start", 0),
                FixedUpdate = FindMethod(t, "FixedUpdate", 0), Update = FindMethod(t, "Update", 0), LateUpdate = FindMethod(t, "LateUpdate", 0),
                OnDisable = FindMethod(t, "OnDisable", 0), OnDestroy = FindMethod(t, "OnDestroy", 0),
            };
            return _msgs[t] = m;
        }

        private static void CallAll(Behaviour[] list, Func<Msgs, MethodInfo> pick)
        {
            foreach (Behaviour b in list)
            {
                if (!b._started || b._destroyed || !b._enabled) continue;
                MethodInfo m = pick(MsgsOf(b.GetType()));
                if (m != null && b._gameObject.activeInHierarchy) Call(b, m, NoArgs);
            }
        }

        // The most derived method of that name, private and inherited ones included; one taking argc parameters,
        // else one taking none.
        internal static MethodInfo FindMethod(Type type, string name, int argc)
        {
            string key = type.AssemblyQualifiedName + ":" + name + ":" + argc;
            if (_methods.TryGetValue(key, out MethodInfo found)) return found;
            for (Type t = type; t != null && t != typeof(Component) && t != typeof(object); t = t.BaseType)
            {
                MethodInfo none = null;
                foreach (MethodInfo m in t.GetMethods(AnyInstance))
                {
                    if (m.Name != name || m.IsGenericMethodDefinition) continue;
                    int n = m.GetParameters().Length;
                    if (n == argc) { found = m; break; }
                    if (n == 0 && none == null) none = m;
                }
                if (found == null) found = none;
                if (found != null) break;
            }
            return _methods[key] = found;
        }

        private static object Call(object target, MethodInfo m, object[] args)
        {
            try
            {
                ParameterInfo[] ps = m.GetParameters();
                object[] a = null;
                if (ps.Length > 0)
                {
                    a = new object[ps.Length];
                    for (int i = 0; i < ps.Length; i++)
                    {
                        Type pt = ps[i].ParameterType;
                        object v = i < args.Length ? args[i] : ps[i].HasDefaultValue ? ps[i].DefaultValue : null;
                        if (v != null && !pt.IsInstanceOfType(v) && v is IConvertible && pt.IsPrimitive) v = Convert.ChangeType(v, pt);
                        a[i] = v;
                    }
                }
                return m.Invoke(target, a);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
            catch (ArgumentException e)
            {
                Debug.LogException(e);
            }
            return null;
        }
    }
}
