/*
 * A button that also raises OnButtonClicked on each click, for listeners added from code.
 */
using UnityEngine.Events;
using UnityEngine.UI;

public class TriggerButton : Button
{
    public UnityEvent OnButtonClicked = new UnityEvent();

    private void Awake()
    {
        onClick.AddListener(OnButtonClicked.Invoke);
    }
}
