/*
 * Base of the side panels of a scene (inbox, chat): a layer that Show and Hide turn on and off,
 * telling the listeners set for each.
 */
using UnityEngine.Events;

public class Sidebar : Layer
{
    private readonly UnityEvent _onShow = new UnityEvent();
    private readonly UnityEvent _onHide = new UnityEvent();

    public void SetShowListener(UnityAction listener)
    {
        _onShow.AddListener(listener);
    }

    public void SetHideListener(UnityAction listener)
    {
        _onHide.AddListener(listener);
    }

    public void Show()
    {
        gameObject.SetActive(true);
        _onShow.Invoke();
    }

    public void Hide()
    {
        gameObject.SetActive(false);
        _onHide.Invoke();
    }
}
