// Stand-in for Unity: the engine's frame loop, time, keyboard input and the player log. The host
// (example/) sets the held keys and runs frames; the scripts only read.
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
        internal static readonly List<(MonoBehaviour owner, IEnumerator routine)> coroutines = new List<(MonoBehaviour, IEnumerator)>();
        internal static readonly List<(GameObject target, float due)> destroys = new List<(GameObject, float)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>The script's own method of that name, else the nearest base class's, like Unity's messages.</summary>
        internal static MethodInfo Method(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo found))
                return found;
            for (Type t = type; found == null && t != typeof(Component); t = t.BaseType)
                found = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, Type.EmptyTypes);
            return methods[(type, name)] = found;
        }

        /// <summary>Runs a frame: a pending scene load, time, rigidbodies, Starts, Updates, coroutines,
        /// then the destroys that are due.</summary>
        public static void RunFrame(float seconds)
        {
            Application.isPlaying = true;
            SceneManager.LoadPending();
            Time.Advance(seconds);
            Input.NextFrame();
            foreach (Rigidbody body in Live().OfType<Rigidbody>())
                body.transform.position += body.velocity * Time.deltaTime;
            for (List<Component> fresh; (fresh = Live().Where(c => !c.started).ToList()).Count > 0;)
                foreach (Component component in fresh)
                {
                    component.started = true;
                    component.Call("Start");
                }
            var waiting = coroutines.ToList();
            foreach (Component component in Live())
                if (component.gameObject.activeInHierarchy && !component.gameObject.destroyed)
                    component.Call("Update");
            foreach (var coroutine in waiting)
            {
                bool ready = coroutine.routine.Current switch
                {
                    WaitForSeconds wait => Time.time >= wait.until,
                    WaitForSecondsRealtime wait => Time.realtime >= wait.until,
                    _ => true,
                };
                bool alive = !coroutine.owner.gameObject.destroyed && coroutine.owner.gameObject.activeInHierarchy;
                if (!alive || ready && !coroutine.routine.MoveNext())
                    coroutines.Remove(coroutine);
            }
            foreach (var due in destroys.Where(d => d.due <= Time.time).ToList())
            {
                destroys.Remove(due);
                due.target.DestroyNow();
            }
        }

        /// <summary>Runs that many seconds at 60 frames a second.</summary>
        public static void Run(float seconds)
        {
            for (int frames = Mathf.RoundToInt(seconds * 60); frames > 0; frames--)
                RunFrame(1 / 60f);
        }

        static List<Component> Live() => GameObject.all.Where(o => o.activeInHierarchy).SelectMany(o => o.components).ToList();
    }

    public static class Time
    {
        static double scaled, real;

        public static float time => (float)scaled;
        public static float deltaTime { get; private set; }
        public static float timeScale = 1;
        internal static float realtime => (float)real;

        internal static void Advance(float seconds)
        {
            deltaTime = seconds * timeScale;
            scaled += deltaTime;
            real += seconds;
        }
    }

    public enum KeyCode { Space, Return, Escape, A, D, M, S, W, LeftArrow, RightArrow, UpArrow, DownArrow, JoystickButton1 }

    public static class Input
    {
        static HashSet<KeyCode> held = new HashSet<KeyCode>(), heldBefore = new HashSet<KeyCode>(), pressed = new HashSet<KeyCode>();

        /// <summary>For the host: the keys held from the next frame on.</summary>
        public static void SetKeys(IEnumerable<KeyCode> keys) => held = new HashSet<KeyCode>(keys);

        internal static void NextFrame()
        {
            pressed = new HashSet<KeyCode>(held.Except(heldBefore));
            heldBefore = new HashSet<KeyCode>(held);
        }

        /// <summary>True on the first frame that the key is held.</summary>
        public static bool GetKeyDown(KeyCode key) => pressed.Contains(key);

        public static float GetAxisRaw(string axisName) => axisName == "Horizontal"
            ? Axis(KeyCode.D, KeyCode.RightArrow) - Axis(KeyCode.A, KeyCode.LeftArrow)
            : Axis(KeyCode.W, KeyCode.UpArrow) - Axis(KeyCode.S, KeyCode.DownArrow);

        static float Axis(KeyCode key, KeyCode arrow) => held.Contains(key) || held.Contains(arrow) ? 1 : 0;
    }

    /// <summary>Writes to standard error, which stands for the player log.</summary>
    public static class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine(message);
        public static void LogError(object message) => Console.Error.WriteLine("Error: " + message);
    }

    public static class Application
    {
        /// <summary>True once the host runs frames.</summary>
        public static bool isPlaying;
    }
}
