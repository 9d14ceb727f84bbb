using System;
using System.Collections.Generic;
using UnityEngine;

namespace CraftingDead
{
    /// <summary>
    /// A 10 x 10 x 10 cube of blocks on the chunk prefab (with a MeshFilter, a MeshRenderer and a
    /// MeshCollider, on layer 8): holds the blocks by local position (0..9), builds its mesh and
    /// collider from them, shows the models of object blocks and the lamps' lights, and queues
    /// itself with the world for rebuilds and saves. The object stands at the chunk's origin.
    /// </summary>
    public class CChunk : CMonoBehaviour
    {
        #region types

        /// <summary>
        /// Whether the chunk has changes the world must write out.
        /// </summary>
        public enum SaveState
        {
            None = 0,
            WantsToSave,
        }
        #endregion

        #region fields

        /// <summary>
        /// World position of the chunk's block (0, 0, 0), a multiple of 10.
        /// </summary>
        public CPosition3 position;

        /// <summary>
        /// Set while the chunk waits for its blocks from disk; it is not saved meanwhile.
        /// </summary>
        public bool needsToLoad;

        public SaveState saveState;
        public EBiomeType biomeType;

        private const int size = 10;

        /// <summary>
        /// Neighbour offsets of the faces Up, Down, North (-z), South (+z), East (+x), West (-x).
        /// </summary>
        private static readonly CPosition3[] faceOffsets = { CPosition3.up, CPosition3.down, CPosition3.back, CPosition3.forward, CPosition3.right, CPosition3.left };

        /// <summary>
        /// One CMeshData builds every chunk in turn.
        /// </summary>
        private static readonly CMeshData meshData = new CMeshData();

        /// <summary>
        /// A new round of rebuilds starts whenever the world's queue is found empty; a chunk
        /// queues once a round, and again in a new round if its entry was dropped
        /// (CWorld.ProcessAllQueues).
        /// </summary>
        private static int updateRound;

        private readonly CBlock[] blocks = new CBlock[size * size * size];
        private readonly Dictionary<int, CGameObjectComponent> models = new Dictionary<int, CGameObjectComponent>();
        private readonly Dictionary<int, GameObject> lights = new Dictionary<int, GameObject>();
        private readonly List<Transform> arrows = new List<Transform>();

        private CWorld world;
        private CChunkRecycler recycler;
        private MeshFilter meshFilter;
        private MeshRenderer meshRenderer;
        private MeshCollider meshCollider;
        private BoxCollider boxCollider;
        private bool dirty;
        private int queuedRound = -1;
        private bool reduceQueued;
        #endregion

        #region properties

        /// <summary>
        /// No blocks at all.
        /// </summary>
        public bool empty { get; private set; }

        /// <summary>
        /// Every cell holds a block.
        /// </summary>
        public bool full { get; private set; }

        /// <summary>
        /// A stand-in for a chunk hidden under the terrain: no blocks, a box collider, not
        /// generated (SetEmptyWithBoxCollider); generated once a neighbouring block goes.
        /// </summary>
        public bool notCreated { get; private set; }

        /// <summary>
        /// Generated: the terrain generator has filled it.
        /// </summary>
        public bool processed { get; private set; }

        public bool visible { get; private set; }
        public int blocksCount { get; private set; }

        /// <summary>
        /// A random world position inside the chunk.
        /// </summary>
        public CPosition3 randomPosition
        {
            get { return position + new CPosition3(UnityEngine.Random.Range(0, size), UnityEngine.Random.Range(0, size), UnityEngine.Random.Range(0, size)); }
        }
        #endregion

        private void Awake()
        {
            meshFilter = GetComponent<MeshFilter>();
            meshRenderer = GetComponent<MeshRenderer>();
            meshCollider = GetComponent<MeshCollider>();
            // Every copy of the prefab draws and collides with meshes of its own.
            meshFilter.sharedMesh = new Mesh();
            meshCollider.sharedMesh = new Mesh();
        }

