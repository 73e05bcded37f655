/*
 * Queues a cloud-script command with its parameters when the state is entered; the callback logs a
 * successful result and sets TRUE, or sets FALSE on null or a failed command, so the animator
 * branches on the outcome.
 */
using PlayFab.ClientModels;
using BRIVETO.Json;
using BRIVETO.PlayFab;
using UnityEngine;

public class RunScriptAction : BaseAutomatorAction
{
    public string command;
    public ScriptParameters[] parameters;

    public  override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        AutomatorDebugText.Show("Running Cloud Script Command: " + command);

        CloudScriptCommand _gameScriptCommand = new CloudScriptCommand(command,parameters, (result) => 
        {
            if (result == null || !new JsonReader(result).GetBool("Success")) animator.SetTrigger("FALSE");
            else
            {
                Debug.Log(result);
                animator.SetTrigger("TRUE");
            }

        });

        Network.PushCommand(_gameScriptCommand, Network.Priority.Required);
    }
}
