// Stand-in for the Unity engine (not Unity's code): the frame loop that the example drives. Each
// frame advances the clocks by a fixed step, then runs Start, Update, the coroutines and the
// destroys, so that every run is the same.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal float waitUntil;
        internal bool done;
    }

    public static class EngineLoop
    {
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

        /// <summary>Game seconds of one frame.</summary>
        public const float step = 1f / 30f;

        /// <summary>Every object of the scene, parents before their children.</summary>
        public static List<GameObject> SceneObjects()
        {
            var r = new List<GameObject>();
            foreach (var g in roots.ToArray()) Walk(g, r);
            return r;
        }
        static void Walk(GameObject g, List<GameObject> r)
        {
            r.Add(g);
            foreach (Transform t in g.transform) Walk(t.gameObject, r);
        }

        /// <summary>Empties the scene and the clocks, for a new start in the same process.</summary>
        public static void Reset()
        {
            foreach (var g in roots.ToArray()) g.DestroyTree();
            roots.Clear(); destroyQueue.Clear(); coroutines.Clear();
            Time.time = Time.realtimeSinceStartup = Time.deltaTime = 0;
            Time.frameCount = 0;
            Application.quitRequested = false;
        }

        /// <summary>A method of that name on the type or its bases, whatever its access, taking at most args parameters.</summary>
        internal static MethodInfo FindMethod(Type type, string name, int args)
        {
            if (methods.TryGetValue((type, name, args), out var m)) return m;
            for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(x => x.Name == name && x.GetParameters().Length <= args)
                    .OrderByDescending(x => x.GetParameters().Length).FirstOrDefault();
            return methods[(type, name, args)] = m;
        }

        static void Call(Behaviour b, string name)
        {
            var m = FindMethod(b.GetType(), name, 0);
            if (m == null) return;
            // As in the engine, a script's error goes to the log and the frame goes on.
            try
            {
                object r = m.Invoke(b, null);
                if (r is IEnumerator e && b is MonoBehaviour mb) mb.StartCoroutine(e);
            }
            catch (TargetInvocationException x) { Debug.LogError(x.InnerException); }
        }

        internal static void Awake(Component c)
        {
            if (!(c is Behaviour b) || b.awoken) return;
            b.awoken = true;
            Call(b, "Awake");
        }

        internal static void AwakeTree(GameObject g)
        {
            if (!g.inScene || !g.activeInHierarchy) return;
            foreach (var c in g.components.ToArray()) Awake(c);
            foreach (Transform t in g.transform) AwakeTree(t.gameObject);
        }

        /// <summary>Runs one frame.</summary>
        public static void Frame()
        {
            Time.frameCount++;
            Time.deltaTime = step;
            Time.time += step;
            Time.realtimeSinceStartup += step;

            var live = SceneObjects().Where(g => g.activeInHierarchy)
                .SelectMany(g => g.components.OfType<Behaviour>()).Where(b => b.enabled).ToList();
            foreach (var b in live) Awake(b);
            // Start once for each component before its first Update; the components that were on when
            // the frame began all get it, as when a scene loads, even if one of them turns another off.
            foreach (var b in live)
                if (!b.started && !b.destroyed) { b.started = true; Call(b, "Start"); }
            foreach (var b in live)
                if (!b.destroyed && b.enabled && b.gameObject.activeInHierarchy) Call(b, "Update");

            foreach (var c in coroutines.ToArray())
            {
                if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) { c.done = true; continue; }
                if (Time.time + 1e-4f >= c.waitUntil) Resume(c);
            }
            coroutines.RemoveAll(c => c.done);

            foreach (var o in destroyQueue.ToArray()) Object.DestroyImmediate(o);
            destroyQueue.Clear();
            Input.EndFrame();
        }

        /// <summary>Runs the frames of that much game time.</summary>
        public static void Run(float seconds)
        {
            int n = Mathf.RoundToInt(seconds / step);
            for (int i = 0; i < n && !Application.quitRequested; i++) Frame();
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine { owner = owner, routine = routine };
            Resume(c);
            if (!c.done) coroutines.Add(c);
            return c;
        }

        static void Resume(Coroutine c)
        {
            bool more;
            try { more = c.routine.MoveNext(); }
            catch (Exception x) { Debug.LogError(x); more = false; }
            if (!more) { c.done = true; return; }
            c.waitUntil = c.routine.Current is WaitForSeconds w ? Time.time + w.seconds : Time.time + step;
        }
    }

    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
}