        /// <summary>
        /// Puts a chunk from the pool at pPosition (CChunkRecycler.ReceiveNewChunk): empty and not
        /// generated.
        /// </summary>
        public void Init(CPosition3 pPosition, CWorld pWorld, CChunkRecycler pRecycler)
        {
            world = pWorld;
            recycler = pRecycler;
            position = pPosition;
            name = "Chunk " + pPosition;
            transform.position = pPosition.ToVector3();
            biomeType = pRecycler.biomeController.GetBiomeFromPosition(pPosition.ToPosition2());
            needsToLoad = false;
            saveState = SaveState.None;
            empty = true;
            full = notCreated = processed = false;
            blocksCount = 0;
            gameObject.SetActive(true);
        }

        #region blocks

        public bool HasBlockAt(CPosition3 pLocalPosition)
        {
            int i = Index(pLocalPosition);
            return i >= 0 && blocks[i] != null;
        }

        /// <summary>
        /// pOnlyNonEmpty leaves out air; pFollowPlaceholder gives a part of a multi-block object as
        /// its parent, the block that stands for the object.
        /// </summary>
        public CBlock GetBlock(CPosition3 pLocalPosition, bool pOnlyNonEmpty, bool pFollowPlaceholder)
        {
            int i = Index(pLocalPosition);
            CBlock block = i < 0 ? null : blocks[i];
            if (block == null || (pOnlyNonEmpty && block.type == EBlockType.Air))
            {
                return null;
            }

            if (pFollowPlaceholder && block.type == EBlockType.Placeholder && block.multiBlockData != null && block.multiBlockData.parentBlock != null)
            {
                return block.multiBlockData.parentBlock;
            }

            return block;
        }

        /// <summary>
        /// A health of 0 gives the block its full health. A lamp gets its light; an object its
        /// model, a fence joining the fences beside it, a chest its contents.
        /// </summary>
        public CBlock SetBlock(CBlockDataBase pBlockData, CPosition3 pLocalPosition, SDirectionInfo pDirectionInfo, ESource pSource, short pHealth)
        {
            int i = Index(pLocalPosition);
            if (i < 0)
            {
                return null;
            }

            if (blocks[i] != null)
            {
                RemoveBlock(pLocalPosition, pSource);
            }

            var block = new CBlock
            {
                type = pBlockData.type,
                blockData = pBlockData,
                directions = pDirectionInfo,
                globalPosition = position + pLocalPosition,
                chunk = this,
                health = pHealth > 0 ? pHealth : pBlockData.maxHealth,
                isSpikes = pBlockData.type == EBlockType.Spikes,
            };
            if (block.isSpikes)
            {
                block.weaponInfo = CConfigWeapons.GetWeaponInfo(block.type);
            }

            blocks[i] = block;
            blocksCount++;
            empty = false;
            full = blocksCount == blocks.Length;

            if (block.type == EBlockType.Lamp)
            {
                lights[i] = world.CreateLight(Centre(block.globalPosition));
            }

            if (CConfigBlocks.HasBlockGameobjectModel(block.type))
            {
                var fence = pBlockData as CObjectFenceData;
                block.gameObjectComponent = fence == null ? ((CObjectBlockData)pBlockData).model : FenceModel(fence, world.ComputeFenceDirection(block.globalPosition, ref block.directions, false));
                if (block.type == EBlockType.Chest && !world.chestMap.ContainsKey(block.globalPosition))
                {
                    world.chestMap[block.globalPosition] = new CObjectChest();
                }
                ShowModel(i, block);
            }

            return block;
        }

