using System;

namespace CraftingDead
{
    /// <summary>
    /// The held item's model and its animations.
    /// </summary>
    public class CHandItemController : CMonoBehaviour
    {
        public void PauseWeaponAnimation()
        {
            throw new NotImplementedException();
        }

        public void ResumeWeaponAnimation()
        {
            throw new NotImplementedException();
        }
    }
}
