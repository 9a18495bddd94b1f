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
        public static float time { get; internal set; }
        public static float unscaledTime { get; internal set; }
        public static float timeScale
        {
            get => scale;
            set => scale = Math.Max(0, value);
        }

        internal static void Reset()
        {
            scale = 1;
            deltaTime = time = unscaledTime = 0;
        }
    }

    public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }

    public static class Debug
    {
        public static bool isDebugBuild => Engine.IsDebugBuild;

        public static void Log(object message) => Write(LogType.Log, message);
        public static void LogWarning(object message) => Write(LogType.Warning, message);
        public static void LogError(object message) => Write(LogType.Error, message);
        public static void LogException(Exception e) => Write(LogType.Exception, $"{e.GetType().Name}: {e.Message}", e.StackTrace ?? "");
        public static void Assert(bool condition, string message) { if (!condition) Write(LogType.Assert, "Assertion failed: " + message); }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }   // nothing is drawn
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }

        static void Write(LogType type, object message, string stackTrace = "")
        {
            string text = message is null ? "Null" : message is IFormattable f ? f.ToString(null, CultureInfo.InvariantCulture) : message.ToString();
            string prefix = type == LogType.Log ? "" : $"[{type}] ";
            Engine.Log?.Invoke(prefix + text + (type == LogType.Exception ? "\n" + stackTrace : ""));
            Application.RaiseLog(text, stackTrace, type);
        }
    }

    public enum RuntimePlatform { IPhonePlayer = 8, Android = 11 }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static event LogCallback logMessageReceived;
        public static RuntimePlatform platform => Engine.Platform;

        /// <summary>
        /// The URL is only written to the log, while Unity opens it with the system's default
        /// handler.
        /// </summary>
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
    }

    // Keys live in <SaveFolder>/PlayerPrefs.json as [type, value] pairs (type "s": the game keeps only strings);
    // every change is written through.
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

        public static void SetString(string key, string value)
        {
            Values[key] = new[] { "s", value ?? "" };
            Save();
        }
        public static string GetString(string key, string defaultValue = "") =>
            Values.TryGetValue(key, out string[] v) && v[0] == "s" ? v[1] : defaultValue;
    }

    public enum TouchPhase { Began, Moved }

    public struct Touch
    {
        public Vector2 deltaPosition { get; internal set; }
        public TouchPhase phase { get; internal set; }
    }

    public enum KeyCode { Escape = 27, Space = 32, BackQuote = 96 }

    // A key the host presses, a touch it makes and a mouse press made by a tap hold for the next frame only
    // (acceleration stays until changed).
    public static class Input
    {
        static HashSet<KeyCode> queuedKeys = new HashSet<KeyCode>(), keys = new HashSet<KeyCode>();
        static List<Touch> queuedTouches = new List<Touch>(), frameTouches = new List<Touch>();
        static bool queuedMouse, mouseDown;
        static Vector3 mouse;

        public static Vector3 acceleration => Engine.Acceleration;
        public static Vector3 mousePosition => mouse;
        public static Touch[] touches => frameTouches.ToArray();
        public static int touchCount => frameTouches.Count;
        public static bool GetKeyDown(KeyCode key) => keys.Contains(key);
        /// <summary>
        /// Only the left button (0) can be reported down here, while Unity also reports the right
        /// (1) and middle (2) buttons.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => button == 0 && mouseDown;

        internal static void QueueKey(KeyCode key) => queuedKeys.Add(key);
        internal static void QueueTouch(Touch touch) => queuedTouches.Add(touch);
        internal static void SetMouseDown(Vector2 screenPosition) { queuedMouse = true; mouse = screenPosition; }

        internal static void BeginFrame()
        {
            (keys, queuedKeys) = (queuedKeys, keys);
            queuedKeys.Clear();
            (frameTouches, queuedTouches) = (queuedTouches, frameTouches);
            queuedTouches.Clear();
            mouseDown = queuedMouse;
            queuedMouse = false;
        }

        internal static void Reset()
        {
            queuedKeys.Clear();
            keys.Clear();
            queuedTouches.Clear();
            frameTouches.Clear();
            queuedMouse = mouseDown = false;
            mouse = Vector3.zero;
        }
    }
}
