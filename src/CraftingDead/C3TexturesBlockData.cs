/*
 * Supplies UVs for a full cube with separate textures for its top, its bottom and its sides. The
 * constructor precomputes four UV corners for each of the three textures into one twelve-entry
 * array. FaceUVs copies the block of four that matches the face direction. TexturePosition makes
 * the same direction-to-texture choice but logs a warning on every call.
 */
using UnityEngine;

namespace CraftingDead
{
    public sealed class C3TexturesBlockData : CFullBlockData
    {
        private CPosition2 upTex;
        private CPosition2 sideTex;
        private CPosition2 downTex;
        private CPosition2 spritePos;
        /// <summary>
        /// Three blocks of four corners: indices 0 to 3 for upTex, 4 to 7 for sideTex and 8 to 11
        /// for downTex, each ordered bottom-left, top-left, top-right, bottom-right.
        /// </summary>
        private Vector2 [] cachedTexPos;

        public C3TexturesBlockData(CPosition2 pUpTex, CPosition2 pSideTex, CPosition2 pDownTex, CPosition2 pSpritePos, SBlockInfo pBlockInfo)
        {
            upTex = pUpTex;
            sideTex = pSideTex;
            downTex = pDownTex;
            spritePos = pSpritePos;
            maxHealth = pBlockInfo.maxHealth;
            hasBoxCollider = pBlockInfo.hasBoxCollider;
            hasMeshCollider = pBlockInfo.hasMeshCollider;
            hasSameColliderGeometry = pBlockInfo.hasSameColliderGeometry;
            hasEmptySpaces = pBlockInfo.transparent;
            containsAlpha = pBlockInfo.containsAlpha;
            range = pBlockInfo.range;

            cachedTexPos = new Vector2[12];

            // Up cell (1, 0) becomes (0.0625, 0), and the other corners add 0.0625 in y, in both x
            // and y, and in x.
            Vector2 cachedTexPosTemp = pUpTex.ToVector2() * 0.0625f;
            cachedTexPos[0] = cachedTexPosTemp;
            cachedTexPos[1] = new Vector2 () {x = cachedTexPosTemp.x, y = cachedTexPosTemp.y + 0.0625f};
            cachedTexPos[2] = new Vector2 () {x = cachedTexPosTemp.x + 0.0625f, y = cachedTexPosTemp.y + 0.0625f};
            cachedTexPos[3] = new Vector2 () {x = cachedTexPosTemp.x + 0.0625f, y = cachedTexPosTemp.y};

            Vector2 cachedTexPosTemp2 = pSideTex.ToVector2() * 0.0625f;
            cachedTexPos[4] = cachedTexPosTemp2;
            cachedTexPos[5] = new Vector2 () {x = cachedTexPosTemp2.x, y = cachedTexPosTemp2.y + 0.0625f};
            cachedTexPos[6] = new Vector2 () {x = cachedTexPosTemp2.x + 0.0625f, y = cachedTexPosTemp2.y + 0.0625f};
            cachedTexPos[7] = new Vector2 () {x = cachedTexPosTemp2.x + 0.0625f, y = cachedTexPosTemp2.y};

            Vector2 cachedTexPosTemp3 = pDownTex.ToVector2() * 0.0625f;
            cachedTexPos[8] = cachedTexPosTemp3;
            cachedTexPos[9] = new Vector2 () {x = cachedTexPosTemp3.x, y = cachedTexPosTemp3.y + 0.0625f};
            cachedTexPos[10] = new Vector2 () {x = cachedTexPosTemp3.x + 0.0625f, y = cachedTexPosTemp3.y + 0.0625f};
            cachedTexPos[11] = new Vector2 () {x = cachedTexPosTemp3.x + 0.0625f, y = cachedTexPosTemp3.y};
        }

        /// <summary>
        /// The texture rectangle uses the side cell, not the top or bottom.
        /// </summary>
        protected override Rect texRect {
            get {
                Vector2 pos = new Vector2 (sideTex.x * 0.0625f, sideTex.y * 0.0625f);
                return new Rect (pos, Vector2.one * 0.0625f);
            }
        }
        protected override Rect spriteRect {
            get {
                Vector2 pos = new Vector2 (spritePos.x * 0.0625f, spritePos.y * 0.0625f);
                return new Rect (pos, Vector2.one * 0.0625f);
            }
        }

        protected override CPosition2 TexturePosition(EDirection pDirection)
        {
            // Up and Down return their own cells; every other direction gets sideTex.
            Debug.LogWarning ("Using non-optimized TexturePosition()");
            switch (pDirection) {
                case EDirection.Up: return upTex;
                case EDirection.Down: return downTex;
            }
            return sideTex;
        }

        /// <summary>
        /// Up reads indices 0 to 3 and Down reads 8 to 11. The default case gives every other
        /// direction the side corners 4 to 7, so all four out parameters are assigned on each path.
        /// </summary>
        public override void FaceUVs(EDirection pDirection, out Vector2 pUV1, out Vector2 pUV2, out Vector2 pUV3, out Vector2 pUV4)
        {
            switch(pDirection)
            {
                case EDirection.Up:
                    pUV1 = cachedTexPos[0];
                    pUV2 = cachedTexPos[1];
                    pUV3 = cachedTexPos[2];
                    pUV4 = cachedTexPos[3];
                break;

                case EDirection.Down:
                    pUV1 = cachedTexPos[8];
                    pUV2 = cachedTexPos[9];
                    pUV3 = cachedTexPos[10];
                    pUV4 = cachedTexPos[11];
                break;

                default:
                    pUV1 = cachedTexPos[4];
                    pUV2 = cachedTexPos[5];
                    pUV3 = cachedTexPos[6];
                    pUV4 = cachedTexPos[7];
                break;
            }
        }
    }
}
