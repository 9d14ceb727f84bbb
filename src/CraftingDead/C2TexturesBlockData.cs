/*
 * Supplies textures for a full cube whose front face uses one atlas cell while all other faces
 * share a second cell. The face cell is chosen per direction by TexturePosition, and texRect shows
 * the front cell.
 */
using UnityEngine;

namespace CraftingDead
{
    public sealed class C2TexturesBlockData : CFullBlockData
    {
        private CPosition2 frontTex;
        private CPosition2 otherTex;
        private CPosition2 spritePos;

        public C2TexturesBlockData(CPosition2 pFrontTex, CPosition2 pOtherTex, CPosition2 pSpritePos, SBlockInfo pBlockInfo)
        {
            frontTex = pFrontTex;
            otherTex = pOtherTex;
            spritePos = pSpritePos;
            maxHealth = pBlockInfo.maxHealth;
            hasBoxCollider = pBlockInfo.hasBoxCollider;
            hasMeshCollider = pBlockInfo.hasMeshCollider;
            hasSameColliderGeometry = pBlockInfo.hasSameColliderGeometry;
            hasEmptySpaces = pBlockInfo.transparent;
            containsAlpha = pBlockInfo.containsAlpha;
            range = pBlockInfo.range;
        }
        /// <summary>
        /// The block's texture rectangle is built from the front cell, not from otherTex.
        /// </summary>
        protected override Rect texRect {
            get {
                Vector2 pos = new Vector2 (frontTex.x * 0.0625f, frontTex.y * 0.0625f);
                return new Rect (pos, Vector2.one * 0.0625f);
            }
        }
        protected override Rect spriteRect {
            get {
                Vector2 pos = new Vector2 (spritePos.x * 0.0625f, spritePos.y * 0.0625f);
                return new Rect (pos, Vector2.one * 0.0625f);
            }
        }

        /// <summary>
        /// Only EDirection.Front selects frontTex; every other direction value falls through to
        /// otherTex.
        /// </summary>
        protected override CPosition2 TexturePosition(EDirection pDirection)
        {
            if(pDirection == EDirection.Front) return frontTex;
            return otherTex;
        }
    }
}
