/*
 * Supplies textures for a full cube with a separate atlas cell for each of its six sides.
 * TexturePosition chooses the cell per face. texRect shows the front cell and spriteRect the
 * sprite cell, both scaled by 0.0625 per cell.
 */
using UnityEngine;

namespace CraftingDead
{
    public sealed class C6TexturesBlockData : CFullBlockData
    {
        private CPosition2 upTex;
        private CPosition2 downTex;
        private CPosition2 frontTex;
        private CPosition2 backTex;
        private CPosition2 rightTex;
        private CPosition2 leftTex;
        private CPosition2 spritePos;

        /// <summary>
        /// Parameters come as up, down, front, back, left, right, sprite, while the fields declare
        /// right before left. Each field is assigned by name, so only the parameter order matters
        /// to callers.
        /// </summary>
        public C6TexturesBlockData(CPosition2 pUpTex, CPosition2 pDownText, CPosition2 pFrontTex, 
            CPosition2 pBackTex, CPosition2 pLeftText, CPosition2 pRightTex, CPosition2 pSpriteTex, SBlockInfo pBlockInfo)
        {
            upTex = pUpTex;
            downTex = pDownText;
            frontTex = pFrontTex;
            backTex = pBackTex;
            leftTex = pLeftText;
            rightTex = pRightTex;
            spritePos = pSpriteTex;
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
        /// Maps each of the six named directions to its own cell. A value outside those six returns
        /// CPosition2.zero instead of throwing.
        /// </summary>
        protected override CPosition2 TexturePosition(EDirection pDirection)
        {
            switch (pDirection) {
                case EDirection.Up: return upTex;
                case EDirection.Down: return downTex;
                case EDirection.Front: return frontTex;
                case EDirection.Back: return backTex;
                case EDirection.Left: return leftTex;
                case EDirection.Right: return rightTex;
            }
            return CPosition2.zero;
        }
    }
}
