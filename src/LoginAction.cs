/*
 * Logs in as userName when its state is entered, then sets the animator's TRUE trigger if a result
 * came back, or FALSE if it is null.
 */
using PlayFab.ClientModels;
using UnityEngine;

public class LoginAction : BaseAutomatorAction
{
    public string userName;

    public  override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        base.OnStateEnter(animator, stateInfo, layerIndex);

        PlayFab.PlayFabSettings.TitleId="YOUR_TITLE_ID";

        Network.Login(userName,true,(LoginResult result)=>{

            if(result==null) animator.SetTrigger("FALSE");
            else animator.SetTrigger("TRUE");

        });
    }
}