        /// <summary>
        /// Removing one part of a multi-block object removes the whole object. The world's books
        /// (beds, flags, doors, chests, fences) learn of it, and the neighbours show the faces it
        /// hid: a neighbour that is only a stand-in (notCreated) is generated now.
        /// </summary>
        public bool RemoveBlock(CPosition3 pLocalPosition, ESource pSource)
        {
            int i = Index(pLocalPosition);
            CBlock block = i < 0 ? null : blocks[i];
            if (block == null)
            {
                return false;
            }

            blocks[i] = null;
            blocksCount--;
            empty = blocksCount == 0;
            full = false;

            if (lights.TryGetValue(i, out GameObject light))
            {
                world.ReturnObjectToPool(light);
                lights.Remove(i);
            }

            if (models.TryGetValue(i, out CGameObjectComponent model))
            {
                Destroy(model.gameObject);
                models.Remove(i);
            }

            // Arrows stuck in the block fall with it.
            foreach (Transform arrow in arrows)
            {
                if (arrow && (CPosition3)arrow.position == block.globalPosition)
                {
                    arrow.gameObject.SetActive(false);
                }
            }
            RemoveChild(block.globalPosition);

            world.OnBlockRemoved(block.globalPosition, block.type);
            RemoveParts(block, pSource);

            foreach (CPosition3 offset in faceOffsets)
            {
                if (Index(pLocalPosition + offset) < 0 && world.GetChunkByChunkPosition(position, offset, out CChunk neighbour))
                {
                    if (neighbour.notCreated)
                    {
                        neighbour.SetStatus(GeneratorStatus.NeedsToGenerate);
                    }
                    else
                    {
                        neighbour.UpdateNext();
                    }
                }
            }

            UpdateNext();
            if (pSource != ESource.DiskLoader && pSource != ESource.InitDiskLoader && world.GameMode != CCraftingDead.EGameMode.EditorMap)
            {
                SaveNext();
            }

            return true;
        }

        public CPosition3 GetLocalBlockPosition(CPosition3 pWorldPosition)
        {
            return pWorldPosition - position;
        }

        /// <summary>
        /// Keeps an arrow stuck in the chunk, and drops it again.
        /// </summary>
        public void AddArrow(Transform pArrow)
        {
            arrows.Add(pArrow);
        }

        /// <summary>
        /// Forgets the arrows stuck at pPosition (a world block position).
        /// </summary>
        public void RemoveChild(CPosition3 pPosition)
        {
            arrows.RemoveAll(arrow => !arrow || (CPosition3)arrow.position == pPosition);
        }
        #endregion

        #region state

        /// <summary>
        /// Records the status with the world; NeedsToGenerate queues the chunk for the
        /// generator. Once generated, the neighbours rebuild too: the faces they turn to it may
        /// hide or show now.
        /// </summary>
        public void SetStatus(GeneratorStatus pStatus)
        {
            processed = pStatus == GeneratorStatus.Generated;
            world.SetChunkGeneratorStatus(position, pStatus);
            if (processed)
            {
                notCreated = false;
                if (boxCollider)
                {
                    boxCollider.enabled = false;
                }

                foreach (CPosition3 offset in faceOffsets)
                {
                    if (world.GetChunkByChunkPosition(position, offset, out CChunk neighbour))
                    {
                        neighbour.UpdateNext();
                    }
                }
            }
            else if (pStatus == GeneratorStatus.NeedsToGenerate)
            {
                world.AddPositionToGenerateQueue(position, ESource.ChunkGenerator, pStatus, recycler.ActualChunkGenerator);
            }
        }

        /// <summary>
        /// Queues the mesh rebuild for a later frame (CWorld.Update).
        /// </summary>
        public void UpdateNext()
        {
            dirty = true;
            if (world.chunksToUpdate.Count == 0)
            {
                updateRound++;
            }

            if (queuedRound != updateRound)
            {
                queuedRound = updateRound;
                world.chunksToUpdate.Enqueue(this);
            }
        }

        public void SaveNext()
        {
            if (saveState != SaveState.WantsToSave)
            {
                saveState = SaveState.WantsToSave;
                world.chunksToSave.Add(this);
            }
        }

