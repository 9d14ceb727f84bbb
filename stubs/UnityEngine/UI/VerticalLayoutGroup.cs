// Stand-in for Unity's UI.VerticalLayoutGroup: lays children out in a column (plain values).
namespace UnityEngine.UI
{
    public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup
    {
    }
}
