using System;
using UnityEngine;

namespace CraftingDead
{
    /// <summary>
    /// Registry of the block types: each type's definition (CBlockDataBase), category, sprite
    /// and item stats.
    /// </summary>
    public static class CConfigBlocks
    {
        /// <summary>
        /// Builds the definitions; runs before the terrain is generated.
        /// </summary>
        public static void Init()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Drops the cached textures and sprites of every definition.
        /// </summary>
        public static void ClearCache()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// The definition of pType; None and Placeholder have one too.
        /// </summary>
        public static CBlockDataBase GetBlockData(EBlockType pType)
        {
            throw new NotImplementedException();
        }

        public static EBlockCategory GetBlockCategory(EBlockType pType)
        {
            throw new NotImplementedException();
        }

        public static Sprite GetBlockSprite(EBlockType pType)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Food points the item gives when eaten.
        /// </summary>
        public static int GetFoodData(EBlockType pType)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// A random item type of pCategory (the help pack's random rewards).
        /// </summary>
        public static EBlockType GetRandomBlock(EBlockCategory pCategory)
        {
            throw new NotImplementedException();
        }

        public static EWeaponMaterial GetWeaponType(EBlockType pType)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// True for object blocks drawn by a model, which turn in 4 steps instead of 12.
        /// </summary>
        public static bool HasBlockGameobjectModel(EBlockType pType)
        {
            throw new NotImplementedException();
        }

        public static bool IsBlockPlantOrMushroom(EBlockType pType)
        {
            throw new NotImplementedException();
        }
    }
}
