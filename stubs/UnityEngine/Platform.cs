// Stand-in for Unity's platform services (UnityEngine: Time, Input, Touch, TouchPhase, KeyCode,
// Screen, ScreenOrientation, Application, RuntimePlatform, Random, Debug, AndroidJavaClass,
// AndroidJavaObject). Input, the data folder and the platform are set by the host or a test;
// the Android classes keep the calls they get, in place of a device.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale = 1f;
        public static float deltaTime { get; internal set; }
    }

    public enum KeyCode
    {
        A, B, D, M, Escape, LeftArrow, RightArrow, Keypad4, Keypad6
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public Vector2 position;
        public TouchPhase phase;
    }

    public static class Input
    {
        static HashSet<KeyCode> keys = new HashSet<KeyCode>(), prevKeys = new HashSet<KeyCode>();
        static bool[] buttons = new bool[3], prevButtons = new bool[3];
        public static Vector3 mousePosition = Vector3.zero;
        public static bool mousePresent = true;
        public static Touch[] touches = new Touch[0];
        public static int touchCount { get { return touches.Length; } }

        public static bool GetKey(KeyCode key) { return keys.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return keys.Contains(key) && !prevKeys.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return !keys.Contains(key) && prevKeys.Contains(key); }
        public static bool GetMouseButton(int button) { return buttons[button]; }
        public static bool GetMouseButtonDown(int button) { return buttons[button] && !prevButtons[button]; }
        public static bool GetMouseButtonUp(int button) { return !buttons[button] && prevButtons[button]; }

        // Host calls: set the state that the next frame sees.
        public static void SetKey(KeyCode key, bool down) { if (down) keys.Add(key); else keys.Remove(key); }
        public static void SetMouseButton(int button, bool down) { buttons[button] = down; }

        internal static void endFrame()
        {
            prevKeys = new HashSet<KeyCode>(keys);
            prevButtons = (bool[])buttons.Clone();
        }

        internal static void reset()
        {
            keys.Clear(); prevKeys.Clear();
            buttons = new bool[3]; prevButtons = new bool[3];
            touches = new Touch[0];
        }
    }

    public enum ScreenOrientation { Portrait, LandscapeLeft, LandscapeRight }

    public static class Screen
    {
        public static int width = 1920, height = 1080;
        public static float dpi = 96f;
        public static ScreenOrientation orientation = ScreenOrientation.LandscapeLeft;
    }

    public enum RuntimePlatform { LinuxPlayer, Android, IPhonePlayer }

    public static class Application
    {
        public static string persistentDataPath = ".";
        public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
        public static string version = "1.0";
        public static bool quitRequested;
        public static bool isMobilePlatform { get { return platform == RuntimePlatform.Android || platform == RuntimePlatform.IPhonePlayer; } }
        /// <summary>
        /// Only sets the flag the host polls, whereas Unity closes the player.
        /// </summary>
        public static void Quit() { quitRequested = true; }
    }

    public static class Random
    {
        static System.Random random = new System.Random();
        public static void InitState(int seed) { random = new System.Random(seed); }
        /// <summary>
        /// Never returns max, while Unity's float Range can return max.
        /// </summary>
        public static float Range(float min, float max) { return min + (float)random.NextDouble() * (max - min); }
        public static int Range(int min, int max) { return max <= min ? min : random.Next(min, max); }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
    }

    public class AndroidJavaObject
    {
        // Every call that reached the device, in order.
        public static readonly List<string> calls = new List<string>();
        readonly string description;

        public AndroidJavaObject(string className, params object[] args)
        {
            description = args.Length == 0 ? className : className + "(" + string.Join(", ", args.Select(a => a.ToString())) + ")";
        }

        public T GetStatic<T>(string fieldName) { return make<T>(description + "." + fieldName); }

        /// <summary>
        /// Returns a new object named after the call instead of the Java method's result, as Unity
        /// does.
        /// </summary>
        public T CallStatic<T>(string methodName, params object[] args) { return make<T>(record(methodName, args)); }

        /// <summary>
        /// Returns this object cast to T instead of the Java method's result.
        /// </summary>
        public T Call<T>(string methodName, params object[] args) { record(methodName, args); return (T)(object)this; }

        public void Call(string methodName, params object[] args) { record(methodName, args); }

        string record(string methodName, object[] args)
        {
            string call = description + "." + methodName + "(" + string.Join(", ", args.Select(a => a.ToString())) + ")";
            calls.Add(call);
            return call;
        }

        static T make<T>(string description) { return (T)(object)new AndroidJavaObject(description); }

        public override string ToString() { return description; }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
