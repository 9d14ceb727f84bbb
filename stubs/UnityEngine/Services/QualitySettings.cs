// Stand-in for Unity's QualitySettings: the default quality levels and a few of their settings.
namespace UnityEngine
{
    public static class QualitySettings
    {
        private static readonly string[] levelNames = { "Very Low", "Low", "Medium", "High", "Very High", "Ultra" };
        private static int level = levelNames.Length - 1;
    }
}
