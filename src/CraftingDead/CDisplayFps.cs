using System;

namespace CraftingDead
{
    /// <summary>
    /// Frame-rate counter on screen.
    /// </summary>
    public class CDisplayFps : CMonoBehaviour
    {
        public void EnableCounter()
        {
            throw new NotImplementedException();
        }
    }
}
