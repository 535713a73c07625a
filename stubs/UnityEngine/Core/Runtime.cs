// Stand-in for UnityEngine's MonoBehaviour, Time, coroutines and yield instructions, plus Engine: the host's frame runner.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool wokeUp, onNow, begun;

        // Brings Awake/OnEnable/OnDisable in line with the GameObject's active state and `enabled`.
        internal void Sync()
        {
            if (dead) return;
            bool act = gameObject.activeInHierarchy;
            if (act && !wokeUp) { wokeUp = true; Engine.Send(this, "Awake"); if (dead) return; act = gameObject.activeInHierarchy; }
            bool want = act && enabled && wokeUp;
            if (want != onNow) { onNow = want; Engine.Send(this, want ? "OnEnable" : "OnDisable"); }
            if (!act) StopAllCoroutines();
        }
        internal void Kill(bool destroy)
        {
            if (!destroy) { if (onNow) { onNow = false; Engine.Send(this, "OnDisable"); } return; }
            if (wokeUp) Engine.Send(this, "OnDestroy");
            StopAllCoroutines();
            Engine.invokes.RemoveAll(i => i.m == this);
            dead = true;
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError($"Coroutine couldn't be started because the game object '{name}' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = this, routine = routine };
            c.stack.Push(routine);
            Engine.routines.Add(c);
            c.Step();
            return c;
        }
        public Coroutine StartCoroutine(string methodName, object value = null) =>
            Engine.Send(this, methodName, value == null ? Array.Empty<object>() : new[] { value }) is IEnumerator e ? Named(StartCoroutine(e), methodName) : null;
        static Coroutine Named(Coroutine c, string n) { if (c != null) c.name = n; return c; }
        public void StopCoroutine(string methodName) => Stop(c => c.name == methodName);
        public void StopCoroutine(IEnumerator routine) => Stop(c => c.routine == routine);
        public void StopCoroutine(Coroutine routine) => Stop(c => c == routine);
        public void StopAllCoroutines() => Stop(c => true);
        void Stop(Func<Coroutine, bool> which) { foreach (var c in Engine.routines.Where(c => c.owner == this && which(c))) c.done = true; }

        public void Invoke(string methodName, float time) => InvokeRepeating(methodName, time, -1);
        public void InvokeRepeating(string methodName, float time, float repeatRate) =>
            Engine.invokes.Add(new Engine.Timer { m = this, name = methodName, at = Time.time + time, rate = repeatRate });
    }

    public class YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction { internal float s; public WaitForSeconds(float seconds) => s = seconds; }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public void Reset() { }
    }
    public sealed class WaitForSecondsRealtime : CustomYieldInstruction
    {
        readonly float until;
        public WaitForSecondsRealtime(float time) => until = Time.realtimeSinceStartup + time;
        public override bool keepWaiting => Time.realtimeSinceStartup < until;
    }
    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> pred;
        public WaitUntil(Func<bool> predicate) => pred = predicate;
        public override bool keepWaiting => !pred();
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string name;
        internal readonly Stack<IEnumerator> stack = new();
        internal bool done, atEnd;
        internal float until = -1;
        internal int last;
        internal Coroutine child;
        internal AsyncOperation op;

        internal bool Ready(bool endOfFrame) =>
            !done && atEnd == endOfFrame && (endOfFrame || last < Time.frameCount) && Time.time + 1e-4f >= until && (child == null || child.done) && (op == null || op.isDone);

        // Runs the routine until its next yield and records what it waits for; a parent waiting on it goes on at once.
        internal void Step()
        {
            Advance();
            if (done) foreach (var w in Engine.routines.ToArray()) if (w.child == this && w.Ready(false)) w.Step();
        }
        void Advance()
        {
            atEnd = false; until = -1; child = null; op = null; last = Time.frameCount;
            while (!done && (owner == null || !owner.dead))
            {
                var top = stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); done = true; return; }
                if (!more) { stack.Pop(); if (stack.Count == 0) done = true; continue; }
                switch (top.Current)
                {
                    case WaitForSeconds w: until = Time.time + w.s; return;
                    case WaitForEndOfFrame: atEnd = true; return;
                    case Coroutine c: child = c; return;
                    case AsyncOperation a: op = a; return;
                    case IEnumerator e: stack.Push(e); continue;
                    default: return;
                }
            }
            done = true;
        }
    }

    public static class Time
    {
        /// <summary>
        /// deltaTime is always the fixed 0.02 step here. In Unity it is the measured length of the
        /// last frame, so it varies from frame to frame.
        /// </summary>
        public static float deltaTime => Engine.Step;
        public static float time { get; internal set; }
        public static float realtimeSinceStartup { get; internal set; }
        public static int frameCount { get; internal set; }
    }

    // The stand-in's own runner for the host program (not a Unity type).
    public static class Engine
    {
        public const float Step = 0.02f;
        internal static List<GameObject> objects = new();
        internal static List<MonoBehaviour> behaviours = new();
        internal static List<Object> doomed = new();
        internal static List<Coroutine> routines = new();
        internal static List<Timer> invokes = new();
        internal class Timer { public MonoBehaviour m; public string name; public float at, rate; }
        static readonly Dictionary<(Type, string), MethodInfo> methods = new();

        // Finds a message the Unity way: the most derived declaration by name, private ones included.
        static MethodInfo Find(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out var m)) return m;
            for (var t = type; t != null && t != typeof(MonoBehaviour) && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).FirstOrDefault(x => x.Name == name);
            return methods[(type, name)] = m;
        }
        internal static bool Has(object target, string name) => Find(target.GetType(), name) != null;

        // Calls a message; a returned IEnumerator (as from Start) is handed back. Exceptions are logged, as Unity does.
        internal static object Send(MonoBehaviour target, string name, params object[] args)
        {
            var m = Find(target.GetType(), name);
            if (m == null) return null;
            var ps = m.GetParameters();
            try { return m.Invoke(target, ps.Length == args.Length ? args : ps.Select((p, i) => i < args.Length ? args[i] : p.HasDefaultValue ? p.DefaultValue : null).ToArray()); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return null; }
        }
        static void Broadcast(string name, params object[] args)
        {
            foreach (var b in behaviours.ToArray()) if (!b.dead && b.gameObject.activeInHierarchy && Has(b, name)) Send(b, name, args);
        }

        // Runs one frame: Start, FixedUpdate, Update, Invoke timers, coroutines, LateUpdate, scene loads, end of frame, destroys.
        public static void Frame()
        {
            Time.frameCount++;
            // realtimeSinceStartup moves by the same fixed step as time on each frame. In Unity it
            // follows the wall clock, so WaitForSecondsRealtime here ends after simulated frames,
            // not after real seconds.
            Time.time += Step; Time.realtimeSinceStartup += Step;
            Input.MouseMessages();
            var live = behaviours.ToArray();
            foreach (var b in live)
                if (b.onNow && !b.begun && !b.dead) { b.begun = true; if (Send(b, "Start") is IEnumerator e) b.StartCoroutine(e); }
            // FixedUpdate runs exactly once per frame here, just before Update. In Unity it runs
            // on its own fixed timestep, so a single frame can have no FixedUpdate call or
            // several.
            foreach (var name in new[] { "FixedUpdate", "Update" })
                foreach (var b in live) if (b.onNow && b.begun && !b.dead && Has(b, name)) Send(b, name);
            foreach (var t in invokes.ToArray())
            {
                if (t.m.dead) { invokes.Remove(t); continue; }
                if (Time.time + 1e-4f < t.at) continue;
                if (t.rate < 0) invokes.Remove(t); else t.at += Math.Max(t.rate, Step);
                Send(t.m, t.name);
            }
            RunRoutines(false);
            foreach (var b in live) if (b.onNow && b.begun && !b.dead && Has(b, "LateUpdate")) Send(b, "LateUpdate");
            SceneManagement.SceneManager.Pending();
            RunRoutines(true);
            while (doomed.Count > 0) { var d = doomed.ToArray(); doomed.Clear(); foreach (var o in d) Object.DestroyImmediate(o); }
            objects.RemoveAll(o => o.dead); behaviours.RemoveAll(b => b.dead);
            Input.EndFrame();
        }
        static void RunRoutines(bool endOfFrame)
        {
            foreach (var c in routines.ToArray())
                if (c.owner.dead || !c.owner.gameObject.activeInHierarchy) c.done = true;
                else if (c.Ready(endOfFrame)) c.Step();
            routines.RemoveAll(c => c.done);
        }
        public static void Run(float seconds) { for (float t = 0; t < seconds - 1e-4f; t += Step) Frame(); }
        public static void SendPause(bool paused) => Broadcast("OnApplicationPause", paused);
        public static void SendFocus(bool focused) => Broadcast("OnApplicationFocus", focused);
        public static void Quit() => Broadcast("OnApplicationQuit");
        internal static void LevelLoaded(int index) => Broadcast("OnLevelWasLoaded", index);
    }
}
