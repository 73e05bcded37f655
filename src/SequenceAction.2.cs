/*
 * Step that hands its controllers to the Automator on the animator's object to run in order;
 * without one, it does nothing.
 */
using Game;
using UnityEngine;
using UnityEngine.Events;

public class SequenceAction : BaseAutomatorAction
{
	public RuntimeAnimatorController[] actions;

	public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
        Automator automator = animator.GetComponent<Automator>();
        if (automator != null)
        {
            automator.RunActions(actions);
        }
	}
    
}
