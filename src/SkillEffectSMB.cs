/*
 * Exposes the animator state-exit callback as a UnityEvent, so code can subscribe actions that run
 * each time the state this behaviour is attached to exits.
 */
using UnityEngine;
using UnityEngine.Events;

public class SkillEffectSMB : StateMachineBehaviour {
	UnityEvent _onStateExit = new UnityEvent();

	// OnStateExit is called when a transition ends and the state machine finishes evaluating this state
	public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
        _onStateExit.Invoke();
	}

    public void SetOnStateExitListener(UnityAction listener)
    {
        _onStateExit.AddListener(listener);
    }
}
