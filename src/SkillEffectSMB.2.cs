/*
 * Animator state behaviour that calls every listener registered through SetOnStateExitListener
 * when the animator leaves its state; listeners accumulate, since none are removed here.
 */
using UnityEngine;
using UnityEngine.Events;

public class SkillEffectSMB : StateMachineBehaviour
{
    UnityEvent _onStateExit = new UnityEvent();
    public SkillEffectSMB()
    {

    }

    public void SetOnStateExitListener(UnityAction listener)
    {
        this._onStateExit.AddListener(listener);
    }
    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        this._onStateExit.Invoke();
    }
}
