// Stand-in for UnityEngine.Debug, Application, PlayerPrefs, Screen, Input, SystemInfo and SceneManager.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }

    public static class Debug
    {
        public static bool isDebugBuild { get { return true; } }
        public static void Log(object message) { Write(message, LogType.Log); }
        public static void Log(object message, Object context) { Write(message, LogType.Log); }
        public static void LogFormat(string format, params object[] args) { Write(string.Format(format, args), LogType.Log); }
        public static void LogWarning(object message) { Write(message, LogType.Warning); }
        public static void LogWarning(object message, Object context) { Write(message, LogType.Warning); }
        public static void LogError(object message) { Write(message, LogType.Error); }
        public static void LogError(object message, Object context) { Write(message, LogType.Error); }
        public static void LogErrorFormat(string format, params object[] args) { Write(string.Format(format, args), LogType.Error); }
        public static void LogException(Exception e) { Write(e.ToString(), LogType.Exception); }
        public static void DrawLine(Vector3 a, Vector3 b) { }
        public static void DrawLine(Vector3 a, Vector3 b, Color c) { }

        static void Write(object message, LogType type)
        {
            string text = message == null ? "Null" : message.ToString();
            if (Application.printLog) Console.WriteLine(text);
            Application.RaiseLog(text, "", type);
        }
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static event LogCallback logMessageReceived;
        public static event LogCallback logMessageReceivedThreaded;
        /// <summary>Whether Debug.Log also prints to the console (the player prints, tests may turn it off).</summary>
        public static bool printLog = true;

        static string persistentPath = Path.Combine(Path.GetTempPath(), "TowerGamePlayer");
        public static string persistentDataPath
        {
            get { Directory.CreateDirectory(persistentPath); return persistentPath; }
            set { persistentPath = value; PlayerPrefs.Reload(); }
        }
        public static string dataPath { get { return AppContext.BaseDirectory; } }
        public static string streamingAssetsPath { get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); } }
        public static bool isPlaying { get { return true; } }
        public static bool isEditor { get { return false; } }
        public static bool isMobilePlatform { get { return false; } }
        public static string version { get { return "1.0"; } }
        public static int targetFrameRate = -1;
        public static bool runInBackground;
        public static bool quitRequested;
        public static void Quit() { quitRequested = true; }
        public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }

        internal static void RaiseLog(string text, string stack, LogType type)
        {
            logMessageReceived?.Invoke(text, stack, type);
            logMessageReceivedThreaded?.Invoke(text, stack, type);
        }
    }

    /// <summary>Kept in a file under Application.persistentDataPath.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;
        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

        internal static void Reload() { values = null; }
        static Dictionary<string, string> Values
        {
            get
            {
                if (values != null) return values;
                values = new Dictionary<string, string>();
                if (File.Exists(FilePath))
                    foreach (string line in File.ReadAllLines(FilePath, Encoding.UTF8))
                    {
                        int tab = line.IndexOf('\t');
                        if (tab > 0) values[Unescape(line.Substring(0, tab))] = Unescape(line.Substring(tab + 1));
                    }
                return values;
            }
        }
        static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }
        static string Unescape(string s)
        {
            var sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] == '\\' && i + 1 < s.Length)
                {
                    char n = s[++i];
                    sb.Append(n == 't' ? '\t' : n == 'n' ? '\n' : n == 'r' ? '\r' : n);
                }
                else sb.Append(s[i]);
            }
            return sb.ToString();
        }

        public static void Save()
        {
            var sb = new StringBuilder();
            foreach (var p in Values) sb.Append(Escape(p.Key)).Append('\t').Append(Escape(p.Value)).Append('\n');
            File.WriteAllText(FilePath, sb.ToString(), Encoding.UTF8);
        }
        static void Set(string key, string value) { Values[key] = value; Save(); }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static void DeleteKey(string key) { Values.Remove(key); Save(); }
        public static void DeleteAll() { Values.Clear(); Save(); }
        public static void SetInt(string key, int value) { Set(key, value.ToString(CultureInfo.InvariantCulture)); }
        public static void SetFloat(string key, float value) { Set(key, value.ToString("R", CultureInfo.InvariantCulture)); }
        public static void SetString(string key, string value) { Set(key, value ?? ""); }
        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue)
        {
            return Values.TryGetValue(key, out string v) && int.TryParse(v, NumberStyles.Integer, CultureInfo.InvariantCulture, out int r) ? r : defaultValue;
        }
        public static float GetFloat(string key) { return GetFloat(key, 0f); }
        public static float GetFloat(string key, float defaultValue)
        {
            return Values.TryGetValue(key, out string v) && float.TryParse(v, NumberStyles.Float, CultureInfo.InvariantCulture, out float r) ? r : defaultValue;
        }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue) { return Values.TryGetValue(key, out string v) ? v : defaultValue; }
    }

    /// <summary>Values the host or a test sets.</summary>
    public static class Screen
    {
        public static int width = 750;
        public static int height = 1334;
        public static float dpi = 326f;
    }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public Vector2 deltaPosition;
        public TouchPhase phase;
    }
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
    public enum KeyCode { None = 0, Escape = 27, Space = 32, Mouse0 = 323, Mouse1 = 324 }

    /// <summary>Values the host or a test sets.</summary>
    public static class Input
    {
        public static Vector3 mousePosition;
        public static Touch[] touches = new Touch[0];
        public static bool[] mouseButtons = new bool[3];
        public static bool[] mouseButtonsDown = new bool[3];
        public static int touchCount { get { return touches.Length; } }
        public static Touch GetTouch(int index) { return touches[index]; }
        public static bool GetMouseButton(int button) { return mouseButtons[button]; }
        public static bool GetMouseButtonDown(int button) { return mouseButtonsDown[button]; }
        public static bool GetMouseButtonUp(int button) { return false; }
        public static bool GetKeyDown(KeyCode key) { return false; }
        public static bool GetKey(KeyCode key) { return false; }
        public static bool multiTouchEnabled = true;
    }

    public static class SystemInfo
    {
        public static int graphicsMemorySize { get { return 0; } }
        public static int systemMemorySize { get { return (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024)); } }
        public static string deviceUniqueIdentifier { get { return Environment.MachineName; } }
        public static string deviceModel { get { return "headless"; } }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        internal static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        internal static string activeSceneName = "";

        /// <summary>The host registers the code that builds a scene's objects under the scene's name.</summary>
        public static void RegisterScene(string name, Action builder) { builders[name] = builder; }

        /// <summary>Loads at the end of this frame: drops the objects not kept by DontDestroyOnLoad, then builds.</summary>
        public static void LoadScene(string sceneName) { PlayerLoop.pendingScene = sceneName; }
        public static Scene GetActiveScene() { return new Scene(); }
    }
}
