// Stand-in for Unity's engine: Time, Input, Screen, Application, SystemInfo, Debug and Handheld (the device the game runs on).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>Frames of 1/60 s; scaled time moves by timeScale, real time does not.</summary>
    public static class Time
    {
        internal const float FrameSeconds = 1f / 60f;
        internal static double now, real;      // scaled and unscaled seconds since the start
        internal static float scale = 1f, fixedDt = 0.02f, delta;
        internal static int frames;
        internal static bool inFixedStep;

        public static float time => (float)now;
        public static float deltaTime => inFixedStep ? fixedDt : delta;
        public static float unscaledDeltaTime => frames > 0 ? FrameSeconds : 0f;
        public static float realtimeSinceStartup => (float)real;
        public static float timeScale { get => scale; set => scale = value < 0f ? 0f : value; }
        public static float fixedDeltaTime { get => fixedDt; set => fixedDt = value; }
        public static int frameCount => frames;

        internal static void BeginFrame() { frames++; real += FrameSeconds; delta = FrameSeconds * scale; now += delta; }
        internal static void Reset() { now = real = 0; scale = 1f; fixedDt = 0.02f; delta = 0; frames = 0; inFixedStep = false; }
    }

    public enum KeyCode { Backspace = 8, Escape = 27 }

    /// <summary>One finger (mouse button 0) and keys, set by the host between frames.</summary>
    public static class Input
    {
        internal static bool wantFinger, held, down, up;
        internal static Vector3 position = new Vector3(640, 360, 0);
        static readonly List<KeyCode> queued = new List<KeyCode>();
        static List<KeyCode> keysHeld = new List<KeyCode>(), keysUp = new List<KeyCode>();

        public static Vector3 mousePosition => position;
        public static bool GetMouseButton(int button) => button == 0 && held;
        public static bool GetMouseButtonDown(int button) => button == 0 && down;
        public static bool GetMouseButtonUp(int button) => button == 0 && up;
        public static bool GetKeyUp(KeyCode key) => keysUp.Contains(key);

        internal static void Press(KeyCode key) => queued.Add(key);

        /// <summary>A key pressed between frames is down (and held) for the next frame, up for the one after.</summary>
        internal static void BeginFrame()
        {
            down = wantFinger && !held;
            up = !wantFinger && held;
            held = wantFinger;
            keysUp = keysHeld;
            keysHeld = new List<KeyCode>(queued);
            queued.Clear();
        }

        internal static void Reset()
        {
            wantFinger = held = down = up = false;
            position = new Vector3(640, 360, 0);
            queued.Clear(); keysHeld = new List<KeyCode>(); keysUp = new List<KeyCode>();
        }
    }

    public static class Screen
    {
        public static int width => 1280;
        public static int height => 720;
    }

    public enum SystemLanguage { Chinese, English, Korean }

    public static class Application
    {
        public static SystemLanguage systemLanguage => Host.Language;
        public static int targetFrameRate { get; set; } = -1;
        /// <summary>Asks the host to end the run.</summary>
        public static void Quit() { Host.WriteLine("[app] quit"); Host.quitRequested = true; }
        public static void OpenURL(string url) => Host.WriteLine("[app] open url " + url);
    }

    public static class SystemInfo
    {
        /// <summary>The DEVICE_ID setting, else a fixed default; the host may set another.</summary>
        public static string deviceUniqueIdentifier => Host.DeviceId;
    }

    public static class Handheld
    {
        public static void Vibrate() => Host.WriteLine("[device] vibrate");
    }

    /// <summary>Writes to Host.Output.</summary>
    public static class Debug
    {
        public static void Log(object message) => Host.WriteLine("[log] " + message);
        public static void LogWarning(object message) => Host.WriteLine("[warning] " + message);
        public static void LogError(object message) => Host.WriteLine("[error] " + message);
        public static void LogException(Exception exception) => Host.WriteLine("[exception] " + Describe(exception));

        static string Describe(Exception e)
        {
            if (e is System.Reflection.TargetInvocationException t && t.InnerException != null) e = t.InnerException;
            var m = new System.Diagnostics.StackTrace(e, false).GetFrame(0)?.GetMethod();
            string where = "";
            if (m != null)
            {
                var type = m.DeclaringType;
                string method = m.Name;
                if (type != null && type.Name.StartsWith("<") && type.DeclaringType != null)
                {   // an iterator or lambda: name its outer method
                    method = type.Name.Substring(1, Math.Max(0, type.Name.IndexOf('>') - 1));
                    type = type.DeclaringType;
                }
                where = " (at " + type?.Name + "." + method + ")";
            }
            return e.GetType().Name + ": " + e.Message + where;
        }
    }
}
