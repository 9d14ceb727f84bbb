/*
 * Builds the mesh of a one-texture stair inside a unit cell centred on pos: a full-height half
 * fills z from 0 to +0.5 and a half-height step fills z from -0.5 to 0. Render methods emit
 * several pieces per side, each a rotated quad from AddFace directly followed by its AddUVs, and
 * they use full, half or quarter UV regions so the texture scale matches the piece. The collider
 * methods add nothing when pGenerateColliders is false. Otherwise they describe a wedge whose top
 * slopes straight from the upper back edge to the lower front edge, so the collision surface is a
 * ramp rather than two treads. Every vertex passes through CUtility.Rotate with the shared
 * pDirections before pos is added.
 */
using UnityEngine;

namespace CraftingDead
{
    public sealed class C1StairTextureBlockData : CBlockDataBase
    {
        /// <summary>
        /// Single atlas cell used by every piece; the rect properties place it at multiples of
        /// 0.0625 in UV space.
        /// </summary>
        private CPosition2 texPos;
        private CPosition2 spritePos;

        /// <summary>
        /// Copies block settings from pBlockInfo, with the transparent flag stored as
        /// hasEmptySpaces.
        /// </summary>
        public C1StairTextureBlockData(CPosition2 pTexPos, CPosition2 pSpritePos, SBlockInfo pBlockInfo)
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
        /// Cell (2, 7) yields the rectangle at (0.125, 0.4375) sized 0.0625 by 0.0625.
        /// </summary>
        protected override Rect texRect {
            get {
                Vector2 pos = new Vector2 (texPos.x * 0.0625f, texPos.y * 0.0625f);
                return new Rect (pos, Vector2.one * 0.0625f);
            }
        }

        /// <summary>
        /// Same scaling as texRect, applied to the sprite cell.
        /// </summary>
        protected override Rect spriteRect {
            get {
                Vector2 pos = new Vector2 (spritePos.x * 0.0625f, spritePos.y * 0.0625f);
                return new Rect (pos, Vector2.one * 0.0625f);
            }
        }

        /// <summary>
        /// All directions map to the one texture.
        /// </summary>
        protected override CPosition2 TexturePosition(EDirection pDirection)
        {
            return texPos;
        }

        /// <summary>
        /// Emits the stair profile as three pieces, walking from the back. The top tread lies at y
        /// = +0.5 for z 0 to +0.5. The riser at z = 0 drops from y = +0.5 to 0. The lower tread
        /// lies at y = 0 for z 0 to -0.5. Every piece spans the full x range from -0.5 to +0.5.
        /// </summary>
        public override void FaceDataUp(Vector3 pos, CMeshData pMeshData, ref SDirectionInfo pDirections, bool pGenerateColliders, float light)
        {
            //top
            pMeshData.AddFace (pos + CUtility.Rotate (-0.5f,  0.5f,  0.5f, ref pDirections),
                               pos + CUtility.Rotate ( 0.5f,  0.5f,  0.5f, ref pDirections),
                               pos + CUtility.Rotate ( 0.5f,  0.5f, -0.0f, ref pDirections),
                               pos + CUtility.Rotate (-0.5f,  0.5f, -0.0f, ref pDirections),
                               pGenerateColliders,
                               containsAlpha);
            // The top tread takes its half-size UVs from EDirection.Down rather than from
            // pDirections.textureDirection, which the other two pieces use.
            Vector2 pUV1, pUV2, pUV3, pUV4;
            FaceHalfHorizontalUVs (EDirection.Down, out pUV1, out pUV2, out pUV3, out pUV4, false);
            pMeshData.AddUVs (pUV1, pUV2, pUV3, pUV4, containsAlpha, light);

            //upper step
            pMeshData.AddFace (pos + CUtility.Rotate (-0.5f, 0.5f, 0.0f, ref pDirections),
                               pos + CUtility.Rotate (0.5f, 0.5f, 0.0f, ref pDirections),
                               pos + CUtility.Rotate (0.5f, 0.0f, 0.0f, ref pDirections),
                               pos + CUtility.Rotate (-0.5f, 0.0f, 0.0f, ref pDirections),
                               pGenerateColliders,
                               containsAlpha);
            // The riser passes true as the last FaceHalfHorizontalUVs argument and the two treads
            // pass false. The four UV variables are reused, so each AddUVs must come directly
            // after the call that fills them, before the next piece overwrites them.
            FaceHalfHorizontalUVs (pDirections.textureDirection, out pUV1, out pUV2, out pUV3, out pUV4, true);
            pMeshData.AddUVs (pUV1, pUV2, pUV3, pUV4, containsAlpha, light);

            //bottom
            pMeshData.AddFace (pos + CUtility.Rotate (-0.5f,  0.0f, 0.0f, ref pDirections),
                               pos + CUtility.Rotate ( 0.5f,  0.0f, 0.0f, ref pDirections),
                               pos + CUtility.Rotate ( 0.5f,  0.0f, -0.5f, ref pDirections),
                               pos + CUtility.Rotate (-0.5f,  0.0f, -0.5f, ref pDirections),
                               pGenerateColliders,
                               containsAlpha);
            // Lower tread UVs, filled only after the riser's values have already been added.
            FaceHalfHorizontalUVs (pDirections.textureDirection, out pUV1, out pUV2, out pUV3, out pUV4, false);
            pMeshData.AddUVs (pUV1, pUV2, pUV3, pUV4, containsAlpha, light);
        }

