// Stand-in for the Unity engine: time, screen, input, platform, log, saved preferences, resources,
// coroutine waits and the inspector attributes. The host sets what a device would: the screen
// size, the keys and touches of the next frame, and the preferences file.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale { get; set; } = 1f;

        /// <summary>A frame lasts 1/60 s, times timeScale.</summary>
        public static float deltaTime
        {
            // Unity measures deltaTime from the real length of each frame; here it is fixed, so
            // every frame counts the same time.
            get { return timeScale / 60f; }
        }

        public static int frameCount { get; internal set; }
    }

    public static class Screen
    {
        /// <summary>
        /// Settable here with fixed defaults, unlike Unity, where width and height are read-only
        /// and report the actual display.
        /// </summary>
        public static int width { get; set; } = 1080;
        public static int height { get; set; } = 1920;
    }

    public enum KeyCode
    {
        A,
        D,
        LeftArrow,
        RightArrow
    }

    public enum TouchPhase
    {
        Began
    }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    /// <summary>What the host presses or touches is seen during the next frame only.</summary>
    public static class Input
    {
        private static readonly List<KeyCode> keys = new List<KeyCode>();
        private static readonly List<Touch> touches = new List<Touch>();

        public static bool multiTouchEnabled { get; set; }

        public static int touchCount
        {
            get { return touches.Count; }
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return keys.Contains(key);
        }

        public static Touch GetTouch(int index)
        {
            return touches[index];
        }

        public static void PressKey(KeyCode key)
        {
            keys.Add(key);
        }

        public static void BeginTouch(Vector2 position)
        {
            touches.Add(new Touch { position = position, phase = TouchPhase.Began });
        }

        internal static void Clear()
        {
            keys.Clear();
            touches.Clear();
        }
    }

    public enum RuntimePlatform
    {
        OSXEditor,
        WindowsEditor,
        IPhonePlayer,
        Android
    }

    public static class Application
    {
        /// <summary>
        /// Settable here, unlike Unity, where platform is read-only and reports the device the
        /// player runs on.
        /// </summary>
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.Android;
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.Error.WriteLine(message);
        }

        public static void LogWarning(object message)
        {
            Console.Error.WriteLine("Warning: " + message);
        }
    }

    /// <summary>Kept in memory, and written through to FilePath when the host names one.</summary>
    public static class PlayerPrefs
    {
        private static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        private static string filePath;

        /// <summary>Setting it reads the saved values back from that file, if it exists.</summary>
        public static string FilePath
        {
            get { return filePath; }
            set
            {
                filePath = value;
                values.Clear();
                if (value == null || !File.Exists(value))
                {
                    return;
                }
                foreach (string line in File.ReadAllLines(value))
                {
                    string[] parts = line.Split('\t');
                    if (parts.Length == 3)
                    {
                        values[parts[0]] = parts[1] == "int" ? int.Parse(parts[2]) : (object)parts[2];
                    }
                }
            }
        }

        public static int GetInt(string key)
        {
            object value;
            return values.TryGetValue(key, out value) && value is int ? (int)value : 0;
        }

        public static void SetInt(string key, int value)
        {
            // Each set rewrites the whole file at once, unlike Unity, which keeps changes in
            // memory until PlayerPrefs.Save or the application quits.
            values[key] = value;
            Save();
        }

        public static string GetString(string key)
        {
            object value;
            return values.TryGetValue(key, out value) && value is string ? (string)value : string.Empty;
        }

        public static void SetString(string key, string value)
        {
            values[key] = value;
            Save();
        }

        public static void DeleteAll()
        {
            values.Clear();
            Save();
        }

        private static void Save()
        {
            if (filePath == null)
            {
                return;
            }
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, object> pair in values)
            {
                lines.Add(pair.Key + "\t" + (pair.Value is int ? "int" : "string") + "\t" + pair.Value);
            }
            File.WriteAllLines(filePath, lines);
        }
    }

    /// <summary>The host puts the assets into folders; they are not scene objects.</summary>
    public static class Resources
    {
        internal static readonly List<KeyValuePair<string, Object>> assets = new List<KeyValuePair<string, Object>>();

        public static void Add(string folder, Object asset)
        {
            if (asset is GameObject gameObject)
            {
                Engine.MakeAsset(gameObject);
            }
            assets.Add(new KeyValuePair<string, Object>(folder, asset));
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            List<T> found = new List<T>();
            foreach (KeyValuePair<string, Object> asset in assets)
            {
                if (asset.Key == path && asset.Value is T)
                {
                    found.Add((T)asset.Value);
                }
            }
            return found.ToArray();
        }
    }

    /// <summary>Counts scaled time, so a pause holds it.</summary>
    public class WaitForSeconds
    {
        internal readonly float seconds;
        internal float waited;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal int frame;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class RangeAttribute : Attribute
    {
        /// <summary>
        /// Both bounds are ignored, unlike Unity's RangeAttribute, which keeps them in its min and
        /// max fields.
        /// </summary>
        public RangeAttribute(float min, float max)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }
}
