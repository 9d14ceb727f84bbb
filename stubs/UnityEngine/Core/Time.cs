// Stand-in for Unity's UnityEngine.Time: simulated time, advanced by the host a fixed step each frame.
namespace UnityEngine
{
    public static class Time
    {
        internal static float frameTime;
        internal static float scaledDelta;
        internal static bool inFixed;

        public static float time { get; internal set; }
        public static float unscaledTime { get; internal set; }
        /// <summary>
        /// Here this equals unscaledTime, so it stays fixed within a frame; Unity reads the real
        /// clock, which advances during a frame.
        /// </summary>
        public static float realtimeSinceStartup { get { return unscaledTime; } }
        internal static float levelLoadTime;
        public static float deltaTime { get { return inFixed ? fixedDeltaTime : scaledDelta; } }
        public static float unscaledDeltaTime { get { return frameTime; } }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float fixedTime { get; internal set; }
        public static float maximumDeltaTime { get; set; } = 0.3333333f;
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; internal set; }
    }
}
