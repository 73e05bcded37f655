// Stand-in for TextMesh Pro's TMP_InputField (typed into by the player).
using System;
using UnityEngine.Events;
using UnityEngine.UI;

namespace TMPro
{
    public class TMP_InputField : Selectable
    {
        [Serializable]
        public class OnChangeEvent : UnityEvent<string>
        {
        }

        [Serializable]
        public class SubmitEvent : UnityEvent<string>
        {
        }

        private string _text = string.Empty;
        private OnChangeEvent _onValueChanged = new OnChangeEvent();
        private SubmitEvent _onEndEdit = new SubmitEvent();

        public OnChangeEvent onValueChanged
        {
            get { return _onValueChanged; }
            set { _onValueChanged = value; }
        }

        public SubmitEvent onEndEdit
        {
            get { return _onEndEdit; }
            set { _onEndEdit = value; }
        }

        // Raises onValueChanged when the text changes.
        public string text
        {
            get { return _text; }
            set
            {
                string text = value ?? string.Empty;
                if (text == _text)
                {
                    return;
                }
                _text = text;
                _onValueChanged.Invoke(_text);
            }
        }
    }
}
