// Stand-in for Unity's RenderSettings: the scene's fog, ambient light and skybox values.
namespace UnityEngine
{
    public static class RenderSettings
    {
        public static Color fogColor { get; set; } = new Color(0.5f, 0.5f, 0.5f, 1f);
        public static float fogStartDistance { get; set; }
        public static float fogEndDistance { get; set; } = 300f;
        public static Color ambientSkyColor { get; set; } = new Color(0.212f, 0.227f, 0.259f, 1f);
    }
}