        /// <summary>
        /// Builds the mesh and the collider from the faces that border air or see-through blocks
        /// (into the neighbouring chunks too; a face toward a chunk not made yet is drawn), and
        /// places the models. A chunk already up to date is skipped.
        /// </summary>
        public void UpdateMesh()
        {
            queuedRound = -1;
            if (!dirty)
            {
                return;
            }

            dirty = false;
            meshData.Clear();
            for (int i = 0; i < blocks.Length; i++)
            {
                CBlock block = blocks[i];
                if (block == null)
                {
                    continue;
                }

                if (block.blockData is CObjectBlockData)
                {
                    ShowModel(i, block);
                }
                else
                {
                    AddFaces(block, LocalPosition(i));
                }
            }

            meshData.ToMesh(meshFilter.sharedMesh);
            meshData.ToColliderMesh(meshCollider.sharedMesh);
            if (!reduceQueued)
            {
                reduceQueued = true;
                world.chunksToReduceMesh.Enqueue(this);
            }
        }

        /// <summary>
        /// Corners shared by neighbouring faces become one vertex of the collider, about a quarter
        /// of them; the triangles stay.
        /// </summary>
        public void ReduceColliderMesh()
        {
            reduceQueued = false;
            Mesh mesh = meshCollider.sharedMesh;
            Vector3[] vertices = mesh.vertices;
            var triangles = new List<int>(mesh.GetTriangles(0));
            var indices = new Dictionary<Vector3, int>();
            var reduced = new List<Vector3>();
            for (int i = 0; i < triangles.Count; i++)
            {
                Vector3 vertex = vertices[triangles[i]];
                if (!indices.TryGetValue(vertex, out int index))
                {
                    index = reduced.Count;
                    indices[vertex] = index;
                    reduced.Add(vertex);
                }
                triangles[i] = index;
            }

            mesh.Clear();
            mesh.SetVertices(reduced);
            mesh.SetTriangles(triangles, 0);
        }

        /// <summary>
        /// Hands the chunk's record to the storage, written on the save thread when pAsync. The
        /// parts of objects are left out: their parents bring them back.
        /// </summary>
        public void Save(bool pAsync)
        {
            saveState = SaveState.None;
            var record = new CSerializedChunk { p = processed, k = new List<CPosition3>(), v = new List<SBlockInfo>() };
            for (int i = 0; i < blocks.Length; i++)
            {
                CBlock block = blocks[i];
                if (block != null && block.type != EBlockType.Placeholder)
                {
                    record.k.Add(LocalPosition(i));
                    record.v.Add(new SBlockInfo { t = block.type, f = block.directions.blockDirection, y = block.directions.textureDirection, x = block.directions.blockRotationX, z = block.directions.blockRotationZ, h = block.health });
                }
            }

            CCraftingDead.Instance.storage.SaveChunk(position, record, world.SupportBinnarySave, world.CompressionMethod, pAsync);
        }

        /// <summary>
        /// A placeholder for a chunk that is not generated yet: a box collider and no mesh.
        /// </summary>
        public void SetEmptyWithBoxCollider()
        {
            notCreated = true;
            if (!boxCollider)
            {
                boxCollider = gameObject.AddComponent<BoxCollider>();
            }

            boxCollider.center = Vector3.one * (size * 0.5f);
            boxCollider.size = Vector3.one * size;
            boxCollider.enabled = true;
        }

        /// <summary>
        /// Empties the chunk before it goes back to the pool: lights back to their pool, models
        /// and stuck arrows gone, no mesh.
        /// </summary>
        public void Disable()
        {
            foreach (GameObject light in lights.Values)
            {
                world.ReturnObjectToPool(light);
            }

            foreach (CGameObjectComponent model in models.Values)
            {
                Destroy(model.gameObject);
            }

            foreach (Transform arrow in arrows)
            {
                if (arrow)
                {
                    arrow.SetParent(null);
                    arrow.gameObject.SetActive(false);
                }
            }

            lights.Clear();
            models.Clear();
            arrows.Clear();
            Array.Clear(blocks, 0, blocks.Length);
            meshFilter.sharedMesh.Clear();
            meshCollider.sharedMesh.Clear();
            if (boxCollider)
            {
                boxCollider.enabled = false;
            }
            gameObject.SetActive(false);
        }

