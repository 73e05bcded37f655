/*
 * Relays a single finished signal: calling OnAnim_Finished runs every listener added through
 * SetOnAnimFinished, which is how Impact learns to destroy itself.
 */
using UnityEngine;
using UnityEngine.Events;

public class ImpactGraphic : MonoBehaviour {
	public class OnAnimFinished : UnityEvent { };
	OnAnimFinished _onAnimFinished = new OnAnimFinished();
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void SetOnAnimFinished(UnityAction listener) {
		_onAnimFinished.AddListener(listener);
	}

	public void OnAnim_Finished() {
		_onAnimFinished.Invoke();
	}
}
