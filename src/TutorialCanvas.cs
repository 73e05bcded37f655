/*
 * The tutorial's overlay. While it is up and a tutorial step waits for one button (its name in
 * _awaitedButton), only a touch on that button goes through, and that touch ends the wait; with no
 * overlay, or nothing awaited, every touch goes through.
 */
using UnityEngine;

public class TutorialCanvas : MonoBehaviour
{
    private static TutorialCanvas _default;

    [SerializeField] private string _awaitedButton;

    private void Awake()
    {
        _default = this;
    }

    private void OnDestroy()
    {
        if (_default == this)
        {
            _default = null;
        }
    }

    public static bool TriggerButtonTouch(string buttonName)
    {
        if (_default == null || !_default.isActiveAndEnabled || string.IsNullOrEmpty(_default._awaitedButton))
        {
            return true;
        }
        if (_default._awaitedButton != buttonName)
        {
            return false;
        }
        _default._awaitedButton = string.Empty;
        return true;
    }
}
