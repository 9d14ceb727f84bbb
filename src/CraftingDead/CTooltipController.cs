using System;

namespace CraftingDead
{
    /// <summary>
    /// Shows short messages one after another, each for a while.
    /// </summary>
    public class CTooltipController : CMonoBehaviour
    {
        /// <summary>
        /// Called whenever a tooltip appears (the game plays a sound).
        /// </summary>
        public Action OnTooltipShowAction;

        /// <summary>
        /// Tooltips waiting to be shown.
        /// </summary>
        public int QueueSize
        {
            get { throw new NotImplementedException(); }
        }

        public void AddTooltip(string pText)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Queues pText to be shown for pDuration seconds.
        /// </summary>
        public void AddTooltip(string pText, float pDuration)
        {
            throw new NotImplementedException();
        }
    }
}
