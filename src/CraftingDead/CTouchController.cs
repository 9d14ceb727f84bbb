using System;

namespace CraftingDead
{
    /// <summary>
    /// The touch controls of the first-person controller.
    /// </summary>
    public class CTouchController : CMonoBehaviour
    {
        /// <summary>
        /// Lets go of every touch.
        /// </summary>
        public void Reset()
        {
            throw new NotImplementedException();
        }
    }
}
