// Stand-in for Unity's SkinnedMeshRenderer: a renderer that holds its own mesh.
namespace UnityEngine
{
    public class SkinnedMeshRenderer : Renderer
    {
        [SerializeField] private Mesh m_Mesh;

        public Mesh sharedMesh { get { return m_Mesh; } set { m_Mesh = value; } }
    }
}
