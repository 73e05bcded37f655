/*
 * The campaign's chapter badge: the current chapter's icon, which opens the chapter list when
 * tapped, and a twinkle shown while a finished chapter's successor waits to be opened. The layer
 * hides it while the chapter list is open.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChapterIndicatorUI : MonoBehaviour
{
    [SerializeField] private Image _imgIcon;
    [SerializeField] private GameObject _twinkle;

    public Sprite Icon
    {
        get { return _imgIcon.sprite; }
        set { _imgIcon.sprite = value; }
    }

    public void Show()
    {
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public void Twinkle(bool twinkle)
    {
        _twinkle.SetActive(twinkle);
    }
}
