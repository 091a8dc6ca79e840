// Part of the stand-in for the Unity engine: Application (platform, scenes, data folder, URLs, quit, log callback).
using System;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        internal static LogCallback logCallback;

        /// <summary>
        /// Always Android, and isPlaying is always true, on whatever machine this runs; the engine
        /// reports the platform it actually runs on.
        /// </summary>
        public static RuntimePlatform platform
        {
            get { return RuntimePlatform.Android; }
        }

        public static bool isPlaying
        {
            get { return true; }
        }

        // GAME_DATA_DIR, or a folder "gamedata" under the current directory.
        public static string persistentDataPath
        {
            get
            {
                string dir = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
                if (string.IsNullOrEmpty(dir)) dir = Path.Combine(Directory.GetCurrentDirectory(), "gamedata");
                dir = Path.GetFullPath(dir);
                Directory.CreateDirectory(dir);
                return dir;
            }
        }

        /// <summary>
        /// Always the local network, so scripts never see the device offline; the engine reports
        /// the real connection.
        /// </summary>
        public static NetworkReachability internetReachability
        {
            get { return NetworkReachability.ReachableViaLocalAreaNetwork; }
        }

        public static int loadedLevel
        {
            get { return Engine.loadedLevel; }
        }

        public static string loadedLevelName
        {
            get { return Engine.loadedLevelName; }
        }

        public static void LoadLevel(int index)
        {
            Engine.RequestLoad(index);
        }

        public static void LoadLevel(string name)
        {
            int index = Engine.SceneIndex(name);
            if (index < 0) Debug.LogError("Scene '" + name + "' couldn't be loaded because it is not in the scenes the host gave.");
            else Engine.RequestLoad(index);
        }

        public static AsyncOperation LoadLevelAsync(int index)
        {
            return Engine.RequestLoadAsync(index);
        }

        public static void OpenURL(string url)
        {
            Console.Out.WriteLine("[OpenURL] " + url);
        }

        /// <summary>
        /// Only prints the filename and ignores superSize; unlike the engine, it writes no image
        /// file.
        /// </summary>
        public static void CaptureScreenshot(string filename, int superSize)
        {
            Console.Out.WriteLine("[CaptureScreenshot] " + filename);
        }

        public static void Quit()
        {
            Console.Out.WriteLine("[Quit]");
            if (!Engine.quitRequested) Lifecycle.SendToAll("OnApplicationQuit");
            Engine.quitRequested = true;
        }

        public static void RegisterLogCallback(LogCallback handler)
        {
            logCallback = handler;
        }
    }

    public enum RuntimePlatform
    {
        WindowsPlayer = 2,
        WindowsEditor = 7,
        Android = 11
    }

    public enum NetworkReachability
    {
        NotReachable = 0,
        ReachableViaCarrierDataNetwork = 1,
        ReachableViaLocalAreaNetwork = 2
    }

    public sealed class AsyncOperation : YieldInstruction
    {
        internal float progressValue;

        internal AsyncOperation()
        {
        }

        internal bool isDone { get; set; }

        public float progress
        {
            get { return progressValue; }
        }
    }
}
