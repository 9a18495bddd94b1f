// Stand-in for the engine: Time, Debug, Application, Screen, PlayerPrefs and Input (all driven by the Engine settings).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        static float scale = 1;
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float unscaledTime { get; internal set; }
        public static float realtimeSinceStartup => unscaledTime;
        public static float timeSinceLevelLoad => time - Engine.sceneLoadTime;
        public static float fixedDeltaTime { get => Engine.FixedStep; set { } }
        public static int frameCount => Engine.FrameCount;
        public static float timeScale
        {
            get => scale;
            set => scale = Math.Max(0, value);
        }

        internal static void Reset()
        {
            scale = 1;
            deltaTime = unscaledDeltaTime = time = unscaledTime = 0;
        }
    }

    public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }

    public static class Debug
    {
        public static bool isDebugBuild => Engine.IsDebugBuild;

        public static void Log(object message) => Write(LogType.Log, message);
        public static void Log(object message, Object context) => Write(LogType.Log, message);
        public static void LogWarning(object message) => Write(LogType.Warning, message);
        public static void LogWarning(object message, Object context) => Write(LogType.Warning, message);
        public static void LogError(object message) => Write(LogType.Error, message);
        public static void LogError(object message, Object context) => Write(LogType.Error, message);
        public static void LogFormat(string format, params object[] args) => Write(LogType.Log, string.Format(format, args));
        public static void LogException(Exception e) => Write(LogType.Exception, $"{e.GetType().Name}: {e.Message}", e.StackTrace ?? "");
        public static void Assert(bool condition) { if (!condition) Write(LogType.Assert, "Assertion failed"); }
        public static void Assert(bool condition, string message) { if (!condition) Write(LogType.Assert, "Assertion failed: " + message); }
        public static void DrawLine(Vector3 start, Vector3 end) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
        public static void DrawRay(Vector3 start, Vector3 dir) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }

        static void Write(LogType type, object message, string stackTrace = "")
        {
            string text = message is null ? "Null" : message is IFormattable f ? f.ToString(null, CultureInfo.InvariantCulture) : message.ToString();
            string prefix = type == LogType.Log ? "" : $"[{type}] ";
            Engine.Log?.Invoke(prefix + text + (type == LogType.Exception ? "\n" + stackTrace : ""));
            Application.RaiseLog(text, stackTrace, type);
        }
    }

    public enum RuntimePlatform
    {
        OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11,
        LinuxPlayer = 13, LinuxEditor = 16, WebGLPlayer = 17
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static event LogCallback logMessageReceived;
        public static RuntimePlatform platform => Engine.Platform;
        public static bool isEditor => false;
        public static bool isMobilePlatform => Engine.Platform == RuntimePlatform.Android || Engine.Platform == RuntimePlatform.IPhonePlayer;
        public static bool isPlaying => true;
        public static string persistentDataPath => Engine.SaveFolder;
        public static string version => "1.0";
        public static int targetFrameRate { get; set; } = -1;

        public static void OpenURL(string url) => Engine.Log?.Invoke("OpenURL: " + url);
        public static void Quit() => Engine.QuitRequested = true;

        internal static void RaiseLog(string condition, string stackTrace, LogType type)
        {
            LogCallback handlers = logMessageReceived;
            if (handlers == null) return;
            foreach (LogCallback h in handlers.GetInvocationList())
            {
                try { ((LogCallback)h)(condition, stackTrace, type); }
                catch (Exception e) { Engine.Log?.Invoke("[Exception] in log handler: " + e); }
            }
        }

        internal static void Reset() => logMessageReceived = null;
    }

    public static class Screen
    {
        public static int width => Engine.ScreenWidth;
        public static int height => Engine.ScreenHeight;
        public static float dpi => 160;
        public static int sleepTimeout { get; set; }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    // Keys live in <SaveFolder>/PlayerPrefs.json; every change is written through.
    public static class PlayerPrefs
    {
        static Dictionary<string, string[]> values;
        static string loadedFrom;

        static string FilePath => Path.Combine(Engine.SaveFolder, "PlayerPrefs.json");

        static Dictionary<string, string[]> Values
        {
            get
            {
                if (values == null || loadedFrom != FilePath) Load();
                return values;
            }
        }

        internal static void Load()
        {
            loadedFrom = FilePath;
            values = File.Exists(loadedFrom)
                ? JsonSerializer.Deserialize<Dictionary<string, string[]>>(File.ReadAllText(loadedFrom))
                : new Dictionary<string, string[]>();
        }

        public static void Save()
        {
            Directory.CreateDirectory(Engine.SaveFolder);
            File.WriteAllText(FilePath, JsonSerializer.Serialize(Values));
        }

        static void Set(string key, string type, string value) { Values[key] = new[] { type, value }; Save(); }
        static string Get(string key, string type) => Values.TryGetValue(key, out string[] v) && v[0] == type ? v[1] : null;

        public static void SetString(string key, string value) => Set(key, "s", value ?? "");
        public static void SetInt(string key, int value) => Set(key, "i", value.ToString(CultureInfo.InvariantCulture));
        public static void SetFloat(string key, float value) => Set(key, "f", value.ToString("R", CultureInfo.InvariantCulture));
        public static string GetString(string key, string defaultValue = "") => Get(key, "s") ?? defaultValue;
        public static int GetInt(string key, int defaultValue = 0) =>
            Get(key, "i") is string s ? int.Parse(s, CultureInfo.InvariantCulture) : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0) =>
            Get(key, "f") is string s ? float.Parse(s, CultureInfo.InvariantCulture) : defaultValue;
        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static void DeleteKey(string key) { if (Values.Remove(key)) Save(); }
        public static void DeleteAll() { Values.Clear(); Save(); }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public float deltaTime { get; set; }
        public int tapCount { get; set; }
        public TouchPhase phase { get; set; }
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Pause = 19, Escape = 27, Space = 32, Quote = 39, Comma = 44,
        Minus = 45, Period = 46, Slash = 47,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        Equals = 61, LeftBracket = 91, Backslash = 92, RightBracket = 93, BackQuote = 96,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete = 127,
        UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276, Insert = 277, Home = 278, End = 279,
        PageUp = 280, PageDown = 281,
        F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
        RightShift = 303, LeftShift = 304, RightControl = 305, LeftControl = 306, RightAlt = 307, LeftAlt = 308,
        Menu = 319, Mouse0 = 323, Mouse1 = 324, Mouse2 = 325
    }

    // Whatever the host queues holds for the next frame only (acceleration stays until changed).
    public static class Input
    {
        static HashSet<KeyCode> queuedKeys = new HashSet<KeyCode>(), keys = new HashSet<KeyCode>();
        static bool queuedMouse, mouseDown;
        static Touch[] queuedTouches = new Touch[0], currentTouches = new Touch[0];
        static Vector3 mouse;

        public static Vector3 acceleration => Engine.Acceleration;
        public static Vector3 mousePosition => mouse;
        public static Touch[] touches => (Touch[])currentTouches.Clone();
        public static int touchCount => currentTouches.Length;
        public static bool touchSupported => true;
        public static bool multiTouchEnabled { get; set; }
        public static Touch GetTouch(int index) => currentTouches[index];
        public static bool GetKeyDown(KeyCode key) => keys.Contains(key);
        public static bool GetKey(KeyCode key) => keys.Contains(key);
        public static bool GetKeyUp(KeyCode key) => false;
        public static bool GetMouseButtonDown(int button) => button == 0 && mouseDown;
        public static bool GetMouseButton(int button) => button == 0 && mouseDown;
        public static bool GetMouseButtonUp(int button) => false;

        internal static void QueueKey(KeyCode key) => queuedKeys.Add(key);
        internal static void SetMouseDown(Vector2 screenPosition) { queuedMouse = true; mouse = screenPosition; }
        internal static void SetTouches(Touch[] t) => queuedTouches = t;

        internal static void BeginFrame()
        {
            (keys, queuedKeys) = (queuedKeys, keys);
            queuedKeys.Clear();
            mouseDown = queuedMouse;
            queuedMouse = false;
            currentTouches = queuedTouches;
            queuedTouches = new Touch[0];
        }

        internal static void Reset()
        {
            queuedKeys.Clear();
            keys.Clear();
            queuedMouse = mouseDown = false;
            queuedTouches = currentTouches = new Touch[0];
            mouse = Vector3.zero;
        }
    }
}
