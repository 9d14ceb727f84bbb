// Stand-in for Unity's UI.HorizontalLayoutGroup: lays children out in a row (plain values).
namespace UnityEngine.UI
{
    public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup
    {
    }
}
