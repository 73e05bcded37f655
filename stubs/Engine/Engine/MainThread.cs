// The engine stand-in's frame loop hook: what other stand-ins use to come back on the frame loop.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;

namespace Engine
{
    public static class MainThread
    {
        // Each action with the frame it was posted in.
        private static readonly ConcurrentQueue<KeyValuePair<int, Action>> _queue = new ConcurrentQueue<KeyValuePair<int, Action>>();

        // Raised once each frame, after the components' Update and before LateUpdate.
        public static event Action Update;

        // Runs the action on the frame loop at the next frame.
        public static void Post(Action action) { _queue.Enqueue(new KeyValuePair<int, Action>(UnityEngine.Time.frameCount, action)); }

        internal static int ThreadId;
        internal static bool IsCurrent { get { return Thread.CurrentThread.ManagedThreadId == ThreadId; } }

        // Runs what was posted before this frame began.
        internal static void RunQueued()
        {
            KeyValuePair<int, Action> item;
            while (_queue.TryPeek(out item) && item.Key < UnityEngine.Time.frameCount && _queue.TryDequeue(out item))
            {
                Runtime.Guard(item.Value);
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
            KeyValuePair<int, Action> item;
            while (_queue.TryDequeue(out item)) { }
        }
    }
}
