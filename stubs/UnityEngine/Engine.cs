// Stand-in for the Unity engine (UnityEngine): the frame loop, level loading, time, input and the other
// static services, plainly. Engine is the host's side: it registers the level builders, loads a level,
// runs the frames and reads what was drawn.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>The builder of each level: it creates the level's objects, as a scene does in Unity.</summary>
        public static readonly Dictionary<string, Action> Levels = new Dictionary<string, Action>();

        /// <summary>What OnGUI drew in the last frame: a texture's rectangle, or a label's rectangle and text.</summary>
        public static readonly List<(Rect rect, string text)> Drawn = new List<(Rect rect, string text)>();

        public static Action<string> LevelLoaded;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static string pendingLevel;
        internal static double clock;
        internal static int frame;

        /// <summary>The objects of the level, templates left out.</summary>
        public static List<GameObject> Objects => objects.ToList();

        /// <summary>Every object of the level and its coroutines go, and the level's builder makes the new ones.</summary>
        public static void Load(string level)
        {
            foreach (GameObject o in objects.ToList())
                o.DestroyNow();
            pendingLevel = null;
            Time.timeSinceLevelLoad = 0;
            Application.loadedLevelName = level;
            LevelLoaded?.Invoke(level);
            Levels[level]();
        }

        /// <summary>Takes an object and its children out of the level, to be copied by Instantiate only.</summary>
        public static void Template(GameObject template)
        {
            objects.Remove(template);
            foreach (Transform child in template.transform.children)
                Template(child.gameObject);
        }

        /// <summary>
        /// One frame: Awake on new scripts, then Start, Update, coroutines, animation, physics, LateUpdate, OnGUI;
        /// a level asked for during the frame loads at its end.
        /// </summary>
        public static void Frame(float seconds)
        {
            frame++;
            Time.deltaTime = seconds * Time.timeScale;
            clock += Time.deltaTime;
            Time.timeSinceLevelLoad += Time.deltaTime;
            List<MonoBehaviour> scripts = Live<MonoBehaviour>();
            foreach (MonoBehaviour script in scripts.Where(s => !s.awoken))
            {
                script.awoken = true;
                Call(script, "Awake", null);
            }
            foreach (MonoBehaviour script in scripts.Where(s => s.enabled && !s.started && !s.destroyed))
            {
                script.started = true;
                Call(script, "Start", null);
            }
            Each(scripts, "Update");
            foreach (MonoBehaviour script in Live<MonoBehaviour>())
                foreach (Coroutine coroutine in script.coroutines.ToList())
                    if (!script.destroyed && coroutine.Due && !coroutine.Step())
                        script.coroutines.Remove(coroutine);
            foreach (Animation animation in Live<Animation>())
                animation.Advance(Time.deltaTime);
            Physics.Step(Time.deltaTime);
            Each(scripts, "LateUpdate");
            Drawn.Clear();
            GUI.color = Color.white;
            Each(scripts, "OnGUI");
            Input.EndFrame();
            if (pendingLevel != null)
                Load(pendingLevel);
        }

        internal static List<T> Live<T>()
        {
            return objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>()).ToList();
        }

        private static void Each(List<MonoBehaviour> scripts, string method)
        {
            foreach (MonoBehaviour script in scripts)
                if (script.started && script.enabled && !script.destroyed && script.gameObject.activeInHierarchy)
                    Call(script, method, null);
        }

        /// <summary>Calls a script's method by reflection; an error in it is printed and the frame goes on.</summary>
        internal static void Call(MonoBehaviour script, string method, object value)
        {
            MethodInfo info = script.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (info == null)
                return;
            ParameterInfo[] parameters = info.GetParameters();
            object[] args = null;
            if (parameters.Length == 1)
            {
                Type type = parameters[0].ParameterType;
                if (value != null && !type.IsInstanceOfType(value))
                    value = Convert.ChangeType(value, type);
                args = new[] { value ?? (type.IsValueType ? Activator.CreateInstance(type) : null) };
            }
            try
            {
                info.Invoke(script, args);
            }
            catch (TargetInvocationException e)
            {
                Console.WriteLine(e.InnerException.GetType().Name + " in " + script.GetType().Name + "." + method + ": " + e.InnerException.Message);
            }
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float timeScale { get; set; } = 1;
        public static float timeSinceLevelLoad { get; internal set; }
    }

    public static class Application
    {
        public static string loadedLevelName { get; internal set; }

        /// <summary>Takes effect at the end of the frame.</summary>
        public static void LoadLevel(string name)
        {
            Engine.pendingLevel = name;
        }
    }

    public enum KeyCode
    {
        Escape
    }

    /// <summary>Mouse button 0 and keys, as the host sets them for the next frame.</summary>
    public static class Input
    {
        private static bool held;
        private static bool down;
        private static bool up;
        private static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();

        /// <summary>In pixels from the bottom-left.</summary>
        public static Vector3 mousePosition { get; private set; }

        public static bool GetMouseButtonDown(int button) => button == 0 && down;
        public static bool GetMouseButton(int button) => button == 0 && held;
        public static bool GetMouseButtonUp(int button) => button == 0 && up;
        public static bool GetKeyDown(KeyCode key) => keys.Contains(key);

        /// <summary>Down in the first pressed frame, held while pressed, up in the release frame.</summary>
        public static void SetMouse(bool pressed, Vector3 position)
        {
            down = pressed && !held;
            up = !pressed && held;
            held = pressed;
            mousePosition = position;
        }

        public static void PressKey(KeyCode key)
        {
            keys.Add(key);
        }

        internal static void EndFrame()
        {
            down = up = false;
            keys.Clear();
        }
    }

    public static class Screen
    {
        public static int width => 1080;
        public static int height => 1920;
    }

    /// <summary>Values are kept while the program runs.</summary>
    public static class PlayerPrefs
    {
        private static readonly Dictionary<string, int> ints = new Dictionary<string, int>();

        public static void SetInt(string key, int value) => ints[key] = value;
        public static int GetInt(string key) => ints.TryGetValue(key, out int value) ? value : 0;
        public static bool HasKey(string key) => ints.ContainsKey(key);
        public static void DeleteAll() => ints.Clear();
    }

    public static class Random
    {
        private static System.Random random = new System.Random();
        private static int currentSeed;

        public static int seed
        {
            get => currentSeed;
            set
            {
                currentSeed = value;
                random = new System.Random(value);
            }
        }

        /// <summary>Excludes the maximum.</summary>
        public static int Range(int min, int max) => max <= min ? min : random.Next(min, max);

        /// <summary>Includes the maximum.</summary>
        public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
    }
}
