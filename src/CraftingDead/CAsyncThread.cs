using System;

namespace CraftingDead
{
    /// <summary>
    /// A worker thread with a queue of jobs (the saves).
    /// </summary>
    public class CAsyncThread
    {
        /// <summary>
        /// Raised once, off the main thread, when the queue is next empty; then its handlers are
        /// dropped.
        /// </summary>
        public event Action QueueEmptyEventOnce;

        public void ResetStats()
        {
            throw new NotImplementedException();
        }
    }
}
