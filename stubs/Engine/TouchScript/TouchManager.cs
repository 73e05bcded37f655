// Stand-in for TouchScript's TouchManager and the layer components that src looks up: the manager
// raises FrameFinished once each frame.
using System;

namespace TouchScript
{
    public sealed class TouchManager
    {
        private static TouchManager _instance;

        private TouchManager()
        {
            Engine.MainThread.Update += () => FrameFinished?.Invoke(this, EventArgs.Empty);
        }

        public static TouchManager Instance
        {
            get { return _instance ?? (_instance = new TouchManager()); }
        }

        public event EventHandler FrameFinished;
    }
}

namespace TouchScript.Layers
{
    public class StandardLayer : UnityEngine.MonoBehaviour
    {
    }
}

namespace TouchScript.Layers.UI
{
    public class TouchScriptInputModule : UnityEngine.MonoBehaviour
    {
    }
}
