using System;
using UnityEngine;

namespace CraftingDead.Proto
{
    /// <summary>
    /// Save record of one NPC. Saves of version 5 and older hold no type (read as None).
    /// </summary>
    [Serializable]
    public class CSerializedNPC
    {
        public ENpcType type;
        public Vector3 position;
        public Quaternion rotation;
        public Vector3 velocity;
        public EMovingState state;
        public short health;
        public short armor;
        public bool climb;
    }
}
