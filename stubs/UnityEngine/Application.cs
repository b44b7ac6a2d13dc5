// Part of the engine stand-in: Application (paths, platform, language, levels, quit, log callback).
using System;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        internal static LogCallback logCallback;
        static string pendingLevel;

        /// <summary>`data/` of the working directory, or env UNITY_DATA_PATH.</summary>
        public static string dataPath
        {
            get { return Environment.GetEnvironmentVariable("UNITY_DATA_PATH") ?? Path.Combine(Environment.CurrentDirectory, "data"); }
        }

        /// <summary>`persistent/` of the working directory, or env UNITY_PERSISTENT_PATH; created when read.</summary>
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_PATH") ?? Path.Combine(Environment.CurrentDirectory, "persistent");
                Directory.CreateDirectory(path);
                return path;
            }
        }

        /// <summary>WindowsPlayer, unless env UNITY_PLATFORM names another.</summary>
        public static RuntimePlatform platform
        {
            get
            {
                RuntimePlatform p;
                string name = Environment.GetEnvironmentVariable("UNITY_PLATFORM");
                return name != null && Enum.TryParse(name, out p) ? p : RuntimePlatform.WindowsPlayer;
            }
        }

        public static bool isEditor { get { return false; } }

        /// <summary>The machine's UI language when the enum has it, else English.</summary>
        public static SystemLanguage systemLanguage
        {
            get
            {
                CultureInfo c = CultureInfo.CurrentUICulture;
                while (!c.IsNeutralCulture && c.Parent != CultureInfo.InvariantCulture && c.Parent != c) c = c.Parent;
                string name = c.EnglishName.Split(' ')[0];
                SystemLanguage lang;
                return Enum.TryParse(name, out lang) && Enum.IsDefined(typeof(SystemLanguage), lang) ? lang : SystemLanguage.English;
            }
        }

        public static string loadedLevelName { get; private set; } = "";
        public static int loadedLevel { get; private set; }

        public static void OpenURL(string url) { StandIn.OpenedUrls.Add(url); }

        public static void RegisterLogCallback(LogCallback handler) { logCallback = handler; }

        /// <summary>Flags the quit for the host, saves the prefs and sends OnApplicationQuit.</summary>
        public static void Quit()
        {
            StandIn.QuitRequested = true;
            foreach (MonoBehaviour mb in StandIn.Behaviours()) Messages.Call(mb, "OnApplicationQuit");
            PlayerPrefs.Save();
        }

        public static void LoadLevel(int index)
        {
            LoadLevel(index < StandIn.Levels.Count ? StandIn.Levels[index] : index.ToString());
        }

        /// <summary>Within a frame the load happens at its end; between frames at once.</summary>
        public static void LoadLevel(string name)
        {
            pendingLevel = name;
            if (!StandIn.InFrame) DoPendingLoad();
        }

        internal static void DoPendingLoad()
        {
            if (pendingLevel == null) return;
            string name = pendingLevel;
            pendingLevel = null;
            foreach (GameObject go in Object.sceneObjects.ToArray())
                if (go.transform.parent == null && !go.keepOnLoad) Object.DestroyNow(go);
            loadedLevelName = name;
            loadedLevel = LevelIndex(name);
            if (StandIn.BuildLevel != null) StandIn.BuildLevel(name);
            foreach (MonoBehaviour mb in StandIn.Behaviours())
                if (!mb.destroyed) Messages.Call(mb, "OnLevelWasLoaded", loadedLevel, true);
        }

        static int LevelIndex(string name)
        {
            if (!StandIn.Levels.Contains(name)) StandIn.Levels.Add(name);
            return StandIn.Levels.IndexOf(name);
        }

        /// <summary>Adds the level's objects (through StandIn.BuildLevel) after a couple of frames.</summary>
        public static AsyncOperation LoadLevelAdditiveAsync(string levelName)
        {
            LevelIndex(levelName);
            return AsyncOperation.Later(() => { if (StandIn.BuildLevel != null) StandIn.BuildLevel(levelName); });
        }

        /// <summary>Writes a blank PNG of the screen's size.</summary>
        public static void CaptureScreenshot(string filename)
        {
            Texture2D shot = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
            string dir = Path.GetDirectoryName(Path.GetFullPath(filename));
            Directory.CreateDirectory(dir);
            File.WriteAllBytes(filename, shot.EncodeToPNG());
        }

        internal static void Reset()
        {
            pendingLevel = null;
            loadedLevelName = "";
            loadedLevel = 0;
        }
    }
}
