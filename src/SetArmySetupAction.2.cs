/*
 * Step that, on entering its state, stores the configured army under the given key for the default
 * player.
 */
using UnityEngine;

public class SetArmySetupAction : BaseAutomatorAction
{
	[SerializeField]
	private ArmyData_Server army;

	[SerializeField]
	private string key;

	public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		Player.Default.SetArmySetup(key, army);
	}
}
