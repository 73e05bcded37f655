// Stand-in for Unity's UnityEngine.AnimationCurve and Keyframe: a curve read linearly between its
// keys and held flat before the first and after the last.
using System;
using Newtonsoft.Json;

namespace UnityEngine
{
    public struct Keyframe
    {
        public float time;
        public float value;

        public Keyframe(float time, float value)
        {
            this.time = time;
            this.value = value;
        }
    }

    public class AnimationCurve
    {
        private Keyframe[] _keys = new Keyframe[0];

        public AnimationCurve()
        {
        }

        public AnimationCurve(params Keyframe[] keys)
        {
            this.keys = keys;
        }

        // A copy of the keys, in time order.
        public Keyframe[] keys
        {
            get { return (Keyframe[])_keys.Clone(); }
            set
            {
                _keys = value == null ? new Keyframe[0] : (Keyframe[])value.Clone();
                Array.Sort(_keys, (k1, k2) => k1.time.CompareTo(k2.time));
            }
        }

        [JsonIgnore]
        public int length { get { return _keys.Length; } }

        public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            return new AnimationCurve(new Keyframe(timeStart, valueStart), new Keyframe(timeEnd, valueEnd));
        }

        public float Evaluate(float time)
        {
            if (_keys.Length == 0)
            {
                return 0f;
            }
            if (time <= _keys[0].time)
            {
                return _keys[0].value;
            }
            for (int i = 1; i < _keys.Length; i++)
            {
                Keyframe next = _keys[i];
                if (time <= next.time)
                {
                    Keyframe previous = _keys[i - 1];
                    float span = next.time - previous.time;
                    float t = span > 0f ? (time - previous.time) / span : 1f;
                    // Unity reads between keys by their tangents, which are zero for a
                    // Keyframe(time, value), so such a curve eases flat into each key; this stub
                    // joins keys with a straight line, as Unity does only for curves from Linear.
                    return previous.value + (next.value - previous.value) * t;
                }
            }
            return _keys[_keys.Length - 1].value;
        }
    }
}
