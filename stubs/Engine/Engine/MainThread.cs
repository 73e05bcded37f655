// The engine stand-in's frame loop hook: what other stand-ins use to come back on the frame loop
// (skeleton: the core engine work fills it in).
using System;

namespace Engine
{
    public static class MainThread
    {
        // Raised once each frame, after the components' Update and before LateUpdate.
        public static event Action Update;

        // Runs the action on the frame loop at the next frame.
        public static void Post(Action action) { }
    }
}
