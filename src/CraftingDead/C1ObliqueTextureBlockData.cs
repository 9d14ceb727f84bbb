/*
 * Builds mesh data for a one-texture wedge whose surface slopes from the top edge at z = +0.5 down
 * to the bottom edge at z = -0.5 of a unit cell centred on pos. Each FaceData method turns fixed
 * corner offsets into vertices through CUtility.Rotate with the shared pDirections, adds pos, and
 * passes them to one AddFace call. One AddUVs call with the same number of points and the light
 * value follows each AddFace. The up face is the sloped quad, down and south are full squares, and
 * east and west are right triangles.
 */
using UnityEngine;

namespace CraftingDead
{
    public sealed class C1ObliqueTextureBlockData : CBlockDataBase
    {
        /// <summary>
        /// Atlas cell of the single texture used on every face; both rect properties scale it by
        /// 0.0625 per cell.
        /// </summary>
        private CPosition2 texPos;
        private CPosition2 spritePos;

        /// <summary>
        /// Copies the shared block settings from pBlockInfo; the transparent flag is what feeds
        /// hasEmptySpaces.
        /// </summary>
        public C1ObliqueTextureBlockData(CPosition2 pTexPos, CPosition2 pSpritePos, SBlockInfo pBlockInfo)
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
        }

        /// <summary>
        /// Turns the atlas cell into a UV rectangle: cell (3, 5) gives origin (0.1875, 0.3125) and
        /// size 0.0625 on both axes.
        /// </summary>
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
        /// Ignores pDirection, since every face shares texPos.
        /// </summary>
        protected override CPosition2 TexturePosition(EDirection pDirection)
        {
            return texPos;
        }

        /// <summary>
        /// The corners run from the high back edge (y = +0.5, z = +0.5) to the low front edge (y =
        /// -0.5, z = -0.5), forming the ramp; UVs come from EDirection.Up whatever
        /// pDirections.textureDirection holds.
        /// </summary>
        public override void FaceDataUp(Vector3 pos, CMeshData pMeshData, ref SDirectionInfo pDirections, bool pGenerateColliders, float light)
        {
            pMeshData.AddFace (pos + CUtility.Rotate ( 0.5f,  0.5f,  0.5f, ref pDirections),
                               pos + CUtility.Rotate ( 0.5f, -0.5f, -0.5f, ref pDirections),
                               pos + CUtility.Rotate (-0.5f, -0.5f, -0.5f, ref pDirections),
                               pos + CUtility.Rotate (-0.5f,  0.5f,  0.5f, ref pDirections),
                               pGenerateColliders,
                               containsAlpha);
            Vector2 pUV1, pUV2, pUV3, pUV4;
            FaceUVs (EDirection.Up, out pUV1, out pUV2, out pUV3, out pUV4);
            pMeshData.AddUVs (pUV1, pUV2, pUV3, pUV4, containsAlpha, light);
        }

        /// <summary>
        /// Full square at y = -0.5, textured with the Down-direction UVs.
        /// </summary>
        public override void FaceDataDown(Vector3 pos, CMeshData pMeshData, ref SDirectionInfo pDirections, bool pGenerateColliders, float light)
        {
            pMeshData.AddFace (pos + CUtility.Rotate (-0.5f, -0.5f, -0.5f, ref pDirections),
                               pos + CUtility.Rotate (0.5f, -0.5f, -0.5f, ref pDirections),
                pos + CUtility.Rotate(0.5f, -0.5f, 0.5f, ref pDirections),
                               pos + CUtility.Rotate(-0.5f, -0.5f, 0.5f, ref pDirections),
                               pGenerateColliders,
                               containsAlpha);
            Vector2 pUV1, pUV2, pUV3, pUV4;
            FaceUVs (EDirection.Down, out pUV1, out pUV2, out pUV3, out pUV4);
            pMeshData.AddUVs (pUV1, pUV2, pUV3, pUV4, containsAlpha, light);
        }

        /// <summary>
        /// Right triangle at x = +0.5 whose right angle sits at the bottom back corner (y = -0.5, z
        /// = +0.5). Only three corners go to AddFace here, so FaceTriangleUVs fills three UVs, and
        /// they are added in the same corner order.
        /// </summary>
        public override void FaceDataEast(Vector3 pos, CMeshData pMeshData, ref SDirectionInfo pDirections, bool pGenerateColliders, float light)
        {
            pMeshData.AddFace (pos + CUtility.Rotate ( 0.5f, -0.5f,  0.5f, ref pDirections),
                               pos + CUtility.Rotate ( 0.5f, -0.5f, -0.5f, ref pDirections),
                               pos + CUtility.Rotate ( 0.5f,  0.5f,  0.5f, ref pDirections),
                pGenerateColliders,
                               containsAlpha,
                               true);
            Vector2 pUV1, pUV2, pUV3;
            FaceTriangleUVs (pDirections.textureDirection, out pUV1, out pUV2, out pUV3, false, true, false);
            pMeshData.AddUVs(pUV1, pUV2, pUV3, containsAlpha, light);
        }

        /// <summary>
        /// Full square at z = +0.5, the tall side of the wedge; unlike up and down, its UVs follow
        /// pDirections.textureDirection.
        /// </summary>
        public override void FaceDataSouth(Vector3 pos, CMeshData pMeshData, ref SDirectionInfo pDirections, bool pGenerateColliders, float light)
        {
            pMeshData.AddFace (pos + CUtility.Rotate (0.5f, -0.5f,  0.5f, ref pDirections),
                               pos + CUtility.Rotate (0.5f,  0.5f,  0.5f, ref pDirections),
                               pos + CUtility.Rotate (-0.5f,  0.5f,  0.5f, ref pDirections),
                               pos + CUtility.Rotate (-0.5f, -0.5f,  0.5f, ref pDirections),
                               pGenerateColliders,
                               containsAlpha);
            Vector2 pUV1, pUV2, pUV3, pUV4;
            FaceUVs (pDirections.textureDirection, out pUV1, out pUV2, out pUV3, out pUV4);
            pMeshData.AddUVs (pUV1, pUV2, pUV3, pUV4, containsAlpha, light);
        }

        /// <summary>
        /// Mirror of the east triangle at x = -0.5 with the same three heights; it passes true for
        /// all three FaceTriangleUVs flags where east passes false, true, false.
        /// </summary>
        public override void FaceDataWest(Vector3 pos, CMeshData pMeshData, ref SDirectionInfo pDirections, bool pGenerateColliders, float light)
        {
            pMeshData.AddFace (pos + CUtility.Rotate (-0.5f, 0.5f,  0.5f, ref pDirections),
                               pos + CUtility.Rotate (-0.5f, -0.5f, -0.5f, ref pDirections),
                               pos + CUtility.Rotate (-0.5f, -0.5f,  0.5f, ref pDirections),
                               pGenerateColliders,
                               containsAlpha,
                               true);
            Vector2 pUV1, pUV2, pUV3;
            FaceTriangleUVs (pDirections.textureDirection, out pUV1, out pUV2, out pUV3, true, true, true);
            pMeshData.AddUVs(pUV1, pUV2, pUV3, containsAlpha, light);
        }
    }
}