        /// <summary>
        /// Full bottom square at y = -0.5 with Down-direction UVs, since the stair covers its whole
        /// footprint.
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
        /// The only north piece is the front of the lower step at z = -0.5, half height from y =
        /// -0.5 to 0; above it the cell stays open back to the riser emitted by FaceDataUp.
        /// </summary>
        public override void FaceDataNorth(Vector3 pos, CMeshData pMeshData, ref SDirectionInfo pDirections, bool pGenerateColliders, float light)
        {
            //bottom
            pMeshData.AddFace (pos + CUtility.Rotate (-0.5f, -0.5f, -0.5f, ref pDirections),
                               pos + CUtility.Rotate (-0.5f, 0.0f, -0.5f, ref pDirections),
                               pos + CUtility.Rotate(0.5f, 0.0f, -0.5f, ref pDirections),
                               pos + CUtility.Rotate (0.5f, -0.5f, -0.5f, ref pDirections),
                               pGenerateColliders,
                               containsAlpha);
            // Half-vertical UVs, called with true, cover the half-height front of the step.
            Vector2 pUV1, pUV2, pUV3, pUV4;
            FaceHalfVerticalUVs (pDirections.textureDirection, out pUV1, out pUV2, out pUV3, out pUV4, true);
            pMeshData.AddUVs (pUV1, pUV2, pUV3, pUV4, containsAlpha, light);
        }

        /// <summary>
        /// The east side at x = +0.5 is an L shape split into two quads. One is a full-height strip
        /// over z 0 to +0.5. The other is a quarter square over z -0.5 to 0 and y -0.5 to 0.
        /// </summary>
        public override void FaceDataEast(Vector3 pos, CMeshData pMeshData, ref SDirectionInfo pDirections, bool pGenerateColliders, float light)
        {
            //right upper step
            pMeshData.AddFace (pos + CUtility.Rotate (0.5f, -0.5f,  0.0f, ref pDirections),
                               pos + CUtility.Rotate (0.5f, 0.5f,  0.0f, ref pDirections),
                               pos + CUtility.Rotate (0.5f,  0.5f,  0.5f, ref pDirections),
                               pos + CUtility.Rotate (0.5f, -0.5f,  0.5f, ref pDirections),
                               pGenerateColliders,
                               containsAlpha);
            Vector2 pUV1, pUV2, pUV3, pUV4;
            // Half UVs for the full-height strip, which is half as wide as the cell; this side
            // passes true.
            FaceHalfHorizontalUVs (pDirections.textureDirection, out pUV1, out pUV2, out pUV3, out pUV4, true);
            pMeshData.AddUVs (pUV1, pUV2, pUV3, pUV4, containsAlpha, light);
            //right lower step
            pMeshData.AddFace (pos + CUtility.Rotate (0.5f, -0.5f, -0.5f, ref pDirections),
                               pos + CUtility.Rotate (0.5f,  0.0f, -0.5f, ref pDirections),
                               pos + CUtility.Rotate (0.5f,  0.0f,  0.0f, ref pDirections),
                               pos + CUtility.Rotate (0.5f, -0.5f,  0.0f, ref pDirections),
                               pGenerateColliders,
                               containsAlpha);
            // Quarter UVs for the lower corner piece, which covers a quarter of the side.
            FaceQuarterUVs (pDirections.textureDirection, out pUV1, out pUV2, out pUV3, out pUV4, false, true);
            pMeshData.AddUVs (pUV1, pUV2, pUV3, pUV4, containsAlpha, light);
        }

