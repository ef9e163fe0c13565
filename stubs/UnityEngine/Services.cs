// Stand-in for Unity's services (UnityEngine): Time, Input, Screen, Application, PlayerPrefs and
// Debug. Not Unity: a 60 frames a second clock, input that the host sets, an 800 x 480 screen,
// settings saved to a small text file and a log on standard output.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public enum KeyCode { Space, LeftArrow, RightArrow, Escape }

    public enum ScreenOrientation { Landscape, LandscapeRight }

    public enum RuntimePlatform { Android }

    public static class Time
    {
        public static float deltaTime => 1f / 60;
        public static float timeSinceLevelLoad { get; internal set; }
    }

    /// <summary>Keys and the mouse as the host sets them; no touches.</summary>
    public static class Input
    {
        internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), heldBefore = new HashSet<KeyCode>();
        internal static bool mouseDown;

        public static Vector3 mousePosition { get; internal set; }
        public static int touchCount => 0;

        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => held.Contains(key) && !heldBefore.Contains(key);
        public static bool GetKeyUp(KeyCode key) => !held.Contains(key) && heldBefore.Contains(key);
        public static bool GetMouseButton(int button) => button == 0 && mouseDown;
    }

    public static class Screen
    {
        public static int width => 800;
        public static int height => 480;
        public static float dpi => 0;
        public static ScreenOrientation orientation;
    }

    public static class Application
    {
        /// <summary>Set by the host.</summary>
        public static RuntimePlatform platform;
        public static string loadedLevelName { get; internal set; }

        /// <summary>The level is loaded at the end of the frame.</summary>
        public static void LoadLevel(string name) => Host.pending = name;

        public static void OpenURL(string url) => Debug.Log("open " + url);
    }

    /// <summary>Whole-number settings; Save writes them all to the file that Host.Start read.</summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, int> values = new Dictionary<string, int>();
        static string file;

        internal static void Read(string path)
        {
            file = path;
            values.Clear();
            foreach (var line in File.Exists(path) ? File.ReadAllLines(path) : new string[0])
            {
                var pair = line.Split('=');
                values[pair[0]] = int.Parse(pair[1]);
            }
        }

        public static bool HasKey(string key) => values.ContainsKey(key);
        public static int GetInt(string key) => values.TryGetValue(key, out int value) ? value : 0;
        public static void SetInt(string key, int value) => values[key] = value;
        public static void Save() => File.WriteAllLines(file, values.Select(pair => pair.Key + "=" + pair.Value));
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);

        /// <summary>Draws nothing: there is no scene view.</summary>
        public static void DrawLine(Vector3 start, Vector3 end, Color color)
        {
        }
    }
}
