using System;
using System.Collections.Generic;

namespace CraftingDead.Proto
{
    /// <summary>
    /// Save record of the NPCs of a world.
    /// </summary>
    [Serializable]
    public class SerializedNPCs
    {
        public List<CSerializedNPC> npcs;

        /// <summary>
        /// Prepares an empty record and returns it.
        /// </summary>
        public SerializedNPCs Init()
        {
            npcs = new List<CSerializedNPC>();
            return this;
        }
    }
}
