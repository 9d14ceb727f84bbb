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
        public List<CPosition3> GetChestsPositions()
        {
            throw new NotImplementedException();
        }

        public List<CObjectChest> GetChestObjects()
        {
            throw new NotImplementedException();
        }
    }
}
