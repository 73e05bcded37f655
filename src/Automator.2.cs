/*
 * Runs animator controllers one after another, each on a temporary child object carrying its own
 * Animator and Automator. RunActions starts a coroutine that waits for each child to raise its
 * OnCompleted (as EndAction does), at which point the child is destroyed. After the last one, it
 * fires TRUE on this object's Animator and raises this object's OnCompleted, so sequences can
 * nest.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class Automator : MonoBehaviour
{
    public Action OnCompleted;

    public void RunActions(RuntimeAnimatorController[] actions)
    {
        StartCoroutine(RunActionsAsync(actions));
    }

    IEnumerator RunActionsAsync(RuntimeAnimatorController[] actions)
    {
        int count = 0;

        while (count < actions.Length)
        {
            yield return RunAction(actions[count]);
            count++;
        }

        if (GetComponent<Animator>() != null)
        {
            GetComponent<Animator>().SetTrigger("TRUE");
        }

        if (OnCompleted != null)
        {
            OnCompleted();
        }
    }

    public IEnumerator RunAction(RuntimeAnimatorController action)
    {
        bool actionCompleted = false;

        GameObject g = new GameObject("Automator", new System.Type[] { typeof(Animator), typeof(Automator) });
        g.GetComponent<Animator>().runtimeAnimatorController = action;
        g.transform.SetParent(transform);
        g.GetComponent<Automator>().OnCompleted += delegate ()
         {
             actionCompleted = true;

             Destroy(g);
         };

        // Checks once per physics step; a child that never completes holds the coroutine here.
        while (actionCompleted == false)
        {
            yield return new WaitForFixedUpdate();
        }
    }
}
