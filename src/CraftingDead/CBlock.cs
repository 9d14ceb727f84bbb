using System;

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
        public bool isSpikes;

        /// <summary>
        /// What stepping on the block does to the player (spikes).
        /// </summary>
        public WeaponInfo weaponInfo;

        public CDamageHandlerBase damageHandler;
        #endregion

        /// <summary>
        /// The 3-D model of an object block (one of the fence models).
        /// </summary>
        public CGameObjectComponent gameObjectComponent { get; set; }

        public bool GetDamage(DamageInfo pDamageInfo, bool pInstantKill = false)
        {
            throw new NotImplementedException();
        }

        public void Remove(ESource pSource)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Links a part of a multi-block object: the parent (null for the parent itself) and the
        /// next part (null for the last).
        /// </summary>
        public void SetMultiObject(CBlock pParent, CBlock pNext)
        {
            throw new NotImplementedException();
        }
    }
}
