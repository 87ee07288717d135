// Stand-in for the Unity engine's runtime services (the engine is not rebuilt here): time, input
// set by the host, application state, a file-backed PlayerPrefs, layer names and the log.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        static readonly System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew();
        public static float deltaTime, time;
        public static float realtimeSinceStartup { get { return (float)clock.Elapsed.TotalSeconds; } }
    }

    public enum KeyCode { None, Escape }

    /// <summary>The host sets the pointer, the left button and a key press; edges last one frame.</summary>
    public static class Input
    {
        public static Vector3 mousePosition;
        public static bool mouseHeld;
        public static KeyCode keyPressed;
        public static int touchCount;
        static bool wasHeld;
        public static bool GetMouseButtonDown(int button) { return button == 0 && mouseHeld && !wasHeld; }
        public static bool GetMouseButton(int button) { return button == 0 && mouseHeld; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && !mouseHeld && wasHeld; }
        public static bool GetKeyDown(KeyCode key) { return key == keyPressed; }
        internal static void EndFrame() { wasHeld = mouseHeld; keyPressed = KeyCode.None; }
    }

    public static class Application
    {
        public static bool isPlaying;
        public static int targetFrameRate;
        public static string loadedLevelName = "";
        /// <summary>The scene that LoadLevel asked for; the host loads it.</summary>
        public static string levelRequested;
        public static void LoadLevel(string name) { levelRequested = name; }
    }

    /// <summary>Integers kept in a plain file in the working folder, so they outlive a run.</summary>
    public static class PlayerPrefs
    {
        const string file = "PlayerPrefs.txt";
        static Dictionary<string, int> Load()
        {
            return File.Exists(file) ? File.ReadAllLines(file).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1])) : new Dictionary<string, int>();
        }
        static void Save(Dictionary<string, int> prefs) { File.WriteAllLines(file, prefs.Select(p => p.Key + "=" + p.Value)); }
        public static int GetInt(string key, int defaultValue = 0) { int v; return Load().TryGetValue(key, out v) ? v : defaultValue; }
        public static void SetInt(string key, int value) { var prefs = Load(); prefs[key] = value; Save(prefs); }
        public static void DeleteAll() { Save(new Dictionary<string, int>()); }
    }

    public static class LayerMask
    {
        /// <summary>The host's layer settings: a name per layer index.</summary>
        public static string[] names = new string[32];
        public static int NameToLayer(string name) { return Array.IndexOf(names, name); }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
        public static void LogException(Exception e) { Console.WriteLine("Exception: " + e); }
    }
}
