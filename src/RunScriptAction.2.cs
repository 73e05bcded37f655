/*
 * Automator step that queues a cloud script command with its parameters. When the callback
 * returns, it fires FALSE for a null result, or else logs the result and fires TRUE.
 */
using PlayFab;
using BRIVETO.PlayFab;
using UnityEngine;

public class RunScriptAction : BaseAutomatorAction
{
	public string command;
	public ScriptParameters[] parameters;

	public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		AutomatorDebugText.Show("Running Cloud Script Command: " + command);

		CloudScriptCommand cmd = new CloudScriptCommand(command, parameters, result =>
		{
			if (result == null)
			{
				animator.SetTrigger("FALSE");
			}
			else
			{
				Debug.Log(result);
				animator.SetTrigger("TRUE");
			}
		});

		PlayFabClient.PushCommand(cmd);
	}
}