        /// <summary>
        /// Full square at z = +0.5 behind the tall half, with UVs from textureDirection.
        /// </summary>
        public override void FaceDataSouth(Vector3 pos, CMeshData pMeshData, ref SDirectionInfo pDirections, bool pGenerateColliders, float light)
        {
            //right
            pMeshData.AddFace (pos + CUtility.Rotate (0.5f, -0.5f, 0.5f, ref pDirections),
                               pos + CUtility.Rotate (0.5f,  0.5f, 0.5f, ref pDirections),
                               pos + CUtility.Rotate (-0.5f,  0.5f, 0.5f, ref pDirections),
                               pos + CUtility.Rotate (-0.5f, -0.5f, 0.5f, ref pDirections),
                               pGenerateColliders,
                               containsAlpha);
            Vector2 pUV1, pUV2, pUV3, pUV4;
            FaceUVs (pDirections.textureDirection, out pUV1, out pUV2, out pUV3, out pUV4);
            pMeshData.AddUVs (pUV1, pUV2, pUV3, pUV4, containsAlpha, light);
        }

        /// <summary>
        /// West counterpart of FaceDataEast at x = -0.5: the full-height strip over z 0 to +0.5
        /// comes first and the lower quarter second, with corners listed in mirrored order.
        /// </summary>
        public override void FaceDataWest(Vector3 pos, CMeshData pMeshData, ref SDirectionInfo pDirections, bool pGenerateColliders, float light)
        {
            //bottom
            pMeshData.AddFace (pos + CUtility.Rotate (-0.5f,  0.5f,  0.0f, ref pDirections),
                               pos + CUtility.Rotate (-0.5f, -0.5f,  0.0f, ref pDirections),
                               pos + CUtility.Rotate (-0.5f, -0.5f,  0.5f, ref pDirections),
                               pos + CUtility.Rotate (-0.5f,  0.5f,  0.5f, ref pDirections),
                               pGenerateColliders,
                               containsAlpha);
            Vector2 pUV1, pUV2, pUV3, pUV4;
            // Passes false as the last argument where the east strip passes true.
            FaceHalfHorizontalUVs (pDirections.textureDirection, out pUV1, out pUV2, out pUV3, out pUV4, false);
            pMeshData.AddUVs (pUV1, pUV2, pUV3, pUV4, containsAlpha, light);
            //left upper step
            pMeshData.AddFace (pos + CUtility.Rotate (-0.5f,  0.0f, -0.5f, ref pDirections),
                               pos + CUtility.Rotate (-0.5f, -0.5f, -0.5f, ref pDirections),
                               pos + CUtility.Rotate (-0.5f, -0.5f,  0.0f, ref pDirections),
                               pos + CUtility.Rotate (-0.5f,  0.0f,  0.0f, ref pDirections),
                               pGenerateColliders,
                               containsAlpha);
            // Same quarter UVs and flags as the east lower piece.
            FaceQuarterUVs (pDirections.textureDirection, out pUV1, out pUV2, out pUV3, out pUV4, false, true);
            pMeshData.AddUVs (pUV1, pUV2, pUV3, pUV4, containsAlpha, light);
        }

