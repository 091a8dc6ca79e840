// Part of the stand-in for the Unity engine: Screen, a fixed landscape phone screen unless a script sets it.
namespace UnityEngine
{
    public static class Screen
    {
        internal static int screenWidth = 1280;
        internal static int screenHeight = 720;

        public static int width
        {
            get { return screenWidth; }
        }

        public static int height
        {
            get { return screenHeight; }
        }

        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;

        public static void SetResolution(int width, int height, bool fullscreen, int preferredRefreshRate)
        {
            screenWidth = width;
            screenHeight = height;
        }
    }

    public sealed class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }
}
