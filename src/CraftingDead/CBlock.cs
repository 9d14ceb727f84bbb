namespace CraftingDead
{
    /// <summary>
    /// One placed block in a chunk: its type and definition, facing, health and, for objects,
    /// its model and the links of a multi-block object.
    /// </summary>
    public class CBlock : IDamageable
    {
        #region fields

        public EBlockType type;
        public CBlockDataBase blockData;

        /// <summary>
        /// A field, so its members can be changed in place (CFenceUtility turns fences).
        /// </summary>
        public SDirectionInfo directions;

        public CPosition3 globalPosition;
        public CChunk chunk;
        public short health;
        public bool isSpikes;

        /// <summary>
        /// What stepping on the block does to the player (spikes).
        /// </summary>
        public WeaponInfo weaponInfo;

        /// <summary>
        /// None: arrows stick in blocks.
        /// </summary>
        public CDamageHandlerBase damageHandler;

        /// <summary>
        /// Links of a part of a multi-block object (door, bed, flag); null for a single block.
        /// </summary>
        public CMultipleBlocksData multiBlockData;
        #endregion

        /// <summary>
        /// The model an object block shows (CObjectBlockData.model, or one of the fence models);
        /// its chunk shows a copy of it.
        /// </summary>
        public CGameObjectComponent gameObjectComponent { get; set; }

        /// <summary>
        /// Takes the hit off the block's health; at 0 (or with pInstantKill) the block breaks.
        /// True when it broke.
        /// </summary>
        public bool GetDamage(DamageInfo pDamageInfo, bool pInstantKill = false)
        {
            if (!pInstantKill && (health -= (short)pDamageInfo.damage) > 0)
            {
                return false;
            }

            Remove(ESource.PlayerGod);
            return true;
        }

        /// <summary>
        /// Removes the block from its chunk while it still stands there (a whole multi-block
        /// object goes with any of its parts).
        /// </summary>
        public void Remove(ESource pSource)
        {
            CPosition3 localPosition = chunk.GetLocalBlockPosition(globalPosition);
            if (chunk.GetBlock(localPosition, false, false) == this)
            {
                chunk.RemoveBlock(localPosition, pSource);
            }
        }

        /// <summary>
        /// Links a part of a multi-block object: the parent (null for the parent itself) and the
        /// next part (null for the last).
        /// </summary>
        public void SetMultiObject(CBlock pParent, CBlock pNext)
        {
            multiBlockData = new CMultipleBlocksData(pParent, pNext);
        }
    }
}
