using System.Collections.Generic;
using UnityEngine;

namespace CraftingDead
{
    /// <summary>
    /// Geometry of one chunk while its blocks add their faces: the render mesh (vertices, UVs,
    /// light, opaque and alpha triangles) and the collider mesh, which keeps its own vertices.
    /// Each AddFace is followed by the AddUVs of the same face, so vertices and UVs stay in step.
    /// </summary>
    public class CMeshData
    {
        #region fields

        public readonly List<Vector3> vertices = new List<Vector3>();

        /// <summary>
        /// Triangles of opaque faces (submesh 0, the chunk material).
        /// </summary>
        public readonly List<int> triangles = new List<int>();

        /// <summary>
        /// Triangles of faces with alpha (submesh 1, the transparent chunk material).
        /// </summary>
        public readonly List<int> alphaTriangles = new List<int>();

        /// <summary>
        /// Atlas coordinates, one per vertex.
        /// </summary>
        public readonly List<Vector2> uv = new List<Vector2>();

        /// <summary>
        /// Light of each vertex as (light, 0), the second UV channel; the chunk shader reads the
        /// lightmap there, shifted by the time of day (CDayController's _LightMap offset).
        /// </summary>
        public readonly List<Vector2> light = new List<Vector2>();

        public readonly List<Vector3> colliderVertices = new List<Vector3>();
        public readonly List<int> colliderTriangles = new List<int>();
        #endregion

        #region faces

        /// <summary>
        /// A quad as two triangles (1, 2, 3) and (1, 3, 4); the corners go clockwise as seen
        /// from outside, in the order of the UVs (bottom-left, top-left, top-right,
        /// bottom-right). pGenerateColliders adds the same quad to the collider.
        /// </summary>
        public void AddFace(Vector3 pCorner1, Vector3 pCorner2, Vector3 pCorner3, Vector3 pCorner4, bool pGenerateColliders, bool pContainsAlpha)
        {
            int first = vertices.Count;
            vertices.Add(pCorner1);
            vertices.Add(pCorner2);
            vertices.Add(pCorner3);
            vertices.Add(pCorner4);
            AddQuadTriangles(pContainsAlpha ? alphaTriangles : triangles, first);

            if (pGenerateColliders)
            {
                AddColliderFace(pCorner1, pCorner2, pCorner3, pCorner4);
            }
        }

        /// <summary>
        /// A triangle (the ramp's sides); pTriangle only tells this overload apart.
        /// </summary>
        public void AddFace(Vector3 pCorner1, Vector3 pCorner2, Vector3 pCorner3, bool pGenerateColliders, bool pContainsAlpha, bool pTriangle)
        {
            int first = vertices.Count;
            vertices.Add(pCorner1);
            vertices.Add(pCorner2);
            vertices.Add(pCorner3);
            AddTriangle(pContainsAlpha ? alphaTriangles : triangles, first);

            if (pGenerateColliders)
            {
                AddColliderFace(pCorner1, pCorner2, pCorner3);
            }
        }

        /// <summary>
        /// UVs and light of the quad added last; pContainsAlpha is already decided by AddFace.
        /// </summary>
        public void AddUVs(Vector2 pUV1, Vector2 pUV2, Vector2 pUV3, Vector2 pUV4, bool pContainsAlpha, float pLight)
        {
            uv.Add(pUV1);
            uv.Add(pUV2);
            uv.Add(pUV3);
            uv.Add(pUV4);
            AddLight(pLight, 4);
        }

        public void AddUVs(Vector2 pUV1, Vector2 pUV2, Vector2 pUV3, bool pContainsAlpha, float pLight)
        {
            uv.Add(pUV1);
            uv.Add(pUV2);
            uv.Add(pUV3);
            AddLight(pLight, 3);
        }

        /// <summary>
        /// A quad of the collider only (e.g. the stair's ramp-shaped collider).
        /// </summary>
        public void AddColliderFace(Vector3 pCorner1, Vector3 pCorner2, Vector3 pCorner3, Vector3 pCorner4)
        {
            int first = colliderVertices.Count;
            colliderVertices.Add(pCorner1);
            colliderVertices.Add(pCorner2);
            colliderVertices.Add(pCorner3);
            colliderVertices.Add(pCorner4);
            AddQuadTriangles(colliderTriangles, first);
        }

        public void AddColliderFace(Vector3 pCorner1, Vector3 pCorner2, Vector3 pCorner3)
        {
            int first = colliderVertices.Count;
            colliderVertices.Add(pCorner1);
            colliderVertices.Add(pCorner2);
            colliderVertices.Add(pCorner3);
            AddTriangle(colliderTriangles, first);
        }
        #endregion

        #region meshes

        /// <summary>
        /// Fills pMesh for rendering: vertices, uv, uv2 (light), submesh 0 opaque and submesh 1
        /// alpha triangles, and normals.
        /// </summary>
        public void ToMesh(Mesh pMesh)
        {
            pMesh.Clear();
            pMesh.SetVertices(vertices);
            pMesh.SetUVs(0, uv);
            pMesh.SetUVs(1, light);
            pMesh.subMeshCount = 2;
            pMesh.SetTriangles(triangles, 0);
            pMesh.SetTriangles(alphaTriangles, 1);
            pMesh.RecalculateNormals();
        }

        /// <summary>
        /// Fills pMesh with the collider faces (one submesh).
        /// </summary>
        public void ToColliderMesh(Mesh pMesh)
        {
            pMesh.Clear();
            pMesh.SetVertices(colliderVertices);
            pMesh.SetTriangles(colliderTriangles, 0);
        }

        /// <summary>
        /// Empties everything, so one instance can build the next chunk.
        /// </summary>
        public void Clear()
        {
            vertices.Clear();
            triangles.Clear();
            alphaTriangles.Clear();
            uv.Clear();
            light.Clear();
            colliderVertices.Clear();
            colliderTriangles.Clear();
        }
        #endregion

        #region private

        private static void AddQuadTriangles(List<int> pTriangles, int pFirst)
        {
            pTriangles.Add(pFirst);
            pTriangles.Add(pFirst + 1);
            pTriangles.Add(pFirst + 2);

            pTriangles.Add(pFirst);
            pTriangles.Add(pFirst + 2);
            pTriangles.Add(pFirst + 3);
        }

        private static void AddTriangle(List<int> pTriangles, int pFirst)
        {
            pTriangles.Add(pFirst);
            pTriangles.Add(pFirst + 1);
            pTriangles.Add(pFirst + 2);
        }

        private void AddLight(float pLight, int pCount)
        {
            Vector2 value = new Vector2(pLight, 0f);
            for (int i = 0; i < pCount; i++)
            {
                light.Add(value);
            }
        }
        #endregion
    }
}
