// Stand-in for Unity's UI.Outline: an outline effect on a graphic (plain values).
namespace UnityEngine.UI
{
    public class Outline : Shadow
    {
    }
}
