using UnityEngine;

namespace CodeBase.CommonCode
{
    /// <summary>
    /// Keeps Android Java handles in static fields, so every caller shares one unityPlayer,
    /// activity and vibrator reference.
    /// </summary>
    public static class VibrationController
    {
        public static AndroidJavaClass unityPlayer;
        public static AndroidJavaObject currentActivity;
        public static AndroidJavaObject vibrator;
        public static long[] ExplosionPattern;
        public static bool CanVibration { get; set; }

        public static void Vibrate()
        {
        }

        public static void Vibrate(long milliseconds)
        {
        }

        public static void Vibrate(long[] pattern, int repeat)
        {
        }

        /// <summary>
        /// Answers from the isAndroid platform check alone, not by querying the vibrator object.
        /// </summary>
        public static bool HasVibrator()
        {
            return isAndroid();
        }

        public static void Cancel()
        {
        }

        private static bool isAndroid()
        {
            return false;
        }

        static VibrationController()
        {
        }
    }
}
