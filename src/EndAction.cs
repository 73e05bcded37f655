/*
 * On entering its state, fires the owning Automator's OnCompleted, telling the parent run that
 * this action chain has finished.
 */
using UnityEngine;

public class EndAction : BaseAutomatorAction
{
    public override void OnStateEnter(Animator animator,AnimatorStateInfo stateInfo,int layerIndex)
    {
        base.OnStateEnter(animator, stateInfo, layerIndex);
        Automator     _automator = animator.GetComponent<Automator>();
        if(_automator != null && _automator.OnCompleted != null) _automator.OnCompleted();  
    }   
}
