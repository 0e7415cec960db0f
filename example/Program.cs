using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// The start: loads "main", then turns each typed command into the player's input and runs the frames,
    /// printing what the scripts print, each level that loads and each new text on the fader's overlay.
    /// </summary>
    public static class Program
    {
        public const float FrameSeconds = 1f / 60;
        private static string screen;

        public static void Main()
        {
            Start();
            string line;
            while ((line = Console.ReadLine()) != null)
                Run(line);
        }

        /// <summary>Loads "main" and runs its first frame, so that the menu is up before any command.</summary>
        public static void Start()
        {
            screen = null;
            Levels.Register();
            Engine.LevelLoaded = level => Console.WriteLine("level: " + level);
            Engine.Load("main");
            Step();
        }

        /// <summary>Runs one command: click NAME, swipe SECONDS X Y [X Y]..., key escape, wait SECONDS or show.</summary>
        public static void Run(string line)
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
                return;
            float[] numbers = words.Skip(1).Select(w => float.TryParse(w, NumberStyles.Float, CultureInfo.InvariantCulture, out float n) ? n : float.NaN).ToArray();
            if (words[0] == "click" && words.Length > 1)
                Click(line.Substring(line.IndexOf("click", StringComparison.Ordinal) + 5).Trim());
            else if (words[0] == "swipe" && numbers.Length >= 3 && numbers.Length % 2 == 1 && !numbers.Any(float.IsNaN))
                Swipe(numbers[0], Enumerable.Range(0, numbers.Length / 2).Select(i => new Vector2(numbers[1 + 2 * i], numbers[2 + 2 * i])).ToArray());
            else if (line.Trim() == "key escape")
            {
                Input.PressKey(KeyCode.Escape);
                Step();
            }
            else if (words[0] == "wait" && numbers.Length == 1 && !float.IsNaN(numbers[0]))
                Wait(numbers[0]);
            else if (words[0] == "show")
                Show();
            else
                Console.WriteLine("unknown command: " + line);
        }

        /// <summary>Presses the UI button on the active object of that name.</summary>
        public static void Click(string name)
        {
            Button button = Engine.Objects.Where(o => o.name == name && o.activeInHierarchy).Select(o => o.GetComponent<Button>()).FirstOrDefault(b => b != null);
            if (button == null)
            {
                Console.WriteLine("no button: " + name);
                return;
            }
            button.onClick.Invoke();
            Step();
        }

        /// <summary>
        /// Presses mouse button 0 at the first point, moves evenly through the others over the seconds and releases
        /// at the last; points are screen fractions from the bottom-left.
        /// </summary>
        public static void Swipe(float seconds, params Vector2[] points)
        {
            int frames = Math.Max(1, (int)Math.Round(seconds / FrameSeconds));
            for (int frame = 0; frame <= frames; frame++)
            {
                float along = (float)frame / frames * (points.Length - 1);
                int i = Math.Min((int)along, Math.Max(0, points.Length - 2));
                Vector2 a = points[i], b = points[Math.Min(i + 1, points.Length - 1)];
                float t = along - i;
                Input.SetMouse(true, new Vector3((a.x + (b.x - a.x) * t) * Screen.width, (a.y + (b.y - a.y) * t) * Screen.height, 0));
                Step();
            }
            Vector2 last = points[points.Length - 1];
            Input.SetMouse(false, new Vector3(last.x * Screen.width, last.y * Screen.height, 0));
            Step();
        }

        public static void Wait(float seconds)
        {
            for (int i = (int)Math.Round(seconds / FrameSeconds); i > 0; i--)
                Step();
        }

        /// <summary>One frame of 1/60 s; a new text on the overlay is printed.</summary>
        public static void Step()
        {
            Engine.Frame(FrameSeconds);
            string text = Engine.Drawn.Select(d => d.text).LastOrDefault(t => t != null);
            if (text != null && text != screen)
            {
                screen = text;
                Console.WriteLine("screen: " + OneLine(text));
            }
        }

        /// <summary>The overlay's text on one line: its line breaks become spaces.</summary>
        private static string OneLine(string text)
        {
            return string.Join(" ", text.Split('\n', StringSplitOptions.RemoveEmptyEntries));
        }

        /// <summary>
        /// Prints the level, timeScale, each active object with its position, velocity, text, camera, particles and
        /// size, then each rectangle that OnGUI drew in the last frame with its text.
        /// </summary>
        public static void Show()
        {
            Console.WriteLine("level " + Application.loadedLevelName + ", timeScale " + Time.timeScale.ToString("0.##", CultureInfo.InvariantCulture));
            foreach (GameObject o in Engine.Objects.Where(o => o.activeInHierarchy))
            {
                Rigidbody body = o.GetComponent<Rigidbody>();
                Text text = o.GetComponent<Text>();
                Camera camera = o.GetComponent<Camera>();
                ParticleSystem particles = o.GetComponent<ParticleSystem>();
                Console.WriteLine("  " + o.name + " " + o.transform.position + (body != null ? " velocity " + body.velocity : "") + (text != null ? " text \"" + text.text + "\"" : "")
                    + (camera != null ? (camera.enabled ? " camera on" : " camera off") : "") + (particles != null && particles.isPlaying ? " playing" : "")
                    + (o.transform is RectTransform rect ? string.Format(CultureInfo.InvariantCulture, " size ({0:F2}, {1:F2})", rect.sizeDelta.x, rect.sizeDelta.y) : ""));
            }
            foreach ((Rect rect, string text) in Engine.Drawn)
                Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "  overlay ({0:F2}, {1:F2}, {2:F2}, {3:F2})", rect.x, rect.y, rect.width, rect.height) + (text != null ? " \"" + OneLine(text) + "\"" : ""));
        }
    }
}
