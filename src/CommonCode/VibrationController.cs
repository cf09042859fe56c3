/*
 * Drives the Android vibrator service through Unity's Java bridge behind static calls. On other
 * platforms these calls do nothing. The static constructor fetches the service once, and each
 * method checks the platform again before calling into Java.
 */
using UnityEngine;

namespace CodeBase.CommonCode
{
    public static class VibrationController
    {
        public static AndroidJavaClass unityPlayer;
        public static AndroidJavaObject currentActivity;
        public static AndroidJavaObject vibrator;
        public static long[] ExplosionPattern;
        public static bool CanVibration { get; set; }

        public static void Vibrate()
        {
            if (isAndroid())
                vibrator.Call("vibrate");
        }

        public static void Vibrate(long milliseconds)
        {
            if (isAndroid())
                vibrator.Call("vibrate", milliseconds);
        }

        /// <summary>
        /// Pattern holds alternating off and on durations in milliseconds, starting with an initial
        /// delay; repeat is the index to loop from, or -1 to play once.
        /// </summary>
        public static void Vibrate(long[] pattern, int repeat)
        {
            if (isAndroid())
                vibrator.Call("vibrate", pattern, repeat);
        }

        /// <summary>
        /// Reports only the platform, not whether the device has vibration hardware.
        /// </summary>
        public static bool HasVibrator()
        {
            return isAndroid();
        }

        public static void Cancel()
        {
            if (isAndroid())
                vibrator.Call("cancel");
        }

        private static bool isAndroid()
        {
            return Application.platform == RuntimePlatform.Android;
        }

        /// <summary>
        /// Takes the vibrator service from the current Android activity; elsewhere the handles stay
        /// null and every call does nothing.
        /// </summary>
        static VibrationController()
        {
            if (isAndroid())
            {
                unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
                // Android registers the vibrator under the system service name used here.
                vibrator = currentActivity.Call<AndroidJavaObject>("getSystemService", "vibrator");
            }
        }
    }
}
