// Stand-in for UnityEngine.Application (Unity engine): the player's folders, platform and quit.
using System;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16 }

    public static class Application
    {
        static string s_Data;

        /// <summary>The folder the host runs from; data, persistent and streaming folders lie under it unless the host sets them.</summary>
        public static string dataPath
        {
            get { return s_Data ?? (s_Data = Path.Combine(AppContext.BaseDirectory, "Data")); }
            set { s_Data = value; }
        }
        static string s_Persistent;
        public static string persistentDataPath
        {
            get { string p = s_Persistent ?? Environment.GetEnvironmentVariable("GAME_PERSISTENT_PATH") ?? Path.Combine(AppContext.BaseDirectory, "Persistent"); Directory.CreateDirectory(p); return p; }
            set { s_Persistent = value; }
        }
        public static string streamingAssetsPath { get { return Path.Combine(dataPath, "StreamingAssets"); } }
        public static string temporaryCachePath { get { return Path.GetTempPath(); } }
        /// <summary>
        /// Settable here and LinuxPlayer unless the host sets it; in Unity, platform is read-only
        /// and reports the platform the player runs on.
        /// </summary>
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.LinuxPlayer;
        public static bool isEditor { get { return false; } }
        public static bool isPlaying { get { return true; } }
        public static bool isMobilePlatform { get { return platform == RuntimePlatform.Android || platform == RuntimePlatform.IPhonePlayer; } }
        public static string version { get; set; } = "1.0.0";
        public static int targetFrameRate { get; set; } = -1;
        public static bool runInBackground { get; set; }
        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;
        public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }

        public static void Quit() { EngineHost.QuitRequested = true; }
        /// <summary>
        /// Only logs the URL in this stub, where Unity opens it.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }
    }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
    public enum SystemLanguage { Chinese = 6, English = 10, Japanese = 22, ChineseSimplified = 40, ChineseTraditional = 41, Unknown = 42 }
}
