// Stand-in for the Unity engine, not the engine: input, time, saved prefs, the screen, quality and the
// attributes the scripts carry. The host sets keys and the axis; nothing reads a real keyboard.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode { E, F, R, Space }

    public static class Input
    {
        static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static bool GetKeyDown(KeyCode key) => pressed.Contains(key);
        public static bool GetKey(KeyCode key) => pressed.Contains(key);
        public static float GetAxisRaw(string axisName) => axes.TryGetValue(axisName, out float value) ? value : 0f;

        /// <summary>The host presses a key for the next frame.</summary>
        public static void Press(KeyCode key) => pressed.Add(key);

        /// <summary>The host holds an axis at a value until it sets another.</summary>
        public static void SetAxis(string axisName, float value) => axes[axisName] = value;

        internal static void EndFrame() => pressed.Clear();

        internal static void Clear()
        {
            pressed.Clear();
            axes.Clear();
        }
    }

    /// <summary>Each frame is one fixed step, so runs repeat exactly.</summary>
    public static class Time
    {
        public static float deltaTime => 0.02f;
        public static int frameCount { get; internal set; }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    /// <summary>Kept in memory for the run.</summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static int GetInt(string key) => values.TryGetValue(key, out object value) && value is int i ? i : 0;
        public static void SetInt(string key, int value) => values[key] = value;
        public static string GetString(string key) => values.TryGetValue(key, out object value) && value is string s ? s : "";
        public static void SetString(string key, string value) => values[key] = value;
        public static void DeleteAll() => values.Clear();
    }

    public struct Resolution
    {
        public int width;
        public int height;
        public int refreshRate;
    }

    /// <summary>A small fixed list of display modes stands in for the display.</summary>
    public static class Screen
    {
        static readonly Resolution[] modes =
        {
            new Resolution { width = 1280, height = 720, refreshRate = 60 },
            new Resolution { width = 1920, height = 1080, refreshRate = 60 },
            new Resolution { width = 1920, height = 1080, refreshRate = 144 },
        };

        public static bool fullScreen = true;
        public static Resolution[] resolutions => (Resolution[])modes.Clone();
        public static Resolution currentResolution { get; private set; } = modes[1];

        public static void SetResolution(int width, int height, bool fullscreen, int preferredRefreshRate)
        {
            currentResolution = new Resolution { width = width, height = height, refreshRate = preferredRefreshRate };
            fullScreen = fullscreen;
        }

        internal static void Clear()
        {
            currentResolution = modes[1];
            fullScreen = true;
        }
    }

    public static class QualitySettings
    {
        internal const int DefaultLevel = 2;
        static int level = DefaultLevel;

        public static int GetQualityLevel() => level;
        public static void SetQualityLevel(int index) => level = index;
    }

    public static class Application
    {
        /// <summary>Set once a script has asked to quit.</summary>
        public static bool quitRequested { get; internal set; }

        public static void Quit() => quitRequested = true;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class TextAreaAttribute : Attribute
    {
        public TextAreaAttribute(int minLines, int maxLines) { }
    }
}
