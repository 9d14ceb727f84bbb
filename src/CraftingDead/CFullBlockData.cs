/*
 * Builds a full one-block cube. Each of the six axis faces adds a quad with corners at ±0.5 around
 * pos, turned by the block's orientation through CUtility.RotateWithOffset. It then adds that
 * face's tile UVs together with the containsAlpha flag and the light value. The face overrides are
 * sealed, so subclasses keep the cube shape and only choose textures through TexturePosition and
 * the atlas rectangles. The compass faces take their tiles from EDirection values: North uses
 * Front (z −0.5), South uses Back (z +0.5), East uses Right (x +0.5) and West uses Left (x −0.5).
 * The collider and diagonal methods are not overridden and keep their empty base bodies.
 */
namespace CraftingDead
{
    using UnityEngine;

    public abstract class CFullBlockData : CBlockDataBase
    {
		/// <summary>
		/// Builds the top quad at y +0.5. Its corners run (−x, −z), (−x, +z), (+x, +z), (+x, −z)
		/// and meet the UVs bottom-left, top-left, top-right, bottom-right, so the tile's top edge
		/// lies along +z.
		/// </summary>
		public sealed override void FaceDataUp(Vector3 pos, CMeshData pMeshData, ref SDirectionInfo pDirections, bool pGenerateColliders, float light)
		{
			pMeshData.AddFace(
			    CUtility.RotateWithOffset(pos, -0.5f, 0.5f, -0.5f, pDirections),
			    CUtility.RotateWithOffset(pos, -0.5f, 0.5f, 0.5f, pDirections),
				CUtility.RotateWithOffset(pos, 0.5f, 0.5f, 0.5f, pDirections),
				CUtility.RotateWithOffset(pos, 0.5f, 0.5f, -0.5f, pDirections),
			    pGenerateColliders, containsAlpha);

			Vector2 UV1, UV2, UV3, UV4;
			FaceUVs(EDirection.Up, out UV1, out UV2, out UV3, out UV4);
			pMeshData.AddUVs(UV1, UV2, UV3, UV4, containsAlpha, light);
		}

		/// <summary>
		/// Builds the bottom quad at y −0.5 with the corner order of Up reversed, which gives it
		/// the opposite winding.
		/// </summary>
		public sealed override void FaceDataDown(Vector3 pos, CMeshData pMeshData, ref SDirectionInfo pDirections, bool pGenerateColliders, float light)
		{
			pMeshData.AddFace(
                CUtility.RotateWithOffset(pos, -0.5f, -0.5f, -0.5f, pDirections),
                CUtility.RotateWithOffset(pos, 0.5f, -0.5f, -0.5f, pDirections),
                CUtility.RotateWithOffset(pos, 0.5f, -0.5f, 0.5f, pDirections),
                CUtility.RotateWithOffset(pos, -0.5f, -0.5f, 0.5f, pDirections),
                pGenerateColliders, containsAlpha);

			Vector2 UV1, UV2, UV3, UV4;
			FaceUVs(EDirection.Down, out UV1, out UV2, out UV3, out UV4);
			pMeshData.AddUVs(UV1, UV2, UV3, UV4, containsAlpha, light);
		}

		public sealed override void FaceDataSouth(Vector3 pos, CMeshData pMeshData, ref SDirectionInfo pDirections, bool pGenerateColliders, float light)
		{
			pMeshData.AddFace(
                CUtility.RotateWithOffset(pos, 0.5f, -0.5f, 0.5f, pDirections),
                CUtility.RotateWithOffset(pos, 0.5f, 0.5f, 0.5f, pDirections),
                CUtility.RotateWithOffset(pos, -0.5f, 0.5f, 0.5f, pDirections),
                CUtility.RotateWithOffset(pos, -0.5f, -0.5f, 0.5f, pDirections),
                pGenerateColliders, containsAlpha);

			Vector2 UV1, UV2, UV3, UV4;
			FaceUVs(EDirection.Back, out UV1, out UV2, out UV3, out UV4);
			pMeshData.AddUVs(UV1, UV2, UV3, UV4, containsAlpha, light);
		}

		public sealed override void FaceDataNorth(Vector3 pos, CMeshData pMeshData, ref SDirectionInfo pDirections, bool pGenerateColliders, float light)
		{
			pMeshData.AddFace(
                CUtility.RotateWithOffset(pos, -0.5f, -0.5f, -0.5f, pDirections),
                CUtility.RotateWithOffset(pos, -0.5f, 0.5f, -0.5f, pDirections),
                CUtility.RotateWithOffset(pos, 0.5f, 0.5f, -0.5f, pDirections),
                CUtility.RotateWithOffset(pos, 0.5f, -0.5f, -0.5f, pDirections),
                pGenerateColliders, containsAlpha);

			Vector2 UV1, UV2, UV3, UV4;
			FaceUVs(EDirection.Front, out UV1, out UV2, out UV3, out UV4);
			pMeshData.AddUVs(UV1, UV2, UV3, UV4, containsAlpha, light);
		}

		public sealed override void FaceDataEast(Vector3 pos, CMeshData pMeshData, ref SDirectionInfo pDirections, bool pGenerateColliders, float light)
		{
			pMeshData.AddFace(
                CUtility.RotateWithOffset(pos, 0.5f, -0.5f, -0.5f, pDirections),
                CUtility.RotateWithOffset(pos, 0.5f, 0.5f, -0.5f, pDirections),
                CUtility.RotateWithOffset(pos, 0.5f, 0.5f, 0.5f, pDirections),
                CUtility.RotateWithOffset(pos, 0.5f, -0.5f, 0.5f, pDirections),
                pGenerateColliders, containsAlpha);

			Vector2 UV1, UV2, UV3, UV4;
			FaceUVs(EDirection.Right, out UV1, out UV2, out UV3, out UV4);
			pMeshData.AddUVs(UV1, UV2, UV3, UV4, containsAlpha, light);
		}

		public sealed override void FaceDataWest(Vector3 pos, CMeshData pMeshData, ref SDirectionInfo pDirections, bool pGenerateColliders, float light)
		{
			pMeshData.AddFace(
                CUtility.RotateWithOffset(pos, -0.5f, -0.5f, 0.5f, pDirections),
                CUtility.RotateWithOffset(pos, -0.5f, 0.5f, 0.5f, pDirections),
                CUtility.RotateWithOffset(pos, -0.5f, 0.5f, -0.5f, pDirections),
                CUtility.RotateWithOffset(pos, -0.5f, -0.5f, -0.5f, pDirections),
                pGenerateColliders, containsAlpha);

			Vector2 UV1, UV2, UV3, UV4;
			FaceUVs(EDirection.Left, out UV1, out UV2, out UV3, out UV4);
			pMeshData.AddUVs(UV1, UV2, UV3, UV4, containsAlpha, light);
		}

		/// <summary>
		/// Uses the same corner order and 0.0625 tile size as the base FaceUVs.
		/// </summary>
		public override void FaceUVs(EDirection pDirection, out Vector2 pUV1, out Vector2 pUV2, out Vector2 pUV3, out Vector2 pUV4) {
            CPosition2 tilePos = TexturePosition(pDirection);
            float x = (0.0625f * tilePos.x);
            float y = (0.0625f * tilePos.y);

            pUV1 = new Vector2() { x = x, y = y };
            pUV2 = new Vector2() { x = x, y = y + 0.0625f };
            pUV3 = new Vector2() { x = x + 0.0625f, y = y + 0.0625f };
            pUV4 = new Vector2() { x = x + 0.0625f, y = y };
		}
	}
}
