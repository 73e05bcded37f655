// Stand-in for Unity's UnityEngine.UI.Slider.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    /// <summary>
    /// No wholeNumbers or direction here, so values are never rounded the way Unity's wholeNumbers
    /// option rounds them.
    /// </summary>
    public class Slider : Selectable
    {
        [Serializable]
        public class SliderEvent : UnityEvent<float>
        {
        }

        private float _minValue;
        private float _maxValue = 1f;
        private float _value;
        private SliderEvent _onValueChanged = new SliderEvent();

        public SliderEvent onValueChanged
        {
            get { return _onValueChanged; }
            set { _onValueChanged = value; }
        }

        public float minValue
        {
            get { return _minValue; }
            set
            {
                _minValue = value;
                this.value = _value;
            }
        }

        public float maxValue
        {
            get { return _maxValue; }
            set
            {
                _maxValue = value;
                this.value = _value;
            }
        }

        // Kept between minValue and maxValue; raises onValueChanged when it changes.
        public float value
        {
            get { return _value; }
            set
            {
                float clamped = Math.Max(_minValue, Math.Min(_maxValue, value));
                if (clamped == _value)
                {
                    return;
                }
                _value = clamped;
                _onValueChanged.Invoke(_value);
            }
        }
    }
}
