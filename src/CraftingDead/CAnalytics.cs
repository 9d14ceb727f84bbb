// Stand-in for the analytics service, which is not part of this code: it sends nothing and logs each event and screen.
using UnityEngine;

namespace CraftingDead
{
    /// <summary>
    /// The game's side of the analytics service: events and screens.
    /// </summary>
    public class CAnalytics
    {
        public void SendLogEvent(EventHitBuilder pEvent)
        {
            Debug.Log("Analytics event: " + pEvent);
        }

        public void SendScreenHit(string pScreen)
        {
            Debug.Log("Analytics screen: " + pScreen);
        }
    }
}