        /// <summary>
        /// The collider top is one sloped quad from (y +0.5, z +0.5) down to (y -0.5, z -0.5), the
        /// plane of a wedge, not the stepped treads drawn by FaceDataUp.
        /// </summary>
        public override void FaceDataUpCollider(Vector3 pos, CMeshData pMeshData, ref SDirectionInfo pDirections, bool pGenerateColliders)
        {
            // When colliders are not wanted, each collider method returns before adding anything.
            if(!pGenerateColliders) return;
            pMeshData.AddColliderFace (pos + CUtility.Rotate (0.5f,  0.5f,  0.5f, ref pDirections),
                               pos + CUtility.Rotate (0.5f, -0.5f, -0.5f, ref pDirections),
                               pos + CUtility.Rotate (-0.5f, -0.5f, -0.5f, ref pDirections),
                               pos + CUtility.Rotate (-0.5f,  0.5f,  0.5f, ref pDirections));
        }

        /// <summary>
        /// Full bottom square, matching the rendered down face.
        /// </summary>
        public override void FaceDataDownCollider(Vector3 pos, CMeshData pMeshData, ref SDirectionInfo pDirections, bool pGenerateColliders)
        {
            if(!pGenerateColliders) return;
            pMeshData.AddColliderFace (pos + CUtility.Rotate (-0.5f, -0.5f, -0.5f, ref pDirections),
                               pos + CUtility.Rotate (0.5f, -0.5f, -0.5f, ref pDirections),
                               pos + CUtility.Rotate(0.5f, -0.5f, 0.5f, ref pDirections),
                               pos + CUtility.Rotate(-0.5f, -0.5f, 0.5f, ref pDirections));
        }

        /// <summary>
        /// Full back square at z = +0.5, matching FaceDataSouth.
        /// </summary>
        public override void FaceDataSouthCollider(Vector3 pos, CMeshData pMeshData, ref SDirectionInfo pDirections, bool pGenerateColliders)
        {
            if(!pGenerateColliders) return;
            pMeshData.AddColliderFace (pos + CUtility.Rotate (0.5f, -0.5f,  0.5f, ref pDirections),
                               pos + CUtility.Rotate (0.5f,  0.5f,  0.5f, ref pDirections),
                               pos + CUtility.Rotate (-0.5f,  0.5f,  0.5f, ref pDirections),
                               pos + CUtility.Rotate (-0.5f, -0.5f,  0.5f, ref pDirections));
        }

        /// <summary>
        /// Triangle at x = +0.5 bounded by the slope, so this collider side follows the sloped top
        /// rather than the L-shaped rendered side.
        /// </summary>
        public override void FaceDataEastCollider(Vector3 pos, CMeshData pMeshData, ref SDirectionInfo pDirections, bool pGenerateColliders)
        {
            if(!pGenerateColliders) return;
            pMeshData.AddColliderFace (pos + CUtility.Rotate ( 0.5f, -0.5f,  0.5f, ref pDirections),
                               pos + CUtility.Rotate ( 0.5f, -0.5f, -0.5f, ref pDirections),
                               pos + CUtility.Rotate ( 0.5f,  0.5f,  0.5f, ref pDirections));
        }

        /// <summary>
        /// Mirrored triangle at x = -0.5 that closes the other side of the sloped collider.
        /// </summary>
        public override void FaceDataWestCollider(Vector3 pos, CMeshData pMeshData, ref SDirectionInfo pDirections, bool pGenerateColliders)
        {
            if(!pGenerateColliders) return;
            pMeshData.AddColliderFace (pos + CUtility.Rotate (-0.5f, 0.5f,  0.5f, ref pDirections),
                               pos + CUtility.Rotate (-0.5f, -0.5f, -0.5f, ref pDirections),
                               pos + CUtility.Rotate (-0.5f, -0.5f,  0.5f, ref pDirections));
        }
    }
}
