// Stand-in for Unity's MeshRenderer: the renderer of the mesh in the object's MeshFilter.
namespace UnityEngine
{
    public class MeshRenderer : Renderer
    {
        public override Bounds bounds
        {
            get
            {
                MeshFilter filter = GetComponent<MeshFilter>();
                if (filter == null || filter.sharedMesh == null) return base.bounds;
                Bounds local = filter.sharedMesh.bounds;
                Vector3 scale = transform.lossyScale;
                // Rotation is ignored here. Unity's world bounds enclose the rotated box.
                Vector3 size = new Vector3(local.size.x * Mathf.Abs(scale.x), local.size.y * Mathf.Abs(scale.y), local.size.z * Mathf.Abs(scale.z));
                return new Bounds(transform.TransformPoint(local.center), size);
            }
        }
    }
}
