// Stand-ins for Unity's services: PlayerPrefs (real keys and types, saved as JSON), Resources (a
// registry the host fills), Debug (console), Screen, Application, Input (latched by the host for
// one frame) and the attributes the game's scripts carry. Not Unity's code.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    /// <summary>
    /// PlayerPrefs reads the JSON file on its first access and sorts values into int, float or
    /// string by JSON token type; Reset drops that cache so the next access reads the file again.
    /// Input keeps pending keys, mouse and touches that the host fills, and Latch moves them into
    /// the current set that the getters read for one frame.
    /// </summary>
    public static class PlayerPrefs
    {
        /// <summary>The save file (a stand-in setting): read on first use, written by Save.</summary>
        public static string FilePath = "playerprefs.json";
        private static Dictionary<string, object> values;

        private static Dictionary<string, object> Values
        {
            get
            {
                if (values != null) return values;
                values = new Dictionary<string, object>();
                if (File.Exists(FilePath))
                {
                    foreach (KeyValuePair<string, JToken> pair in JObject.Parse(File.ReadAllText(FilePath)))
                    {
                        switch (pair.Value.Type)
                        {
                            case JTokenType.Integer: values[pair.Key] = pair.Value.Value<int>(); break;
                            case JTokenType.Float: values[pair.Key] = pair.Value.Value<float>(); break;
                            default: values[pair.Key] = pair.Value.Value<string>(); break;
                        }
                    }
                }
                return values;
            }
        }

        internal static void Reset() { values = null; }

        private static T Get<T>(string key, T defaultValue)
        {
            return Values.TryGetValue(key, out object v) && v is T t ? t : defaultValue;
        }

        public static int GetInt(string key, int defaultValue = 0) { return Get(key, defaultValue); }
        public static float GetFloat(string key, float defaultValue = 0f) { return Get(key, defaultValue); }
        public static string GetString(string key, string defaultValue = "") { return Get(key, defaultValue); }
        public static void SetInt(string key, int value) { Values[key] = value; }
        public static void SetFloat(string key, float value) { Values[key] = value; }
        public static void SetString(string key, string value) { Values[key] = value; }
        public static bool HasKey(string key) { return Values.ContainsKey(key); }

        public static void Save()
        {
            JObject json = new JObject();
            foreach (KeyValuePair<string, object> pair in Values)
                json[pair.Key] = pair.Value is float f ? new JValue((double)f) : JToken.FromObject(pair.Value);
            File.WriteAllText(FilePath, json.ToString(Formatting.Indented));
        }
    }

    public static class Resources
    {
        internal static readonly Dictionary<string, Object> registry = new Dictionary<string, Object>();

        /// <summary>Stand-in member: the host registers its placeholder assets under their paths.</summary>
        public static void Register(string path, Object asset)
        {
            if (asset is GameObject go) Engine.MarkAsset(go);
            registry[path] = asset;
        }

        public static Object Load(string path)
        {
            return registry.TryGetValue(path, out Object asset) ? asset : null;
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
        public static void LogException(Exception exception) { Console.WriteLine("Exception: " + exception); }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed, writable fields here, while Unity's Screen.width and height are read-only and
        /// report the real screen.
        /// </summary>
        public static int width = 1080;
        public static int height = 1920;
        public static int sleepTimeout;
    }

    public static class Application
    {
        public static int targetFrameRate;
        public static string identifier = "YOUR_APP_IDENTIFIER";

        /// <summary>
        /// Only logs the address, while Unity opens it in the browser.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public TouchPhase phase;
    }

    public enum KeyCode
    {
        None = 0,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z
    }

    public static class Input
    {
        private static readonly HashSet<KeyCode> pendingKeys = new HashSet<KeyCode>(), keys = new HashSet<KeyCode>();
        private static readonly List<Touch> pendingTouches = new List<Touch>();
        private static List<Touch> touches = new List<Touch>();
        private static bool pendingMouse, mouse;
        internal static bool overUI, pendingOverUI;

        public static Vector3 mousePosition { get; private set; }
        public static int touchCount { get { return touches.Count; } }
        public static Touch GetTouch(int index) { return touches[index]; }
        public static bool GetKeyDown(KeyCode key) { return keys.Contains(key); }
        /// <summary>
        /// Any button other than 0 always gives false here, while Unity also reports the right and
        /// middle buttons.
        /// </summary>
        public static bool GetMouseButtonDown(int button) { return button == 0 && mouse; }

        /// <summary>Stand-in member: the host presses a key for the next frame.</summary>
        public static void PressKey(KeyCode key) { pendingKeys.Add(key); }

        /// <summary>Stand-in member: the host presses the mouse (left button) for the next frame.</summary>
        public static void Press(Vector2 position, bool onUI)
        {
            pendingMouse = true;
            pendingOverUI = onUI;
            mousePosition = position;
        }

        internal static void Latch()
        {
            keys.Clear();
            keys.UnionWith(pendingKeys);
            pendingKeys.Clear();
            touches = new List<Touch>(pendingTouches);
            pendingTouches.Clear();
            mouse = pendingMouse;
            overUI = pendingOverUI;
            pendingMouse = pendingOverUI = false;
        }

        internal static void Clear()
        {
            keys.Clear();
            touches.Clear();
            mouse = overUI = false;
        }
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }
}
