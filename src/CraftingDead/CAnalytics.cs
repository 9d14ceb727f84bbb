using System;

namespace CraftingDead
{
    /// <summary>
    /// The game's side of the analytics service: events and screens.
    /// </summary>
    public class CAnalytics
    {
        public void SendLogEvent(EventHitBuilder pEvent)
        {
            throw new NotImplementedException();
        }

        public void SendScreenHit(string pScreen)
        {
            throw new NotImplementedException();
        }
    }
}
