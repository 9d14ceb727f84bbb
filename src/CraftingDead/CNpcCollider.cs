using UnityEngine;

namespace CraftingDead
{
    /// <summary>
    /// Marks a collider of an NPC; a hit on the head deals three times the damage.
    /// </summary>
    public class CNpcCollider : CMonoBehaviour
    {
        [SerializeField]
        private bool isHead;

        public bool IsHead
        {
            get { return isHead; }
        }
    }
}