        /// <summary>
        /// Shown while its centre lies within pRange of pPlayerPosition along x and z.
        /// </summary>
        public void SetVisible(Vector3 pPlayerPosition, float pRange)
        {
            visible = Mathf.Abs(position.x + size * 0.5f - pPlayerPosition.x) <= pRange && Mathf.Abs(position.z + size * 0.5f - pPlayerPosition.z) <= pRange;
            meshRenderer.enabled = visible;
        }
        #endregion

        #region private

        private static int Index(CPosition3 p)
        {
            if (p.x < 0 || p.y < 0 || p.z < 0 || p.x >= size || p.y >= size || p.z >= size)
            {
                return -1;
            }

            return (p.y * size + p.z) * size + p.x;
        }

        private static CPosition3 LocalPosition(int i)
        {
            return new CPosition3(i % size, i / (size * size), i / size % size);
        }

        /// <summary>
        /// Block (x, y, z) fills the cube [x, x + 1) and the block data draws around its centre.
        /// </summary>
        private static Vector3 Centre(CPosition3 p)
        {
            return new Vector3(p.x + 0.5f, p.y + 0.5f, p.z + 0.5f);
        }

        private void AddFaces(CBlock pBlock, CPosition3 pLocal)
        {
            CBlockDataBase data = pBlock.blockData;
            Vector3 centre = Centre(pLocal);
            // Blocks with a collider of their own shape (the stairs) add it apart from the faces.
            bool colliders = data.hasMeshCollider && data.hasSameColliderGeometry;
            bool ownCollider = data.hasMeshCollider && !data.hasSameColliderGeometry;
            for (int face = 0; face < faceOffsets.Length; face++)
            {
                if (!ShowFace(pBlock, pLocal, face))
                {
                    continue;
                }

                switch (face)
                {
                    case 0:
                        data.FaceDataUp(centre, meshData, ref pBlock.directions, colliders, 1f);
                        if (ownCollider) data.FaceDataUpCollider(centre, meshData, ref pBlock.directions, true);
                        break;
                    case 1:
                        data.FaceDataDown(centre, meshData, ref pBlock.directions, colliders, 1f);
                        if (ownCollider) data.FaceDataDownCollider(centre, meshData, ref pBlock.directions, true);
                        break;
                    case 2:
                        data.FaceDataNorth(centre, meshData, ref pBlock.directions, colliders, 1f);
                        if (ownCollider) data.FaceDataNorthCollider(centre, meshData, ref pBlock.directions, true);
                        break;
                    case 3:
                        data.FaceDataSouth(centre, meshData, ref pBlock.directions, colliders, 1f);
                        if (ownCollider) data.FaceDataSouthCollider(centre, meshData, ref pBlock.directions, true);
                        break;
                    case 4:
                        data.FaceDataEast(centre, meshData, ref pBlock.directions, colliders, 1f);
                        if (ownCollider) data.FaceDataEastCollider(centre, meshData, ref pBlock.directions, true);
                        break;
                    default:
                        data.FaceDataWest(centre, meshData, ref pBlock.directions, colliders, 1f);
                        if (ownCollider) data.FaceDataWestCollider(centre, meshData, ref pBlock.directions, true);
                        break;
                }
            }
        }

