// Stand-in for DOTween's Tween, Tweener and TweenerCore: a value moved over a duration on the
// frame loop, with delay, loops, easing and callbacks.
using System;
using DG.Tweening.Core;
using DG.Tweening.Core.Easing;
using DG.Tweening.Plugins;

namespace DG.Tweening
{
    public abstract class Tween
    {
        internal object Target;
        internal object Id;
        internal float Duration;
        internal float Delay;
        internal int Loops = 1;
        internal LoopType LoopType;
        internal bool AutoKill = true;
        internal Ease EaseType = Ease.OutQuad;
        // A custom ease over 0..1 (such as a curve's Evaluate); null uses EaseType.
        internal Func<float, float> CustomEase;
        internal bool IsRelative;
        internal bool IsIndependentUpdate;
        internal TweenCallback OnStartCallback;
        internal TweenCallback OnPlayCallback;
        internal TweenCallback OnUpdateCallback;
        internal TweenCallback OnStepCompleteCallback;
        internal TweenCallback OnCompleteCallback;
        internal TweenCallback OnKillCallback;

        internal bool Active = true;
        internal bool Playing = true;
        internal bool Backwards;
        internal bool Started;
        internal bool Completed;
        private float _delayElapsed;
        private float _position;
        private int _completedLoops;

        protected Tween()
        {
            DOTween.Add(this);
        }

        private float TotalDuration
        {
            get { return Loops < 0 ? float.PositiveInfinity : Loops * Duration; }
        }

        // Reads the start value (and the end value of a relative tween).
        internal abstract void Startup();

        // Writes the value at eased fraction t of loop number loop.
        internal abstract void Apply(float t, int loop);

        internal void Advance(float deltaTime)
        {
            if (!Active || !Playing)
            {
                return;
            }
            if (Target is UnityEngine.Object unityTarget && !unityTarget)
            {
                DoKill(false);
                return;
            }
            if (!Backwards && _delayElapsed < Delay)
            {
                _delayElapsed += deltaTime;
                if (_delayElapsed < Delay)
                {
                    return;
                }
                deltaTime = _delayElapsed - Delay;
                _delayElapsed = Delay;
            }
            if (!Started)
            {
                StartPlaying();
                if (!Active || !Playing)
                {
                    return;
                }
            }
            MoveTo(_position + (Backwards ? -deltaTime : deltaTime), true);
        }

        private void StartPlaying()
        {
            Started = true;
            Startup();
            OnStartCallback?.Invoke();
            OnPlayCallback?.Invoke();
        }

        private void MoveTo(float position, bool withCallbacks)
        {
            bool reachedEnd = position >= TotalDuration;
            position = Math.Min(Math.Max(position, 0), TotalDuration);
            _position = position;
            int loop = LoopOf(position);
            float local = Duration > 0 ? position - loop * Duration : Duration;
            float fraction = Duration > 0 ? local / Duration : 1;
            if (LoopType == LoopType.Yoyo && loop % 2 == 1)
            {
                fraction = 1 - fraction;
            }
            float eased = CustomEase != null ? CustomEase(fraction) : EaseManager.Evaluate(EaseType, fraction, 1);
            Apply(eased, LoopType == LoopType.Incremental ? loop : 0);
            if (!withCallbacks)
            {
                _completedLoops = reachedEnd ? Loops : loop;
                return;
            }
            OnUpdateCallback?.Invoke();
            int loopsDone = reachedEnd ? Loops : (Duration > 0 ? (int)(position / Duration) : _completedLoops + 1);
            if (Backwards)
            {
                _completedLoops = loopsDone;
            }
            while (Active && _completedLoops < loopsDone)
            {
                _completedLoops++;
                OnStepCompleteCallback?.Invoke();
            }
            if (!Active)
            {
                return;
            }
            if (reachedEnd && !Backwards)
            {
                Complete();
            }
            else if (Backwards && position <= 0)
            {
                Playing = false;
            }
        }

