// Stand-in for the Unity engine (UnityEngine): plain working members that the game's scripts call; not Unity's code.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// The stand-in's own driver: runs frames (Start, Update, coroutines, delayed destroys) for the
    /// console host and the tests.
    /// </summary>
    public static class Engine
    {
        /// <summary>Game time of one frame, in seconds.</summary>
        public static float FrameTime = 1f / 30f;

        /// <summary>Set by Application.Quit.</summary>
        public static bool IsQuitting;

        /// <summary>Gets each exception a script throws in a frame (a message, a coroutine, a posted action); Debug.LogException by default.</summary>
        public static Action<Exception> OnException = Debug.LogException;

        internal static int frameCount;

        private static readonly List<GameObject> gameObjects = new List<GameObject>();
        private static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        private static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly List<(Object obj, float time)> pendingDestroys = new List<(Object, float)>();
        private static readonly ConcurrentQueue<Action> posted = new ConcurrentQueue<Action>();
        private static readonly Dictionary<(Type, string), MethodInfo> methodCache = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>Runs the action at the start of the next frame. Safe to call from any thread.</summary>
        public static void Post(Action action) => posted.Enqueue(action);

        /// <summary>Runs one frame of FrameTime seconds.</summary>
        public static void Step()
        {
            frameCount++;
            // deltaTime is always FrameTime, a fixed step, unlike Unity, where it is the measured,
            // time-scaled length of the previous frame.
            Time.deltaTime = FrameTime;
            Time.totalTime += FrameTime;

            // Only what was posted before this frame runs now; what these post waits a frame.
            for (int n = posted.Count; n > 0 && posted.TryDequeue(out var action); n--)
            {
                try { action(); }
                catch (Exception e) { OnException(e); }
            }

            var snapshot = behaviours.ToArray();
            foreach (var b in snapshot)
            {
                if (b.destroyed || b.started || !b.enabledCalled) continue;
                b.started = true;
                var result = SendMessage(b, "Start");
                if (result is IEnumerator routine && !b.destroyed) StartCoroutine(b, routine, null);
            }
            foreach (var b in snapshot)
            {
                if (b.destroyed || !b.started || !b.enabledCalled) continue;
                SendMessage(b, "Update");
            }

            foreach (var c in coroutines.ToArray())
                if (!c.done && c.Ready(false)) c.Advance();

            foreach (var c in coroutines.ToArray())
                if (!c.done && c.Ready(true)) c.Advance();

            coroutines.RemoveAll(c => c.done);
            RunDestroys();
        }

        public static void RunFrames(int n)
        {
            for (int i = 0; i < n && !IsQuitting; i++) Step();
        }

        /// <summary>Runs frames until at least that much game time has passed.</summary>
        public static void RunSeconds(float seconds)
        {
            double end = Time.totalTime + seconds - FrameTime * 0.001;
            while (Time.totalTime < end && !IsQuitting) Step();
        }

        /// <summary>Destroys every object, clears coroutines and posted actions, resets Time and the PlayerPrefs cache.</summary>
        public static void Reset()
        {
            foreach (var go in gameObjects.ToArray())
                if (!go.destroyed) DestroyNow(go);
            gameObjects.Clear();
            behaviours.Clear();
            coroutines.Clear();
            pendingDestroys.Clear();
            while (posted.TryDequeue(out _)) { }
            Time.totalTime = 0;
            Time.deltaTime = 0f;
            frameCount = 0;
            IsQuitting = false;
            Camera.ResetMain();
            PlayerPrefs.ClearCache();
        }

        /// <summary>Calls a Unity message on every enabled behaviour, as Unity does before it quits.</summary>
        internal static void SendToActive(string message)
        {
            foreach (var b in behaviours.ToArray())
                if (!b.destroyed && b.enabledCalled) SendMessage(b, message);
        }

        internal static IEnumerable<GameObject> AllGameObjects() => gameObjects.ToArray();

        internal static void RegisterGameObject(GameObject go) => gameObjects.Add(go);

        internal static void RegisterBehaviour(MonoBehaviour b) => behaviours.Add(b);

        /// <summary>After activity or parent changes, brings every component under root up to date.</summary>
        internal static void RefreshTree(GameObject root)
        {
            foreach (var go in GameObject.Walk(root))
                foreach (var c in go.components.ToArray())
                    c.RefreshState();
        }

        internal static MethodInfo FindMethod(Type type, string name)
        {
            lock (methodCache)
            {
                if (methodCache.TryGetValue((type, name), out var m)) return m;
                for (var t = type; t != null && t != typeof(MonoBehaviour) && m == null; t = t.BaseType)
                {
                    m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly,
                        null, Type.EmptyTypes, null);
                }
                methodCache[(type, name)] = m;
                return m;
            }
        }

        /// <summary>Calls a Unity message (no parameters) if the script defines it; exceptions are logged.</summary>
        internal static object SendMessage(Component target, string message)
        {
            if (!(target is MonoBehaviour)) return null;
            var m = FindMethod(target.GetType(), message);
            if (m == null) return null;
            try { return m.Invoke(target, null); }
            catch (TargetInvocationException e) { OnException(e.InnerException ?? e); }
            return null;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null) return null;
            if (owner.destroyed || !owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine(owner, routine, methodName);
            coroutines.Add(c);
            c.Advance();
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> match)
        {
            foreach (var c in coroutines)
                if (c.owner == (object)owner && match(c)) c.done = true;
        }

        internal static void StopCoroutinesOf(MonoBehaviour owner) => StopCoroutines(owner, _ => true);

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            if (obj is null || obj.destroyed) return;
            pendingDestroys.Add((obj, Time.time + delay));
        }

        private static void RunDestroys()
        {
            var due = new List<Object>();
            pendingDestroys.RemoveAll(p =>
            {
                if (p.time > Time.time + 1e-5f) return false;
                due.Add(p.obj);
                return true;
            });
            foreach (var obj in due) DestroyNow(obj);
            gameObjects.RemoveAll(g => g.destroyed);
            behaviours.RemoveAll(b => b.destroyed);
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                if (go.transform != null)
                    foreach (var child in go.transform.children.ToArray())
                        DestroyNow(child.gameObject);
                foreach (var c in go.components.ToArray())
                    if (!(c is Transform)) c.DestroyNow();
                go.transform?.DetachRaw();
                go.transform?.DestroyNow();
                go.DestroyNow();
            }
            else if (obj is Transform t)
            {
                Debug.LogError("Destroying the transform component is not permitted; destroy the GameObject instead.");
            }
            else
            {
                obj.DestroyNow();
            }
        }
    }

    public static class Time
    {
        internal static double totalTime;

        public static float deltaTime { get; internal set; }
        public static float time => (float)totalTime;
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    /// <summary>
    /// Unlike Unity's CustomYieldInstruction, which implements IEnumerator and can be started as a
    /// coroutine, this one is only a class with keepWaiting; Coroutine.Ready polls it once per
    /// frame and resumes when it turns false.
    /// </summary>
    public abstract class CustomYieldInstruction
    {
        public abstract bool keepWaiting { get; }
    }

    /// <summary>A running coroutine: a stack of enumerators and what the top one waits for.</summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator root;
        internal readonly string methodName;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done;
        internal object waiting;
        private int yieldFrame;
        private float resumeAt;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            this.owner = owner;
            root = routine;
            this.methodName = methodName;
            stack.Push(routine);
        }

        internal bool Ready(bool endOfFrame)
        {
            if (owner.destroyed || !owner.gameObject.activeInHierarchy)
            {
                done = true;
                return false;
            }
            if (endOfFrame) return waiting is WaitForEndOfFrame;
            switch (waiting)
            {
                case WaitForEndOfFrame _:
                    return false;
                case WaitForSeconds _:
                    return Time.time >= resumeAt - 1e-5f;
                case Coroutine other:
                    return other.done;
                case CustomYieldInstruction custom:
                    return !custom.keepWaiting;
                default:
                    return Engine.frameCount > yieldFrame;
            }
        }

        /// <summary>Runs the coroutine until it yields something to wait for, or ends.</summary>
        internal void Advance()
        {
            while (!done)
            {
                if (owner.destroyed)
                {
                    done = true;
                    return;
                }
                if (stack.Count == 0)
                {
                    done = true;
                    return;
                }
                var top = stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e)
                {
                    Engine.OnException(e);
                    done = true;
                    return;
                }
                if (!moved)
                {
                    stack.Pop();
                    continue;
                }
                var y = top.Current;
                if (y is IEnumerator nested)
                {
                    stack.Push(nested);
                    continue;
                }
                waiting = y;
                yieldFrame = Engine.frameCount;
                if (y is WaitForSeconds w) resumeAt = Time.time + w.seconds;
                return;
            }
        }
    }
}
