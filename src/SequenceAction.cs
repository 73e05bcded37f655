/*
 * Starts the given controllers as a nested sequence on the owning Automator; nothing happens if
 * the animator has no Automator.
 */
using UnityEngine;


public class SequenceAction : BaseAutomatorAction
{
   public RuntimeAnimatorController[] actions;

    public  override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        Automator     _automator = animator.GetComponent<Automator>();

        if(_automator != null)
        {
            _automator.RunActions(actions);
        }
    }
}
