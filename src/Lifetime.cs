/*
 * Counts _time seconds of scaled game time, then raises _onExpired and applies the chosen finished
 * action to itself or its object. A _time of 0 or less never fires.
 */
using UnityEngine;
using UnityEngine.Events;

public class Lifetime : MonoBehaviour {
	[System.Serializable] public class OnExpired : UnityEvent { };
	public enum FinishedAction {
		None,
		DisableSeft,
		DeactiveObject,
		DestroyObject
	}

	public bool _resetOnFinish = false;
	public FinishedAction _finishedAction = FinishedAction.None;
	public float _time = 0;
	public OnExpired _onExpired = new OnExpired();
	float _tick = 0.0f;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if(_time > 0 && _tick < _time) {
			_tick += Time.deltaTime;
			if(_tick >= _time) {
				// Clamping keeps the tick from overshooting, so the tick < _time guard in Update
				// stops counting exactly at expiry.
				_tick = _time;
				Finish();
			}
		}
	}
	
	void Finish() {
		// Listeners run before the action, so they still see the object active even when it is
		// about to be deactivated or destroyed.
		_onExpired.Invoke();

		if(_finishedAction == FinishedAction.DeactiveObject) {
			gameObject.SetActive(false);
		} else if(_finishedAction == FinishedAction.DisableSeft) {
			this.enabled = false;
		} else if(_finishedAction == FinishedAction.DestroyObject) {
			GameObject.Destroy(gameObject);
		}
		
		// Without a reset the tick stays at _time and the timer never fires again; with a reset it
		// fires every _time seconds for as long as the component keeps updating.
		if(_resetOnFinish) {
			_tick = 0.0f;
		}
	}
}
