/*
 * Automator step that logs in to PlayFab with the configured user name, then fires the animator's
 * FALSE trigger for a null result and TRUE otherwise.
 */
using PlayFab;
using PlayFab.ClientModels;
using BRIVETO.PlayFab;
using UnityEngine;

public class LoginAction : BaseAutomatorAction
{
	public string userName;

	public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		base.OnStateEnter(animator, stateInfo, layerIndex);
		PlayFabSettings.TitleId = "YOUR_TITLE_ID";

		PlayFabClient.Login(userName, true, result =>
		{
			if (result == null)
			{
				animator.SetTrigger("FALSE");
			}
			else
			{
				animator.SetTrigger("TRUE");
			}
		});
	}
}
