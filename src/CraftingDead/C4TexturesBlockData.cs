/*
 * Supplies textures for a full cube with its own cells for top, bottom and front, while the
 * remaining sides share one side cell. TexturePosition picks the cell per direction, and texRect
 * shows the front cell.
 */
using UnityEngine;

namespace CraftingDead
{
    public sealed class C4TexturesBlockData : CFullBlockData
    {
        private CPosition2 upTex;
        private CPosition2 downTex;
        private CPosition2 frontTex;
        private CPosition2 sideTex;
        private CPosition2 spritePos;

        /// <summary>
        /// Arguments arrive as up, down, front, side, then sprite; swapping two of them puts the
        /// wrong cell on a face without any error.
        /// </summary>
        public C4TexturesBlockData(CPosition2 pUpTex, CPosition2 pDownText, CPosition2 pFrontTex, CPosition2 pSideTex, CPosition2 pSpritePos, SBlockInfo pBlockInfo)
        {
            upTex = pUpTex;
            downTex = pDownText;
            frontTex = pFrontTex;
            sideTex = pSideTex;
            spritePos = pSpritePos;
            maxHealth = pBlockInfo.maxHealth;
            hasBoxCollider = pBlockInfo.hasBoxCollider;
            hasMeshCollider = pBlockInfo.hasMeshCollider;
            hasSameColliderGeometry = pBlockInfo.hasSameColliderGeometry;
            hasEmptySpaces = pBlockInfo.transparent;
            containsAlpha = pBlockInfo.containsAlpha;
            range = pBlockInfo.range;
        }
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
        /// Up, Down and Front pick their own cells; any other direction, such as Back, Left or
        /// Right, falls through to sideTex.
        /// </summary>
        protected override CPosition2 TexturePosition(EDirection pDirection)
        {
            switch (pDirection) {
                case EDirection.Up: return upTex;
                case EDirection.Down: return downTex;
                case EDirection.Front: return frontTex;
            }
            return sideTex;
        }
    }
}
