// Stand-in for TouchScript's TransformGestureBase and TransformGesture (drag and pinch). The
// player raises them: RaiseTransformed for each move, RaiseTransformCompleted when the pointers
// go up.
using UnityEngine;
using TouchScript.Gestures.TransformGestures;

namespace TouchScript.Gestures.TransformGestures.Base
{
    public abstract class TransformGestureBase : Gesture
    {
        private Vector3 _targetPosition;

        public TransformGesture.TransformType TransformMask { get; private set; }
        public Vector3 DeltaPosition { get; private set; }
        public float DeltaScale { get; private set; } = 1f;

        public void OverrideTargetPosition(Vector3 position)
        {
            _targetPosition = position;
        }

        // Player hook: one move of the gesture by deltaPosition (world units) and deltaScale (1 is
        // no pinch). The first move of a gesture goes Possible, Began, then Changed; later moves
        // raise Changed.
        public void RaiseTransformed(Vector3 deltaPosition, float deltaScale)
        {
            if (State != GestureState.Possible && State != GestureState.Began && State != GestureState.Changed)
            {
                SetState(GestureState.Possible);
                SetState(GestureState.Began);
            }
            DeltaPosition = deltaPosition;
            DeltaScale = deltaScale;
            TransformMask = TransformGesture.TransformType.None;
            if (deltaPosition.x != 0 || deltaPosition.y != 0 || deltaPosition.z != 0)
            {
                TransformMask |= TransformGesture.TransformType.Translation;
            }
            if (deltaScale != 1f)
            {
                TransformMask |= TransformGesture.TransformType.Scaling;
            }
            SetState(GestureState.Changed);
        }

        // Player hook: the pointers go up; a gesture under way ends (Ended, then Idle).
        public void RaiseTransformCompleted()
        {
            if (State != GestureState.Possible && State != GestureState.Began && State != GestureState.Changed)
            {
                return;
            }
            DeltaPosition = new Vector3(0, 0, 0);
            DeltaScale = 1f;
            TransformMask = TransformGesture.TransformType.None;
            SetState(GestureState.Ended);
            SetState(GestureState.Idle);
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
