// The engine stand-in's frame loop hook: what other stand-ins use to come back on the frame loop.
using System;
using System.Collections.Concurrent;
using System.Threading;

namespace Engine
{
    public static class MainThread
    {
        private static readonly ConcurrentQueue<Action> _queue = new ConcurrentQueue<Action>();

        // Raised once each frame, after the components' Update and before LateUpdate.
        public static event Action Update;

        // Runs the action on the frame loop at the next frame.
        public static void Post(Action action) { _queue.Enqueue(action); }

        internal static int ThreadId;
        internal static bool IsCurrent { get { return Thread.CurrentThread.ManagedThreadId == ThreadId; } }

        // Runs what was queued before this call (what those queue runs at the next frame).
        internal static void RunQueued()
        {
            int n = _queue.Count;
            Action action;
            while (n-- > 0 && _queue.TryDequeue(out action))
            {
                Runtime.Guard(action);
            }
        }

        internal static void RaiseUpdate()
        {
            Action handlers = Update;
            if (handlers != null)
            {
                foreach (Action handler in handlers.GetInvocationList())
                {
                    Runtime.Guard(handler);
                }
            }
        }

        // Drops what is queued (the Update handlers stay: stand-ins hook in once).
        internal static void Clear()
        {
            Action action;
            while (_queue.TryDequeue(out action)) { }
        }
    }
}
