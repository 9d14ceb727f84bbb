/*
 * Tests for the block data classes that write faces into a CMeshData. Build calls all six face
 * methods for one block. AssertOutward checks triangle winding against a point inside the solid,
 * and AssertTileScale checks that UV lengths follow world lengths. On top of these, each shape's
 * test checks exact vertex and index counts and tile corners. The cube case also turns the data
 * into a render mesh and a collider mesh, and the stair case adds its collider faces separately.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace CraftingDead.Tests.World
{
    /// <summary>
    /// The faces and UVs that block data adds to a CMeshData, for the block at (10, 20, 30) on atlas tile (3, 2).
    /// </summary>
    public class MeshDataTests : EngineTest
    {
        /// <summary>
        /// One atlas tile in UV units, a sixteenth of the texture, so tile (3, 2) spans u 3T..4T
        /// and v 2T..3T.
        /// </summary>
        private const float T = 0.0625f;
        private static readonly Vector3 Centre = new Vector3(10, 20, 30);
        /// <summary>
        /// The ramp's centroid. Its triangle section has legs of 1 with the right angle at the
        /// bottom back corner (y -0.5, z +0.5), and a third of each leg from there gives (-0.5 +
        /// 1/3, 0.5 - 1/3) = (-1/6, 1/6).
        /// </summary>
        private static readonly Vector3 RampInside = Centre + new Vector3(0f, -1f / 6f, 1f / 6f);
        private static readonly CBlockDataBase.SBlockInfo Info = new CBlockDataBase.SBlockInfo(10, true);

        /// <summary>
        /// Calls the six face methods in order on one CMeshData, threading one direction by ref, so
        /// faces collect up, down, north, south, east, west. The last argument, 0.5, shows up as
        /// each vertex's light x, and pColliders also fills the collider lists.
        /// </summary>
        private static CMeshData Build(CBlockDataBase pBlock, bool pColliders)
        {
            var data = new CMeshData();
            var direction = SDirectionInfo.defaultDirection;
            pBlock.FaceDataUp(Centre, data, ref direction, pColliders, 0.5f);
            pBlock.FaceDataDown(Centre, data, ref direction, pColliders, 0.5f);
            pBlock.FaceDataNorth(Centre, data, ref direction, pColliders, 0.5f);
            pBlock.FaceDataSouth(Centre, data, ref direction, pColliders, 0.5f);
            pBlock.FaceDataEast(Centre, data, ref direction, pColliders, 0.5f);
            pBlock.FaceDataWest(Centre, data, ref direction, pColliders, 0.5f);
            return data;
        }

        /// <summary>Every triangle faces away from pInside, the centroid of the solid (clockwise seen from outside, as Unity draws).</summary>
        private static void AssertOutward(List<Vector3> pVertices, List<int> pTriangles, Vector3 pInside)
        {
            // The cross product of the two edges from a gives the face normal, and its length is
            // twice the triangle's area. The 0.1 threshold rejects slivers, while the smallest
            // faces here (half-by-half quads split in two: area 0.125, length 0.25) still pass. A
            // positive dot with the centroid minus pInside means the normal points out.
            for (int i = 0; i < pTriangles.Count; i += 3)
            {
                Vector3 a = pVertices[pTriangles[i]], b = pVertices[pTriangles[i + 1]], c = pVertices[pTriangles[i + 2]];
                Vector3 normal = Vector3.Cross(b - a, c - a);
                Assert.True(normal.magnitude > 0.1f, "degenerate triangle at " + i);
                Assert.True(Vector3.Dot(normal, (a + b + c) / 3f - pInside) > 0f, "inward triangle at " + i);
            }
        }

        /// <summary>Each quad keeps the atlas scale on both edges: one block unit is one tile.</summary>
        private static void AssertTileScale(CMeshData pData)
        {
            // Assumes four vertices per quad, with vertex 0 next to vertices 1 and 3, so it fits
            // only data made entirely of quads, such as the stair's. Each of those edges must
            // measure T per block unit: a 0.5 edge maps to 0.03125 in UV.
            for (int i = 0; i < pData.vertices.Count; i += 4)
            {
                for (int edge = 1; edge <= 3; edge += 2)
                {
                    float uv = (pData.uv[i + edge] - pData.uv[i]).magnitude;
                    float length = (pData.vertices[i + edge] - pData.vertices[i]).magnitude;
                    Assert.Equal(T * length, uv, 5);
                }
            }
        }

        [Fact]
        public void CubeAddsSixOutwardQuadsWithTheTileCorners()
        {
            var data = Build(new C1TextureBlockData(new CPosition2(3, 2), new CPosition2(0, 0), Info), true);

            // Six quads give 6 × 4 vertices and 6 × 6 triangle indices. With pColliders set, the
            // collider lists equal the render lists.
            Assert.Equal(24, data.vertices.Count);
            Assert.Equal(36, data.triangles.Count);
            Assert.Empty(data.alphaTriangles);
            AssertOutward(data.vertices, data.triangles, Centre);
            // Each quad goes (u, v) → (u, v+T) → (u+T, v+T) → (u+T, v), starting at the tile's
            // origin corner.
            for (int i = 0; i < 24; i += 4)
            {
                Assert.Equal(new Vector2(3 * T, 2 * T), data.uv[i]);
                Assert.Equal(new Vector2(3 * T, 3 * T), data.uv[i + 1]);
                Assert.Equal(new Vector2(4 * T, 3 * T), data.uv[i + 2]);
                Assert.Equal(new Vector2(4 * T, 2 * T), data.uv[i + 3]);
            }
            Assert.All(data.light, l => Assert.Equal(new Vector2(0.5f, 0f), l));
            Assert.Equal(data.vertices, data.colliderVertices);
            Assert.Equal(data.triangles, data.colliderTriangles);

            var mesh = new Mesh();
            // ToMesh gives two submeshes, with the opaque triangles in submesh 0, plus a uv2 array
            // with one entry per vertex.
            data.ToMesh(mesh);
            Assert.Equal(24, mesh.vertexCount);
            Assert.Equal(2, mesh.subMeshCount);
            Assert.Equal(36, mesh.GetTriangles(0).Length);
            Assert.Equal(24, mesh.uv2.Length);
            var collider = new Mesh();
            data.ToColliderMesh(collider);
            Assert.Equal(36, collider.triangles.Length);

            // With ContainsAlpha the same 36 indices go to alphaTriangles instead, and pColliders
            // false leaves the collider lists empty.
            var glass = Build(new C1TextureBlockData(new CPosition2(3, 2), new CPosition2(0, 0), Info.ContainsAlpha(true)), false);
            Assert.Empty(glass.triangles);
            Assert.Equal(36, glass.alphaTriangles.Count);
            Assert.Empty(glass.colliderVertices);
        }

        [Fact]
        public void RampAddsSlopeBackBottomAndTriangleSides()
        {
            var data = Build(new C1ObliqueTextureBlockData(new CPosition2(3, 2), new CPosition2(0, 0), Info), false);

            // Slope, bottom and back wall are quads; east and west are triangles; north is open.
            Assert.Equal(4 + 4 + 4 + 3 + 3, data.vertices.Count);
            Assert.Equal(data.vertices.Count, data.uv.Count);
            // The three quads take 6 indices each and the two triangles 3 each: 24 in all.
            Assert.Equal(6 + 6 + 6 + 3 + 3, data.triangles.Count);
            AssertOutward(data.vertices, data.triangles, RampInside);
            // Vertices 0 to 2 lie on the slope, the first quad. A unit normal with y above 0.7 and
            // z below -0.7 is near (0, 0.707, -0.707), a 45-degree face turned up and toward -z.
            Vector3 slope = Vector3.Cross(data.vertices[1] - data.vertices[0], data.vertices[2] - data.vertices[0]).normalized;
            Assert.True(slope.y > 0.7f && slope.z < -0.7f);

            // Each triangle side is half the tile, its right angle at the bottom back corner.
            Assert.Equal(new[] { new Vector2(4 * T, 2 * T), new Vector2(3 * T, 2 * T), new Vector2(4 * T, 3 * T) }, data.uv.GetRange(12, 3));
            Assert.Equal(new[] { new Vector2(3 * T, 3 * T), new Vector2(4 * T, 2 * T), new Vector2(3 * T, 2 * T) }, data.uv.GetRange(15, 3));
        }

        [Fact]
        public void StairAddsTwoStepsAtTileScaleAndARampCollider()
        {
            var stair = new C1StairTextureBlockData(new CPosition2(3, 2), new CPosition2(0, 0), Info);
            var data = Build(stair, false);

            // Up: top, riser, lower step; down; north lower half; east and west two parts each; south.
            Assert.Equal(10 * 4, data.vertices.Count);
            Assert.Equal(10 * 6, data.triangles.Count);
            // The stair's centroid. The full lower half (volume 0.5, centre y -0.25, z 0) plus the
            // upper back quarter (volume 0.25, centre y 0.25, z 0.25) give y = (-0.125 + 0.0625) /
            // 0.75 = -1/12 and z = 0.0625 / 0.75 = 1/12.
            AssertOutward(data.vertices, data.triangles, Centre + new Vector3(0f, -1f / 12f, 1f / 12f));
            AssertTileScale(data);
            // Every UV stays inside tile (3, 2): partial faces use part of the tile, never a
            // neighbouring one.
            foreach (Vector2 uv in data.uv)
            {
                Assert.InRange(uv.x, 3 * T, 4 * T);
                Assert.InRange(uv.y, 2 * T, 3 * T);
            }
            Assert.Empty(data.colliderVertices);

            // The collider methods fill only the collider lists. Five sides are called with true
            // and north with false, and the counts below leave nothing for north.
            var direction = SDirectionInfo.defaultDirection;
            stair.FaceDataUpCollider(Centre, data, ref direction, true);
            stair.FaceDataDownCollider(Centre, data, ref direction, true);
            stair.FaceDataSouthCollider(Centre, data, ref direction, true);
            stair.FaceDataEastCollider(Centre, data, ref direction, true);
            stair.FaceDataWestCollider(Centre, data, ref direction, true);
            stair.FaceDataNorthCollider(Centre, data, ref direction, false);
            // Three quads and two triangles, checked against the ramp's centroid: the stair
            // collides as a ramp, not as steps.
            Assert.Equal(3 * 4 + 2 * 3, data.colliderVertices.Count);
            Assert.Equal(3 * 6 + 2 * 3, data.colliderTriangles.Count);
            AssertOutward(data.colliderVertices, data.colliderTriangles, RampInside);
        }

        [Fact]
        public void PartialUVsCutTheTile()
        {
            var ramp = new C1ObliqueTextureBlockData(new CPosition2(3, 2), new CPosition2(0, 0), Info);
            Vector2 a, b, c, d;
            // With true, the horizontal half is the right half of the tile, u 3.5T..4T.
            ramp.FaceHalfHorizontalUVs(EDirection.Front, out a, out b, out c, out d, true);
            Assert.Equal(new[] { new Vector2(3.5f * T, 2 * T), new Vector2(3.5f * T, 3 * T), new Vector2(4 * T, 3 * T), new Vector2(4 * T, 2 * T) }, new[] { a, b, c, d });
            // With false, the vertical half is the top half, v 2.5T..3T.
            ramp.FaceHalfVerticalUVs(EDirection.Front, out a, out b, out c, out d, false);
            Assert.Equal(new[] { new Vector2(3 * T, 2.5f * T), new Vector2(3 * T, 3 * T), new Vector2(4 * T, 3 * T), new Vector2(4 * T, 2.5f * T) }, new[] { a, b, c, d });
            // With false, true, the quarter is the bottom-left one, u 3T..3.5T and v 2T..2.5T.
            ramp.FaceQuarterUVs(EDirection.Front, out a, out b, out c, out d, false, true);
            Assert.Equal(new[] { new Vector2(3 * T, 2 * T), new Vector2(3 * T, 2.5f * T), new Vector2(3.5f * T, 2.5f * T), new Vector2(3.5f * T, 2 * T) }, new[] { a, b, c, d });
        }
    }
}
