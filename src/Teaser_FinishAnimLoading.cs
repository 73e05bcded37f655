/*
 * Invokes once, when the object starts, every listener added before its Start.
 */
using UnityEngine;
using UnityEngine.Events;

public class Teaser_FinishAnimLoading : MonoBehaviour {
    private UnityEvent _listener = new UnityEvent();

    private void Start() {
        _listener.Invoke();
    }

    public void SetListener(UnityAction listener) {
        _listener.AddListener(listener);
    }
}
