// Stand-in for UnityEngine's Screen: a fixed 1080x1920 screen (Unity is not available here).
namespace UnityEngine
{
    public static class Screen
    {
        public static int width { get; } = 1080;

        public static int height { get; } = 1920;

        /// The whole screen: this stand-in has no notch or rounded corners.
        public static Rect safeArea => new Rect(0f, 0f, width, height);
    }
}
