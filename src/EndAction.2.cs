/*
 * Final step: entering its state raises OnCompleted on the Automator attached to the animator's
 * object, if there is one.
 */
using UnityEngine;

public class EndAction : BaseAutomatorAction
{
	public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
        Automator automator = animator.GetComponent<Automator>();
        if (automator != null && automator.OnCompleted != null)
        {
            automator.OnCompleted();
        }
	}
}
