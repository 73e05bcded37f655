/*
 * Counts time while the component is enabled and, when _time is reached, raises _onExpired and
 * then disables itself, deactivates or destroys its object, or does nothing, as _finishedAction
 * selects.
 */
using UnityEngine;
using UnityEngine.Events;

public class Lifetime : MonoBehaviour {
  public enum FinishedAction {
    None,
    DisableSeft,
    DeactiveObject,
    DestroyObject
  }

  public bool             _resetOnFinish = false;
  public FinishedAction   _finishedAction;
  public float            _time;

  [System.Serializable]
  public class OnExpired : UnityEvent { }
  public OnExpired        _onExpired = new OnExpired();

  private float _tick;

  // Use this for initialization
  private void Start() {
		
	}
	
	// Update is called once per frame
	private void Update() {
    // A zero or negative _time never expires; clamping _tick to _time makes Finish fire only once
    // per countdown.
    if (_time > 0 && _tick < _time) {
      _tick += Time.deltaTime;

      if (_tick >= _time) {
        _tick = _time;

        this.Finish();
      }
    }
	}

  private void Finish() {
    // The event is raised before the finish action, so listeners still run while the object is
    // active and alive.
    _onExpired.Invoke();

    if (_finishedAction == FinishedAction.DeactiveObject) {
      this.gameObject.SetActive(false);
    } else if (_finishedAction == FinishedAction.DisableSeft) {
      this.enabled = false;
    } else if (_finishedAction == FinishedAction.DestroyObject) {
      Destroy(this.gameObject);
    }

    // Zeroing _tick lets the countdown run again, which only happens if the component is still
    // enabled and its object is active.
    if (_resetOnFinish) {
      _tick = 0;
    }
  }
}
