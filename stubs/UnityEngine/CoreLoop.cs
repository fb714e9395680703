// Stands in for Unity's player loop: the host's Engine (frames, scenes, options), Time, the life cycle and destruction.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Text.RegularExpressions;

namespace UnityEngine
{
    public static class Time
    {
        /// <summary>
        /// Fixed at 1/60 s here, and time counts those frames; Unity measures each frame and scales
        /// it.
        /// </summary>
        public static float deltaTime => 1 / 60f;
        public static float unscaledDeltaTime => 1 / 60f;
        public static float time => (float)Engine.Now;
    }

    public static partial class Engine
    {
        public static string ResourcesPath = Path.Combine(AppContext.BaseDirectory, "Resources");
        public static string ScenesPath = Path.Combine(AppContext.BaseDirectory, "Scenes");
        public static List<string> SceneNames = new List<string> { "Splash", "Game" };
        public static string PrefsPath = "prefs.json";
        public static SystemLanguage Language = SystemLanguage.English;
        public static Vector3 MousePosition;
        public static HashSet<KeyCode> KeysHeld = new HashSet<KeyCode>();
        public static bool QuitRequested;

        internal static int frame;
        internal static double Now => frame / 60.0;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Behaviour> behaviours = new List<Behaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<(MonoBehaviour target, string method, double due)> invokes = new List<(MonoBehaviour, string, double)>();
        internal static readonly List<(Object obj, double due)> destroyQueue = new List<(Object, double)>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

        // Start, physics, Update, Invokes, coroutines, LateUpdate, OnGUI, then the destructions that are due. As in
        // Unity a script's exception does not stop the frame; the frame's exceptions are thrown at its end.
        public static void Step()
        {
            frame++;
            var errors = new List<Exception>();
            void Safe(Action action) { try { action(); } catch (Exception e) { errors.Add(e); } }
            void Send(string message) { foreach (var b in Running()) if (b.started) Safe(() => Call(b, message)); }
            Safe(FlushDestroyed);
            foreach (var b in Running()) if (!b.started) { b.started = true; Safe(() => Call(b, "Start")); }
            Safe(Collider.Step);
            Send("Update");
            foreach (var i in invokes.Where(i => Now >= i.due - 1e-6).ToList())
            {
                invokes.Remove(i);
                if (i.target) Safe(() => Call(i.target, i.method));
            }
            foreach (var c in coroutines.ToArray()) if (!c.done && c.Ready) Safe(c.Advance);
            coroutines.RemoveAll(c => c.done);
            Send("LateUpdate");
            // This runs once per frame here; Unity calls OnGUI several times a frame, once per GUI
            // event.
            Send("OnGUI");
            Safe(FlushDestroyed);
            if (errors.Count > 0) ExceptionDispatchInfo.Capture(errors.Count == 1 ? errors[0] : new AggregateException(errors)).Throw();
        }

        // Enabled behaviours on active objects, checked as each is reached.
        static IEnumerable<Behaviour> Running() => behaviours.ToArray().Where(b => b.onEnabled && !b.destroyed);

        static void FlushDestroyed()
        {
            foreach (var d in destroyQueue.Where(d => Now >= d.due - 1e-6).ToList())
            {
                destroyQueue.Remove(d);
                DestroyNow(d.obj);
            }
        }

        public static void LoadScene(string nameOrJsonFilePath)
        {
            // Any .json path or scene file loads here, even one not in SceneNames, and an unlisted
            // name sends OnLevelWasLoaded with -1.
            bool isFile = nameOrJsonFilePath.EndsWith(".json");
            string name = isFile ? Path.GetFileNameWithoutExtension(nameOrJsonFilePath) : nameOrJsonFilePath;
            foreach (var go in RootObjects().Where(g => !g.keep).ToList()) DestroyNow(go);
            Application.loadedLevelName = name;
            LoadSceneFile(isFile ? nameOrJsonFilePath : Path.Combine(ScenesPath, name + ".json"));
            SendToAll("OnLevelWasLoaded", SceneNames.IndexOf(name));
        }

        // Sends a message to every behaviour on an active object (OnLevelWasLoaded, OnApplicationPause, OnApplicationQuit).
        public static void SendToAll(string message, params object[] args)
        {
            foreach (var b in behaviours.ToArray())
                if (!b.destroyed && b.gameObject.activeInHierarchy) Call(b, message, args);
        }

