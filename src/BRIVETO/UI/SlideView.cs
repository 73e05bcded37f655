/*
 * Turns one-finger drags and pinches from TouchScript into pan and zoom of this transform, keeping
 * boundBox covering the orthographic main camera's view. Work is split by state: a gesture
 * entering Possible rebases the targets (Manual), each Changed event runs manualUpdate, and Ended
 * or Cancelled switches to Automatic, where the FrameFinished handler keeps panning with decaying
 * momentum. Pinches may overshoot minScale or maxScale by excessScale with damping, and bounce
 * afterwards eases scale and position back to the values saved when the bound was crossed.
 * targetPosition and targetScale are the working values, which ApplyValues and CheckPanBoundary
 * write to the transform. Any press deselects the current SlideViewChild.
 */
using System;
using BRIVETO.Utility;
using TouchScript.Gestures;
using TouchScript.Gestures.TransformGestures;
using TouchScript.Gestures.TransformGestures.Base;
using UnityEngine;
using Random = UnityEngine.Random;

namespace BRIVETO.UI {

    public class SlideView : MonoBehaviour {
#region Variable

        /// <summary>
        /// Idle: nothing moves. Manual: a finger drives the view. Automatic: after release,
        /// momentum and clamping run each frame until the speed dies out.
        /// </summary>
        private enum TransformerState { Idle, Manual, Automatic }

        /// <summary>
        /// Only its world position and its localScale x and y are used; x and y are taken as width
        /// and height and multiplied by the view's scale. Awake hides it.
        /// </summary>
        [SerializeField] private Transform boundBox;

        private bool enableSmoothing = true;

        private TransformerState state;

        private TransformGestureBase gesture;
        private PressGesture pGesture;

        private Transform cachedTransform;
        /// <summary>
        /// Transform kinds reported by the gesture since the last ApplyValues; ApplyValues acts on
        /// these bits and then clears them.
        /// </summary>
        private TransformGesture.TransformType transformMask =
            TransformGesture.TransformType.None;

        private Vector3 targetPosition;
        private Vector3 targetScale;
        private Quaternion targetRotation;

        [SerializeField] public bool lockScroll;

        /// <summary>
        /// Per-frame multiplier on scrollSpeed in Automatic: with 0.95, speed halves after about 14
        /// frames (0.95^14 ≈ 0.49).
        /// </summary>
        [SerializeField] private float decelerationRate = 0.95f;
        private Vector3 scrollSpeed;
        public SlideViewChild currentSelectedChild;
        private float speedFactor = 1.0f;

        /// <summary>
        /// How far past maxScale or minScale a pinch may stretch: with the defaults, scale may
        /// reach just under 2.1 or just over 0.9.
        /// </summary>
        [SerializeField] private float excessScale = 0.1f;
        [SerializeField] private float maxScale = 2;
        [SerializeField] private float minScale = 1.0f;
        /// <summary>
        /// Used as t = 1 - smoothFactor^Time.fixedUnscaledDeltaTime. With 0.001 and a fixed step of
        /// 0.02 this gives t ≈ 0.13, so each call moves about 13% of the way to the goal.
        /// </summary>
        [SerializeField] private float smoothFactor = 0.001f;

        /// <summary>
        /// Position and scale saved on the frame a pinch first leaves [minScale, maxScale]; bounce
        /// eases back to them. A bouncingScale near 0 means no bounce is pending.
        /// </summary>
        private Vector3 bouncingPoint;
        private float bouncingScale;

        /// <summary>
        /// True from the first scaling frame until the next gesture begins; SlideViewChild ignores
        /// presses and releases while it is set.
        /// </summary>
        public bool Zooming { get { return zooming; } }
        private bool zooming = false;

#endregion

#region Default Functions

        /// <summary>
        /// Seeding the targets from the transform keeps the first gesture and the first clamp from
        /// starting at zero values.
        /// </summary>
        private void Awake() {
            cachedTransform = transform;

            targetScale = cachedTransform.localScale;
            targetPosition = cachedTransform.position;

            boundBox.gameObject.SetActive(false);
        }

