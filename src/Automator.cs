/*
 * Runs action chains one after another, each in a child object with its own Animator and
 * Automator. The child's OnCompleted, fired by its end state, destroys it and lets the loop
 * continue; after the last action this runner sets its own TRUE trigger, so its own chain moves on
 * (its end state raises OnCompleted), or raises OnCompleted itself when it has no Animator.
 */
using System.Collections;
using UnityEngine;

public class Automator : MonoBehaviour
{
    public System.Action OnCompleted;

    public void RunActions( RuntimeAnimatorController[] actions )
    {
        StartCoroutine( RunActionsAsync(actions) );
    }

    IEnumerator RunActionsAsync(RuntimeAnimatorController[] actions)
    {
        for (int count = 0; count < actions.Length; count++)
        {
            yield return RunAction(actions[count]);
        }

        if(GetComponent<Animator>() !=null) GetComponent<Animator>().SetTrigger("TRUE");
        else if(OnCompleted !=null) OnCompleted();
    }

    public IEnumerator RunAction(RuntimeAnimatorController action)
    {
        bool actionCompleted   = false;
        var callback           = new GameObject("Automator",new System.Type[]{typeof(Animator),typeof(Automator)});
        callback.GetComponent<Animator>().runtimeAnimatorController = action;
        callback.transform.SetParent(this.transform);
        callback.GetComponent<Automator>().OnCompleted += ()=>{
            actionCompleted = true;
            Destroy(callback);
            
        };

        // Polled every fixed update until the child reports completion; a chain that never reaches
        // its end state waits forever.
        while (!actionCompleted)
        {
            yield return new WaitForFixedUpdate();
        }
    }
}
