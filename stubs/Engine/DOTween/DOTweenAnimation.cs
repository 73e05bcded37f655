// Stand-in for DOTween Pro's DOTweenAnimation: a component that builds one tween of its object's
// transform (move, local move, scale or position shake) when it wakes, targeted at its GameObject.
using System;
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening
{
    public class DOTweenAnimation : ABSAnimationComponent
    {
        public enum AnimationType
        {
            None,
            Move,
            LocalMove,
            Scale,
            ShakePosition
        }

        public AnimationType animationType;
        public string id = "";
        public float delay;
        public float duration = 1;
        public Ease easeType = Ease.OutQuad;
        public int loops = 1;
        public LoopType loopType;
        public bool isRelative;
        public bool isFrom;
        public bool autoKill = true;
        public bool autoPlay = true;

        // The end value; the strength of a shake.
        public Vector3 endValueV3;

        // The vibrato of a shake.
        public int optionalInt0 = 10;

        private void Awake()
        {
            CreateTween();
        }

        private void OnDestroy()
        {
            if (tween != null && tween.IsActive())
            {
                tween.Kill();
            }
            tween = null;
        }

        public void CreateTween()
        {
            Transform t = transform;
            Tweener created = null;
            switch (animationType)
            {
                case AnimationType.Move:
                    created = DOTween.To(() => t.position, x => t.position = x, endValueV3, duration);
                    break;
                case AnimationType.LocalMove:
                    created = DOTween.To(() => t.localPosition, x => t.localPosition = x, endValueV3, duration);
                    break;
                case AnimationType.Scale:
                    created = DOTween.To(() => t.localScale, x => t.localScale = x, endValueV3, duration);
                    break;
                case AnimationType.ShakePosition:
                    created = new ShakeTweener(t, duration, endValueV3, optionalInt0);
                    break;
            }
            if (created == null)
            {
                return;
            }
            if (isFrom)
            {
                created.From(isRelative);
            }
            else
            {
                created.SetRelative(isRelative);
            }
            created.SetTarget(gameObject).SetDelay(delay).SetLoops(loops, loopType).SetAutoKill(autoKill)
                .SetEase(easeType).OnKill(() => tween = null);
            if (!string.IsNullOrEmpty(id))
            {
                created.SetId(id);
            }
            if (hasOnStart && onStart != null)
            {
                created.OnStart(onStart);
            }
            if (hasOnPlay && onPlay != null)
            {
                created.OnPlay(onPlay);
            }
            if (hasOnUpdate && onUpdate != null)
            {
                created.OnUpdate(onUpdate);
            }
            if (hasOnStepComplete && onStepComplete != null)
            {
                created.OnStepComplete(onStepComplete);
            }
            if (hasOnComplete && onComplete != null)
            {
                created.OnComplete(onComplete);
            }
            if (autoPlay)
            {
                created.Play();
            }
            else
            {
                created.Pause();
            }
            tween = created;
            if (hasOnTweenCreated && onTweenCreated != null)
            {
                onTweenCreated();
            }
        }

        public override void DOPlay()
        {
            DOTween.Play(gameObject);
        }

        public override void DOPlayBackwards()
        {
            DOTween.PlayBackwards(gameObject);
        }

        public override void DOPlayForward()
        {
            DOTween.PlayForward(gameObject);
        }

        public override void DOPause()
        {
            DOTween.Pause(gameObject);
        }

        public override void DOTogglePause()
        {
            DOTween.TogglePause(gameObject);
        }

        public override void DORewind()
        {
            DOTween.Rewind(gameObject);
        }

        /// <summary>
        /// The fromHere argument is ignored here; in DOTween Pro a relative tween restarted with
        /// fromHere true first recomputes its end value from where the object now is.
        /// </summary>
        public override void DORestart(bool fromHere = false)
        {
            if (tween == null)
            {
                if (Debugger.logPriority > 1)
                {
                    Debugger.LogNullTween(tween);
                }
                return;
            }
            DOTween.Restart(gameObject);
        }

        public override void DOComplete()
        {
            DOTween.Complete(gameObject);
        }

        public override void DOKill()
        {
            DOTween.Kill(gameObject);
            tween = null;
        }

        // Shakes the local position around where it started, the swing fading out to nothing, and
        // ends where it started.
        private sealed class ShakeTweener : Tweener
        {
            private readonly Transform _transform;
            private readonly Vector3 _strength;
            private readonly int _vibrato;
            private Vector3 _origin;

            public ShakeTweener(Transform transform, float duration, Vector3 strength, int vibrato)
            {
                _transform = transform;
                _strength = strength;
                _vibrato = Math.Max(vibrato, 1);
                Duration = duration;
            }

            internal override void SetFrom(bool isRelative)
            {
            }

            internal override void Startup()
            {
                _origin = _transform.localPosition;
            }

            /// <summary>
            /// Deterministic here: a fading sine on x and z and cosine on y, at vibrato cycles per
            /// loop, unlike DOTween's position shake, which moves in random directions set by its
            /// randomness value.
            /// </summary>
            internal override void Apply(float t, int loop)
            {
                float swing = (1 - t) * (float)Math.Sin(t * _vibrato * Math.PI * 2);
                float cross = (1 - t) * (float)Math.Cos(t * _vibrato * Math.PI * 2);
                _transform.localPosition = new Vector3(_origin.x + _strength.x * swing, _origin.y + _strength.y * cross, _origin.z + _strength.z * swing);
            }
        }
    }
}
