// Stand-in for TouchScript's TransformGestureBase and TransformGesture (drag and pinch). There is
// no touch input and nothing moves it: it stays still (no delta, scale 1).
using UnityEngine;
using TouchScript.Gestures.TransformGestures;

namespace TouchScript.Gestures.TransformGestures.Base
{
    public abstract class TransformGestureBase : Gesture
    {
        public TransformGesture.TransformType TransformMask { get; }
        public Vector3 DeltaPosition { get; }
        public float DeltaScale { get; } = 1f;

        public void OverrideTargetPosition(Vector3 position)
        {
        }
    }
}

namespace TouchScript.Gestures.TransformGestures
{
    public class TransformGesture : Base.TransformGestureBase
    {
        [System.Flags]
        public enum TransformType
        {
            None = 0,
            Translation = 1,
            Rotation = 2,
            Scaling = 4
        }
    }
}
