/*
 * Plays an advisor animation by setting the "Show" trigger on the Animator found on this object,
 * and raises OnActionCompleted each time OnActionFinsish is called. Show does nothing when that
 * object has no Animator.
 */
using BRIVETO;
using System;
using UnityEngine;
using UnityEngine.UI;

public class AdvisorEffect : MonoBehaviour
{
    const string SHOW = "Show";    
    public Action OnActionCompleted;

    Animator _animator;

    void Awake()
    {
        _animator = this.GetComponent<Animator>();
    }

    public void Show()
    {
        if (_animator != null)
        {
            _animator.SetTrigger(SHOW);
        }
    }
    
    public void OnActionFinsish()
    {
        if(OnActionCompleted != null)
        {
            OnActionCompleted();
        }        
    }        
}
