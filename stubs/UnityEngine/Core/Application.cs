// Stand-in for Unity's engine (UnityEngine): Application (paths under EngineLoop's folders, version,
// platform, Quit), SystemInfo and QualitySettings keeping what the code sets.
using System;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXEditor = 0,
        OSXPlayer = 1,
        WindowsPlayer = 2,
        WindowsEditor = 7,
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13,
        LinuxEditor = 16,
        WebGLPlayer = 17,
    }

    public enum NetworkReachability
    {
        NotReachable = 0,
        ReachableViaCarrierDataNetwork = 1,
        ReachableViaLocalAreaNetwork = 2,
    }

    public enum SystemLanguage
    {
        Chinese = 6,
        English = 10,
        French = 14,
        German = 15,
        Japanese = 22,
        Korean = 23,
        Portuguese = 28,
        Russian = 30,
        Spanish = 34,
        Unknown = 42,
        ChineseSimplified = 40,
        ChineseTraditional = 41,
    }

    public enum ThreadPriority
    {
        Low = 0,
        BelowNormal = 1,
        Normal = 2,
        High = 4,
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public delegate void LowMemoryCallback();

        public static event LogCallback logMessageReceived;
        public static event LogCallback logMessageReceivedThreaded;
        public static event Action quitting;
        public static event Action<bool> focusChanged;
        public static event LowMemoryCallback lowMemory;

        internal static void RaiseLog(string condition, string stackTrace, LogType type)
        {
            logMessageReceived?.Invoke(condition, stackTrace, type);
            logMessageReceivedThreaded?.Invoke(condition, stackTrace, type);
        }

        /// <summary>The engine's project Assets folder: here the stand-in's assets folder.</summary>
        public static string dataPath => EngineLoop.AssetsDir;
        public static string persistentDataPath => EngineLoop.DataDir;
        public static string streamingAssetsPath => Path.Combine(EngineLoop.AssetsDir, "StreamingAssets");
        public static string temporaryCachePath
        {
            get
            {
                string p = Path.Combine(EngineLoop.DataDir, "cache");
                Directory.CreateDirectory(p);
                return p;
            }
        }

        /// <summary>Version of the build: env GAME_VERSION, else 1.0.0.</summary>
        public static string version
        {
            get
            {
                string v = Environment.GetEnvironmentVariable("GAME_VERSION");
                return string.IsNullOrEmpty(v) ? "1.0.0" : v;
            }
        }

        public static string unityVersion => "2021.3.0f1";
        public static string identifier => "com.game.app";
        public static string productName => "Game";
        public static string companyName => "Company";
        public static string buildGUID => "00000000000000000000000000000000";
        public static RuntimePlatform platform => RuntimePlatform.Android;
        public static bool isMobilePlatform => true;
        public static bool isEditor => false;
        public static bool isPlaying => true;
        public static bool isFocused => true;
        public static bool isBatchMode => true;
        public static bool genuine => true;
        public static SystemLanguage systemLanguage => SystemLanguage.English;
        public static NetworkReachability internetReachability => NetworkReachability.ReachableViaLocalAreaNetwork;
        public static int targetFrameRate { get; set; } = -1;
        public static bool runInBackground { get; set; }
        public static ThreadPriority backgroundLoadingPriority { get; set; } = ThreadPriority.Normal;

        public static void Quit() => Quit(0);

        public static void Quit(int exitCode)
        {
            if (EngineLoop.QuitRequested) return;
            EngineLoop.QuitRequested = true;
            Debug.Log("Application.Quit(" + exitCode + ")");
            EngineLoop.SendQuit();
            quitting?.Invoke();
            PlayerPrefs.Save();
        }

        public static void OpenURL(string url) => Debug.Log("Application.OpenURL: " + url);

        public static bool CanStreamedLevelBeLoaded(string levelName) => true;
        public static bool CanStreamedLevelBeLoaded(int levelIndex) => true;

        internal static void ResetEvents()
        {
            quitting = null;
            focusChanged = null;
            lowMemory = null;
        }

        internal static void RaiseFocus(bool focus) => focusChanged?.Invoke(focus);
        internal static void RaiseLowMemory() => lowMemory?.Invoke();
    }

    public enum DeviceType
    {
        Unknown = 0,
        Handheld = 1,
        Console = 2,
        Desktop = 3,
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier => "stand-in-device";
        public static string deviceModel => "StandIn";
        public static string deviceName => "StandIn";
        public static DeviceType deviceType => DeviceType.Handheld;
        public static string operatingSystem => Environment.OSVersion.ToString();
        public static int systemMemorySize => 4096;
        public static int graphicsMemorySize => 1024;
        public static int processorCount => Environment.ProcessorCount;
        public static string graphicsDeviceName => "StandIn";
        public static bool supportsVibration => false;
        public static int maxTextureSize => 4096;
    }

    public static class QualitySettings
    {
        public static float shadowDistance { get; set; } = 50f;
        public static int vSyncCount { get; set; }
        public static int antiAliasing { get; set; }
        public static int pixelLightCount { get; set; } = 4;
        public static int GetQualityLevel() => s_Level;
        public static void SetQualityLevel(int index) => s_Level = index;
        public static void SetQualityLevel(int index, bool applyExpensiveChanges) => s_Level = index;
        static int s_Level;
    }

    public static class Handheld
    {
        public static void Vibrate() { }
    }
}
