// Stand-in of the Unity engine (UnityEngine): the application; levels are loaded by PlayerLoop with the player's scenes.
using System;
using System.IO;

namespace UnityEngine
{
    public sealed class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        internal static LogCallback s_LogCallback;
        internal static bool s_QuitRequested;

        public static int targetFrameRate = -1;

        // The game's files ship beside the assemblies: Assets/Resources, Assets/StreamingAssets.
        internal static string dataPath
        {
            get { return Path.Combine(AppContext.BaseDirectory, "Assets"); }
        }

        public static string streamingAssetsPath
        {
            get { return Path.Combine(dataPath, "StreamingAssets"); }
        }

        public static string persistentDataPath
        {
            get { return Path.Combine(AppContext.BaseDirectory, "Persistent"); }
        }

        // This machine is on a local network.
        public static NetworkReachability internetReachability
        {
            get { return NetworkReachability.ReachableViaLocalAreaNetwork; }
        }

        public static AsyncOperation LoadLevelAsync(int index)
        {
            return PlayerLoop.RequestLevel(index, false);
        }

        public static AsyncOperation LoadLevelAdditiveAsync(string levelName)
        {
            return PlayerLoop.RequestLevel(PlayerLoop.LevelIndex(levelName), true);
        }

        public static void RegisterLogCallback(LogCallback handler)
        {
            s_LogCallback = handler;
        }

        // No browser here: the address goes to the log.
        public static void OpenURL(string url)
        {
            Console.WriteLine("OpenURL: " + url);
        }

        public static void Quit()
        {
            s_QuitRequested = true;
        }
    }

    public enum NetworkReachability
    {
        NotReachable = 0,
        ReachableViaCarrierDataNetwork = 1,
        ReachableViaLocalAreaNetwork = 2
    }
}
