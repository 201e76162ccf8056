// Stand-in for UnityEngine (not Unity's code): the host-facing side of the engine - what only the host and
// the tests call (scenes, prefabs, stepping frames, feeding input, pausing, resetting).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class EngineHost
    {
        public const float FrameTime = 1f / 30f;
        public static string PrefsPath;
        public static List<string> InstalledApps;
        public static bool QuitRequested { get; internal set; }

        static EngineHost() => ReadSettings();

        static void ReadSettings()
        {
            string prefs = Environment.GetEnvironmentVariable("AHRI_PREFS");
            PrefsPath = string.IsNullOrEmpty(prefs) ? "ahri.prefs.txt" : prefs;
            InstalledApps = (Environment.GetEnvironmentVariable("AHRI_INSTALLED_APPS") ?? "")
                .Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries).ToList();
        }

        // Destroys every object without messages and forgets all state, as if the program had just started.
        public static void Reset()
        {
            World.Reset();
            ReadSettings();
            QuitRequested = false;
            PlayerPrefs.Drop();
            Social.Active = null;
            Random.InitState(Environment.TickCount);
        }

        public static void RegisterScene(string name, Action build) => World.scenes[name] = build;

        public static void MarkPrefab(GameObject go) => World.MarkPrefab(go);

        public static void LoadFirstScene(string name) => World.LoadScene(name);

        public static void Step(int frames = 1)
        {
            for (int i = 0; i < frames; i++) World.Frame();
        }

        public static void Wait(float seconds) => Step(Math.Max(0, (int)Math.Ceiling(seconds / (double)FrameTime - 1e-4)));

        public static void Touch(Vector2 screenPosition) =>
            Input.Feed(new UnityEngine.Touch { position = screenPosition, phase = TouchPhase.Began });

        public static void PressKey(string name) => Input.Feed(name);

        public static void Pause() => World.SendPause(true);
        public static void Resume() => World.SendPause(false);
    }
}
