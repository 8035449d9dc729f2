// Stand-in for Unity's engine (UnityEngine): Time, Debug, Application, Screen, PlayerPrefs, Resources, TextAsset, Input.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    public static class Time
    {
        public static float time => (float)EngineHost.time;
        public static float deltaTime => EngineHost.delta;
        public static float unscaledDeltaTime => EngineHost.unscaledDelta;
        public static float timeScale { get; set; } = 1f;
        public static int frameCount => EngineHost.frame;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.Out.WriteLine(message ?? "Null");
        public static void LogError(object message) => Console.Error.WriteLine("Error: " + (message ?? "Null"));
        public static void LogException(Exception exception) => Console.Error.WriteLine("Exception: " + exception);
    }

    public static class Application
    {
        public static void Quit() => EngineHost.QuitRequested = true;
    }

    public static class Screen
    {
        public static int width { get; private set; } = 1920;
        public static int height { get; private set; } = 1080;
        /// <summary>
        /// The fullscreen argument is ignored, and width and height change at once; Unity applies a
        /// resolution change only when the current frame has finished.
        /// </summary>
        public static void SetResolution(int width, int height, bool fullscreen) { Screen.width = width; Screen.height = height; }
    }

    // Kept in $HOME/.unity_playerprefs (HOME read at each use), written on every change.
    public static class PlayerPrefs
    {
        static Dictionary<string, object> data;
        static string loadedFrom;
        static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

        static Dictionary<string, object> Data
        {
            get
            {
                string home = Environment.GetEnvironmentVariable("HOME") ?? Environment.GetFolderPath(Environment.SpecialFolder.UserProfile);
                string path = Path.Combine(home, ".unity_playerprefs");
                if (data != null && path == loadedFrom) return data;
                data = new Dictionary<string, object>();
                loadedFrom = path;
                if (File.Exists(path))
                    foreach (var p in File.ReadAllLines(path).Select(l => l.Split(' ')).Where(p => p.Length == 3))
                    {
                        string v = Uri.UnescapeDataString(p[2]);
                        data[Uri.UnescapeDataString(p[1])] = p[0] == "f" ? float.Parse(v, Inv) : (object)v;
                    }
                return data;
            }
        }

        static void Save()
        {
            var d = Data;
            Directory.CreateDirectory(Path.GetDirectoryName(loadedFrom));
            File.WriteAllLines(loadedFrom, d.Select(kv => (kv.Value is float ? "f " : "s ") + Uri.EscapeDataString(kv.Key) + " "
                + Uri.EscapeDataString(kv.Value is float f ? f.ToString("R", Inv) : Convert.ToString(kv.Value, Inv))));
        }

        static void Set(string key, object value) { Data[key] = value; Save(); }
        public static void SetFloat(string key, float value) => Set(key, value);
        public static void SetString(string key, string value) => Set(key, value ?? "");
        /// <summary>
        /// Only floats and strings are ever stored or loaded here, so GetInt always returns
        /// defaultValue, unlike Unity, which returns a stored int.
        /// </summary>
        public static int GetInt(string key, int defaultValue = 0) => Data.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0f) => Data.TryGetValue(key, out var v) && v is float f ? f : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Data.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
        public static bool HasKey(string key) => Data.ContainsKey(key);
        internal static void Forget() => data = null;
    }

    public class TextAsset : Object
    {
        internal TextAsset(byte[] bytes) { this.bytes = bytes; }
        public byte[] bytes { get; }
        public string text { get { using (var r = new StreamReader(new MemoryStream(bytes), Encoding.UTF8, true)) return r.ReadToEnd(); } }
    }

    // Reads Resources/<path>.<ext> beside the program; only text assets can be had.
    public static class Resources
    {
        public static T Load<T>(string path) where T : Object
        {
            if (!typeof(T).IsAssignableFrom(typeof(TextAsset))) return null;
            foreach (var ext in new[] { ".bytes", ".txt" })
            {
                string file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Resources", path + ext);
                if (File.Exists(file)) return new TextAsset(File.ReadAllBytes(file)) { name = Path.GetFileName(path) } as T;
            }
            return null;
        }
    }

    public static class Input
    {
        public static bool GetButtonDown(string buttonName) => EngineHost.buttons.Contains(buttonName);
        public static float GetAxis(string axisName) => EngineHost.axes.TryGetValue(axisName, out var v) ? v : 0f;
        public static bool GetKeyDown(KeyCode key) => EngineHost.keys.Contains(key);
    }

    // A subset of Unity's key codes, with Unity's values.
    public enum KeyCode
    {
        None = 0, F4 = 285
    }
}
