/*
 * The round banner: Text sets what it says, Play shows it and plays its animation.
 */
using TMPro;
using UnityEngine;

public class RoundUI : MonoBehaviour
{
    const string PLAY = "Play";

    [SerializeField]
    private TextMeshProUGUI _txtRound;

    public string Text
    {
        set
        {
            if (_txtRound != null)
            {
                _txtRound.text = value;
            }
        }
    }

    public void Play()
    {
        gameObject.SetActive(true);
        Animator animator = GetComponent<Animator>();
        if (animator != null)
        {
            animator.SetTrigger(PLAY);
        }
    }
}
