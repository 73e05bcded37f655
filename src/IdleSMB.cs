/*
 * Lets code subscribe through AddListener to every entry into the animator state this behaviour is
 * attached to; all listeners run on each entry.
 */
using UnityEngine;
using UnityEngine.Events;

public class IdleSMB : StateMachineBehaviour {
 	UnityEvent _stateEnterListener = new UnityEvent();

 	public void AddListener(UnityAction listener) {
 		_stateEnterListener.AddListener(listener);
 	}

	public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
		_stateEnterListener.Invoke();
	}
}
