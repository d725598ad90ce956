// Stand-in of the Unity engine (UnityEngine): the screen and the device, as fixed plain values of this machine.
using System;

namespace UnityEngine
{
    public static class Screen
    {
        /// <summary>
        /// Unity reports the current screen or window size; here it is always 1280 by 720, and dpi
        /// is always 96, whatever the window.
        /// </summary>
        public static int width
        {
            get { return 1280; }
        }

        public static int height
        {
            get { return 720; }
        }

        public static float dpi
        {
            get { return 96f; }
        }
    }

    public static class SystemInfo
    {
        /// <summary>
        /// Fixed figures here; Unity reads the machine's real memory sizes.
        /// </summary>
        public static int systemMemorySize
        {
            get { return 2048; }
        }

        public static int graphicsMemorySize
        {
            get { return 512; }
        }

        public static string graphicsDeviceName
        {
            get { return "UnityPlayer stand-in (no renderer)"; }
        }

        public static string graphicsDeviceVersion
        {
            get { return "none"; }
        }

        public static string operatingSystem
        {
            get { return Environment.OSVersion.ToString(); }
        }

        public static string deviceModel
        {
            get { return "UnityPlayer stand-in"; }
        }

        public static string processorType
        {
            get { return Environment.Is64BitProcess ? "x64" : "x86"; }
        }

        public static int processorCount
        {
            get { return Environment.ProcessorCount; }
        }

        // Stable for this machine and user.
        public static string deviceUniqueIdentifier
        {
            get
            {
                uint hash = 2166136261;
                foreach (char c in Environment.MachineName + "/" + Environment.UserName)
                    hash = (hash ^ c) * 16777619;
                return hash.ToString("x8");
            }
        }
    }
}
