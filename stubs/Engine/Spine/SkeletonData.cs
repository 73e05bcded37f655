// Stand-in for Spine's runtime data: SkeletonData, Animation, EventData and Event. An animation
// here is a name, a duration and its timed events; bones and attachments are not kept.
using System.Collections.Generic;

namespace Spine
{
    public class SkeletonData
    {
        public SkeletonData(string name, List<Animation> animations)
        {
            Name = name;
            Animations = animations;
        }

        public string Name { get; }
        public List<Animation> Animations { get; }

        public Animation FindAnimation(string animationName)
        {
            // A null name here gives the first animation whose name is null, or null; Spine's
            // FindAnimation throws ArgumentNullException for a null name.
            return Animations.Find(a => a.Name == animationName);
        }
    }

    public class Animation
    {
        internal readonly List<Event> Events = new List<Event>();

        public Animation(string name, float duration)
        {
            Name = name;
            Duration = duration;
        }

        public string Name { get; }
        public float Duration { get; set; }
    }

    public class EventData
    {
        public EventData(string name)
        {
            Name = name;
        }

        public string Name { get; }
        public int Int { get; set; }
        public float Float { get; set; }
        public string String { get; set; }

        public override string ToString()
        {
            return Name;
        }
    }

    public class Event
    {
        public Event(float time, EventData data)
        {
            Time = time;
            Data = data;
            Int = data.Int;
            Float = data.Float;
            String = data.String;
        }

        public EventData Data { get; }
        public float Time { get; }
        public int Int { get; set; }
        public float Float { get; set; }
        public string String { get; set; }

        public override string ToString()
        {
            return Data.Name;
        }
    }
}
