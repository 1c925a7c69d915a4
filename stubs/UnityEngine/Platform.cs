// Stand-in for the Unity engine: time, input, saved ints, logging, screen and the Android bridge
// types, as far as the game's scripts and the host call them. No renderer, browser or Android here.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        /// <summary>The fixed step of a frame, 30 a second; the host may set another.</summary>
        public static float deltaTime = 1 / 30f;
        public static float timeSinceLevelLoad { get; internal set; }
        internal static float time;
    }

    public enum KeyCode { Escape, G }

    /// <summary>The host sets the mouse (a touch) and the keys pressed; a press or release is seen for exactly one frame.</summary>
    public static class Input
    {
        public static Vector3 mousePosition;
        public static bool mouseHeld;
        public static readonly HashSet<KeyCode> keysPressed = new HashSet<KeyCode>();
        static bool wasHeld;

        public static bool GetMouseButton(int button) => mouseHeld;
        public static bool GetMouseButtonDown(int button) => mouseHeld && !wasHeld;
        public static bool GetMouseButtonUp(int button) => !mouseHeld && wasHeld;
        public static bool GetKeyDown(KeyCode key) => keysPressed.Contains(key);

        internal static void EndFrame()
        {
            wasHeld = mouseHeld;
            keysPressed.Clear();
        }
    }

    /// <summary>Ints kept in PlayerPrefs.txt in the working folder, written at each change so they last from run to run.</summary>
    public static class PlayerPrefs
    {
        const string file = "PlayerPrefs.txt";
        static Dictionary<string, int> prefs;

        static Dictionary<string, int> Prefs => prefs ??= File.Exists(file)
            ? File.ReadAllLines(file).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
            : new Dictionary<string, int>();

        public static int GetInt(string key, int defaultValue = 0) => Prefs.TryGetValue(key, out var v) ? v : defaultValue;
        public static void SetInt(string key, int value) { Prefs[key] = value; Save(); }
        public static void Save() => File.WriteAllLines(file, Prefs.Select(p => p.Key + "=" + p.Value));
        public static void DeleteAll() { Prefs.Clear(); Save(); }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void DrawLine(Vector3 start, Vector3 end) { }
    }

    public enum RuntimePlatform { LinuxPlayer, Android }

    public static class Application
    {
        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
        public static void OpenURL(string url) => Console.WriteLine("OpenURL " + url);
    }

    public static class Screen
    {
        public static int width, height;
        public static void SetResolution(int width, int height, bool fullscreen) { Screen.width = width; Screen.height = height; }
    }

    /// <summary>No renderer: a capture writes a blank 1x1 placeholder PNG under the file name.</summary>
    public static class ScreenCapture
    {
        static readonly byte[] blank = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAAAAAA6fptVAAAACklEQVR4nGP4DwABAQEAsTj2FAAAAABJRU5ErkJggg==");
        public static void CaptureScreenshot(string filename) => File.WriteAllBytes(filename, blank);
    }

    /// <summary>Only lets SDK compile: there is no Android activity here, so every call throws.</summary>
    public class AndroidJavaObject
    {
        public T GetStatic<T>(string fieldName) => throw new NotSupportedException();
        public void CallStatic(string methodName, params object[] args) => throw new NotSupportedException();
        public T CallStatic<T>(string methodName, params object[] args) => throw new NotSupportedException();
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) => throw new NotSupportedException();
    }
}