        /// <summary>
        /// ApplyValues only acts on bits already in transformMask, so unless a gesture left some,
        /// this moves the view without clamping.
        /// </summary>
        public void SetPositon(Vector3 pos) {
            cachedTransform.position = pos;
            targetPosition = cachedTransform.position;

            ApplyValues();
        }

        /// <summary>
        /// As with SetPositon, ApplyValues here mostly just clears transformMask.
        /// </summary>
        public void SetScale(float scale) {
            cachedTransform.localScale = new Vector3(scale, scale, scale);
            targetScale = cachedTransform.localScale;

            ApplyValues();
        }

#endregion

        /// Event Handler
#region Event Handler 

        private void OnEnable() {
            // Both gestures must sit on this object. FrameFinished drives bounce and momentum once
            // per TouchScript frame, whatever the gesture state.
            gesture = GetComponent<TransformGestureBase>();
            gesture.StateChanged += stateChangedHandler;
            TouchScript.TouchManager.Instance.FrameFinished += frameFinishedHandler;

            pGesture = GetComponent<PressGesture>();
            pGesture.Pressed += PGesture_Pressed;

            stateIdle();
        }

        private void OnDisable() {
            if (gesture != null)
                gesture.StateChanged -= stateChangedHandler;
            if (pGesture != null)
                pGesture.Pressed -= PGesture_Pressed;
            if (TouchScript.TouchManager.Instance != null)
                TouchScript.TouchManager.Instance.FrameFinished -= frameFinishedHandler;
            stateIdle();
        }

        /// <summary>
        /// Any press on the map clears the current item selection and hides the chest info.
        /// </summary>
        private void PGesture_Pressed(object sender, EventArgs e) {
            Deselect();
        }

        private void Deselect() {
            ChestInfoDisplay.HideDefault();

            if (currentSelectedChild != null)
                currentSelectedChild.Deselect();
        }
#endregion

        /// State
#region State
        private void stateIdle() {
            // Leaving Automatic snaps the transform onto its targets so the last eased step is not
            // left half done. Position is skipped when scrolling is locked.
            var prev = state;
            setState(TransformerState.Idle);

            if (enableSmoothing && prev == TransformerState.Automatic) {
                if (!lockScroll) {
                    transform.position = targetPosition;
                }
                var s = targetScale;
                if (s != transform.localScale) {
                    transform.localScale = s;
                }
                transform.rotation = targetRotation;
            }
            transformMask = TransformGesture.TransformType.None;
        }

        /// <summary>
        /// Rebasing the targets on the current transform makes a new gesture start from what is on
        /// screen, not from a stale momentum target.
        /// </summary>
        private void stateManual() {
            zooming = false;
            setState(TransformerState.Manual);
            targetPosition = cachedTransform.position;
            targetRotation = cachedTransform.rotation;
            targetScale = cachedTransform.localScale;

            transformMask = TransformGesture.TransformType.None;
        }

        private void stateAutomatic() {
            setState(TransformerState.Automatic);
        }

        private void setState(TransformerState newState) {
            state = newState;
        }

#endregion

        /// <summary>
        /// Bounce scroll-view when scaling exceeded bound
        /// </summary>
        private void bounce() {
            // Runs in Idle and Automatic; while a finger is down, the pinch itself sets the scale.
            if (state == TransformerState.Manual) return;

            // Example: maxScale is 2 and a pinch is released at 2.08 after crossing from 1.95.
            // Each frame, scale and position move about 13% toward 1.95 and bouncingPoint. Once
            // scale is back in range, the pending bounce is cleared.
            if (Math.Abs(bouncingScale) > 0.001f) {
                if (targetScale.x > maxScale || targetScale.x < minScale) {

                    float t = 1f - Mathf.Pow(smoothFactor, Time.fixedUnscaledDeltaTime);

                    targetScale = Vector3.Lerp(targetScale, new Vector3(bouncingScale, bouncingScale, bouncingScale), t);
                    targetPosition = Vector3.Lerp(targetPosition, bouncingPoint, t);

                    if (!lockScroll)
                        cachedTransform.position = targetPosition;
                    cachedTransform.localScale = targetScale;
                } else
                    bouncingScale = 0;
            }
        }

