// Stand-in for Unity's QualitySettings: the default quality levels and a few of their settings.
namespace UnityEngine
{
    public static class QualitySettings
    {
        private static readonly string[] levelNames = { "Very Low", "Low", "Medium", "High", "Very High", "Ultra" };
        private static int level = levelNames.Length - 1;

        public static string[] names { get { return (string[])levelNames.Clone(); } }
        public static float shadowDistance { get; set; } = 150f;
        public static int antiAliasing { get; set; }
        public static int vSyncCount { get; set; } = 1;
        public static int pixelLightCount { get; set; } = 4;

        public static int GetQualityLevel() { return level; }

        public static void SetQualityLevel(int index) { SetQualityLevel(index, true); }

        public static void SetQualityLevel(int index, bool applyExpensiveChanges)
        {
            level = Mathf.Clamp(index, 0, levelNames.Length - 1);
        }
    }
}
