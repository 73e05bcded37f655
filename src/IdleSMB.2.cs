/*
 * Lets code register callbacks that run each time the animator enters the state this behaviour is
 * attached to.
 */
using UnityEngine;
using UnityEngine.Events;

public class IdleSMB : StateMachineBehaviour {
  private UnityEvent      _stateEnterListener = new UnityEvent();

  public void AddListener(UnityAction listener) {
    _stateEnterListener.AddListener(listener);
  }

  public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
    _stateEnterListener.Invoke();
  }
}
