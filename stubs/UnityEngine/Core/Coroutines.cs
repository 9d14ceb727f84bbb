// Stand-in for Unity's coroutines: the yield instructions and the scheduler that resumes them each frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public virtual void Reset() { }
    }

    public sealed class WaitForSecondsRealtime : CustomYieldInstruction
    {
        /// <summary>
        /// No constructor takes seconds here, so until stays zero and the wait ends at once;
        /// Unity's takes the realtime seconds to wait.
        /// </summary>
        private readonly float until;
        public override bool keepWaiting { get { return Time.realtimeSinceStartup < until; } }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        /// <summary>
        /// No constructor sets predicate in this stub or in WaitWhile, so keepWaiting throws;
        /// Unity's take the predicate as a constructor argument.
        /// </summary>
        private readonly Func<bool> predicate;
        public override bool keepWaiting { get { return !predicate(); } }
    }

    public sealed class WaitWhile : CustomYieldInstruction
    {
        private readonly Func<bool> predicate;
        public override bool keepWaiting { get { return predicate(); } }
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
        public event Action<AsyncOperation> completed;
        internal void Complete() { isDone = true; completed?.Invoke(this); }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator root;
        internal string methodName;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object waitingOn;
        internal float resumeAt;
        internal int yieldFrame;
        internal bool done;

        internal Coroutine() { }
    }

    /// <summary>The scheduler: every running coroutine, in the order they were started.</summary>
    internal static class Coroutines
    {
        private static readonly List<Coroutine> running = new List<Coroutine>();
        internal static Coroutine Current { get; private set; }

        internal static void Reset() { running.Clear(); Current = null; }

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            var coroutine = new Coroutine { owner = owner, root = routine, methodName = methodName };
            coroutine.stack.Push(routine);
            running.Add(coroutine);
            Advance(coroutine);
            return coroutine;
        }

        internal static void Stop(MonoBehaviour owner, Func<Coroutine, bool> which)
        {
            foreach (Coroutine c in running.Where(c => c.owner == (object)owner && !c.done && which(c)).ToArray()) Finish(c);
        }

        /// <summary>Stops the coroutines of behaviours on this object; called when it is deactivated or destroyed.</summary>
        internal static void StopAllOn(GameObject go)
        {
            foreach (Coroutine c in running.Where(c => !c.done && c.owner.gameObjectRef == go).ToArray()) Finish(c);
        }

        internal static void StopAllOf(MonoBehaviour behaviour)
        {
            foreach (Coroutine c in running.Where(c => !c.done && c.owner == (object)behaviour).ToArray()) Finish(c);
        }

        private static void Finish(Coroutine c)
        {
            c.done = true;
            c.stack.Clear();
            running.Remove(c);
        }

        private static void Advance(Coroutine c)
        {
            Coroutine previous = Current;
            Current = c;
            try
            {
                while (!c.done)
                {
                    IEnumerator top = c.stack.Peek();
                    bool more;
                    try { more = top.MoveNext(); }
                    catch (Exception e) { Finish(c); Host.ReportException(e, c.owner); return; }
                    if (c.done) return;
                    if (!more)
                    {
                        c.stack.Pop();
                        if (c.stack.Count == 0) { Finish(c); return; }
                        continue;
                    }
                    object current = top.Current;
                    if (current is IEnumerator nested && !(current is CustomYieldInstruction))
                    {
                        c.stack.Push(nested);
                        continue;
                    }
                    c.waitingOn = current;
                    c.yieldFrame = Time.frameCount;
                    if (current is WaitForSeconds wait) c.resumeAt = Time.time + wait.seconds;
                    return;
                }
            }
            finally { Current = previous; }
        }

        private static bool IsReady(Coroutine c)
        {
            switch (c.waitingOn)
            {
                case null: return true;
                case WaitForSeconds _: return Time.time >= c.resumeAt;
                case WaitForFixedUpdate _: return false;
                case WaitForEndOfFrame _: return false;
                case Coroutine other: return other.done;
                case CustomYieldInstruction custom: return !custom.keepWaiting;
                case AsyncOperation operation: return operation.isDone;
                default: return true;
            }
        }

        /// <summary>Resumes the coroutines that wait for the given phase: after Update, after a fixed step, or at the end of the frame.</summary>
        internal static void Resume(Type phase)
        {
            foreach (Coroutine c in running.ToArray())
            {
                if (c.done) continue;
                if (c.owner == null) { Finish(c); continue; }
                bool ready = phase == null ? !(c.waitingOn is WaitForFixedUpdate || c.waitingOn is WaitForEndOfFrame) && c.yieldFrame < Time.frameCount && IsReady(c)
                    : phase.IsInstanceOfType(c.waitingOn);
                if (ready) Advance(c);
            }
        }
    }
}
