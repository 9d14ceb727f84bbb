using UnityEngine;

namespace CraftingDead
{
    /// <summary>
    /// Definition of an object block drawn by its own model (doors, bed, flag, ...), which may
    /// take several cells: blockPositions[0] is the parent's offset, the rest are the parts'.
    /// It adds no faces to the chunk mesh; its tile is only the icon.
    /// </summary>
    public class CObjectBlockData : CBlockDataBase
    {
        public CPosition3[] blockPositions;

        /// <summary>
        /// What the block shows; the fence picks one of its six models instead.
        /// </summary>
        public CGameObjectComponent model;

        private CPosition2 spritePos;

        public CObjectBlockData(CPosition2 pSpritePos, SBlockInfo pBlockInfo, params CPosition3[] pBlockPositions)
        {
            spritePos = pSpritePos;
            blockPositions = pBlockPositions;
            maxHealth = pBlockInfo.maxHealth;
            hasBoxCollider = pBlockInfo.hasBoxCollider;
            hasMeshCollider = pBlockInfo.hasMeshCollider;
            hasSameColliderGeometry = pBlockInfo.hasSameColliderGeometry;
            hasEmptySpaces = pBlockInfo.transparent;
            containsAlpha = pBlockInfo.containsAlpha;
            range = pBlockInfo.range;
        }

        protected override Rect texRect
        {
            get { return spriteRect; }
        }

        protected override Rect spriteRect
        {
            get
            {
                Vector2 pos = new Vector2(spritePos.x * 0.0625f, spritePos.y * 0.0625f);
                return new Rect(pos, Vector2.one * 0.0625f);
            }
        }

        protected override CPosition2 TexturePosition(EDirection pDirection)
        {
            return spritePos;
        }
    }
}
