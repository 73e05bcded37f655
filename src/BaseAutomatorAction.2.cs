/*
 * State behaviour that displays its runtime type name when its state is entered.
 */
using UnityEngine;
using UnityEngine.Events;

public class BaseAutomatorAction : StateMachineBehaviour
{
	public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		AutomatorDebugText.Show(GetType().ToString());
	}
}
