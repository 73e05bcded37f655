// Stand-in for Spine's SkeletonDataAsset: the skeleton's data asset, here in plain form: its
// animations, each a name, a duration in seconds and its timed events.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Spine.Unity
{
    public class SkeletonDataAsset : ScriptableObject
    {
        public AnimationDefinition[] animations;

        private SkeletonData _skeletonData;

        /// <summary>
        /// quiet is ignored: Spine's version logs load failures unless quiet and returns null for
        /// an asset without a skeleton file, while this stub still builds data, empty when there
        /// are no definitions.
        /// </summary>
        public SkeletonData GetSkeletonData(bool quiet)
        {
            if (_skeletonData == null)
            {
                var list = new List<Animation>();
                foreach (AnimationDefinition definition in animations ?? new AnimationDefinition[0])
                {
                    var animation = new Animation(definition.name, definition.duration);
                    foreach (EventDefinition e in definition.events ?? new EventDefinition[0])
                    {
                        var data = new EventData(e.name) { Int = e.intValue, Float = e.floatValue, String = e.stringValue };
                        animation.Events.Add(new Event(e.time, data));
                    }
                    animation.Events.Sort((a, b) => a.Time.CompareTo(b.Time));
                    list.Add(animation);
                }
                _skeletonData = new SkeletonData(name, list);
            }
            return _skeletonData;
        }

        [Serializable]
        public class AnimationDefinition
        {
            public string name;
            public float duration;
            public EventDefinition[] events;
        }

        [Serializable]
        public class EventDefinition
        {
            public string name;
            public float time;
            public int intValue;
            public float floatValue;
            public string stringValue;
        }
    }
}
