/*
 * Destroys the animated GameObject as soon as the animator leaves this state.
 */
using UnityEngine;

public class DieSMB : StateMachineBehaviour
{
    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        Destroy(animator.gameObject);
    }
}
