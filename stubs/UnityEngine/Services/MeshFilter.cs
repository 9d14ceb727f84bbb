// Stand-in for Unity's MeshFilter: holds the mesh a renderer draws; `mesh` copies the shared mesh on first use, as Unity does.
using System;

namespace UnityEngine
{
    public class MeshFilter : Component
    {
        [SerializeField] private Mesh m_Mesh;
        [NonSerialized] private bool instanced;

        public Mesh sharedMesh
        {
            get { return m_Mesh; }
            set
            {
                m_Mesh = value;
                instanced = false;
            }
        }

        public Mesh mesh
        {
            get
            {
                if (m_Mesh == null)
                {
                    m_Mesh = new Mesh();
                    instanced = true;
                }
                else if (!instanced)
                {
                    var copy = new Mesh(m_Mesh);
                    copy.name = m_Mesh.name + " Instance";
                    m_Mesh = copy;
                    instanced = true;
                }
                return m_Mesh;
            }
            set
            {
                m_Mesh = value;
                instanced = true;
            }
        }
    }
}
