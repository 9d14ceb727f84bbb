namespace CraftingDead
{
    /// <summary>
    /// Definition of the fence: its six models, by how many neighbours it joins.
    /// </summary>
    public class CObjectFenceData : CObjectBlockData
    {
        public CGameObjectComponent NoSide;
        public CGameObjectComponent OneSide;
        public CGameObjectComponent TwoSide;
        public CGameObjectComponent TwoSide90;
        public CGameObjectComponent ThreeSide;
        public CGameObjectComponent FourSide;
    }
}
