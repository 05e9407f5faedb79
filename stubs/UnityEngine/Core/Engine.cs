// Stand-in for the Unity player: the frame loop, scene loading, lifecycle calls, Invoke and coroutines,
// serialization defaults and Instantiate's copy. The host (example/) drives it through the public members.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static partial class Engine
    {
        public const float FrameTime = 1f / 60f;
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Component> toStart = new List<Component>();
        static readonly List<Object> toDestroy = new List<Object>();
        static readonly List<(float time, Action action)> timers = new List<(float, Action)>();
        static readonly List<(MonoBehaviour mb, string method, float time)> invokes = new List<(MonoBehaviour, string, float)>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly Dictionary<string, MethodInfo> methodCache = new Dictionary<string, MethodInfo>();
        static GameObject prefabRoot;
        static string pendingScene;
        static AsyncOperation pendingOperation;
        static float fixedTime;
        public static bool quitRequested { get; internal set; }
        static bool inFrame;
        internal static List<string> sceneOrder = new List<string>();
        // The project's Script Execution Order (set by the host): a script with a lower number updates earlier in the frame; others at 0.
        public static readonly Dictionary<Type, int> ExecutionOrder = new Dictionary<Type, int>();

        public static void RegisterScene(string name, Action setup) { scenes[name] = setup; if (!sceneOrder.Contains(name)) sceneOrder.Add(name); }

        // A prefab: a GameObject kept out of the scene (under an inactive root), ready for Instantiate.
        public static GameObject Prefab(string name)
        {
            if (prefabRoot == null) { prefabRoot = new GameObject("(prefabs)"); prefabRoot.SetActive(false); prefabRoot.dontDestroyOnLoad = true; }
            // The prefab's scene is whichever scene is active when Prefab is called, whereas a
            // Unity prefab asset belongs to no loaded scene.
            var go = new GameObject(name);
            go.transform.SetParent(prefabRoot.transform, false);
            return go;
        }

        // Clears every object, timer and clock: a fresh player, for the next run or test.
        public static void Reset()
        {
            foreach (GameObject go in objects.ToArray()) if (go.transform.parent == null) go.DestroyNow();
            objects.Clear(); toStart.Clear(); toDestroy.Clear(); timers.Clear(); invokes.Clear(); coroutines.Clear();
            ScriptableObject.all.Clear();
            prefabRoot = null; pendingScene = null; pendingOperation = null; quitRequested = false; fixedTime = 0f;
            SceneManager.activeScene = "";
            Time.Reset();
            Input.Reset();
            Rewired.ReInput.Reset();
            Physics.touching.Clear();
            Animation.posed.Clear();
            PlayerPrefs.Reload();
        }

        public static void LoadScene(string name)
        {
            if (!scenes.TryGetValue(name, out Action setup))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings.");
                return;
            }
            foreach (GameObject go in objects.ToArray())
                if (go.transform.parent == null && !go.dontDestroyOnLoad) go.DestroyNow();
            SceneManager.activeScene = name;
            Time.timeSinceLevelLoad = 0f;
            // As a scene file loads: every object and field first, then Awake and OnEnable for all.
            building = true;
            try { setup(); }
            finally { building = false; }
            foreach (GameObject go in objects.ToArray()) if (go.transform.parent == null && go.activeInHierarchy) WakeTree(go);
        }
        static bool building;
        static void WakeTree(GameObject go)
        {
            foreach (Component c in go.components.ToArray()) if (!c.awoken) Wake(c);
            foreach (Transform child in go.transform.children.ToArray()) if (child.gameObject.activeSelf) WakeTree(child.gameObject);
        }
        internal static void RequestScene(string name) { if (inFrame) pendingScene = name; else LoadScene(name); }
        internal static AsyncOperation RequestSceneAsync(string name)
        {
            // Only one async load is pending at a time, so a second request before the next Step
            // replaces the first, which then never loads. Unity queues several LoadSceneAsync
            // operations and runs them in order. This load also finishes all at once at the end of
            // the next Step.
            var op = new AsyncOperation { readyFrame = Time.frameCount + 1 };
            op.onDone = () => LoadScene(name);
            pendingOperation = op;
            return op;
        }

        // Host: the data folder (Application.persistentDataPath) that saves and PlayerPrefs go to from now on.
        public static void SetDataPath(string folder) { Application.dataFolder = folder; PlayerPrefs.Reload(); }

        // One frame of the player loop.
        public static void Step(float dt = FrameTime)
        {
            inFrame = true;
            Time.Advance(dt);
            Input.MoveMouse();
            fixedTime += Time.deltaTime;
            while (fixedTime >= Time.fixedDeltaTime)
            {
                fixedTime -= Time.fixedDeltaTime;
                ForEachBehaviour("FixedUpdate");
                Resume(c => c.waitingFor is WaitForFixedUpdate);
            }
            StepPhysics();
            foreach (Component c in toStart.ToArray())
                if (c is Behaviour b && b.isActiveAndEnabled && !c.isDestroyed) { toStart.Remove(c); Call(c, "Start"); }
            ForEachBehaviour("Update");
            RunTimers();
            Resume(c => c.waitingFor == null || (c.waitingFor is WaitUntilTime w && Time.time >= w.time)
                || (c.waitingFor is Coroutine inner && inner.done) || (c.waitingFor is AsyncOperation op && op.isDone));
            Animation.Pose();
            ForEachBehaviour("LateUpdate");
            Resume(c => c.waitingFor is WaitForEndOfFrame);
            foreach (Object o in toDestroy.ToArray()) o.DestroyNow();
            toDestroy.Clear();
            inFrame = false;
            if (pendingOperation != null && Time.frameCount >= pendingOperation.readyFrame)
            {
                AsyncOperation op = pendingOperation;
                pendingOperation = null;
                op.onDone();
                op.isDone = true;
            }
            if (pendingScene != null) { string s = pendingScene; pendingScene = null; LoadScene(s); }
        }

        static partial void StepPhysics();

        public static void Run(float seconds)
        {
            for (int i = 0, n = Mathf.Max(1, Mathf.RoundToInt(seconds / FrameTime)); i < n && !quitRequested; i++) Step();
        }

        internal static void Register(GameObject go) => objects.Add(go);
        internal static void Unregister(GameObject go) => objects.Remove(go);
        public static IEnumerable<GameObject> SceneObjects() => objects.ToArray();
        /// <summary>
        /// A Destroy made between Step calls, as from the host, takes effect at once. Unity always
        /// delays destruction until after the current frame's update loop.
        /// </summary>
        internal static void DestroyLater(Object o) { if (!toDestroy.Contains(o)) toDestroy.Add(o); if (!inFrame) { o.DestroyNow(); toDestroy.Remove(o); } }
        internal static void Schedule(float time, Action action) => timers.Add((time, action));

        // As Unity's behaviour manager: the behaviours live when the pass starts (one enabled during it waits for the
        // next pass), less those disabled or destroyed meanwhile.
        static void ForEachBehaviour(string message)
        {
            var live = objects.Where(go => go.activeInHierarchy).SelectMany(go => go.components).OfType<MonoBehaviour>()
                .Where(mb => mb.enabled && mb.awoken && !mb.isDestroyed && !toStart.Contains(mb))
                .OrderBy(mb => ExecutionOrder.TryGetValue(mb.GetType(), out int order) ? order : 0).ToArray();
            foreach (MonoBehaviour mb in live)
                if (mb.enabled && !mb.isDestroyed && mb.gameObject.activeInHierarchy) Call(mb, message);
        }

        static void RunTimers()
        {
            foreach (var t in timers.Where(t => t.time <= Time.time).ToArray()) { timers.Remove(t); t.action(); }
            foreach (var inv in invokes.ToArray())
            {
                if (inv.time > Time.time || !invokes.Contains(inv)) continue;
                invokes.Remove(inv);
                if (inv.mb.isDestroyed) continue;
                CallMessage(inv.mb, inv.method, null, false);
            }
        }

        internal static void AddInvoke(MonoBehaviour mb, string method, float time) => invokes.Add((mb, method, Time.time + time));
        internal static void CancelInvokes(MonoBehaviour mb, string method) => invokes.RemoveAll(i => i.mb == (object)mb && (method == null || i.method == method));
        internal static bool IsInvoking(MonoBehaviour mb, string method) => invokes.Any(i => i.mb == (object)mb && (method == null || i.method == method));

        // Coroutines: run at once up to the first yield, then resumed at the point of the frame that their yield asks for.
        sealed class WaitUntilTime { public float time; }
        internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine)
        {
            if (routine == null) return null;
            if (!mb.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + mb.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine(mb, routine);
            coroutines.Add(co);
            Advance(co);
            return co;
        }
        static void Advance(Coroutine co)
        {
            while (!co.done)
            {
                IEnumerator top = co.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); co.done = true; break; }  // as in Unity: logged, the coroutine ends
                if (!more)
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0) co.done = true;
                    continue;
                }
                object current = top.Current;
                if (current is IEnumerator nested) { co.stack.Push(nested); continue; }
                // Step resumes only these waits: null, WaitForSeconds, WaitForEndOfFrame,
                // WaitForFixedUpdate, a Coroutine or an AsyncOperation. Any other yielded value,
                // such as 0, matches none of the tests in Step, so the coroutine never resumes;
                // Unity resumes it after one frame.
                co.waitingFor = current is WaitForSeconds w ? new WaitUntilTime { time = Time.time + w.seconds } : current;
                co.waitFrame = Time.frameCount;
                return;
            }
            coroutines.Remove(co);
        }
        static void Resume(Func<Coroutine, bool> ready)
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.done || co.owner.isDestroyed) { coroutines.Remove(co); co.done = true; continue; }
                bool sameFrame = co.waitingFor is WaitForEndOfFrame || co.waitingFor is WaitForFixedUpdate;
                if ((sameFrame || co.waitFrame < Time.frameCount) && ready(co)) Advance(co);
            }
        }
        internal static void StopCoroutines(MonoBehaviour mb, object which)
        {
            // A string matches any coroutine of this owner whose outermost iterator came from the
            // method of that name, however it was started. Unity's StopCoroutine(string) only
            // stops coroutines started through the string overload.
            foreach (Coroutine co in coroutines.Where(c => c.owner == (object)mb).ToArray())
                if (which == null || co.stack.Contains(which as IEnumerator) || (which is string s && co.stack.Last().GetType().Name.Contains("<" + s + ">")))
                { co.done = true; coroutines.Remove(co); }
        }

        // Lifecycle calls.
        internal static void Wake(Component c)
        {
            if (c.awoken || c.isDestroyed || building) return;
            c.awoken = true;
            if (c is MonoBehaviour) Call(c, "Awake");
            if (c is Behaviour b && b.enabled && !c.isDestroyed && c.gameObject.activeInHierarchy) Call(c, "OnEnable");
            if (c is MonoBehaviour) toStart.Add(c);
        }
        internal static void ActivationChanged(GameObject go, bool nowActive)
        {
            if (building) return;
            foreach (Component c in go.components.ToArray())
            {
                if (nowActive) { if (!c.awoken) Wake(c); else if (c is Behaviour b && b.enabled) Call(c, "OnEnable"); }
                else if (c.awoken && c is Behaviour b && b.enabled)
                {
                    Call(c, "OnDisable");
                    // Only enabled behaviours reach this branch, so a disabled MonoBehaviour's
                    // coroutines keep running after its object is deactivated. Unity stops every
                    // coroutine on a GameObject when the object is deactivated.
                    if (c is MonoBehaviour mb) StopCoroutines(mb, null);
                }
            }
            foreach (Transform child in go.transform.children.ToArray()) if (child.gameObject.activeSelf) ActivationChanged(child.gameObject, nowActive);
        }
        internal static void DestroyComponent(Component c, bool single)
        {
            if (c.isDestroyed) return;
            if (c.awoken && c is Behaviour b && b.enabled && c.gameObject.activeInHierarchy) Call(c, "OnDisable");
            if (c.awoken) Call(c, "OnDestroy");
            c.isDestroyed = true;
            toStart.Remove(c);
            if (c is MonoBehaviour mb) { CancelInvokes(mb, null); StopCoroutines(mb, null); }
            if (single) c.gameObject.components.Remove(c);
        }

        // Messages: found by name on the class or its bases, private ones too; with an argument, the overload that takes it.
        internal static MethodInfo FindMethod(Type type, string name, object arg)
        {
            string key = type.FullName + "." + name + "/" + arg?.GetType().FullName;
            if (methodCache.TryGetValue(key, out MethodInfo found)) return found;
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = type; t != null && found == null; t = t.BaseType)
            {
                MethodInfo[] ms = t.GetMethods(flags).Where(m => m.Name == name && m.GetParameters().Length <= 1).ToArray();
                found = arg == null ? ms.FirstOrDefault(m => m.GetParameters().Length == 0) ?? ms.FirstOrDefault(m => !m.GetParameters()[0].ParameterType.IsValueType)
                    : ms.FirstOrDefault(m => m.GetParameters().Length == 1 && m.GetParameters()[0].ParameterType.IsInstanceOfType(arg)) ?? ms.FirstOrDefault(m => m.GetParameters().Length == 0);
            }
            return methodCache[key] = found;
        }
        internal static bool CallMessage(Object target, string name, object arg, bool withArg)
        {
            MethodInfo m = FindMethod(target.GetType(), name, arg);
            if (m == null) return false;
            try
            {
                object result = m.Invoke(target, m.GetParameters().Length == 1 ? new[] { arg } : null);
                // Any message whose method returns an IEnumerator runs as a coroutine here, Awake
                // and Update included. Unity accepts a coroutine for Start but logs an error for
                // Awake or Update.
                if (result is IEnumerator routine && target is MonoBehaviour mb) StartCoroutine(mb, routine);
            }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
            return true;
        }
        internal static void Call(Object target, string name) => CallMessage(target, name, null, false);

        // Serialization: what Unity keeps of a field, the defaults it gives and the copy Instantiate makes.
        static bool Serialized(FieldInfo f, bool engineType) =>
            !f.IsStatic && !f.IsInitOnly && !f.IsLiteral && !f.IsNotSerialized
            && (engineType || f.IsPublic || f.IsDefined(typeof(SerializeField), true));
        static bool IsSerializableClass(Type t) =>
            t.IsClass && !t.IsAbstract && t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Object).IsAssignableFrom(t)
            && !typeof(Delegate).IsAssignableFrom(t) && t.Namespace?.StartsWith("System") != true;
        static IEnumerable<FieldInfo> Fields(Type type)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component)
                && t != typeof(ScriptableObject) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(flags))
                    if (Serialized(f, t.Assembly == typeof(Engine).Assembly)) yield return f;
        }

        internal static object Create(Type type)
        {
            object o = Activator.CreateInstance(type, true);
            ApplyDefaults(o, 0);
            return o;
        }
        static void ApplyDefaults(object o, int depth)
        {
            if (depth > 7) return;
            foreach (FieldInfo f in Fields(o.GetType()))
            {
                Type t = f.FieldType;
                object v = f.GetValue(o);
                if (v == null)
                {
                    if (t == typeof(string)) v = "";
                    else if (t.IsArray && t.GetArrayRank() == 1) v = Array.CreateInstance(t.GetElementType(), 0);
                    else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) v = Activator.CreateInstance(t);
                    else if (IsSerializableClass(t) && t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null) v = Activator.CreateInstance(t, true);
                    else continue;
                    f.SetValue(o, v);
                }
                if (IsSerializableClass(t)) ApplyDefaults(v, depth + 1);
            }
        }

        internal static Object Clone(Object original, Transform parent, Vector3? position, Quaternion? rotation, bool worldPositionStays)
        {
            if (original is ScriptableObject so)
            {
                var copy = (ScriptableObject)Activator.CreateInstance(so.GetType(), true);
                CopyFields(so, copy, new Dictionary<object, object>());
                copy.name = so.name + "(Clone)";
                ScriptableObject.all.Add(copy);
                Call(copy, "Awake"); Call(copy, "OnEnable");
                return copy;
            }
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<object, object>();
            GameObject root = CloneTree(source, map);
            root.name = source.name + "(Clone)";
            foreach (var pair in map.ToArray()) if (pair.Key is Component from) CopyFields(from, (Component)pair.Value, map);
            root.transform.SetParent(parent, false);
            if (position.HasValue) { root.transform.position = position.Value; root.transform.rotation = rotation.Value; }
            else if (worldPositionStays) { root.transform.position = source.transform.position; root.transform.rotation = source.transform.rotation; }
            if (root.activeInHierarchy) ActivationChanged(root, true);
            return (Object)map[original];
        }
        static GameObject CloneTree(GameObject source, Dictionary<object, object> map)
        {
            var go = new GameObject(source.name) { tag = source.tag, layer = source.layer, isStatic = source.isStatic };
            go.activeFlag = false;
            map[source] = go;
            foreach (Component c in source.components)
            {
                if (c.isDestroyed) continue;
                Component copy;
                if (c is Transform) copy = c.GetType() == typeof(Transform) ? go.transform : go.AddComponent(c.GetType());
                else { copy = (Component)Activator.CreateInstance(c.GetType(), true); go.Attach(copy); }
                if (c is Behaviour b) ((Behaviour)copy).isEnabled = b.isEnabled;
                map[c] = copy;
            }
            Transform t = go.transform, st = source.transform;
            t.localPosition = st.localPosition; t.localRotation = st.localRotation; t.localScale = st.localScale;
            foreach (Transform child in st.children) CloneTree(child.gameObject, map).transform.SetParent(t, false);
            go.activeFlag = source.activeSelf;
            return go;
        }
        static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            foreach (FieldInfo f in Fields(from.GetType()))
            {
                object v = f.GetValue(from);
                if (v == null || f.FieldType.IsValueType) { f.SetValue(to, v); continue; }
                if (CopyValue(v, map, out object copy)) f.SetValue(to, copy);
            }
        }
        static bool CopyValue(object v, Dictionary<object, object> map, out object copy)
        {
            copy = v;
            if (v == null || v is string || v.GetType().IsValueType) return true;
            if (v is Object o) { if (map.TryGetValue(o, out object mapped)) copy = mapped; return true; }
            // Delegate fields are carried into the clone, rebound to the cloned target when that
            // target was cloned too. Unity does not serialize delegate fields, so its Instantiate
            // leaves them as the new object's own initializers set them.
            if (v is Delegate d)
            {
                if (d.Target != null && map.TryGetValue(d.Target, out object target)) copy = Delegate.CreateDelegate(d.GetType(), target, d.Method);
                return true;
            }
            if (v is Array a)
            {
                Array arr = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) if (CopyValue(a.GetValue(i), map, out object e)) arr.SetValue(e, i);
                copy = arr;
                return true;
            }
            if (v is IList list && v.GetType().IsGenericType)
            {
                var l = (IList)Activator.CreateInstance(v.GetType());
                foreach (object item in list) { CopyValue(item, map, out object e); l.Add(e); }
                copy = l;
                return true;
            }
            if (IsSerializableClass(v.GetType()))
            {
                object inst = Activator.CreateInstance(v.GetType(), true);
                CopyFields(v, inst, map);
                copy = inst;
                return true;
            }
            return false;
        }
    }
}
