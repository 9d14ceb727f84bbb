// Stand-in for Unity's Screen: a 1280x720 display that the host may resize.
namespace UnityEngine
{
    public static class Screen
    {
        /// <summary>
        /// The size is fixed here unless the host sets it. Unity reports the real display or window
        /// size.
        /// </summary>
        public static int width { get; internal set; } = 1280;
        public static int height { get; internal set; } = 720;
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;
        public static bool fullScreen { get; set; } = true;

        internal static void Reset()
        {
            width = 1280;
            height = 720;
            sleepTimeout = SleepTimeout.SystemSetting;
            orientation = ScreenOrientation.LandscapeLeft;
            fullScreen = true;
        }
    }
}
