// Stand-in for UnityEngine's Application and RuntimePlatform (Unity is not available here).
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        /// Not one of Unity's values: the machine this stand-in runs on.
        Other = 0,
        Android = 11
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

        public static RuntimePlatform platform => RuntimePlatform.Other;
    }
}
