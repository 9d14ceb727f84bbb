// Stand-in for Unity's AnimatorStateInfo: the state an Animator layer is in (the one last played).
namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        private readonly int nameHash;
        private readonly float time;
    }
}
