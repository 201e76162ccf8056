// Stand-in for UnityEngine (not Unity's code): simulated Time, Input fed by EngineHost, Debug, Application,
// SystemLanguage and the inspector attributes.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    // Each frame is EngineHost.FrameTime of real time; deltaTime = FrameTime x timeScale.
    public static class Time
    {
        internal static double now, unscaledNow;
        internal static int frame;
        static float delta = EngineHost.FrameTime, unscaledDelta = EngineHost.FrameTime, scale = 1f;

        public static float time => (float)now;
        public static float deltaTime => delta;
        public static float unscaledDeltaTime => unscaledDelta;
        /// <summary>
        /// Here this is the sum of the simulated unscaled frame times, not the wall-clock time
        /// Unity reports.
        /// </summary>
        public static float realtimeSinceStartup => (float)unscaledNow;
        public static float timeScale { get => scale; set => scale = Math.Max(0f, value); }

        internal static void Advance()
        {
            frame++;
            unscaledDelta = EngineHost.FrameTime;
            delta = EngineHost.FrameTime * scale;
            now += delta;
            unscaledNow += unscaledDelta;
        }

        internal static void Reset()
        {
            now = unscaledNow = 0;
            frame = 0;
            scale = 1f;
            delta = unscaledDelta = EngineHost.FrameTime;
        }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    // What the host feeds is seen during the next frame only.
    public static class Input
    {
        static readonly List<Touch> pendingTouches = new();
        static readonly HashSet<string> pendingKeys = new(), keys = new();
        static Touch[] current = Array.Empty<Touch>();

        public static int touchCount => current.Length;
        public static Touch[] touches => (Touch[])current.Clone();
        /// <summary>
        /// Any name is accepted here, while Unity throws ArgumentException for an unknown key name.
        /// </summary>
        public static bool GetKeyDown(string name) => keys.Contains(name);

        internal static void Feed(Touch touch) => pendingTouches.Add(touch);
        internal static void Feed(string key) => pendingKeys.Add(key);

        internal static void BeginFrame()
        {
            current = pendingTouches.ToArray();
            pendingTouches.Clear();
            keys.UnionWith(pendingKeys);
            pendingKeys.Clear();
        }

        internal static void EndFrame()
        {
            current = Array.Empty<Touch>();
            keys.Clear();
        }

        internal static void Reset()
        {
            pendingTouches.Clear();
            pendingKeys.Clear();
            EndFrame();
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.Error.WriteLine(message);
        public static void LogError(object message) => Console.Error.WriteLine(message);
        public static void LogException(Exception exception) => Console.Error.WriteLine(exception);
    }

    public enum SystemLanguage { ChineseSimplified, ChineseTraditional, English, Korean }

    public static class Application
    {
        /// <summary>
        /// Always English in this stub, while Unity reports the device's language.
        /// </summary>
        public static SystemLanguage systemLanguage => SystemLanguage.English;
        /// <summary>
        /// Only prints the URL, while Unity opens it.
        /// </summary>
        public static void OpenURL(string url) => Console.WriteLine("OpenURL: " + url);
        /// <summary>
        /// Only sets a flag for the host, while Unity closes the player.
        /// </summary>
        public static void Quit() => EngineHost.QuitRequested = true;
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public sealed class HeaderAttribute : Attribute
    {
        public readonly string header;
        public HeaderAttribute(string header) { this.header = header; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class TooltipAttribute : Attribute
    {
        public readonly string tooltip;
        public TooltipAttribute(string tooltip) { this.tooltip = tooltip; }
    }
}
