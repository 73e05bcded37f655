/*
 * Explains one kind of card (Inf, Skr, Cav, General or Advisor): Show plays the animation state
 * of that name, which shows the matching explanation.
 */
using UnityEngine;

public class Popup_TypeInfo : Popup
{
    [SerializeField] private Animator _animator;

    public void Show(string clipName)
    {
        Show();
        _animator.Play(clipName);
    }
}
