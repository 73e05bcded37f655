/*
 * A button that also raises OnButtonClicked on each click, for listeners added from code. While
 * the tutorial waits for one button, a click raises it only when the awaited name is this
 * button's overrideMessage, or its object's name when that is empty.
 */
using UnityEngine.Events;
using UnityEngine.UI;

public class TriggerButton : Button
{
    public UnityEvent OnButtonClicked = new UnityEvent();
    public string overrideMessage;

    private void Awake()
    {
        onClick.AddListener(() =>
        {
            string message = string.IsNullOrEmpty(overrideMessage) ? gameObject.name : overrideMessage;
            if (TutorialCanvas.TriggerButtonTouch(message))
            {
                OnButtonClicked.Invoke();
            }
        });
    }
}
