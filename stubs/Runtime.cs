// A stand-in for the Unity engine: time, input, saved prefs, logging and the application, and
// the Android side that NativeHandler calls (its ad, link and sign-in services are not rebuilt).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        /// <summary>
        /// The frame's length times timeScale.
        /// </summary>
        public static float deltaTime { get; internal set; }

        /// <summary>
        /// Scaled time since the start.
        /// </summary>
        public static float time { get; internal set; }

        public static float timeScale = 1;
    }

    public enum KeyCode { Escape, UpArrow, DownArrow, LeftArrow, RightArrow }

    /// <summary>
    /// The host sets what the player does; a press and a touch last one frame.
    /// </summary>
    public static class Input
    {
        private static HashSet<KeyCode> pressed = new HashSet<KeyCode>();
        private static HashSet<KeyCode> held = new HashSet<KeyCode>();

        public static int touchCount { get; set; }

        public static Vector3 acceleration { get; set; }

        public static void PressKey(KeyCode key) { pressed.Add(key); }
        public static void HoldKey(KeyCode key) { held.Add(key); }
        public static void ReleaseKey(KeyCode key) { held.Remove(key); }

        public static bool GetKey(KeyCode key)
        {
            return held.Contains(key) || pressed.Contains(key);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return pressed.Contains(key);
        }

        /// <summary>
        /// A touch stands for the left mouse button, as on a phone.
        /// </summary>
        public static bool GetMouseButtonDown(int button)
        {
            return button == 0 && touchCount > 0;
        }

        internal static void EndFrame()
        {
            pressed.Clear();
            touchCount = 0;
        }
    }

    /// <summary>
    /// Kept in memory for the life of the process.
    /// </summary>
    public static class PlayerPrefs
    {
        private static Dictionary<string, int> values = new Dictionary<string, int>();

        public static int GetInt(string key, int defaultValue)
        {
            int value;
            return values.TryGetValue(key, out value) ? value : defaultValue;
        }

        public static void SetInt(string key, int value) { values[key] = value; }
        public static void DeleteAll() { values.Clear(); }
        public static void Save() { }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
    }

    public static class Application
    {
        public static int loadedLevel { get; internal set; }

        /// <summary>
        /// The level is built at the end of the frame.
        /// </summary>
        public static void LoadLevel(int index)
        {
            Host.pendingLevel = index;
        }

        public static void Quit()
        {
            Host.quit = true;
            Debug.Log("Application.Quit");
        }
    }

    /// <summary>
    /// Logs each call and does nothing else.
    /// </summary>
    public class AndroidJavaClass
    {
        private string className;

        public AndroidJavaClass(string className)
        {
            this.className = className;
        }

        public void CallStatic(string methodName, params object[] args)
        {
            Debug.Log("AndroidJavaClass " + className + "." + methodName + "(" + string.Join(", ", args) + ")");
        }
    }
}
