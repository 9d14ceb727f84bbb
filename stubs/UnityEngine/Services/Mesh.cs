// Stand-in for Unity's Mesh: keeps the arrays set on it (copied on get and set, as Unity does).
using System;
using System.Collections.Generic;
using UnityEngine.Rendering;

namespace UnityEngine
{
    public class Mesh : Object
    {
        [SerializeField] private Vector3[] m_Vertices = new Vector3[0];
        [SerializeField] private Vector3[] m_Normals = new Vector3[0];
        [SerializeField] private Vector4[] m_Tangents = new Vector4[0];
        [SerializeField] private Color[] m_Colors = new Color[0];
        [SerializeField] private Vector2[] m_UV = new Vector2[0];
        [SerializeField] private Vector2[] m_UV2 = new Vector2[0];
        [SerializeField] private Vector2[] m_UV3 = new Vector2[0];
        [SerializeField] private Vector2[] m_UV4 = new Vector2[0];
        [SerializeField] private List<SubMesh> m_SubMeshes = new List<SubMesh> { new SubMesh() };
        [SerializeField] private Bounds m_Bounds;
        [SerializeField] private IndexFormat m_IndexFormat = IndexFormat.UInt16;

        public Mesh() { }

        /// <summary>A copy of the source mesh, as Unity makes for MeshFilter.mesh.</summary>
        internal Mesh(Mesh source)
        {
            name = source.name;
            m_Vertices = Copy(source.m_Vertices);
            m_Normals = Copy(source.m_Normals);
            m_Tangents = Copy(source.m_Tangents);
            m_Colors = Copy(source.m_Colors);
            m_UV = Copy(source.m_UV);
            m_UV2 = Copy(source.m_UV2);
            m_UV3 = Copy(source.m_UV3);
            m_UV4 = Copy(source.m_UV4);
            m_SubMeshes = new List<SubMesh>();
            foreach (SubMesh sub in source.m_SubMeshes) m_SubMeshes.Add(new SubMesh { triangles = Copy(sub.triangles) });
            m_Bounds = source.m_Bounds;
            m_IndexFormat = source.m_IndexFormat;
        }
        public Vector3[] vertices { get { return Copy(m_Vertices); } set { m_Vertices = Copy(value); } }
        public Vector2[] uv { get { return Copy(m_UV); } set { m_UV = Copy(value); } }
        public Vector2[] uv2 { get { return Copy(m_UV2); } set { m_UV2 = Copy(value); } }
        public int vertexCount { get { return m_Vertices.Length; } }
        public Bounds bounds { get { return m_Bounds; } set { m_Bounds = value; } }

        /// <summary>All submeshes' triangles; setting makes a single submesh.</summary>
        public int[] triangles
        {
            get
            {
                var all = new List<int>();
                foreach (SubMesh sub in m_SubMeshes) all.AddRange(sub.triangles);
                return all.ToArray();
            }
            set
            {
                // No checks are made on the new triangles here. Unity logs an error and rejects
                // them if their count is not a multiple of three, if an index points past the
                // vertex count, or if an index is too large for the index format.
                m_SubMeshes = new List<SubMesh> { new SubMesh { triangles = Copy(value) } };
                RecalculateBounds();
            }
        }

        public int subMeshCount
        {
            get { return m_SubMeshes.Count; }
            set
            {
                if (value < 0) throw new ArgumentException("subMeshCount can't be negative");
                while (m_SubMeshes.Count > value) m_SubMeshes.RemoveAt(m_SubMeshes.Count - 1);
                while (m_SubMeshes.Count < value) m_SubMeshes.Add(new SubMesh());
            }
        }

        public void SetVertices(List<Vector3> inVertices) { m_Vertices = ToArray(inVertices); }