        /// <summary>
        /// Call while state not Idle or Manual
        /// </summary>
        private void update() {
            // Only Automatic carries momentum; the other states leave the transform to the gesture
            // or at rest.
            if (state == TransformerState.Idle || state == TransformerState.Manual)
                return;

            // normalized returns a unit vector unless the speed is tiny. Momentum therefore runs
            // until scrollSpeed decays to near zero or a pinch sets zooming, and then the view
            // falls back to Idle.
            if (scrollSpeed.normalized.sqrMagnitude > 0.5f && !zooming) {
                targetPosition += scrollSpeed;
                scrollSpeed *= decelerationRate;
            } else {
                scrollSpeed = new Vector3(0, 0, 0);
                stateIdle();
            }

            // Clamping every frame stops momentum from carrying the map off the bound box.
            CheckPanBoundary();

            if (!lockScroll)
                cachedTransform.position = targetPosition;
        }

        /// <summary>
        /// Call while pressed or moved
        /// </summary>
        private void manualUpdate() {
            // t stays 1 while the scale is in range. Any other value marks the damped excess band
            // and also damps panning below.
            float t = 1.0f;
            if (state != TransformerState.Manual)
                stateManual();

            TransformGesture.TransformType type = gesture.TransformMask;
            // Cleared when the pinch would pass the excess band; that frame then neither scales
            // nor pans.
            bool overExced = true;

            //restrict position and rotation if scale is bound
            if ((type & TransformGesture.TransformType.Scaling) != 0) {
                // Example: targetScale 1.9 and DeltaScale 1.1 give 2.09, which is above 2, so the
                // bounce values are saved. Since 2.09 < 2.1, scale moves only 13% of the way, to
                // about 1.92. A DeltaScale of 1.2 gives 2.28, past the band, so nothing changes.
                Vector3 tempScale = targetScale * gesture.DeltaScale;

                if (tempScale.x > maxScale) {
                    // Saving only while the current scale is still in range keeps the bounce
                    // target at the last in-range scale, not at an overshoot.
                    if (targetScale.x <= maxScale) {
                        bouncingPoint = targetPosition;
                        bouncingScale = targetScale.x;
                    }

                    if (tempScale.x < maxScale + excessScale) {
                        t = 1f - Mathf.Pow(smoothFactor, Time.fixedUnscaledDeltaTime);
                        targetScale = Vector3.Lerp(targetScale, tempScale, t);
                        zooming = true;
                    } else {
                        overExced = false;
                    }
                } else if (tempScale.x < minScale) {
                    if (targetScale.x >= minScale) {
                        bouncingPoint = targetPosition;
                        bouncingScale = targetScale.x;
                    }

                    if (tempScale.x > minScale - excessScale) {
                        t = 1f - Mathf.Pow(smoothFactor, Time.fixedUnscaledDeltaTime);
                        targetScale = Vector3.Lerp(targetScale, tempScale, t);
                        zooming = true;
                    } else {
                        overExced = false;
                    }
                } else {
                    targetScale = tempScale;
                    zooming = true;
                }
            }

            if ((type & TransformGesture.TransformType.Translation) != 0) {
                if (overExced) {
                    // In the damped band the pan is damped too and momentum is not recorded.
                    // Otherwise bouncingPoint moves with the pan, so a later bounce returns to the
                    // panned spot, and the latest delta becomes the release speed.
                    if (Math.Abs(t - 1f) > 0.001f)
                        targetPosition = Vector3.Lerp(targetPosition, targetPosition + gesture.DeltaPosition, t);
                    else {
                        targetPosition += gesture.DeltaPosition;
                        bouncingPoint += gesture.DeltaPosition;
                        scrollSpeed = gesture.DeltaPosition * speedFactor;
                        // Keeps momentum in the map plane.
                        scrollSpeed.z = 0;
                    }
                }
            }

            transformMask |= type;

            // Hands the target position back to the gesture before the values are applied.
            gesture.OverrideTargetPosition(targetPosition);
            ApplyValues();
        }