        private int LoopOf(float position)
        {
            if (Duration <= 0)
            {
                return 0;
            }
            int loop = (int)(position / Duration);
            return Loops > 0 ? Math.Min(loop, Loops - 1) : loop;
        }

        private void Complete()
        {
            Completed = true;
            Playing = false;
            OnCompleteCallback?.Invoke();
            if (AutoKill && Active)
            {
                DoKill(false);
            }
        }

        internal void DoPlay()
        {
            if (!Active || Playing)
            {
                return;
            }
            if (Backwards ? Started && _position <= 0 : Completed)
            {
                return;
            }
            Playing = true;
            if (Started)
            {
                OnPlayCallback?.Invoke();
            }
        }

        /// <summary>
        /// Only clears the playing flag; DOTween's Pause also fires the tween's OnPause callback,
        /// which this stub lacks.
        /// </summary>
        internal void DoPause()
        {
            Playing = false;
        }

        internal void SetDirection(bool backwards)
        {
            if (Backwards == backwards)
            {
                return;
            }
            Backwards = backwards;
            if (backwards)
            {
                Completed = false;
            }
        }

        internal void DoRestart(bool includeDelay)
        {
            if (!Active)
            {
                return;
            }
            DoRewind(includeDelay);
            Backwards = false;
            Playing = true;
            if (Started && _delayElapsed >= Delay)
            {
                OnPlayCallback?.Invoke();
            }
        }

        /// <summary>
        /// Unlike DOTween's Rewind, no OnRewind callback is fired, as this stub has none.
        /// </summary>
        internal void DoRewind(bool includeDelay)
        {
            if (!Active)
            {
                return;
            }
            if (Started)
            {
                MoveTo(0, false);
            }
            if (includeDelay)
            {
                _delayElapsed = 0;
            }
            Completed = false;
            Playing = false;
        }

        internal void DoComplete()
        {
            if (!Active || Completed || Loops < 0)
            {
                return;
            }
            if (!Started)
            {
                StartPlaying();
            }
            Backwards = false;
            _delayElapsed = Delay;
            if (Active)
            {
                MoveTo(TotalDuration, true);
            }
        }

        internal void DoKill(bool complete)
        {
            if (!Active)
            {
                return;
            }
            if (complete)
            {
                DoComplete();
                if (!Active)
                {
                    return;
                }
            }
            Active = false;
            Playing = false;
            DOTween.Remove(this);
            OnKillCallback?.Invoke();
        }
    }

    public abstract class Tweener : Tween
    {
        internal bool IsFrom;

        // A From tween swaps the values at once and jumps to where it starts.
        internal abstract void SetFrom(bool isRelative);
    }

    public class TweenerCore<T1, T2, TPlugOptions> : Tweener where TPlugOptions : struct
    {
        public T2 startValue;
        public T2 endValue;
        public T2 changeValue;
        public DOGetter<T1> getter;
        public DOSetter<T1> setter;
        private readonly ValuePlugin<T1, T2> _plugin;

        internal TweenerCore(DOGetter<T1> getter, DOSetter<T1> setter, T2 endValue, float duration, ValuePlugin<T1, T2> plugin)
        {
            this.getter = getter;
            this.setter = setter;
            this.endValue = endValue;
            Duration = duration;
            _plugin = plugin;
        }

        internal override void SetFrom(bool isRelative)
        {
            T2 current = _plugin.ToValue(getter());
            startValue = isRelative ? _plugin.Add(current, endValue) : endValue;
            endValue = current;
            changeValue = _plugin.Subtract(endValue, startValue);
            IsFrom = true;
            setter(_plugin.Evaluate(startValue, changeValue, 0, 0));
        }

        internal override void Startup()
        {
            if (IsFrom)
            {
                return;
            }
            startValue = _plugin.ToValue(getter());
            if (IsRelative)
            {
                endValue = _plugin.Add(startValue, endValue);
            }
            changeValue = _plugin.Subtract(endValue, startValue);
        }

        internal override void Apply(float t, int loop)
        {
            setter(_plugin.Evaluate(startValue, changeValue, t, loop));
        }
    }
}
