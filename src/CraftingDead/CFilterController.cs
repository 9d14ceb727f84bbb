using UnityEngine.UI;

namespace CraftingDead
{
    /// <summary>
    /// Screen filters of the HUD (e.g. under water).
    /// </summary>
    public class CFilterController : CMonoBehaviour
    {
        /// <summary>
        /// Turns every filter off.
        /// </summary>
        public void Reset()
        {
            foreach (Image filter in GetComponentsInChildren<Image>())
            {
                filter.enabled = false;
            }
        }
    }
}
