// Stand-in for the Unity engine: Application (platform, paths, scene loads through a registry of scene builders, quit).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16 }
    public enum NetworkReachability { NotReachable = 0, ReachableViaCarrierDataNetwork = 1, ReachableViaLocalAreaNetwork = 2 }
    public enum SystemLanguage
    {
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese, Finnish, French, German,
        Greek, Hebrew, Hugarian, Icelandic, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian,
        SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown,
        Hungarian = Hugarian
    }

    public static class Application
    {
        /// <summary>Scene name -> builder creating that scene's root objects; filled by the start program and tests.</summary>
        public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        /// <summary>Scene names by build index (LoadLevel(int), loadedLevel, levelCount).</summary>
        public static readonly List<string> levelNames = new List<string>();
        /// <summary>Folder under which the data paths live (default: a folder in the system temp folder).</summary>
        public static string rootFolder = Path.Combine(Path.GetTempPath(), "unity-standin");

        public static string loadedLevelName { get; private set; } = "";
        public static int loadedLevel { get; private set; } = -1;
        public static int levelCount => levelNames.Count;
        public static bool isLoadingLevel => Engine.pendingLevel != null;
        internal static void SetLoaded(string name) { loadedLevelName = name; loadedLevel = levelNames.IndexOf(name); }

        public static void LoadLevel(string name) => Engine.RequestLevel(name, false, null);
        public static void LoadLevel(int index) => LoadLevel(NameOf(index));
        public static void LoadLevelAdditive(string name) => Engine.RequestLevel(name, true, null);
        public static void LoadLevelAdditive(int index) => LoadLevelAdditive(NameOf(index));
        public static AsyncOperation LoadLevelAsync(string name) { var op = new AsyncOperation(); Engine.RequestLevel(name, false, op); return op; }
        public static AsyncOperation LoadLevelAsync(int index) => LoadLevelAsync(NameOf(index));
        static string NameOf(int i) => i >= 0 && i < levelNames.Count ? levelNames[i] : "#" + i;

        public static void Quit() { Debug.Log("Application.Quit"); PlayerPrefs.Save(); Engine.quit = true; }
        public static bool isPlaying => true;
        public static bool isEditor => false;
        /// <summary>
        /// These values are settable in this stub so that a start program or test can pick them.
        /// Unity's Application exposes them read-only, with values taken from the device and the
        /// build.
        /// </summary>
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.Android;
        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static string version { get; set; } = "1.0.0";
        public static string bundleIdentifier { get; set; } = "com.golf.client";
        public static int targetFrameRate { get; set; } = -1;
        public static bool runInBackground { get; set; }

        /// <summary>
        /// Each read of a path property creates its folder under rootFolder if it is missing.
        /// Unity's paths point to fixed, platform-specific places.
        /// </summary>
        static string Dir(params string[] parts) { var p = Path.Combine(rootFolder, Path.Combine(parts)); Directory.CreateDirectory(p); return p; }
        public static string persistentDataPath => Dir("persistent");
        public static string temporaryCachePath => Dir("cache");
        public static string dataPath => Dir("data");
        public static string streamingAssetsPath => Dir("data", "StreamingAssets");

        /// <summary>
        /// This stub only writes the URL to the log. Unity hands the URL to the system, which opens
        /// it in the browser or the matching app.
        /// </summary>
        public static void OpenURL(string url) => Debug.Log("Application.OpenURL: " + url);
    }
}
