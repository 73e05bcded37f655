// Stand-in for TouchScript's Gesture and GestureStateChangeEventArgs. There is no touch input
// here: the player raises each gesture type's event (Pressed, Released) itself.
using System;
using UnityEngine;

namespace TouchScript.Gestures
{
    public abstract class Gesture : MonoBehaviour
    {
        public enum GestureState
        {
            Idle,
            Possible,
            Began,
            Changed,
            Ended,
            Cancelled,
            Failed,
            Recognized = Ended
        }

        private GestureState _state = GestureState.Idle;

        public event EventHandler<GestureStateChangeEventArgs> StateChanged;

        public GestureState State
        {
            get { return _state; }
        }

        public GestureState PreviousState { get; private set; } = GestureState.Idle;

        public void Cancel()
        {
            Cancel(false, false);
        }

        // A gesture under way (possible, began or changed) becomes Cancelled, then Idle.
        public void Cancel(bool cancelPointers, bool returnPointers)
        {
            // cancelPointers and returnPointers are ignored in this stub; TouchScript's Cancel
            // also cancels the gesture's pointers through the touch manager when cancelPointers is
            // true.
            if (_state == GestureState.Possible || _state == GestureState.Began || _state == GestureState.Changed)
            {
                SetState(GestureState.Cancelled);
                SetState(GestureState.Idle);
            }
        }

        protected void SetState(GestureState state)
        {
            PreviousState = _state;
            _state = state;
            StateChanged?.Invoke(this, new GestureStateChangeEventArgs(state, PreviousState));
        }
    }

    public class GestureStateChangeEventArgs : EventArgs
    {
        public GestureStateChangeEventArgs(Gesture.GestureState state, Gesture.GestureState previousState)
        {
            State = state;
            PreviousState = previousState;
        }

        public Gesture.GestureState State { get; }
        public Gesture.GestureState PreviousState { get; }
    }

    public class PressGesture : Gesture
    {
        public event EventHandler<EventArgs> Pressed;
    }

    public class ReleaseGesture : Gesture
    {
        public event EventHandler<EventArgs> Released;
    }
}
