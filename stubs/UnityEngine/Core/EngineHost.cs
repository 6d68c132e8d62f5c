// Stand-in for Unity's player loop, driven by the host (not part of Unity's API): written for this project from its callers; not Unity's code.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
    /// <summary>
    /// Runs the frame loop: posted actions, Start, FixedUpdate steps (with Rigidbody2D integration), Update,
    /// coroutines, LateUpdate, tweens, end-of-frame coroutines, destroys, then a requested scene load.
    /// </summary>
    public static class EngineHost
    {
        private const double MaximumDeltaTime = 1.0 / 3.0;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Component> components = new List<Component>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly Dictionary<int, string> layerNames = new Dictionary<int, string>
        {
            [0] = "Default", [1] = "TransparentFX", [2] = "Ignore Raycast", [4] = "Water", [5] = "UI",
        };
        private static readonly List<Object> pendingDestroy = new List<Object>();
        private static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        private static readonly ConcurrentQueue<(int, Action)> posted = new ConcurrentQueue<(int, Action)>();
        private static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        internal static readonly Stopwatch clock = Stopwatch.StartNew();
        private static double lastFrameStart = -1;
        private static string pendingScene;
        private static int generation;

        /// <summary>While above zero (scene builders, cloning) lifecycle messages wait.</summary>
        internal static int suppress;

        /// <summary>Raised once a frame after LateUpdate (tweens).</summary>
        internal static event Action AfterLateUpdate;

        /// <summary>Raised by Reset after every object is gone.</summary>
        internal static event Action Resetting;

        public static bool QuitRequested { get; private set; }

        public static void RegisterScene(string name, Action build) => scenes[name] = build;

        /// <summary>Destroys everything (with OnDisable/OnDestroy), clears scenes, time, input and the quit flag; keeps builders and layer names.</summary>
        public static void Reset()
        {
            foreach (var go in objects.ToArray())
                if (!go.destroyed && go.transform.parent is null)
                    DestroyNow(go);
            objects.Clear();
            components.Clear();
            coroutines.Clear();
            pendingDestroy.Clear();
            pendingScene = null;
            suppress = 0;
            generation++;
            posted.Clear();
            Time.Reset();
            Input.Reset();
            PlayerPrefs.Unload();
            QuitRequested = false;
            lastFrameStart = -1;
            clock.Restart();
            Resetting?.Invoke();
        }

        /// <summary>Exactly one frame, paced to Application.targetFrameRate (60 when not above zero).</summary>
        public static void Step()
        {
            // When targetFrameRate is zero or negative, frames here are paced to 60 per second,
            // whereas Unity then runs at the platform's default rate, which on desktop without
            // vSync is unbounded.
            int fps = Application.targetFrameRate > 0 ? Application.targetFrameRate : 60;
            double frame = 1.0 / fps;
            double now = clock.Elapsed.TotalSeconds;
            if (lastFrameStart >= 0)
            {
                while (now < lastFrameStart + frame)
                {
                    Thread.Sleep(TimeSpan.FromSeconds(lastFrameStart + frame - now));
                    now = clock.Elapsed.TotalSeconds;
                }
            }
            double delta = lastFrameStart < 0 ? frame : Math.Min(now - lastFrameStart, MaximumDeltaTime);
            lastFrameStart = now;
            Time.BeginFrame(delta);
            Input.BeginFrame();

            int count = posted.Count;
            for (int i = 0; i < count && posted.TryDequeue(out var item); i++)
                if (item.Item1 == generation)
                    Guard(item.Item2);

            foreach (var mb in Behaviours())
            {
                if (!mb.started && mb.enabledState && !mb.destroyed)
                {
                    mb.started = true;
                    if (Send(mb, "Start") is System.Collections.IEnumerator routine && mb.gameObject.activeInHierarchy)
                        mb.StartCoroutine(routine);
                }
            }

            while (Time.NextFixedStep())
            {
                Broadcast("FixedUpdate");
                foreach (var c in components.ToArray())
                    if (c is Rigidbody2D body && !body.destroyed && body.gameObject.activeInHierarchy && !body.gameObject.IsAsset)
                        body.Simulate(Time.fixedDeltaTime);
            }
            Time.EndFixedSteps();

            Broadcast("Update");
            RunCoroutines(false);
            Broadcast("LateUpdate");
            Guard(AfterLateUpdate);
            RunCoroutines(true);

            while (pendingDestroy.Count > 0)
            {
                var batch = pendingDestroy.ToArray();
                pendingDestroy.Clear();
                foreach (var o in batch)
                    DestroyNow(o);
            }
            if (pendingScene != null)
            {
                var name = pendingScene;
                pendingScene = null;
                LoadNow(name);
            }
            components.RemoveAll(c => c.destroyed);
            objects.RemoveAll(o => o.destroyed);
            Input.EndFrame();
        }

        /// <summary>Frames for that many real seconds.</summary>
        public static void Run(float seconds)
        {
            var watch = Stopwatch.StartNew();
            while (watch.Elapsed.TotalSeconds < seconds)
                Step();
        }

        /// <summary>Frames until the condition holds (checked before each frame) or the timeout passes.</summary>
        public static bool RunUntil(Func<bool> condition, float timeoutSeconds)
        {
            var watch = Stopwatch.StartNew();
            while (!condition())
            {
                if (watch.Elapsed.TotalSeconds >= timeoutSeconds)
                    return false;
                Step();
            }
            return true;
        }

        public static void PressKey(KeyCode key) => Input.pendingKeys.Add(key);

        public static void Touch() => Input.pendingTouch = true;

        /// <summary>OnCollisionEnter2D on every script of a (other = b) and of b (other = a), as Unity sends it (also to disabled scripts).</summary>
        public static void Collide(GameObject a, GameObject b)
        {
            SendAll(a, "OnCollisionEnter2D", new Collision2D(b));
            SendAll(b, "OnCollisionEnter2D", new Collision2D(a));
        }

        /// <summary>OnTriggerEnter2D both ways with the other's Collider2D (a bare one when it has none).</summary>
        public static void Trigger(GameObject a, GameObject b)
        {
            SendAll(a, "OnTriggerEnter2D", ColliderOf(b));
            SendAll(b, "OnTriggerEnter2D", ColliderOf(a));
        }

        public static void PointerEnter(GameObject go)
        {
            foreach (var handler in Handlers<EventSystems.IPointerEnterHandler>(go))
                Guard(() => handler.OnPointerEnter(new EventSystems.PointerEventData()));
        }

        public static void PointerExit(GameObject go)
        {
            foreach (var handler in Handlers<EventSystems.IPointerExitHandler>(go))
                Guard(() => handler.OnPointerExit(new EventSystems.PointerEventData()));
        }

        /// <summary>Every live non-asset GameObject, scene and DontDestroyOnLoad, in creation order.</summary>
        public static IEnumerable<GameObject> SceneObjects() => objects.Where(o => !o.destroyed && !o.IsAsset).ToList();

        /// <summary>
        /// Only an exact name matches here, whereas Unity's GameObject.Find also accepts a
        /// slash-separated path through the hierarchy.
        /// </summary>
        public static GameObject FindActive(string name) =>
            objects.FirstOrDefault(o => !o.destroyed && o.name == name && o.activeInHierarchy && !o.IsAsset);

        /// <summary>An asset root: never woken, not found; objects parented under it are assets too.</summary>
        public static GameObject CreatePrefab(string name) => new GameObject(name) { assetRoot = true };

        public static void SetLayerName(int layer, string name) => layerNames[layer] = name;

        /// <summary>Runs the action on the main thread at the start of the next frame (dropped after a Reset).</summary>
        internal static void Post(Action a) => posted.Enqueue((generation, a));

        internal static void RequestQuit() => QuitRequested = true;

        internal static void RequestScene(string name)
        {
            if (scenes.ContainsKey(name))
                pendingScene = name;
            else
                Debug.LogError($"Scene '{name}' couldn't be loaded because it has not been registered.");
        }

        internal static void QueueDestroy(Object obj)
        {
            if (obj is null || obj.destroyed || obj.destroyPending)
                return;
            obj.destroyPending = true;
            pendingDestroy.Add(obj);
        }

        /// <summary>Brings a component's Awake/OnEnable/OnDisable state in line with its object and enabled flag.</summary>
        internal static void Refresh(Component c)
        {
            if (suppress > 0 || c.destroyed || c.owner is null || c.owner.destroyed || c.owner.IsAsset)
                return;
            if (c.owner.activeInHierarchy && !c.awoken)
            {
                c.awoken = true;
                Send(c, "Awake");
            }
            bool on = !c.destroyed && c.owner.activeInHierarchy && c.IsEnabled;
            if (on != c.enabledState)
            {
                c.enabledState = on;
                Send(c, on ? "OnEnable" : "OnDisable");
            }
            if (!c.owner.activeInHierarchy && c is MonoBehaviour mb)
                mb.StopAllCoroutines();
        }

        internal static void Refresh(GameObject go)
        {
            if (suppress > 0)
                return;
            foreach (var c in go.components.ToArray())
                Refresh(c);
            foreach (var child in go.transform.children.ToArray())
                Refresh(child.gameObject);
        }

        private static void LoadNow(string name)
        {
            foreach (var go in objects.ToArray())
                if (!go.destroyed && go.transform.parent is null && !go.assetRoot && !go.persistent)
                    DestroyNow(go);
            suppress++;
            try
            {
                scenes[name]();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            finally
            {
                suppress--;
            }
            foreach (var c in components.ToArray())
                Refresh(c);
        }

        private static void DestroyNow(Object obj)
        {
            switch (obj)
            {
                case GameObject go:
                    if (go.destroyed)
                        return;
                    var all = new List<GameObject>();
                    Collect(go, all);
                    foreach (var g in all)
                        foreach (var c in g.components.ToArray())
                            Disable(c);
                    foreach (var g in all)
                        foreach (var c in g.components.ToArray())
                            Kill(c);
                    foreach (var g in all)
                        g.destroyed = true;
                    go.transform.Link(null);
                    break;
                // Destroying a Transform is ignored silently here; Unity also refuses it but logs
                // an error telling the caller to destroy the GameObject instead.
                case Transform _:
                    break;
                case Component c:
                    if (c.destroyed)
                        return;
                    Disable(c);
                    Kill(c);
                    c.owner.components.Remove(c);
                    break;
                default:
                    obj.destroyed = true;
                    break;
            }
        }

        private static void Collect(GameObject go, List<GameObject> all)
        {
            all.Add(go);
            foreach (var child in go.transform.children)
                Collect(child.gameObject, all);
        }

        private static void Disable(Component c)
        {
            if (c is MonoBehaviour mb)
                mb.StopAllCoroutines();
            if (c.enabledState)
            {
                c.enabledState = false;
                Send(c, "OnDisable");
            }
        }

        private static void Kill(Component c)
        {
            if (c.destroyed)
                return;
            if (c.awoken)
                Send(c, "OnDestroy");
            c.destroyed = true;
        }

        private static List<MonoBehaviour> Behaviours()
        {
            var list = new List<MonoBehaviour>();
            foreach (var c in components)
                if (c is MonoBehaviour mb)
                    list.Add(mb);
            return list;
        }

        private static void Broadcast(string message)
        {
            foreach (var mb in Behaviours())
                if (mb.started && mb.enabledState && !mb.destroyed)
                    Send(mb, message);
        }

        private static void RunCoroutines(bool endOfFrame)
        {
            foreach (var co in coroutines.ToArray())
            {
                if (co.done || co.WaitsForEndOfFrame != endOfFrame)
                    continue;
                if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy)
                {
                    co.done = true;
                    continue;
                }
                bool ready;
                try
                {
                    ready = co.IsReady();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    co.done = true;
                    continue;
                }
                if (ready)
                    co.Resume();
            }
            coroutines.RemoveAll(co => co.done);
        }

        private static void SendAll(GameObject go, string message, object arg)
        {
            if (go is null || go.destroyed || !go.activeInHierarchy)
                return;
            foreach (var c in go.components.ToArray())
                if (c is MonoBehaviour && c.awoken && !c.destroyed)
                    Send(c, message, arg);
        }

        private static Collider2D ColliderOf(GameObject go) =>
            go is null ? null : go.GetComponent<Collider2D>() ?? new Collider2D { owner = go };

        private static IEnumerable<T> Handlers<T>(GameObject go)
        {
            if (go is null || go.destroyed || !go.activeInHierarchy)
                return Array.Empty<T>();
            return go.components.Where(c => c is T && !c.destroyed && (!(c is Behaviour b) || b.isActiveAndEnabled)).Cast<T>().ToList();
        }

        /// <summary>Calls a script's message method (private or public, also inherited); exceptions are logged like Unity does.</summary>
        private static object Send(Component c, string message, object arg = null)
        {
            if (!(c is MonoBehaviour))
                return null;
            var type = c.GetType();
            if (!messages.TryGetValue((type, message), out var method))
            {
                for (var t = type; method is null && t != typeof(MonoBehaviour); t = t.BaseType)
                    method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == message && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition);
                messages[(type, message)] = method;
            }
            if (method is null)
                return null;
            try
            {
                return method.Invoke(c, method.GetParameters().Length == 0 ? null : new[] { arg });
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
            }
            catch (ArgumentException e)
            {
                Debug.LogException(e);
            }
            return null;
        }

        private static void Guard(Action action)
        {
            try
            {
                action?.Invoke();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }
    }
}
