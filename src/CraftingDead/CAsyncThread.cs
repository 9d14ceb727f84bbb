using System;
using System.Collections.Generic;
using System.Threading;
using UnityEngine;

namespace CraftingDead
{
    /// <summary>
    /// A worker thread with a queue of jobs (the saves), run one after another in the order they
    /// were added. The thread runs while the queue has jobs and ends when it is empty.
    /// </summary>
    public class CAsyncThread
    {
        private readonly Queue<Action> queue = new Queue<Action>();
        private Action queueEmpty;
        private bool running;

        /// <summary>
        /// Jobs done since ResetStats.
        /// </summary>
        public int jobsDone { get; private set; }

        /// <summary>
        /// Raised once, off the main thread, when the queue is next empty; then its handlers are
        /// dropped. A handler added while the queue is empty runs at once.
        /// </summary>
        public event Action QueueEmptyEventOnce
        {
            add
            {
                lock (queue)
                {
                    if (running)
                    {
                        queueEmpty += value;
                        return;
                    }
                }

                value();
            }
            remove
            {
                lock (queue)
                {
                    queueEmpty -= value;
                }
            }
        }

        /// <summary>
        /// Queues pJob; pWait returns once it is done.
        /// </summary>
        public void Add(Action pJob, bool pWait = false)
        {
            var done = pWait ? new ManualResetEventSlim() : null;
            lock (queue)
            {
                queue.Enqueue(done == null ? pJob : () => { try { pJob(); } finally { done.Set(); } });
                if (!running)
                {
                    running = true;
                    new Thread(Run) { Name = "CAsyncThread" }.Start();
                }
            }

            done?.Wait();
        }

        public void ResetStats()
        {
            jobsDone = 0;
        }

        private void Run()
        {
            Action empty;
            while (true)
            {
                Action job;
                lock (queue)
                {
                    if (queue.Count == 0)
                    {
                        running = false;
                        empty = queueEmpty;
                        queueEmpty = null;
                        break;
                    }

                    job = queue.Dequeue();
                }

                try
                {
                    job();
                    jobsDone++;
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }

            empty?.Invoke();
        }
    }
}
