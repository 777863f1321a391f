// Stand-in for Unity's player loop: frames in simulated time, coroutines, Time, Input, Application, Debug, Screen and SleepTimeout.
// Engine is not Unity API: it is what the player and the tests call to act as the engine.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>
        /// Every frame advances Time.time by a fixed 0.02 s, unlike Unity, where deltaTime is the
        /// real time measured between frames.
        /// </summary>
        public const float step = 0.02f;
        public static bool quit;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static HashSet<KeyCode> keys = new HashSet<KeyCode>();
        static HashSet<KeyCode> pressed = new HashSet<KeyCode>();

        public static List<GameObject> Roots() => objects.FindAll(g => g.transform.parent == null && !g.isAsset);

        // The key is down during the next frame.
        public static void Press(KeyCode key) => pressed.Add(key);

        public static void Run(float seconds)
        {
            for (var n = Mathf.RoundToInt(seconds / step); n > 0 && !quit; n--) Frame();
        }

        public static void Frame()
        {
            Time.frameCount++;
            Time.deltaTime = step;
            Time.time += step;
            keys = pressed;
            pressed = new HashSet<KeyCode>();
            var list = behaviours.ToArray();
            foreach (var b in list)
            {
                if (b.isEnabled && !b.started) { b.started = true; b.Send("Start"); }
            }
            foreach (var b in list)
            {
                if (b.isEnabled && b.started) b.Send("Update");
            }
            LeanTween.Update(step);
            Resume(false);
            Resume(true);
            while (destroyQueue.Count > 0)
            {
                var o = destroyQueue[0];
                destroyQueue.RemoveAt(0);
                DestroyNow(o);
            }
        }

        // Destroys every object and clears time, input, assets and the quit flag.
        public static void Reset()
        {
            foreach (var g in objects)
            {
                g.destroyed = true;
                foreach (var c in g.components) c.destroyed = true;
            }
            objects.Clear();
            behaviours.Clear();
            coroutines.Clear();
            destroyQueue.Clear();
            pressed.Clear();
            keys.Clear();
            Resources.table.Clear();
            Time.time = 0;
            Time.frameCount = 0;
            quit = false;
            UnityEngine.EventSystems.EventSystem.current = new UnityEngine.EventSystems.EventSystem();
        }

        internal static void Wake(MonoBehaviour b)
        {
            if (!b.awoken) { b.awoken = true; b.Send("Awake"); }
            if (!b.isEnabled && !b.destroyed && b.gameObject.activeInHierarchy) { b.isEnabled = true; b.Send("OnEnable"); }
        }

        // Runs Awake/OnEnable or OnDisable when an object's activeInHierarchy changed.
        internal static void Changed(GameObject g, bool was)
        {
            var now = g.activeInHierarchy;
            if (!was && now) Activate(g);
            if (was && !now) Deactivate(g);
        }

        internal static void Activate(GameObject g)
        {
            foreach (var c in g.components.ToArray())
            {
                if (c is MonoBehaviour b && g.activeInHierarchy) Wake(b);
            }
            foreach (var ch in g.transform.children.ToArray())
            {
                if (ch.gameObject.activeSelf) Activate(ch.gameObject);
            }
        }

        static void Deactivate(GameObject g)
        {
            foreach (var c in g.components.ToArray())
            {
                if (c is MonoBehaviour b && b.isEnabled) Disable(b);
            }
            foreach (var ch in g.transform.children.ToArray())
            {
                if (ch.gameObject.activeSelf) Deactivate(ch.gameObject);
            }
        }

        static void Disable(MonoBehaviour b)
        {
            b.isEnabled = false;
            StopRoutines(b);
            b.Send("OnDisable");
        }

        internal static void DestroyNow(Object o)
        {
            if (!o) return;
            if (o is GameObject g)
            {
                if (g.activeInHierarchy) Deactivate(g);
                g.transform._parent?.children.Remove(g.transform);
                Kill(g);
            }
            else if (o is Component c)
            {
                if (c is MonoBehaviour b) Kill(b);
                c.gameObject.components.Remove(c);
                c.destroyed = true;
            }
            o.destroyed = true;
        }

        static void Kill(GameObject g)
        {
            foreach (var ch in g.transform.children.ToArray()) Kill(ch.gameObject);
            foreach (var c in g.components.ToArray())
            {
                if (c is MonoBehaviour b) Kill(b);
                c.destroyed = true;
            }
            g.destroyed = true;
            objects.Remove(g);
        }

        static void Kill(MonoBehaviour b)
        {
            if (b.isEnabled) Disable(b);
            if (b.awoken) b.Send("OnDestroy");
            behaviours.Remove(b);
        }

        internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(c);
            Step(c);
            return c;
        }

        internal static void StopRoutines(MonoBehaviour owner)
        {
            foreach (var c in coroutines) if (c.owner == (object)owner) c.done = true;
            coroutines.RemoveAll(c => c.done);
        }

        static void Step(Coroutine c)
        {
            try
            {
                if (!c.routine.MoveNext()) { c.done = true; return; }
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                c.done = true;
                return;
            }
            c.wait = c.routine.Current;
            c.frame = Time.frameCount;
            if (c.wait is WaitForSeconds w) c.until = Time.time + w.seconds;
        }

        // null waits a frame, WaitForEndOfFrame for the end of a frame, WaitForSeconds for scaled
        // time, a Coroutine until it is done and a CustomYieldInstruction (WWW) while it keeps waiting.
        static bool Ready(Coroutine c, bool endOfFrame)
        {
            switch (c.wait)
            {
                case WaitForEndOfFrame _: return endOfFrame;
                case WaitForSeconds _: return !endOfFrame && c.frame < Time.frameCount && Time.time >= c.until - 0.0001f;
                case Coroutine inner: return !endOfFrame && inner.done;
                case CustomYieldInstruction y: return !endOfFrame && !y.keepWaiting;
                default: return !endOfFrame && c.frame < Time.frameCount;
            }
        }

        static void Resume(bool endOfFrame)
        {
            foreach (var c in coroutines.ToArray())
            {
                if (!c.done && Ready(c, endOfFrame)) Step(c);
            }
            coroutines.RemoveAll(c => c.done);
        }
    }

    public class YieldInstruction { }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal object wait;
        internal int frame;
        internal float until;
        internal bool done;
    }

    public abstract class CustomYieldInstruction
    {
        public abstract bool keepWaiting { get; }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static int frameCount { get; internal set; }
    }

    public enum KeyCode
    {
        None = 0, Return = 13, Escape = 27, Space = 32, KeypadEnter = 271,
        UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276, JoystickButton0 = 330
    }

    public static class Input
    {
        /// <summary>
        /// True for one frame only for keys queued by Engine.Press before that frame, unlike Unity,
        /// which reads the device.
        /// </summary>
        public static bool GetKeyDown(KeyCode key) => Engine.keys.Contains(key);
    }

    public static class Application
    {
        public static bool isPlaying => true;
        /// <summary>
        /// Only sets a flag that Engine.Run and the player's loop check, unlike Unity, where Quit
        /// ends the running player.
        /// </summary>
        public static void Quit() => Engine.quit = true;
    }

    public static class Screen
    {
        /// <summary>
        /// Only stores the value, unlike Unity, where it sets when the device screen may dim.
        /// </summary>
        public static int sleepTimeout;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    // The log goes to standard error, beside what the player prints of the screen.
    public static class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine(message);
        public static void LogFormat(string format, params object[] args) => Log(string.Format(format, args));
        public static void LogError(object message) => Log("Error: " + message);
        public static void LogException(Exception e) => Log("Exception: " + e);
    }
}
