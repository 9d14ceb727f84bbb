namespace CraftingDead
{
    /// <summary>
    /// Definition of the fence: its six models, by how many neighbours it joins. CFenceUtility
    /// tells the models apart by reference, so each must be its own object.
    /// </summary>
    public class CObjectFenceData : CObjectBlockData
    {
        public CGameObjectComponent NoSide;
        public CGameObjectComponent OneSide;
        public CGameObjectComponent TwoSide;
        public CGameObjectComponent TwoSide90;
        public CGameObjectComponent ThreeSide;
        public CGameObjectComponent FourSide;

        public CObjectFenceData(CPosition2 pSpritePos, SBlockInfo pBlockInfo) : base(pSpritePos, pBlockInfo, CPosition3.zero)
        {
        }
    }
}
