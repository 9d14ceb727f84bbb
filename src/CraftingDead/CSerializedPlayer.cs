using System;
using System.Collections.Generic;
using UnityEngine;

namespace CraftingDead
{
    /// <summary>
    /// Save record of the player: place, stats, inventory (two parallel lists, kept only in
    /// survival) and bottom bar.
    /// </summary>
    [Serializable]
    public class CSerializedPlayer
    {
        public Vector3 position;
        public Quaternion rotation;
        public Quaternion cameraRotation;
        public short food;
        public short health;
        public short armor;
        public List<EBlockType> inventoryItemsKeys;
        public List<SInventoryItem> inventoryItemsValues;

        /// <summary>
        /// One entry per bottom-bar slot (7).
        /// </summary>
        public EBlockType[] bottomBarItems;

        public int bottomBarItemSelected;

        /// <summary>
        /// Prepares an empty record and returns it.
        /// </summary>
        public CSerializedPlayer Init()
        {
            inventoryItemsKeys = new List<EBlockType>();
            inventoryItemsValues = new List<SInventoryItem>();
            bottomBarItems = new EBlockType[7];
            return this;
        }
    }
}
