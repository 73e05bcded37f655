/*
 * Shows a kill count that stays hidden at zero. Assigning a new value through Damage stores it,
 * activates the object and refreshes the text with a PopOut animation. Reset returns the count to
 * zero and hides the object.
 */
using UnityEngine;
using TMPro;

public class KillLabel : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI txtNumber;
    [SerializeField] private Animator animator;

    private int _kills;

    public int Damage
    {
        get { return _kills; }
        set
        {
            // Assigning the current value again changes nothing and plays no animation.
            if (_kills != value)
            {
                _kills = value;
                gameObject.SetActive(true);
                RefreshUI(true);
            }
        }
    }

    public void Awake()
    {
        Reset();
    }
    public void Reset()
    {
        _kills = 0;
        gameObject.SetActive(false);
        RefreshUI(false);
    }

    public void RefreshUI(bool animate = false)
    {
        var txtValue = _kills + "";
        txtNumber.text = txtValue;

        // The trigger is only set while the animator's object is itself active.
        if (animate && animator.gameObject.activeSelf)
        {
            animator.SetTrigger("PopOut");
        }
    }

}
