// Stand-in for Unity's AudioListener: the ears of the scene, with the global volume and pause.
namespace UnityEngine
{
    public class AudioListener : Behaviour
    {
        public static float volume { get; set; } = 1f;
        public static bool pause { get; set; }
    }
}
