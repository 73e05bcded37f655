// Stand-in for Unity's UnityEngine.UI.Toggle.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Toggle : Selectable, IPointerClickHandler
    {
        [Serializable]
        public class ToggleEvent : UnityEvent<bool>
        {
        }

        private bool _isOn;
        private ToggleGroup _group;
        private ToggleEvent _onValueChanged = new ToggleEvent();

        public ToggleEvent onValueChanged
        {
            get { return _onValueChanged; }
            set { _onValueChanged = value; }
        }

        public ToggleGroup group
        {
            get { return _group; }
            set
            {
                if (_group != null)
                {
                    _group.UnregisterToggle(this);
                }
                _group = value;
                if (_group != null)
                {
                    _group.RegisterToggle(this);
                    if (_isOn)
                    {
                        _group.NotifyToggleOn(this);
                    }
                }
            }
        }

        // Raises onValueChanged when the value changes. Turning one on turns the others of its group
        // off; in a group that does not allow switching off, the last toggle on stays on.
        public bool isOn
        {
            get { return _isOn; }
            set
            {
                if (_isOn == value)
                {
                    return;
                }
                _isOn = value;
                if (!_isOn && _group != null && !_group.allowSwitchOff && !_group.AnyTogglesOn())
                {
                    _isOn = true;
                    return;
                }
                if (_isOn && _group != null)
                {
                    _group.NotifyToggleOn(this);
                }
                _onValueChanged.Invoke(_isOn);
            }
        }

        // A click flips the toggle when it is active and interactable.
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (IsActive() && IsInteractable())
            {
                isOn = !isOn;
            }
        }

        // Turned off by its group, which allows that whatever allowSwitchOff says.
        internal void SetOffByGroup()
        {
            if (_isOn)
            {
                _isOn = false;
                _onValueChanged.Invoke(false);
            }
        }

        private void OnEnable()
        {
            if (_group != null)
            {
                _group.RegisterToggle(this);
            }
        }

        private void OnDisable()
        {
            if (_group != null)
            {
                _group.UnregisterToggle(this);
            }
        }
    }
}
