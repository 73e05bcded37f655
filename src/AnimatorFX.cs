/*
 * An effect driven by an Animator (the dust under a running unit): CharAnim switches it through
 * the animator's bools.
 */
using UnityEngine;

public class AnimatorFX : MonoBehaviour
{
    private Animator _animator;

    void Awake()
    {
        _animator = GetComponent<Animator>();
    }

    public void SetBool(string name, bool value)
    {
        if (_animator != null)
        {
            _animator.SetBool(name, value);
        }
    }
}
