using System;

namespace CraftingDead
{
    /// <summary>
    /// First-person controller of the player: walking, jumping, flying and looking.
    /// </summary>
    public class CDFpsController : CMonoBehaviour
    {
        public CMouseLook m_MouseLook;
        public CTouchController touchController;

        /// <summary>
        /// False holds the player in place while menus are open; looking still works.
        /// </summary>
        public bool enabledMove;

        public void TurnFlyMode(bool pFly)
        {
            throw new NotImplementedException();
        }

        public void ActivateGravity()
        {
            throw new NotImplementedException();
        }

        public void DeactivateGravity()
        {
            throw new NotImplementedException();
        }
    }
}
