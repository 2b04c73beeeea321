// Stand-in for the Unity engine's own side, which no script calls: the player loop (Start, Update,
// coroutines and Invoke timers, OnGUI), scene loading, input and a record of what OnGUI drew. The
// example, the tests and every run drive the game through these names. No rendering, no physics.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        class Routine { public MonoBehaviour owner; public IEnumerator steps; public string method; public int frame; public float due, repeat; }

        static readonly List<(string name, Action build)> scenes = new();
        internal static readonly List<GameObject> objects = new();
        static readonly List<Routine> routines = new();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new();
        // Behaviours made by a scene's build: they get Awake and OnEnable once the whole build has run.
        static List<MonoBehaviour> pending;
        internal static int frame, loadedLevel = -1, levelToLoad = -1;
        internal static float levelStart;
        internal static Vector2? click, touch;
        internal static KeyCode? key;
        static Vector2? nextClick, nextTouch;
        static KeyCode? nextKey;

        public static List<(Rect rect, string texture)> Drawn { get; } = new();
        public static bool HasQuit { get; internal set; }
        public static string OpenedUrl { get; internal set; }

        /// <summary>
        /// The clock advances exactly 1/30 s per frame, so WaitForSeconds and Invoke delays count
        /// frames, not real time as in Unity: Invoke("M", 1) made at frame 10 falls due at frame
        /// 40.
        /// </summary>
        internal static float Now => frame / 30f;
        internal static string LevelName => loadedLevel < 0 ? null : scenes[loadedLevel].name;

        public static void AddScene(string name, Action build) => scenes.Add((name, build));
        public static void Click(Vector2 point) => nextClick = point;
        public static void Touch(Vector2 point) => nextTouch = point;
        public static void KeyDown(KeyCode k) => nextKey = k;

        public static void Prefab(GameObject obj)
        {
            foreach (var g in obj.Hierarchy()) { objects.Remove(g); g.inScene = false; }
        }

        /// <summary>The components of type T on the scene's active objects, for the host to show.</summary>
        public static List<T> Components<T>() where T : Component =>
            objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToList();

        public static void Run(float seconds)
        {
            // Rounds up to whole frames, and the 0.001 keeps float error from adding one: 2/30 s
            // gives Ceiling(1.999) = 2 frames.
            for (int n = (int)Math.Ceiling(seconds * 30 - 0.001); n > 0; n--) Frame();
        }

        public static void Frame()
        {
            if (loadedLevel < 0 && scenes.Count > 0) Load(0);
            frame++;
            (click, touch, key, nextClick, nextTouch, nextKey) = (nextClick, nextTouch, nextKey, null, null, null);
            var live = Live();
            foreach (var b in live.Where(b => !b.started))
                if (b.isLive) { b.started = true; if (Call(b, "Start") is IEnumerator e) StartCoroutine(b, e); }
            foreach (var b in live) if (b.isLive) Call(b, "Update");
            foreach (var r in routines.ToList())
            {
                if (!routines.Contains(r) || r.frame >= frame || Now < r.due - 1e-4f) continue;
                if (!r.owner) routines.Remove(r);
                else if (r.steps != null) Step(r);
                else
                {
                    if (r.repeat > 0) r.due += r.repeat; else routines.Remove(r);
                    Call(r.owner, r.method);
                }
            }
            Drawn.Clear();
            // OnGUI runs once per frame here, while Unity calls it once per GUI event, at least
            // layout and repaint, so each draw is recorded once a frame.
            foreach (var b in Live()) if (b.isLive) Call(b, "OnGUI");
            if (levelToLoad >= 0) Load(levelToLoad);
        }

        public static void Reset()
        {
            foreach (var g in objects.Where(g => g.transform.parent == null).ToList()) Object.DestroyImmediate(g);
            objects.Clear(); scenes.Clear(); routines.Clear(); Drawn.Clear(); PlayerPrefs.values.Clear();
            frame = 0; levelStart = 0; loadedLevel = levelToLoad = -1; pending = null;
            click = touch = nextClick = nextTouch = null; key = nextKey = null;
            HasQuit = false; OpenedUrl = null;
        }

        static List<MonoBehaviour> Live() => Components<MonoBehaviour>().Where(b => b.enabled).ToList();

        internal static void LoadLevel(string name)
        {
            int i = scenes.FindIndex(s => s.name == name);
            if (i < 0) Console.WriteLine($"Error: Scene '{name}' couldn't be loaded because it has not been added to the build settings");
            else levelToLoad = i;
        }

        static void Load(int index)
        {
            levelToLoad = -1;
            foreach (var g in objects.Where(g => g.transform.parent == null && !g.kept).ToList()) Object.DestroyImmediate(g);
            (loadedLevel, levelStart, pending) = (index, Now, new List<MonoBehaviour>());
            scenes[index].build();
            var built = pending;
            pending = null;
            foreach (var b in built) if (b && b.gameObject.inScene && b.gameObject.activeInHierarchy) Activate(b);
        }

        internal static bool Building => pending != null;

        internal static void Added(Component c)
        {
            if (c is not MonoBehaviour b || !b.gameObject.inScene) return;
            if (Building) pending.Add(b);
            else if (b.gameObject.activeInHierarchy) Activate(b);
        }

        internal static void Activate(MonoBehaviour b)
        {
            if (!b.awoken) { b.awoken = true; Call(b, "Awake"); }
            if (b && b.enabled) Call(b, "OnEnable");
        }

        internal static MethodInfo Method(Type type, string name, int args)
        {
            if (methods.TryGetValue((type, name, args), out var found)) return found;
            for (var t = type; t != null && found == null; t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == args);
            return methods[(type, name, args)] = found;
        }

        /// <summary>Calls a message method by name; as in Unity, an exception is logged and play goes on.</summary>
        internal static object Call(MonoBehaviour b, string name, params object[] args)
        {
            try { return Method(b.GetType(), name, args.Length)?.Invoke(b, args); }
            catch (TargetInvocationException e) { Console.WriteLine("Error: " + e.InnerException); return null; }
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator steps)
        {
            var r = new Routine { owner = owner, steps = steps };
            routines.Add(r);
            Step(r);
        }

        static void Step(Routine r)
        {
            bool more;
            try { more = r.steps.MoveNext(); }
            catch (Exception e) { Console.WriteLine("Error: " + e); more = false; }
            if (!more) { routines.Remove(r); return; }
            r.frame = frame;
            r.due = Now + (r.steps.Current is WaitForSeconds w ? w.seconds : 0);
        }

        internal static void Schedule(MonoBehaviour owner, string method, float delay, float repeat) =>
            routines.Add(new Routine { owner = owner, method = method, frame = frame, due = Now + delay, repeat = repeat });

        internal static void StopCoroutines(MonoBehaviour owner) => routines.RemoveAll(r => r.owner == owner && r.steps != null);
    }
}
