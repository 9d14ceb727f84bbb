using System;

namespace CraftingDead
{
    /// <summary>
    /// Runs work off the main thread (the saves, on asyncThread) and hands work back to it.
    /// </summary>
    public class CThreadManager
    {
        public CAsyncThread asyncThread;

        /// <summary>
        /// Queues pAction to run on the main thread.
        /// </summary>
        public void AddToMainThread(Action pAction)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Runs pAction on the main thread; may be called from any thread.
        /// </summary>
        public void InvokeMain(Action pAction)
        {
            throw new NotImplementedException();
        }
    }
}
