// Stand-in for UnityEngine's Application and RuntimePlatform (Unity is not available here).
using System;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXPlayer = 1,
        WindowsPlayer = 2,
        Android = 11,
        LinuxPlayer = 13
    }

    public static class Application
    {
        private static string persistentPath;

        /// Where saved data lives; the host may set it (a folder under the system temp path until then).
        public static string persistentDataPath
        {
            get => persistentPath ?? Path.Combine(Path.GetTempPath(), "UnityStandIn", "persistent");
            set
            {
                persistentPath = value;
                PlayerPrefs.Reload();
            }
        }

        public static RuntimePlatform platform
        {
            get
            {
                if (OperatingSystem.IsWindows())
                {
                    return RuntimePlatform.WindowsPlayer;
                }
                if (OperatingSystem.IsMacOS())
                {
                    return RuntimePlatform.OSXPlayer;
                }
                return RuntimePlatform.LinuxPlayer;
            }
        }
    }
}
