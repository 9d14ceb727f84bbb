using System;

namespace CraftingDead
{
    /// <summary>
    /// Saves the game at regular intervals while it is played.
    /// </summary>
    public class CAutosaveController : CMonoBehaviour
    {
        public void StartTimer()
        {
            throw new NotImplementedException();
        }

        public void StopTimer()
        {
            throw new NotImplementedException();
        }
    }
}