        public static IEnumerable<GameObject> RootObjects() => objects.Where(g => g.transform.parent == null).ToList();

        public static GameObject Find(string path) => FindPath(RootObjects().Select(g => g.transform), path)?.gameObject;

        // "A/B[1]/C": by name, level by level, [n] picking the n-th of that name (0-based).
        internal static Transform FindPath(IEnumerable<Transform> level, string path)
        {
            Transform t = null;
            foreach (var part in path.Split('/'))
            {
                var m = Regex.Match(part, @"^(.*?)(?:\[(\d+)\])?$");
                t = level.Where(c => c.name == m.Groups[1].Value)
                    .ElementAtOrDefault(m.Groups[2].Success ? int.Parse(m.Groups[2].Value) : 0);
                if (t == null) return null;
                level = t.children;
            }
            return t;
        }

        public static void Reset()
        {
            foreach (var c in objects.SelectMany(g => g.components.Append<Object>(g))) c.destroyed = true;
            objects.Clear();
            behaviours.Clear();
            coroutines.Clear();
            invokes.Clear();
            destroyQueue.Clear();
            assets.Clear();
            files = null;
            frame = 0;
            PlayerPrefs.data = null;
            Collider.touching.Clear();
            QuitRequested = false;
            KeysHeld.Clear();
            MousePosition = Vector3.zero;
            Application.loadedLevelName = null;
        }

        internal static IEnumerable<Component> Live(Type type) =>
            objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).Where(type.IsInstanceOfType);

        // Brings a behaviour's state in line with its object: Awake once when first active, then OnEnable or OnDisable.
        internal static void Refresh(Behaviour b)
        {
            var go = b.gameObject;
            if (go.asset || go.asleep || b.destroyed) return;
            if (!b.awoken && go.activeInHierarchy)
            {
                b.awoken = true;
                Call(b, "Awake");
            }
            bool on = b.enabled && go.activeInHierarchy && !b.destroyed;
            if (on && !b.onEnabled) { b.onEnabled = true; Call(b, "OnEnable"); }
            else if (!on && b.onEnabled) { b.onEnabled = false; Call(b, "OnDisable"); }
            if (!go.activeInHierarchy && b is MonoBehaviour m) m.StopAllCoroutines();
        }

        internal static void Refresh(GameObject go)
        {
            foreach (var b in go.components.OfType<Behaviour>().ToArray()) Refresh(b);
            foreach (var t in go.transform.children.ToArray()) Refresh(t.gameObject);
        }

        static void Wake(GameObject root)
        {
            foreach (var g in root.Tree(true)) g.asleep = false;
            Refresh(root);
        }

        internal static void DestroyNow(Object o)
        {
            if (!o) return;
            if (o is GameObject go)
            {
                foreach (var t in go.transform.children.ToArray()) DestroyNow(t.gameObject);
                foreach (var c in go.components.ToArray()) if (!(c is Transform)) DestroyNow(c);
                go.transform.Attach(null);
                go.transform.destroyed = true;
                objects.Remove(go);
            }
            else if (o is Component c)
            {
                if (c is Behaviour b)
                {
                    if (b.onEnabled) { b.onEnabled = false; Call(b, "OnDisable"); }
                    if (b.awoken) Call(b, "OnDestroy");
                    behaviours.Remove(b);
                }
                if (c is MonoBehaviour m) { m.StopAllCoroutines(); m.CancelInvoke(); }
                c.gameObject.components.Remove(c);
            }
            o.destroyed = true;
        }

        // Calls a method by name, any visibility, on the class or a base class; with one argument a method without
        // parameters is taken too. Exceptions thrown inside come out as they are.
        internal static void Call(object target, string name, params object[] args)
        {
            var m = Method(target.GetType(), name, args.Length) ?? (args.Length == 1 ? Method(target.GetType(), name, 0) : null);
            try { m?.Invoke(target, m.GetParameters().Length == 0 ? null : args); }
            catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
        }

        internal static MethodInfo Method(Type type, string name, int parameterCount)
        {
            if (methods.TryGetValue((type, name, parameterCount), out var m)) return m;
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (var t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethods(flags).FirstOrDefault(x => x.Name == name && x.GetParameters().Length == parameterCount);
            return methods[(type, name, parameterCount)] = m;
        }
    }
}
