/*
 * A bar showing a percent (0..1). The foreground shows it at once; the midground trails behind
 * when the percent goes down and catches up at _midgroundSpeed per second, at once when Percent
 * is set, or only on ManualLearpMidground when _manualMidground is set. The midground listeners
 * hear when it starts moving, where its edge is while it moves, and when it stops. The base bar
 * scales its parts along x; subclasses draw them otherwise.
 */
using TMPro;
using UnityEngine;

namespace BRIVETO
{
    public class ProgressBarUI : MonoBehaviour
    {
        [SerializeField] protected RectTransform _foreground;
        [SerializeField] protected RectTransform _midground;
        [SerializeField] protected bool _invert;
        [SerializeField] private bool _manualMidground;
        [SerializeField] private float _midgroundSpeed = 0.5f;

        public TextMeshProUGUI _txtValue;

        private float _percent;
        private float _midPercent;
        private bool _midMoving;
        private System.Action<float> _onMidgroundBegin;
        private System.Action<float, Vector2> _onMidgroundUpdate;
        private System.Action<float> _onMidgroundEnd;

        public float Percent
        {
            get { return _percent; }
            set
            {
                _percent = Mathf.Clamp01(value);
                OnForegroundChanged(_percent);
                if (_percent >= _midPercent)
                {
                    SetMidground(_percent);
                }
                else if (!_manualMidground)
                {
                    ManualLearpMidground();
                }
            }
        }

        public string Text
        {
            set { _txtValue.text = value; }
        }

        public void SetProgressWithoutAnim(float percent)
        {
            _percent = Mathf.Clamp01(percent);
            OnForegroundChanged(_percent);
            SetMidground(_percent);
        }

        public void ManualLearpMidground()
        {
            if (!_midMoving && _midPercent != _percent)
            {
                _midMoving = true;
                _onMidgroundBegin?.Invoke(_midPercent);
            }
        }

        public void SetOnMidgroungBegin(System.Action<float> listener)
        {
            _onMidgroundBegin = listener;
        }

        public void SetOnMidgroungUpdate(System.Action<float, Vector2> listener)
        {
            _onMidgroundUpdate = listener;
        }

        public void SetOnMidgroungEnd(System.Action<float> listener)
        {
            _onMidgroundEnd = listener;
        }

        protected virtual void OnEditorValidate()
        {
        }

        protected virtual void OnAwake()
        {
        }

        protected virtual void OnForegroundChanged(float foregroundPercent)
        {
            Scale(_foreground, foregroundPercent);
        }

        protected virtual void OnMidgroundChanged(float midgroundPercent)
        {
            Scale(_midground, midgroundPercent);
        }

        private void Awake()
        {
            OnAwake();
        }

        private void Update()
        {
            if (!_midMoving)
            {
                return;
            }
            // The midground only moves while it is above the foreground.
            _midPercent = Mathf.Max(_midPercent - _midgroundSpeed * Time.deltaTime, _percent);
            OnMidgroundChanged(_midPercent);
            _onMidgroundUpdate?.Invoke(_midPercent, MidgroundEdge());
            if (_midPercent == _percent)
            {
                _midMoving = false;
                _onMidgroundEnd?.Invoke(_midPercent);
            }
        }

        private void SetMidground(float percent)
        {
            _midPercent = percent;
            OnMidgroundChanged(percent);
            if (_midMoving)
            {
                _midMoving = false;
                _onMidgroundEnd?.Invoke(percent);
            }
        }

        private Vector2 MidgroundEdge()
        {
            Vector2 start = _midground.anchoredPosition;
            float width = _midground.sizeDelta.x * _midPercent;
            return new Vector2(start.x + (_invert ? -width : width), start.y);
        }

        private void Scale(RectTransform part, float percent)
        {
            if (part != null)
            {
                part.localScale = new Vector3(_invert ? -percent : percent, 1f, 1f);
            }
        }
    }
}
