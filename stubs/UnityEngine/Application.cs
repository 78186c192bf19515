// Stand-in for UnityEngine.Debug, Application, PlayerPrefs, Screen, Input, SystemInfo and SceneManager.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public enum LogType { Error = 0, Log = 3 }

    public static class Debug
    {
        public static void Log(object message) { Write(message, LogType.Log); }
        public static void LogError(object message) { Write(message, LogType.Error); }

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
        public static bool isPlaying { get { return true; } }

        /// <summary>logMessageReceived hears only lines logged on the main thread (the one running the
        /// player loop); logMessageReceivedThreaded hears every thread's.</summary>
        internal static void RaiseLog(string text, string stack, LogType type)
        {
            if (System.Threading.Thread.CurrentThread == PlayerLoop.mainThread) logMessageReceived?.Invoke(text, stack, type);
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

        public static void SetInt(string key, int value) { Set(key, value.ToString(CultureInfo.InvariantCulture)); }
        public static void SetFloat(string key, float value) { Set(key, value.ToString("R", CultureInfo.InvariantCulture)); }
        public static int GetInt(string key, int defaultValue)
        {
            return Values.TryGetValue(key, out string v) && int.TryParse(v, NumberStyles.Integer, CultureInfo.InvariantCulture, out int r) ? r : defaultValue;
        }
        public static float GetFloat(string key) { return GetFloat(key, 0f); }
        public static float GetFloat(string key, float defaultValue)
        {
            return Values.TryGetValue(key, out string v) && float.TryParse(v, NumberStyles.Float, CultureInfo.InvariantCulture, out float r) ? r : defaultValue;
        }
    }

    /// <summary>Values the host or a test sets.</summary>
    public static class Screen
    {
        public static int width = 750;
        public static int height = 1334;
    }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
    }

    /// <summary>Values the host or a test sets.</summary>
    public static class Input
    {
        public static Vector3 mousePosition;
        public static Touch[] touches = new Touch[0];
        public static bool[] mouseButtonsDown = new bool[3];
        public static int touchCount { get { return touches.Length; } }
        public static Touch GetTouch(int index) { return touches[index]; }
        public static bool GetMouseButtonDown(int button) { return mouseButtonsDown[button]; }
    }

    public static class SystemInfo
    {
        public static int graphicsMemorySize { get { return 0; } }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        internal static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();

        /// <summary>The host registers the code that builds a scene's objects under the scene's name.</summary>
        public static void RegisterScene(string name, Action builder) { builders[name] = builder; }

        /// <summary>Loads at the end of this frame: drops the objects not kept by DontDestroyOnLoad, then builds.</summary>
        public static void LoadScene(string sceneName) { PlayerLoop.pendingScene = sceneName; }
    }
}
