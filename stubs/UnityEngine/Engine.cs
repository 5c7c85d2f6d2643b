// Stand-in for the game engine (UnityEngine): the frame loop, time, input, screen and output.
// Everything a player would see or hear is one line on standard output, prefixed with Time.time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new(), doomed = new();
        internal static readonly List<(MonoBehaviour b, string name, float due)> invokes = new();
        static readonly List<(MonoBehaviour b, IEnumerator e, float due)> routines = new();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new();
        static List<string> shown = new(), drawn = new();
        internal static int frame, nextLevel = -1;

        // A clean scene at time 0, loaded as the given level, for the host to build.
        public static void Reset(int level)
        {
            objects.Clear(); doomed.Clear(); invokes.Clear(); routines.Clear(); shown.Clear();
            Physics.touching.Clear();
            frame = 0;
            nextLevel = -1;
            Application.loadedLevel = level;
            Input.held.Clear(); Input.axes.Clear(); Input.Take(); Input.Take();
            Screen.Reset();
        }

        // Runs one frame of Time.deltaTime.
        public static void Step()
        {
            frame++;
            Input.Take();
            var all = new List<MonoBehaviour>();
            foreach (GameObject g in objects.ToArray())
                if (g.activeInHierarchy)
                    foreach (Component c in g.components)
                        if (c is MonoBehaviour b && b.enabled) all.Add(b);
            foreach (MonoBehaviour b in all)
                if (!b.awoken) { b.awoken = true; Call(b, "Awake"); }
            foreach (MonoBehaviour b in all)
                if (!b.started && Live(b))
                {
                    b.started = true;
                    if (Call(b, "Start") is IEnumerator e) Resume(b, e);
                }
            Each(all, "Update");
            var ready = routines.FindAll(r => Due(r.due) && Live(r.b));
            routines.RemoveAll(ready.Contains);
            foreach (var r in ready) Resume(r.b, r.e);
            var invoked = invokes.FindAll(i => Due(i.due));
            invokes.RemoveAll(invoked.Contains);
            foreach (var i in invoked) if (i.b) Call(i.b, i.name);
            // FixedUpdate runs exactly once a frame here, after Update, coroutines and invokes,
            // with physics once after it. Unity runs both on a fixed timestep of their own before
            // Update, possibly several times or none in a frame.
            Each(all, "FixedUpdate");
            Physics.Step();
            Each(all, "LateUpdate");
            Each(all, "OnGUI");
            foreach (GameObject g in objects)
                if (g.activeInHierarchy && g.GetComponent<GUIText>() is GUIText t && t.enabled) Draw(t.text);
            foreach (string s in shown) if (!drawn.Contains(s)) Print("gui - " + s);
            foreach (string s in drawn) if (!shown.Contains(s)) Print("gui + " + s);
            (shown, drawn) = (drawn, new List<string>());
            foreach (GameObject g in doomed) Remove(g);
            doomed.Clear();
            Screen.Apply();
            if (nextLevel >= 0)
            {
                foreach (GameObject g in objects.ToArray()) Remove(g);
                invokes.Clear(); routines.Clear();
                Application.loadedLevel = nextLevel;
                Print("level " + nextLevel);
                nextLevel = -1;
            }
        }

        static bool Due(float due) => Time.time + 0.001f >= due;
        static bool Live(MonoBehaviour b) => b && b.enabled && b.gameObject.activeInHierarchy;

        static void Each(List<MonoBehaviour> all, string name)
        {
            foreach (MonoBehaviour b in all) if (b.started && Live(b)) Call(b, name);
        }

        // A coroutine runs to its next yield: null waits a frame, WaitForSeconds waits game time.
        static void Resume(MonoBehaviour b, IEnumerator e)
        {
            if (e.MoveNext()) routines.Add((b, e, Time.time + (e.Current is WaitForSeconds w ? w.seconds : 0.01f)));
        }

        static void Remove(GameObject g)
        {
            g.destroyed = true;
            objects.Remove(g);
            g.transform.parent?.children.Remove(g.transform);
            foreach (Transform child in g.transform.children.ToArray()) Remove(child.gameObject);
        }

        // Calls the method of that name, public or private, with or without the one argument.
        internal static object Call(MonoBehaviour b, string name, object arg = null)
        {
            var key = (b.GetType(), name);
            if (!methods.TryGetValue(key, out MethodInfo m))
                methods[key] = m = b.GetType().GetMethod(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
            return m?.Invoke(b, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : new[] { arg }, null);
        }

        // One line each: a text's lines are joined.
        internal static void Print(string line) => Console.WriteLine(Time.time.ToString("0.00", CultureInfo.InvariantCulture) + " "
            + string.Join(" ", line.Split('\n', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries)));

        internal static void Draw(string text)
        {
            if (!string.IsNullOrEmpty(text)) drawn.Add(text.Trim());
        }
    }

    public static class Time
    {
        /// <summary>
        /// Fixed at 0.02 s here, so Time.time is the frame count times 0.02. In Unity it is the
        /// measured length of the last frame.
        /// </summary>
        public static float deltaTime => 0.02f;
        public static float time => Engine.frame * deltaTime;
    }

    public enum KeyCode { H }

    // The host says which buttons and keys are held and sets the axes; edges are taken once a frame.
    public static class Input
    {
        public static readonly HashSet<string> held = new();
        public static readonly Dictionary<string, float> axes = new();
        static HashSet<string> now = new(), before = new();

        internal static void Take() => (before, now) = (now, new HashSet<string>(held));
        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float v) ? v : 0;
        public static bool GetButton(string buttonName) => now.Contains(buttonName);
        public static bool GetButtonDown(string buttonName) => now.Contains(buttonName) && !before.Contains(buttonName);
        public static bool GetButtonUp(string buttonName) => before.Contains(buttonName) && !now.Contains(buttonName);
        /// <summary>
        /// Keys and buttons share one held set here, so a key and a button of the same name are one
        /// input. Unity keeps them apart.
        /// </summary>
        public static bool GetKeyDown(string name) => GetButtonDown(name);
        /// <summary>
        /// The KeyCode is read as its lower-case name in that set, so KeyCode.H needs "h" held.
        /// Unity reads the physical key.
        /// </summary>
        public static bool GetKeyUp(KeyCode key) => GetButtonUp(key.ToString().ToLowerInvariant());
    }

    public struct Resolution
    {
        public int width, height;
    }

    // A 1280x720 window on a 1920x1080 display; fullScreen and SetResolution take effect at the end of the frame.
    public static class Screen
    {
        static bool locked, full, nextFull;
        static int w, h, nextW, nextH;

        public static int width => w;
        public static int height => h;
        public static Resolution currentResolution => new Resolution { width = 1920, height = 1080 };
        public static bool fullScreen { get => full; set => nextFull = value; }

        public static bool lockCursor
        {
            get => locked;
            set
            {
                if (value != locked) Engine.Print(value ? "cursor locked" : "cursor free");
                locked = value;
            }
        }

        public static void SetResolution(int width, int height, bool fullscreen) => (nextW, nextH, nextFull) = (width, height, fullscreen);

        internal static void Reset() => (w, h, full, locked, nextW, nextH, nextFull) = (1280, 720, false, false, 1280, 720, false);

        internal static void Apply()
        {
            if (nextW == w && nextH == h && nextFull == full) return;
            (w, h, full) = (nextW, nextH, nextFull);
            Engine.Print($"screen {w}x{h} " + (full ? "fullscreen" : "windowed"));
        }
    }

    public static class Application
    {
        public static int loadedLevel { get; internal set; }

        // At the end of the frame every object goes; the host builds the level.
        public static void LoadLevel(int index) => Engine.nextLevel = index;
    }

    public static class Debug
    {
        public static void Log(object message) => Engine.Print("log " + message);
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public class RequireComponent : Attribute
    {
        /// <summary>
        /// The required type is ignored and nothing is added. Unity adds the required component
        /// when the script is added.
        /// </summary>
        public RequireComponent(Type requiredComponent) { }
    }

    public class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName) { }
    }
}
