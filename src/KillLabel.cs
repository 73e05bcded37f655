/*
 * Shows a kill count that stays hidden after Reset and reappears, with a PopOut trigger, whenever
 * Damage is set to a new value.
 */
using TMPro;
using UnityEngine;

public class KillLabel : MonoBehaviour
{
    [SerializeField]
    private TextMeshProUGUI txtNumber;
    [SerializeField]
    private Animator animator;

    private int _kills;

    public int Damage
    {
        get { return _kills; }
        set
        {
            // Assigning the same value does nothing, so repeated sets neither re-show the label
            // nor replay the animation.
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
        RefreshUI();
    }

    public void RefreshUI(bool animate = false)
    {
        string kills = _kills.ToString();

        txtNumber.text = kills;

        // The trigger is skipped while the animator's object is inactive.
        if (animate && animator.gameObject.activeSelf)
            animator.SetTrigger("PopOut");
    }
}
