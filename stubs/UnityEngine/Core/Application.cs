// Stand-in for Unity's engine (UnityEngine): Application (paths under EngineLoop's folders, version,
// platform, Quit) and QualitySettings keeping what the code sets.
using System;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXEditor = 0,
        WindowsEditor = 7,
        Android = 11,
    }

    public static class Application
    {
        /// <summary>The engine's project Assets folder: here the stand-in's assets folder.</summary>
        public static string dataPath => EngineLoop.AssetsDir;
        public static string persistentDataPath => EngineLoop.DataDir;

        /// <summary>Version of the build: env GAME_VERSION, else 1.0.0.</summary>
        public static string version
        {
            get
            {
                string v = Environment.GetEnvironmentVariable("GAME_VERSION");
                return string.IsNullOrEmpty(v) ? "1.0.0" : v;
            }
        }

        public static RuntimePlatform platform => RuntimePlatform.Android;
        public static bool isPlaying => true;
        public static int targetFrameRate { get; set; } = -1;

        public static void Quit() => Quit(0);

        public static void Quit(int exitCode)
        {
            if (EngineLoop.QuitRequested) return;
            EngineLoop.QuitRequested = true;
            Debug.Log("Application.Quit(" + exitCode + ")");
            EngineLoop.SendQuit();
            PlayerPrefs.Save();
        }
    }

    public static class QualitySettings
    {
        public static float shadowDistance { get; set; } = 50f;
    }
}
