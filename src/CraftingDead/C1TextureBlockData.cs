/*
 * Supplies UVs for a full cube that shows one atlas texture on every side. The constructor
 * computes the texture's four UV corners once. The FaceUVs override hands those same four values
 * to every face regardless of direction, so each per-face lookup is four array reads.
 */
using UnityEngine;

namespace CraftingDead
{
    public sealed class C1TextureBlockData : CFullBlockData
    {
        private CPosition2 texPos;
        private CPosition2 spritePos;
        /// <summary>
        /// Four UV corners of texPos, ordered bottom-left, top-left, top-right, bottom-right, with
        /// x to the right and y up.
        /// </summary>
        private Vector2[] cachedTexPos;

        public C1TextureBlockData(CPosition2 pTexPos, CPosition2 pSpritePos, SBlockInfo pBlockInfo)
        {
            texPos = pTexPos;
            spritePos = pSpritePos;
            maxHealth = pBlockInfo.maxHealth;
            hasBoxCollider = pBlockInfo.hasBoxCollider;
            hasMeshCollider = pBlockInfo.hasMeshCollider;
            hasSameColliderGeometry = pBlockInfo.hasSameColliderGeometry;
            hasEmptySpaces = pBlockInfo.transparent;
            containsAlpha = pBlockInfo.containsAlpha;
            range = pBlockInfo.range;

            // Cell (2, 3) starts at (0.125, 0.1875). The other corners add 0.0625, giving (0.125,
            // 0.25), (0.1875, 0.25) and (0.1875, 0.1875).
            Vector2 cachedTexPosTemp = pTexPos.ToVector2() * 0.0625f;
            cachedTexPos = new Vector2[4];
            cachedTexPos[0] = cachedTexPosTemp;
            cachedTexPos[1] = new Vector2 () {x = cachedTexPosTemp.x, y = cachedTexPosTemp.y + 0.0625f};
            cachedTexPos[2] = new Vector2 () {x = cachedTexPosTemp.x + 0.0625f, y = cachedTexPosTemp.y + 0.0625f};
            cachedTexPos[3] = new Vector2 () {x = cachedTexPosTemp.x + 0.0625f, y = cachedTexPosTemp.y};
        }

        protected override Rect texRect {
            get {
                Vector2 pos = new Vector2 (texPos.x * 0.0625f, texPos.y * 0.0625f);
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
        /// Still returns texPos but logs a warning on every call; the FaceUVs override below reads
        /// cachedTexPos without calling it.
        /// </summary>
        protected override CPosition2 TexturePosition(EDirection pDirection)
        {
            Debug.LogWarning ("Using non-optimized TexturePosition()");
            return texPos;
        }

        /// <summary>
        /// pDirection is ignored; every face gets the same cached corners.
        /// </summary>
        public override void FaceUVs(EDirection pDirection, out Vector2 pUV1, out Vector2 pUV2, out Vector2 pUV3, out Vector2 pUV4)
        {
            pUV1 = cachedTexPos[0];
            pUV2 = cachedTexPos[1];
            pUV3 = cachedTexPos[2];
            pUV4 = cachedTexPos[3];
        }
    }
}
