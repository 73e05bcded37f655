/*
 * Makes a map item inside a SlideView react to taps. A press marks it as the view's selected
 * child. A release, unless the view is zooming, fires onSelect when TutorialCanvas accepts it.
 * Dragging turns the collider off and cancels the item's own gesture while the parent can scroll.
 * Update animates a pulse: the item shrinks toward minScale while held, grows to maxScale after
 * release, then settles at normalScale. AutoBounce plays the same pulse for a set time and then
 * invokes a callback.
 */
using System;
using BRIVETO.Utility;
using TouchScript.Gestures;
using TouchScript.Gestures.TransformGestures;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Random = UnityEngine.Random;

namespace BRIVETO.UI {
    [RequireComponent(typeof(TransformGesture), typeof(PressGesture), typeof(ReleaseGesture))]
    public class SlideViewChild : MonoBehaviour {
        private TransformGesture gesture;
        private PressGesture pGesture;
        private ReleaseGesture rGesture;

        private SlideView _slideView;

        public string overrideMessage;
        public Button.ButtonClickedEvent onSelect;
        public Button.ButtonClickedEvent onDeselect;

        /// <summary>
        /// Scale moves at one unit per second of Time.deltaTime, so going from 1 down to 0.95 takes
        /// 0.05 s.
        /// </summary>
        public float minScale = 0.95f;
        public float maxScale = 1.04f;
        public float normalScale = 1;

        private Collider2D _collider;

        public Action<BouncingUI> clickCallBack;

        /// <summary>
        /// Set by a press while not zooming; cleared by release or by the parent's ReleaseTouch.
        /// </summary>
        private bool clicked = false;
        private float curScale = 0;

        /// <summary>
        /// Requests the overshoot to maxScale; cleared once that scale is reached.
        /// </summary>
        private bool bouncedOut = false;
        private float _autoBounceTime = 0;
        private System.Action _onAutoBoucingFinished;

        private void OnEnable() {
            curScale = normalScale;
            gesture = GetComponent<TransformGesture>();
            gesture.StateChanged += StateChangedHandler;

            pGesture = GetComponent<PressGesture>();
            pGesture.Pressed += PressedHandler;

            rGesture = GetComponent<ReleaseGesture>();
            rGesture.Released += ReleasedHandler;
        }

        private void OnDisable() {
            if (gesture != null)
                gesture.StateChanged -= StateChangedHandler;
            if (pGesture != null)
                pGesture.Pressed -= PressedHandler;
            if (rGesture != null)
                rGesture.Released -= ReleasedHandler;
        }

        /// <summary>
        /// Searches parents, not this object, for a SlideView and caches it. When no ancestor has
        /// one it returns null without caching, so the search repeats on the next access.
        /// </summary>
        public SlideView slideView {
            get {
                if (_slideView == null) {
                    Transform p = transform;
                    while (true) {
                        p = p.parent;
                        if (p == null)
                            return null;
                        if (p.GetComponent<SlideView>() != null) {
                            _slideView = p.GetComponent<SlideView>();
                            break;
                        }
                    }
                }

                return _slideView;
            }
        }

        public void Deselect() {
            if (onDeselect != null) {
                onDeselect.Invoke();
            }
        }

        public void CheckClick() {
            string message;
            // The tutorial check gets overrideMessage when it is non-empty, otherwise the object's
            // name.
            if (overrideMessage != string.Empty)
                message = overrideMessage;
            else
                message = gameObject.name;

            if (TutorialCanvas.TriggerButtonTouch(message)) {
                if (onSelect != null) {
                    onSelect.Invoke();
                }
            }
        }

        /// <summary>
        /// Called by SlideView when its gesture ends. Re-enables the collider that a drag turned
        /// off and, if the item was still held, starts the overshoot.
        /// </summary>
        public void ReleaseTouch() {
            Collider.enabled = true;

            if (clicked) {
                clicked = false;
                bouncedOut = true;
            }
        }

        /// <summary>
        /// Prefers a BoxCollider2D and falls back to a PolygonCollider2D; the result is cached.
        /// </summary>
        public Collider2D Collider {
            get {
                if (_collider == null) {
                    var boxCollider2D = GetComponent<BoxCollider2D>();
                    if (boxCollider2D != null)
                        _collider = boxCollider2D;
                    else
                        _collider = GetComponent<PolygonCollider2D>();
                }
                return _collider;
            }
        }

#region Event
        private void ReleasedHandler(object sender, EventArgs args) {

            // onSelect runs only if TriggerButtonTouch accepts the message chosen in CheckClick.
            if (clicked && !slideView.Zooming) {
                clicked = false;
                bouncedOut = true;

                CheckClick();

                ChestInfoDisplay.HideDefault();
                GameCanvas.Default.HideAllInfo();
            }
        }

        private void PressedHandler(object sender, EventArgs args) {
            if (!slideView.Zooming) {
                slideView.currentSelectedChild = this;
                clicked = true;
            }
        }

        private void StateChangedHandler(object sender, GestureStateChangeEventArgs gestureStateChangeEventArgs) {
            switch (gestureStateChangeEventArgs.State) {
                case Gesture.GestureState.Changed:
                    // A drag that begins on the item turns the collider off and cancels this
                    // gesture while the parent can scroll; ReleaseTouch turns the collider back
                    // on.
                    if (slideView != null && !slideView.lockScroll) {
                        Collider.enabled = false;
                        gesture.Cancel(true, true);
                    }
                    break;
            }
        }
#endregion

        public void AutoBounce(float time, System.Action callBack) {
            _autoBounceTime = time;
            // A new call replaces any earlier callback.
            _onAutoBoucingFinished = callBack;
            bouncedOut = true;
        }

        private void Update() {
            if (clicked || _autoBounceTime > 0) {

                if (_autoBounceTime > 0) {
                    _autoBounceTime -= Time.deltaTime;

                    // Fires on the frame the timer first drops to zero or below.
                    if (_autoBounceTime <= 0 && _onAutoBoucingFinished != null) {
                        _onAutoBoucingFinished.Invoke();
                    }
                }

                // While held or timed, scale shrinks and then holds at minScale.
                if (curScale > minScale) {
                    curScale -= Time.deltaTime;
                } else
                    curScale = minScale;

                transform.localScale = new Vector3(curScale, curScale, curScale);
            } else {
                // After release, scale grows to maxScale, then shrinks back and stops at
                // normalScale.
                if (bouncedOut) {
                    if (curScale < maxScale) {
                        curScale += Time.deltaTime;
                    } else {
                        bouncedOut = false;
                    }
                } else {
                    if (curScale > normalScale) {
                        curScale -= Time.deltaTime;
                    } else
                        curScale = normalScale;
                }
                transform.localScale = new Vector3(curScale, curScale, curScale);
            }
        }
    }
}
