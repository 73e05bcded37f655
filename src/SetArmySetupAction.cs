/*
 * On state entry, stores the serialized army under key in the default player's army setups and
 * moves on (TRUE).
 */
using UnityEngine;

public class SetArmySetupAction : BaseAutomatorAction
{
    [SerializeField]
    ArmyData_Server army;
    [SerializeField]
    string key;

	public override void OnStateEnter (Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		base.OnStateEnter (animator, stateInfo, layerIndex);
	 	Player.Default.SetArmySetup (key, army);
		animator.SetTrigger ("TRUE");
	}
}
