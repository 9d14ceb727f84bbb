// Stand-in for Unity's AnimatorStateInfo: the state an Animator layer is in (the one last played).
namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        private readonly int nameHash;
        private readonly float time;

        internal AnimatorStateInfo(string name, float normalizedTime)
        {
            nameHash = Hash(name);
            time = normalizedTime;
        }

        public int shortNameHash { get { return nameHash; } }
        public float normalizedTime { get { return time; } }

        public bool IsName(string name) { return nameHash != 0 && Hash(name) == nameHash; }

        /// <summary>A stable hash of a name (FNV-1a), standing in for Animator.StringToHash.</summary>
        internal static int Hash(string name)
        {
            if (string.IsNullOrEmpty(name)) return 0;
            unchecked
            {
                uint h = 2166136261;
                foreach (char c in name) h = (h ^ c) * 16777619;
                return (int)h;
            }
        }
    }
}
