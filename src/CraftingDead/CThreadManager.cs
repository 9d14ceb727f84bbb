using System;
using System.Collections.Generic;

namespace CraftingDead
{
    /// <summary>
    /// Runs work off the main thread (the saves, on asyncThread) and hands work back to it: the
    /// work handed back runs in the next frame (CCraftingDead.Update).
    /// </summary>
    public class CThreadManager
    {
        public CAsyncThread asyncThread = new CAsyncThread();

        private readonly List<Action> mainThread = new List<Action>();

        /// <summary>
        /// Queues pAction to run on the main thread.
        /// </summary>
        public void AddToMainThread(Action pAction)
        {
            lock (mainThread)
            {
                mainThread.Add(pAction);
            }
        }

        /// <summary>
        /// Runs pAction on the main thread; may be called from any thread.
        /// </summary>
        public void InvokeMain(Action pAction)
        {
            AddToMainThread(pAction);
        }

        /// <summary>
        /// Runs the work queued for the main thread; called on it once a frame.
        /// </summary>
        public void Update()
        {
            Action[] actions;
            lock (mainThread)
            {
                actions = mainThread.ToArray();
                mainThread.Clear();
            }

            foreach (Action action in actions)
            {
                action();
            }
        }
    }
}
