/*
 * Base state behaviour that shows the entered action's type name in the debug text.
 */
using UnityEngine;

public class BaseAutomatorAction : StateMachineBehaviour
{
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {

        AutomatorDebugText.Show(GetType()+"");

    }
}
