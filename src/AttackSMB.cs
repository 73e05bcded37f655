/*
 * An animator state behaviour that overrides StateMachineBehaviour.OnStateExit for the state it is
 * attached to.
 */
using BRIVETO;
using UnityEngine;
using UnityEngine.UI;
using BRIVETO.Sound;

public class AttackSMB : StateMachineBehaviour
{
    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {        
    }
}