        /// <summary>
        /// A face shows unless the block it turns to (after the block's facing) is an opaque cube
        /// or a see-through cube of the same type (water beside water); nothing is drawn under the
        /// world's floor.
        /// </summary>
        private bool ShowFace(CBlock pBlock, CPosition3 pLocal, int pFace)
        {
            CPosition3 side = pLocal + CUtility.Rotate2(faceOffsets[pFace], ref pBlock.directions);
            CBlock other = Neighbour(side);
            if (other == null)
            {
                return position.y + side.y >= 0;
            }

            CBlockDataBase data = other.blockData;
            if (data is CObjectBlockData || data.hasEmptySpaces)
            {
                return other.type != pBlock.type || !(data is CFullBlockData);
            }

            return false;
        }

        private CBlock Neighbour(CPosition3 pLocal)
        {
            int i = Index(pLocal);
            if (i >= 0)
            {
                return blocks[i];
            }

            var offset = new CPosition3(Step(pLocal.x), Step(pLocal.y), Step(pLocal.z));
            return world.GetChunkByChunkPosition(position, offset, out CChunk chunk) ? chunk.blocks[Index(pLocal - offset * size)] : null;
        }

        private static int Step(int pLocal)
        {
            return pLocal < 0 ? -1 : pLocal >= size ? 1 : 0;
        }

        /// <summary>
        /// The copy of the block's model under the chunk, at the block's centre and facing, with a
        /// box collider around all the object's cells that an open door does not have.
        /// </summary>
        private void ShowModel(int i, CBlock pBlock)
        {
            CGameObjectComponent prefab = pBlock.gameObjectComponent;
            models.TryGetValue(i, out CGameObjectComponent model);
            if (model != null && model.prefab != prefab)
            {
                Destroy(model.gameObject);
                models.Remove(i);
                model = null;
            }

            if (prefab == null)
            {
                return;
            }

            if (model == null)
            {
                model = Instantiate(prefab, transform);
                model.prefab = prefab;
                BoxCollider box = model.GetComponent<BoxCollider>() ?? model.gameObject.AddComponent<BoxCollider>();
                CPosition3[] cells = ((CObjectBlockData)pBlock.blockData).blockPositions;
                var bounds = new Bounds(Vector3.zero, Vector3.one);
                for (int cell = 1; cell < cells.Length; cell++)
                {
                    bounds.Encapsulate(new Bounds((cells[cell] - cells[0]).ToVector3(), Vector3.one));
                }
                box.center = bounds.center;
                box.size = bounds.size;
                model.gameObject.SetActive(true);
                models[i] = model;
            }

            model.transform.localPosition = Centre(LocalPosition(i));
            model.transform.localRotation = pBlock.directions.GetQuaternion();
            model.GetComponent<BoxCollider>().enabled = !world.IsDoorOpen(pBlock.globalPosition);
        }

        /// <summary>
        /// The fence model by CFenceUtility.ComputeFenceDirection's answer: the number of joined
        /// sides, 5 for two at a right angle.
        /// </summary>
        private static CGameObjectComponent FenceModel(CObjectFenceData pFence, int pSides)
        {
            switch (pSides)
            {
                case 0: return pFence.NoSide;
                case 1: return pFence.OneSide;
                case 2: return pFence.TwoSide;
                case 3: return pFence.ThreeSide;
                case 5: return pFence.TwoSide90;
                default: return pFence.FourSide;
            }
        }

        /// <summary>
        /// With its parts unlinked first, each part's own removal does not come back here.
        /// </summary>
        private static void RemoveParts(CBlock pBlock, ESource pSource)
        {
            if (pBlock.multiBlockData == null)
            {
                return;
            }

            var parts = new List<CBlock>();
            for (CBlock part = pBlock.multiBlockData.parentBlock ?? pBlock; part != null; part = part.multiBlockData == null ? null : part.multiBlockData.nextBlock)
            {
                parts.Add(part);
            }

            foreach (CBlock part in parts)
            {
                part.multiBlockData = null;
            }

            foreach (CBlock part in parts)
            {
                part.Remove(pSource);
            }
        }
        #endregion
    }
}
