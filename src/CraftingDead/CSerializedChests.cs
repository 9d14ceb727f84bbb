using System;
using System.Collections.Generic;

namespace CraftingDead
{
    /// <summary>
    /// The chests of a world in its save: their positions and contents, at the same index.
    /// </summary>
    [Serializable]
    public class CSerializedChests
    {
        public List<CPosition3> positions = new List<CPosition3>();
        public List<CObjectChest> chests = new List<CObjectChest>();

        public void Set(Dictionary<CPosition3, CObjectChest> pChests)
        {
            positions = new List<CPosition3>(pChests.Keys);
            chests = new List<CObjectChest>(pChests.Values);
        }

        public List<CPosition3> GetChestsPositions()
        {
            return positions;
        }

        public List<CObjectChest> GetChestObjects()
        {
            return chests;
        }
    }
}
