// Stand-in for Spine's AnimationState and TrackEntry: tracks that play animations for their
// duration, raising Start, Event, Complete and End as Spine does.
using System;
using System.Collections.Generic;

namespace Spine
{
    public class AnimationState
    {
        public delegate void TrackEntryDelegate(TrackEntry trackEntry);
        public delegate void TrackEntryEventDelegate(TrackEntry trackEntry, Event e);

        private readonly SkeletonData _data;
        private readonly List<TrackEntry> _tracks = new List<TrackEntry>();
        private readonly Dictionary<string, Animation> _defaultAnimations = new Dictionary<string, Animation>();

        /// <summary>
        /// Takes skeleton data where Spine takes AnimationStateData; with null data every name gets
        /// a placeholder animation.
        /// </summary>
        public AnimationState(SkeletonData data)
        {
            _data = data;
        }

        // The duration in seconds of an animation that the skeleton data does not describe.
        public static float DefaultAnimationDuration { get; set; } = 1f;

        public event TrackEntryDelegate Start;
        public event TrackEntryDelegate End;
        public event TrackEntryDelegate Complete;
        public event TrackEntryEventDelegate Event;

        public float TimeScale { get; set; } = 1f;

        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            return SetAnimation(trackIndex, FindAnimation(animationName), loop);
        }

        public TrackEntry SetAnimation(int trackIndex, Animation animation, bool loop)
        {
            // The old entry ends at once with no mixing; Spine raises Interrupt first and ends it
            // only after any mix.
            ClearTrack(trackIndex);
            var entry = new TrackEntry(trackIndex, animation, loop);
            SetCurrent(trackIndex, entry);
            return entry;
        }

        public TrackEntry GetCurrent(int trackIndex)
        {
            return trackIndex < _tracks.Count ? _tracks[trackIndex] : null;
        }

        public void ClearTrack(int trackIndex)
        {
            TrackEntry current = GetCurrent(trackIndex);
            if (current == null)
            {
                return;
            }
            _tracks[trackIndex] = null;
            current.RaiseEnd(this);
        }

        // Moves every track on by delta seconds.
        public void Update(float delta)
        {
            delta *= TimeScale;
            for (int i = 0; i < _tracks.Count; i++)
            {
                TrackEntry current = _tracks[i];
                if (current != null)
                {
                    Advance(current, delta * current.TimeScale);
                }
            }
        }

        private void Advance(TrackEntry entry, float delta)
        {
            float from = entry.TrackTime;
            float to = from + delta;
            entry.TrackTime = to;
            RaiseEvents(entry, entry.Started ? from : -1, to);
            entry.Started = true;
        }

        // Raises the events and completions that fall in (from, to] of the entry's track time.
        private void RaiseEvents(TrackEntry entry, float from, float to)
        {
            float duration = entry.Animation.Duration;
            if (duration <= 0)
            {
                foreach (Event e in entry.Animation.Events)
                {
                    if (IsCurrent(entry))
                    {
                        entry.RaiseEvent(this, e);
                    }
                }
                if ((entry.Loop || from < 0) && IsCurrent(entry))
                {
                    entry.RaiseComplete(this);
                }
                return;
            }
            int lastCycle = entry.Loop ? (int)(to / duration) : 0;
            for (int cycle = Math.Max((int)(from / duration), 0); cycle <= lastCycle; cycle++)
            {
                foreach (Event e in entry.Animation.Events)
                {
                    float time = cycle * duration + e.Time;
                    if (time > from && time <= to && e.Time <= duration && IsCurrent(entry))
                    {
                        entry.RaiseEvent(this, e);
                    }
                }
                float end = (cycle + 1) * duration;
                if (end > from && end <= to && IsCurrent(entry))
                {
                    entry.RaiseComplete(this);
                }
            }
        }

        private bool IsCurrent(TrackEntry entry)
        {
            return GetCurrent(entry.TrackIndex) == entry;
        }

        private void SetCurrent(int trackIndex, TrackEntry entry)
        {
            while (_tracks.Count <= trackIndex)
            {
                _tracks.Add(null);
            }
            _tracks[trackIndex] = entry;
            entry.RaiseStart(this);
        }

        private Animation FindAnimation(string animationName)
        {
            Animation animation = _data?.FindAnimation(animationName);
            if (animation != null)
            {
                return animation;
            }
            // Spine throws for a name the skeleton data lacks; here each such name gets one cached
            // animation of DefaultAnimationDuration seconds.
            if (!_defaultAnimations.TryGetValue(animationName, out animation))
            {
                animation = new Animation(animationName, DefaultAnimationDuration);
                _defaultAnimations.Add(animationName, animation);
            }
            return animation;
        }

        internal void OnStart(TrackEntry entry) { Start?.Invoke(entry); }
        internal void OnEnd(TrackEntry entry) { End?.Invoke(entry); }
        internal void OnComplete(TrackEntry entry) { Complete?.Invoke(entry); }
        internal void OnEvent(TrackEntry entry, Event e) { Event?.Invoke(entry, e); }
    }

    /// <summary>
    /// Spine's entry also has Interrupt and Dispose events and mix settings, none of which exist
    /// here.
    /// </summary>
    public class TrackEntry
    {
        internal bool Started;

        internal TrackEntry(int trackIndex, Animation animation, bool loop)
        {
            TrackIndex = trackIndex;
            Animation = animation;
            Loop = loop;
        }

        public event AnimationState.TrackEntryDelegate Start;
        public event AnimationState.TrackEntryDelegate End;
        public event AnimationState.TrackEntryDelegate Complete;
        public event AnimationState.TrackEntryEventDelegate Event;

        public int TrackIndex { get; }
        public Animation Animation { get; }
        public bool Loop { get; set; }
        public float TrackTime { get; set; }
        public float TimeScale { get; set; } = 1f;

        public bool IsComplete
        {
            get { return TrackTime >= Animation.Duration; }
        }

        public override string ToString()
        {
            return Animation.Name;
        }

        internal void RaiseStart(AnimationState state)
        {
            Start?.Invoke(this);
            state.OnStart(this);
        }

        internal void RaiseEnd(AnimationState state)
        {
            End?.Invoke(this);
            state.OnEnd(this);
        }

        internal void RaiseComplete(AnimationState state)
        {
            Complete?.Invoke(this);
            state.OnComplete(this);
        }

        internal void RaiseEvent(AnimationState state, Event e)
        {
            Event?.Invoke(this, e);
            state.OnEvent(this, e);
        }
    }
}
