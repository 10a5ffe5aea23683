// Stand-in for the Unity player loop. UnityEngine.Engine is not a Unity name: it is the frame
// driver that the host and the tests call (Load, Step, Run, Reset), and it sends the lifecycle
// messages (Awake, OnEnable, Start, Update, LateUpdate, OnDisable, OnDestroy), runs coroutines
// and tweens, copies objects for Instantiate and destroys them at the end of a frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale = 1f;
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float unscaledTime { get; internal set; }
    }

    public class YieldInstruction { }

    public class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class WaitForSecondsRealtime : YieldInstruction
    {
        internal float seconds;
        public WaitForSecondsRealtime(float time) { seconds = time; }
    }

    public class AsyncOperation : YieldInstruction
    {
        /// <summary>
        /// The operation here counts as finished from the start, since isDone is true unless
        /// completed is replaced, whereas Unity's AsyncOperation reports done only once its work
        /// has finished.
        /// </summary>
        internal Func<bool> completed = () => true;
        public bool isDone { get { return completed(); } }
    }

    public static class Engine
    {
        internal static readonly List<GameObject> gameObjects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        private static readonly List<(Object target, float at)> destroyQueue = new List<(Object, float)>();
        private static readonly List<MonoBehaviour> pendingWake = new List<MonoBehaviour>();
        private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        private static readonly List<(float at, Action action)> later = new List<(float, Action)>();
        private static bool loading;

        /// <summary>Runs action on a later frame, once seconds of unscaled time have passed (for the SDK stand-ins).</summary>
        internal static void After(float seconds, Action action) { later.Add((Time.unscaledTime + seconds, action)); }

        /// <summary>The live objects of the scene (not the registered assets), for the host's commands.</summary>
        public static IEnumerable<GameObject> GameObjects { get { return gameObjects.Where(g => !g.destroyed && !g.isAsset).ToList(); } }

        /// <summary>Called each frame after Update and coroutines, before LateUpdate (the tween engine).</summary>
        public static event Action<float, float> Tweens;

        /// <summary>Called by Reset so that the other stand-ins empty their state too.</summary>
        public static event Action Resetting;

        /// <summary>Builds a scene: nothing wakes while build runs; then every object wakes in creation order.</summary>
        public static void Load(Action build)
        {
            loading = true;
            try { build(); }
            finally { loading = false; }
            List<MonoBehaviour> wake = new List<MonoBehaviour>(pendingWake);
            pendingWake.Clear();
            foreach (MonoBehaviour b in wake) Wake(b);
        }

        public static void Run(float seconds)
        {
            int frames = Mathf.CeilToInt(seconds * 30f - 1e-3f);
            for (int i = 0; i < frames; i++) Step(1f / 30f);
        }

        /// <summary>
        /// No FixedUpdate message is ever sent by this frame loop, while Unity sends FixedUpdate on
        /// its fixed physics steps, so code placed there does not run under this driver.
        /// </summary>
        public static void Step(float dt)
        {
            Input.Latch();
            Time.unscaledDeltaTime = dt;
            Time.deltaTime = dt * Time.timeScale;
            Time.unscaledTime += dt;
            Time.time += Time.deltaTime;

            List<MonoBehaviour> frame = behaviours.ToList();
            foreach (MonoBehaviour b in frame)
            {
                if (Live(b) && !b.started) { b.started = true; Send(b, "Start"); }
            }
            foreach (MonoBehaviour b in frame)
            {
                if (Live(b) && b.started) Send(b, "Update");
            }
            foreach (MonoBehaviour b in frame)
            {
                if (b && !b.gameObject.isAsset && b.gameObject.activeInHierarchy) RunCoroutines(b);
            }
            foreach ((float at, Action action) due in later.Where(l => l.at <= Time.unscaledTime + 1e-4f).ToList())
            {
                later.Remove(due);
                due.action();
            }
            if (Tweens != null) Tweens(Time.deltaTime, dt);
            foreach (MonoBehaviour b in frame)
            {
                if (Live(b) && b.started) Send(b, "LateUpdate");
            }
            FlushDestroys();
            Input.Clear();
        }

        /// <summary>Sends a message such as OnApplicationPause to every live behaviour.</summary>
        public static void Broadcast(string message, params object[] args)
        {
            foreach (MonoBehaviour b in behaviours.ToList())
            {
                if (b && !b.gameObject.isAsset) Send(b, message, args);
            }
        }

        public static void Reset()
        {
            foreach (GameObject go in gameObjects)
            {
                foreach (Component c in go.components) c.destroyed = true;
                go.destroyed = true;
            }
            gameObjects.Clear();
            behaviours.Clear();
            destroyQueue.Clear();
            pendingWake.Clear();
            later.Clear();
            loading = false;
            Time.timeScale = 1f;
            Time.time = Time.unscaledTime = Time.deltaTime = Time.unscaledDeltaTime = 0;
            Input.Clear();
            Resources.registry.Clear();
            PlayerPrefs.Reset();
            if (Resetting != null) Resetting();
        }

        private static bool Live(MonoBehaviour b)
        {
            return b && b.awoken && !b.gameObject.isAsset && b.isActiveAndEnabled;
        }

        internal static MethodInfo FindMethod(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo found)) return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name);
                if (found != null) break;
            }
            methods[(type, name)] = found;
            return found;
        }

        internal static void Send(MonoBehaviour b, string message, params object[] args)
        {
            MethodInfo m = FindMethod(b.GetType(), message);
            if (m == null) return;
            object[] pass = m.GetParameters().Length == 0 ? null : args;
            object result;
            try { result = m.Invoke(b, pass); }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
                return;
            }
            if (result is IEnumerator routine) StartCoroutine(b, routine, null);
        }

        internal static void Added(Component c)
        {
            if (c is MonoBehaviour b)
            {
                behaviours.Add(b);
                if (loading) pendingWake.Add(b);
                else if (b.gameObject.activeInHierarchy && !b.gameObject.isAsset) Wake(b);
            }
        }

        private static void Wake(MonoBehaviour b)
        {
            if (!b || b.awoken || b.gameObject.isAsset || !b.gameObject.activeInHierarchy) return;
            b.awoken = true;
            Send(b, "Awake");
            if (b && b.enabledFlag && b.gameObject.activeInHierarchy) Send(b, "OnEnable");
        }

        internal static void ActiveChanged(GameObject go, bool active)
        {
            if (go.isAsset || loading) return;
            foreach (MonoBehaviour b in Subtree(go).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList())
            {
                if (active)
                {
                    if (!b.awoken) Wake(b);
                    else if (b.enabledFlag) Send(b, "OnEnable");
                }
                else if (b.awoken)
                {
                    b.StopAllCoroutines();
                    if (b.enabledFlag) Send(b, "OnDisable");
                }
            }
        }

        internal static IEnumerable<GameObject> Subtree(GameObject go)
        {
            yield return go;
            foreach (Transform child in go.transform.children.ToList())
                foreach (GameObject g in Subtree(child.gameObject)) yield return g;
        }

        internal static void MarkAsset(GameObject go)
        {
            go.assetRoot = true;
            pendingWake.RemoveAll(b => b.gameObject.isAsset);
        }

        // ---------------------------------------------------------------- coroutines

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            Coroutine c = new Coroutine { methodName = methodName };
            c.stack.Push(routine);
            owner.coroutines.Add(c);
            Advance(c);
            return c;
        }

        private static void RunCoroutines(MonoBehaviour b)
        {
            foreach (Coroutine c in b.coroutines.ToList())
            {
                if (!c.done && Ready(c)) Advance(c);
            }
            b.coroutines.RemoveAll(c => c.done);
        }

        private static bool Ready(Coroutine c)
        {
            switch (c.waitFor)
            {
                case null: return true;
                case WaitForSeconds w: w.seconds -= Time.deltaTime; return w.seconds <= 0;
                case WaitForSecondsRealtime w: w.seconds -= Time.unscaledDeltaTime; return w.seconds <= 0;
                case AsyncOperation op: return op.isDone;
                case Coroutine inner: return inner.done;
                default: return true;
            }
        }

        private static void Advance(Coroutine c)
        {
            c.waitFor = null;
            while (c.stack.Count > 0 && !c.done)
            {
                IEnumerator top = c.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    c.done = true;
                    return;
                }
                if (!more) { c.stack.Pop(); continue; }
                if (top.Current is IEnumerator nested) { c.stack.Push(nested); continue; }
                c.waitFor = top.Current;
                return;
            }
            c.done = true;
        }

        // ---------------------------------------------------------------- copy and destroy

        internal static void Destroy(Object obj, float t)
        {
            if ((object)obj != null) destroyQueue.Add((obj, Time.time + t));
        }

        private static void FlushDestroys()
        {
            List<(Object target, float at)> due = destroyQueue.Where(d => d.at <= Time.time + 1e-4f).ToList();
            destroyQueue.RemoveAll(d => due.Contains(d));
            foreach ((Object target, float at) d in due) DestroyNow(d.target);
        }

        private static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                List<GameObject> all = Subtree(go).ToList();
                foreach (GameObject g in all)
                    foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().ToList()) DestroyComponent(b);
                if (go.transform.parentTransform != null) go.transform.parentTransform.children.Remove(go.transform);
                foreach (GameObject g in all)
                {
                    foreach (Component c in g.components) c.destroyed = true;
                    g.destroyed = true;
                    gameObjects.Remove(g);
                }
            }
            else if (obj is Component c) DestroyComponent(c);
            else obj.destroyed = true;
        }

        private static void DestroyComponent(Component c)
        {
            if (c.destroyed) return;
            if (c is MonoBehaviour b)
            {
                if (b.awoken && !b.gameObject.isAsset)
                {
                    if (b.isActiveAndEnabled) Send(b, "OnDisable");
                    Send(b, "OnDestroy");
                }
                b.StopAllCoroutines();
                behaviours.Remove(b);
            }
            c.destroyed = true;
            c.gameObject.components.Remove(c);
        }

        internal static Object Copy(Object original)
        {
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null) return original.CloneObject();

            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            bool wasLoading = loading;
            loading = true;
            GameObject copy;
            try { copy = CopyTree(source, null, map); }
            finally { loading = wasLoading; }
            copy.name = source.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (pair.Key is Component from && !(from is Transform)) CopyFields(from, (Component)pair.Value, map);
            }
            if (!wasLoading)
            {
                List<MonoBehaviour> wake = pendingWake.Where(b => map.ContainsValue(b)).ToList();
                pendingWake.RemoveAll(b => wake.Contains(b));
                foreach (MonoBehaviour b in wake) Wake(b);
            }
            return original is GameObject ? copy : map[original];
        }

        private static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject go = new GameObject(source.name);
            go.activeSelfFlag = source.activeSelfFlag;
            map[source] = go;
            map[source.transform] = go.transform;
            RectTransform from = (RectTransform)source.transform, to = (RectTransform)go.transform;
            if (parent != null) { to.parentTransform = parent; parent.children.Add(to); }
            to.localPosition = from.localPosition;
            to.localRotation = from.localRotation;
            to.localScale = from.localScale;
            to.sizeDelta = from.sizeDelta;
            to.pivot = from.pivot;
            foreach (Component c in source.components.Skip(1).ToList())
            {
                Component n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.owner = go;
                if (n is Behaviour nb) nb.enabledFlag = ((Behaviour)c).enabledFlag;
                go.components.Add(n);
                map[c] = n;
                Added(n);
            }
            foreach (Transform child in source.transform.children.ToList()) CopyTree(child.gameObject, to, map);
            return go;
        }

        // Engine types copy all their state; the game's types copy what Unity serializes.
        private static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != typeof(Behaviour) && t != typeof(Component) && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                bool engineType = t.Namespace != null;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly) continue;
                    // Any public or [SerializeField] field is copied here whatever its type, while
                    // Unity leaves out fields of types it cannot serialize, such as a Dictionary,
                    // so in Unity the clone keeps that field's initial value.
                    bool serialized = (f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsDefined(typeof(NonSerializedAttribute));
                    if (!engineType && !serialized) continue;
                    object value = f.GetValue(from);
                    // An engine object's runtime state (listeners added in code, parameters) starts anew.
                    if (engineType && value != null && !(value is string) && !value.GetType().IsValueType && !(value is Object) && !(value is Array)) continue;
                    f.SetValue(to, Remap(value, map));
                }
            }
        }

        private static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o) return map.TryGetValue(o, out Object mapped) ? mapped : o;
            if (value is Array array && typeof(Object).IsAssignableFrom(array.GetType().GetElementType()))
            {
                Array copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType && typeof(Object).IsAssignableFrom(value.GetType().GetGenericArguments()[0]))
            {
                IList copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list) copy.Add(Remap(item, map));
                return copy;
            }
            // An array or List of plain values, or an instance of a [Serializable] class, comes
            // back unchanged, so the clone and the original share one instance; Unity gives the
            // clone its own copy of such serialized data.
            return value;
        }
    }
}
