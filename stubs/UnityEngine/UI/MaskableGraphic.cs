// Stand-in for Unity's UI.MaskableGraphic: a Graphic that a Mask may clip.
namespace UnityEngine.UI
{
    public abstract class MaskableGraphic : Graphic
    {
        [SerializeField] private bool m_Maskable = true;
    }
}
