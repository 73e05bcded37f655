// The engine stand-in's frame loop hook: what other stand-ins use to come back on the frame loop
// (skeleton: the core engine work fills it in).
using System;
using System.Collections.Generic;

namespace Engine
{
    public static class MainThread
    {
        static readonly List<Action> _posted = new List<Action>();

        // Raised once each frame, after the components' Update and before LateUpdate.
        public static event Action Update;

        // Runs the action on the frame loop at the next frame.
        public static void Post(Action action)
        {
            lock (_posted)
            {
                _posted.Add(action);
            }
        }

        // Temporary (server work, until the core's frame loop runs them): runs the actions posted
        // before this call; those they post wait for the next call.
        public static void RunPosted()
        {
            Action[] actions;
            lock (_posted)
            {
                actions = _posted.ToArray();
                _posted.Clear();
            }
            foreach (Action action in actions)
            {
                try
                {
                    action();
                }
                catch (Exception e)
                {
                    UnityEngine.Debug.LogError(e.ToString());
                }
            }
        }
    }
}