        private void CheckPanBoundary() {
            if (lockScroll)
                return;

            // Visible area of the orthographic camera: size 5 on a 1920x1080 screen gives 10 by
            // about 17.8 world units.
            var cameraHeight = Camera.main.orthographicSize * 2.0f;
            var cameraWidth = Camera.main.orthographicSize * 2.0f * Screen.width / Screen.height;
            var parentPos = cachedTransform.position;
            // Where the box will be once the transform reaches targetPosition, since the box moves
            // with this transform.
            var boundBoxPos = boundBox.position - (parentPos - targetPosition);

            // Clamp the X coordinate
            float newParentPosX = 0;
            // Edges are measured against plus or minus half the view around the world origin; the
            // camera's own position is not used. A positive value means the box's right edge is
            // inside the view, so the map shifts right until that edge meets the view edge.
            var newPosX = cameraWidth / 2.0f - (boundBox.localScale.x / 2.0f * targetScale.x + boundBoxPos.x);
            if (newPosX > 0) {
                newParentPosX = newPosX;
            }
            // A negative value means the box's left edge is inside the view. When the box is
            // narrower than the view, this shift replaces the one above.
            newPosX = -cameraWidth / 2.0f + (boundBox.localScale.x / 2.0f * targetScale.x - boundBoxPos.x);
            if (newPosX < 0) {
                newParentPosX = newPosX;
            }

            // Clamp the Y coordinate
            float newParentPosY = 0;
            // Height is scaled by targetScale.x as well, relying on the uniform scale set by
            // pinches and SetScale.
            var newPosY = cameraHeight / 2.0f - (boundBox.localScale.y / 2.0f * targetScale.x + boundBoxPos.y);
            if (newPosY > 0) {
                newParentPosY = newPosY;
            }
            newPosY = -cameraHeight / 2.0f + (boundBox.localScale.y / 2.0f * targetScale.x - boundBoxPos.y);
            if (newPosY < 0) {
                newParentPosY = newPosY;
            }

            targetPosition += new Vector3(newParentPosX, newParentPosY, 0.0f);

            // Written directly, so clamping takes effect even when called outside ApplyValues.
            cachedTransform.position = targetPosition;
        }

        /// <summary>
        /// Apply Scale value and Position value
        /// </summary>
        private void ApplyValues() {
            // Scale is written only when a scaling gesture ran; position reaches the transform
            // only through the clamp.
            if ((transformMask & TransformGesture.TransformType.Scaling) != 0) {
                cachedTransform.localScale = targetScale;
            }
            if ((transformMask & TransformGesture.TransformType.Translation) != 0 && !lockScroll) {
                //CHECK PAN BOUNDARY
                CheckPanBoundary();
            }
            transformMask = TransformGesture.TransformType.None;
        }

#region Event
        private void stateChangedHandler(object sender,
            GestureStateChangeEventArgs gestureStateChangeEventArgs) {
            ChestInfoDisplay.HideDefault();

            // Possible acts as touch-down and rebases the targets. Changed moves the view and
            // drops any selection. Ended and Cancelled release the held item and start momentum.
            // Failed starts momentum only when the gesture failed straight from Possible.
            switch (gestureStateChangeEventArgs.State) {
                case Gesture.GestureState.Possible: // An analog of touchBegan
                    GameCanvas.Default.HideAllInfo();
                    stateManual();
                    break;
                case Gesture.GestureState.Changed: // An analog of touchMoved
                    GameCanvas.Default.HideAllInfo();
                    Deselect();
                    manualUpdate();
                    break;
                case Gesture.GestureState.Ended: // An analog of touchEnded
                    if (currentSelectedChild != null)
                        currentSelectedChild.ReleaseTouch();
                    stateAutomatic();
                    break;
                case Gesture.GestureState.Cancelled:
                    if (currentSelectedChild != null)
                        currentSelectedChild.ReleaseTouch();
                    stateAutomatic();
                    break;
                case Gesture.GestureState.Failed:
                    if (currentSelectedChild != null)
                        currentSelectedChild.ReleaseTouch();
                    if (gestureStateChangeEventArgs.PreviousState == Gesture.GestureState.Possible)
                        stateAutomatic();
                    break;
            }
        }

        /// <summary>
        /// Bounce runs before momentum, so the clamp in update sees the eased scale.
        /// </summary>
        private void frameFinishedHandler(object sender, EventArgs eventArgs) {
            bounce();
            update();
        }
#endregion
    }
}
