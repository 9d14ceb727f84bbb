using UnityEngine;

namespace CraftingDead
{
    /// <summary>
    /// A one-block mesh that shows the held block in the hand, turned as it will be placed
    /// (CPlayerManager's frontSide, rotationX, rotationZ). An object block adds no faces, and a
    /// weapon shows its model instead (CHandItemController).
    /// </summary>
    public class CInHandChunk : CMonoBehaviour
    {
        private readonly CMeshData meshData = new CMeshData();
        private CBlockDataBase blockData;
        private Mesh mesh;

        private void Awake()
        {
            mesh = GetComponent<MeshFilter>().sharedMesh = new Mesh();
        }

        public void SetBlock(CBlockDataBase pBlockData)
        {
            blockData = pBlockData;
            UpdateMesh();
        }

        public void RemoveBlock()
        {
            SetBlock(null);
        }

        public void UpdateMesh()
        {
            meshData.Clear();
            if (blockData != null && CConfigBlocks.GetWeaponType(blockData.type) == EWeaponMaterial.None)
            {
                CPlayerManager player = CGameController.Instance.playerManager;
                var directions = new SDirectionInfo(player.frontSide, player.rotationX, player.rotationZ);
                blockData.FaceDataUp(Vector3.zero, meshData, ref directions, false, 1f);
                blockData.FaceDataDown(Vector3.zero, meshData, ref directions, false, 1f);
                blockData.FaceDataNorth(Vector3.zero, meshData, ref directions, false, 1f);
                blockData.FaceDataSouth(Vector3.zero, meshData, ref directions, false, 1f);
                blockData.FaceDataEast(Vector3.zero, meshData, ref directions, false, 1f);
                blockData.FaceDataWest(Vector3.zero, meshData, ref directions, false, 1f);
            }
            meshData.ToMesh(mesh);
        }
    }
}