        public void SetUVs(int channel, List<Vector2> uvs)
        {
            Vector2[] data = ToArray(uvs);
            switch (channel)
            {
                case 0: m_UV = data; break;
                case 1: m_UV2 = data; break;
                case 2: m_UV3 = data; break;
                case 3: m_UV4 = data; break;
                default: throw new ArgumentOutOfRangeException(nameof(channel), "The uv channel must be between 0 and 3 here.");
            }
        }
        public void SetTriangles(List<int> triangles, int submesh) { SetTriangles(triangles, submesh, true); }
        /// <summary>
        /// Unlike Unity, indices are stored without checking them against the vertex count.
        /// calculateBounds works as in Unity.
        /// </summary>
        public void SetTriangles(List<int> triangles, int submesh, bool calculateBounds) { SetSubMesh(ToArray(triangles), submesh, calculateBounds); }

        public int[] GetTriangles(int submesh)
        {
            if (!CheckSubMesh(submesh, "Failed getting triangles.")) return new int[0];
            return Copy(m_SubMeshes[submesh].triangles);
        }

        public void Clear() { Clear(true); }

        /// <summary>
        /// keepVertexLayout is ignored in this stub, since no vertex layout is kept. In Unity it
        /// decides whether the vertex attribute formats survive the clear.
        /// </summary>
        public void Clear(bool keepVertexLayout)
        {
            m_Vertices = new Vector3[0];
            m_Normals = new Vector3[0];
            m_Tangents = new Vector4[0];
            m_Colors = new Color[0];
            m_UV = new Vector2[0];
            m_UV2 = new Vector2[0];
            m_UV3 = new Vector2[0];
            m_UV4 = new Vector2[0];
            foreach (SubMesh sub in m_SubMeshes) sub.triangles = new int[0];
            m_Bounds = new Bounds();
        }

        /// <summary>Each vertex gets the normalized sum of the normals of the triangles that use it.</summary>
        public void RecalculateNormals()
        {
            var sums = new Vector3[m_Vertices.Length];
            foreach (SubMesh sub in m_SubMeshes)
            {
                int[] t = sub.triangles;
                for (int i = 0; i + 2 < t.Length; i += 3)
                {
                    Vector3 a = m_Vertices[t[i]], b = m_Vertices[t[i + 1]], c = m_Vertices[t[i + 2]];
                    Vector3 n = Vector3.Cross(b - a, c - a).normalized;
                    sums[t[i]] += n;
                    sums[t[i + 1]] += n;
                    sums[t[i + 2]] += n;
                }
            }
            for (int i = 0; i < sums.Length; i++) sums[i] = sums[i].normalized;
            m_Normals = sums;
        }

        public void RecalculateBounds()
        {
            if (m_Vertices.Length == 0)
            {
                m_Bounds = new Bounds();
                return;
            }
            Vector3 min = m_Vertices[0], max = m_Vertices[0];
            foreach (Vector3 v in m_Vertices)
            {
                min = Vector3.Min(min, v);
                max = Vector3.Max(max, v);
            }
            m_Bounds = new Bounds((min + max) * 0.5f, max - min);
        }

        private void SetSubMesh(int[] triangles, int submesh, bool calculateBounds)
        {
            if (!CheckSubMesh(submesh, "Failed setting triangles.")) return;
            m_SubMeshes[submesh].triangles = triangles;
            if (calculateBounds) RecalculateBounds();
        }

        private bool CheckSubMesh(int submesh, string what)
        {
            if (submesh >= 0 && submesh < m_SubMeshes.Count) return true;
            Debug.LogError(what + " Submesh index is out of bounds.");
            return false;
        }

        private static T[] Copy<T>(T[] source) { return source == null ? new T[0] : (T[])source.Clone(); }
        private static T[] ToArray<T>(List<T> source) { return source == null ? new T[0] : source.ToArray(); }

        /// <summary>The arrays themselves, without copies, for the physics stand-in's mesh colliders.</summary>
        internal Vector3[] vertexData { get { return m_Vertices; } }
        internal IEnumerable<int[]> triangleData { get { foreach (SubMesh sub in m_SubMeshes) yield return sub.triangles; } }

        [Serializable]
        private class SubMesh
        {
            public int[] triangles = new int[0];
        }
    }
}
