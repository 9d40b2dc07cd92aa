// Stand-in for the Unity engine: the player loop, messages, scenes and destruction.
// Engine is the host's side: the start and the tests register scenes, make prefabs and run frames through it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        internal class Invocation { public string method; public float wait, repeat; }
        internal class SceneEntry { public int index; public string name; public Action build; }

        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Object> destroyQueue = new List<Object>();
        static readonly List<Action> later = new List<Action>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal static readonly List<SceneEntry> scenes = new List<SceneEntry>();
        internal static readonly List<AsyncOperation> loads = new List<AsyncOperation>();
        internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        internal static bool suspended, buildingPrefab;
        internal static SceneEntry activeScene;
        internal static int frameCount;

        /// <summary>True once the game has called Application.Quit.</summary>
        public static bool quitRequested { get; internal set; }

        public static void RegisterScene(int index, string name, Action build)
        {
            scenes.RemoveAll(s => s.index == index);
            scenes.Add(new SceneEntry { index = index, name = name, build = build });
        }

        /// <summary>Builds objects that stay outside any scene: no messages, not found, kept across loads.</summary>
        public static T Prefab<T>(Func<T> build)
        {
            buildingPrefab = suspended = true;
            try { return build(); }
            finally { buildingPrefab = suspended = false; }
        }

        /// <summary>Delivers a key press in the next frame.</summary>
        public static void PressKey(KeyCode key) { keys.Add(key); }

        /// <summary>Runs one frame of the given length of real time.</summary>
        public static void Frame(float seconds)
        {
            frameCount++;
            Time.Advance(seconds);
            foreach (Action a in later.ToList()) { later.Remove(a); Run(a); }
            foreach (AsyncOperation op in loads.ToList()) op.Step();

            foreach (Behaviour b in Behaviours())
                if (b.awoken && !b.started && b.isActiveAndEnabled) { b.started = true; Send(b, "Start"); }
            // FixedUpdate and the physics step run once per frame with the whole frame's time, and
            // not at all when time is scaled to zero; Unity instead runs them on a fixed timestep,
            // zero or more times a frame.
            if (Time.deltaTime > 0)
            {
                foreach (Behaviour b in Behaviours()) if (b.started && b.isActiveAndEnabled) Send(b, "FixedUpdate");
                Physics.Step(Time.deltaTime);
            }
            foreach (Behaviour b in Behaviours()) if (b.started && b.isActiveAndEnabled) Send(b, "Update");
            foreach (MonoBehaviour m in objects.ToList().Where(g => !g.destroyed && !g.prefab)
                         .SelectMany(g => g.components.OfType<MonoBehaviour>().ToList()))
            {
                foreach (Coroutine co in m.coroutines.ToList()) if (!m.destroyed) co.Step();
                m.coroutines.RemoveAll(c => c.done);
                foreach (Invocation inv in m.invocations.ToList())
                {
                    inv.wait -= Time.deltaTime;
                    if (inv.wait > 0 || m.destroyed) continue;
                    if (inv.repeat > 0) inv.wait += inv.repeat; else m.invocations.Remove(inv);
                    Send(m, inv.method);
                }
            }
            DG.Tweening.DOTween.Step();
            keys.Clear();
            Flush();
        }

        /// <summary>Runs frames until the given game time has passed.</summary>
        public static void Wait(float seconds, float frame = 1f / 30f)
        {
            for (float t = 0; t < seconds - 1e-4f; t += frame) Frame(frame);
        }

        /// <summary>A fresh start of the stand-in: every object gone, time, input, services and preferences anew.</summary>
        public static void Reset()
        {
            foreach (GameObject go in objects) { go.destroyed = true; foreach (Component c in go.components) c.destroyed = true; }
            objects.Clear(); destroyQueue.Clear(); later.Clear(); scenes.Clear(); loads.Clear(); keys.Clear();
            activeScene = null; quitRequested = false; suspended = buildingPrefab = false;
            Time.Reset();
            PlayerPrefs.Reload();
            DG.Tweening.DOTween.Clear();
            Physics.Clear();
            Social.Reset();
            Purchasing.UnityPurchasing.Reset();
            Advertisements.Advertisement.Reset();
            iCloudManager.Reset();
        }

        public static IEnumerable<GameObject> Live() { return objects.Where(g => !g.destroyed && !g.prefab).ToList(); }

        /// <summary>The name of the scene last loaded.</summary>
        public static string SceneName { get { return activeScene?.name; } }

        internal static void Later(Action action) { later.Add(action); }
        internal static void Register(GameObject go) { objects.Add(go); }

        static List<Behaviour> Behaviours()
        {
            return objects.Where(g => !g.destroyed && !g.prefab && g.activeInHierarchy)
                .SelectMany(g => g.components.OfType<Behaviour>()).ToList();
        }

        internal static void LoadNow(SceneEntry scene)
        {
            foreach (GameObject go in Live().Where(g => g.transform.parent == null && !g.keep)) Destroy(go, true);
            activeScene = scene;
            suspended = true;
            try { scene.build(); }
            finally { suspended = false; }
            foreach (GameObject go in Live())
                foreach (Behaviour b in go.components.OfType<Behaviour>().ToList())
                    if (!b.awoken && !b.destroyed && go.activeInHierarchy) Wake(b);
        }

        internal static void ComponentAdded(Component c)
        {
            if (suspended || c.gameObject.prefab || !(c is Behaviour b) || !c.gameObject.activeInHierarchy) return;
            Wake(b);
        }

        static void Wake(Behaviour b)
        {
            if (!b.awoken) { b.awoken = true; Send(b, "Awake"); }
            if (b.enabled && !b.destroyed && b.gameObject.activeInHierarchy) Send(b, "OnEnable");
        }

        internal static void Activate(GameObject root)
        {
            if (suspended || root.prefab) return;
            foreach (Transform t in root.transform.Subtree())
                foreach (Behaviour b in t.gameObject.components.OfType<Behaviour>().ToList())
                    if (t.gameObject.activeInHierarchy && !b.destroyed && (!b.awoken || b.enabled)) Wake(b);
        }

        internal static void Deactivate(GameObject go)
        {
            foreach (Behaviour b in go.components.OfType<Behaviour>().ToList())
            {
                if (b.awoken && b.enabled) Send(b, "OnDisable");
                if (b is MonoBehaviour m) { foreach (Coroutine co in m.coroutines) co.done = true; m.coroutines.Clear(); }
            }
        }

        internal static void Destroy(Object obj, bool immediate)
        {
            if (obj == null) return;
            if (!immediate) { if (!destroyQueue.Contains(obj)) destroyQueue.Add(obj); return; }
            if (obj is GameObject go)
            {
                List<GameObject> all = go.transform.Subtree().Select(t => t.gameObject).ToList();
                foreach (GameObject g in all) if (g.activeInHierarchy) Deactivate(g);
                foreach (GameObject g in all)
                {
                    foreach (Behaviour b in g.components.OfType<Behaviour>().ToList()) if (b.awoken) Send(b, "OnDestroy");
                    g.destroyed = true;
                    foreach (Component c in g.components) c.destroyed = true;
                }
                if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
            }
            else if (obj is Component c && !(c is Transform))
            {
                if (c is Behaviour b && b.awoken)
                {
                    if (b.enabled && b.gameObject.activeInHierarchy) Send(b, "OnDisable");
                    Send(b, "OnDestroy");
                }
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
            else obj.destroyed = true;
        }

        static void Flush()
        {
            foreach (Object o in destroyQueue.ToList()) Destroy(o, true);
            destroyQueue.Clear();
            objects.RemoveAll(g => g.destroyed);
        }

        /// <summary>Sends a message by name, as Unity does: private methods too, with or without its argument.</summary>
        internal static void Send(Component target, string message, params object[] args)
        {
            if (target.destroyed) return;
            Type type = target.GetType();
            if (!methods.TryGetValue((type, message), out MethodInfo m))
            {
                for (Type t = type; t != null && m == null; t = t.BaseType)
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .Where(x => x.Name == message && x.GetParameters().Length <= 1)
                        .OrderByDescending(x => x.GetParameters().Length).FirstOrDefault();
                methods[(type, message)] = m;
            }
            if (m == null) return;
            object[] pass = m.GetParameters().Length == 0 ? null : args.Length > 0 ? args : new object[] { null };
            Run(() => m.Invoke(target, pass));
        }

        internal static void Run(Action action)
        {
            try { action(); }
            catch (Exception e)
            {
                while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
                Console.WriteLine("Exception: " + e.GetType().Name + ": " + e.Message + " " + e.StackTrace?.Split('\n').FirstOrDefault()?.Trim());
            }
        }
    }

    public sealed class Coroutine
    {
        readonly IEnumerator routine;
        object waitingFor;
        float waitLeft;
        int lastFrame = -1;
        internal bool done;

        internal Coroutine(IEnumerator routine) { this.routine = routine; }

        internal void Step()
        {
            if (done || lastFrame == Engine.frameCount) return;
            lastFrame = Engine.frameCount;
            if (waitingFor is WaitForSeconds) { waitLeft -= Time.deltaTime; if (waitLeft > 0) return; }
            bool more = false;
            Engine.Run(() => more = routine.MoveNext());
            if (done) return;
            if (more)
            {
                // Only WaitForSeconds is honoured: any other yielded value, such as another
                // Coroutine or a WaitForEndOfFrame, resumes the routine next frame, whereas Unity
                // waits for that coroutine to finish or for the frame's end.
                waitingFor = routine.Current;
                if (waitingFor is WaitForSeconds w) waitLeft = w.seconds;
                return;
            }
            done = true;
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class AsyncOperation
    {
        internal Engine.SceneEntry scene;
        public float progress { get; private set; }
        public bool isDone { get; private set; }
        public bool allowSceneActivation { get; set; } = true;

        internal void Step()
        {
            // Progress climbs by a fixed 0.3 each frame, not with real loading work: it reads 0.3,
            // then 0.6, then 0.9 in the third frame. The scene is built in that frame if
            // activation is allowed; with it disallowed, progress stays at 0.9, as in Unity.
            progress = Mathf.Min(progress + 0.3f, 0.9f);
            if (progress < 0.9f || !allowSceneActivation) return;
            Engine.loads.Remove(this);
            Engine.LoadNow(scene);
            progress = 1;
            isDone = true;
        }
    }

    namespace SceneManagement
    {
        public struct Scene
        {
            public int buildIndex { get; internal set; }
        }

        public static class SceneManager
        {
            static Engine.SceneEntry Find(Func<Engine.SceneEntry, bool> match)
            {
                return Engine.scenes.FirstOrDefault(match) ?? throw new ArgumentException("Scene is not registered");
            }
            /// <summary>
            /// The scene is built at once, before this call returns, whereas Unity's LoadScene
            /// loads it in the next frame.
            /// </summary>
            public static void LoadScene(int sceneBuildIndex) { Engine.LoadNow(Find(s => s.index == sceneBuildIndex)); }
            public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) { return Queue(Find(s => s.index == sceneBuildIndex)); }
            public static AsyncOperation LoadSceneAsync(string sceneName) { return Queue(Find(s => s.name == sceneName)); }
            static AsyncOperation Queue(Engine.SceneEntry scene)
            {
                var op = new AsyncOperation { scene = scene };
                Engine.loads.Add(op);
                return op;
            }
            public static Scene GetActiveScene()
            {
                return new Scene { buildIndex = Engine.activeScene?.index ?? -1 };
            }
        }
    }
}
