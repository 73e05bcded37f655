/*
 * The chat button of a screen's HUD, with a badge counting the unread clan messages; the badge
 * hides at zero.
 */
using TMPro;
using UnityEngine;

public class HudItem_Chat : MonoBehaviour
{
    [SerializeField] private GameObject _badge;
    [SerializeField] private TextMeshProUGUI _txtUnread;

    public void SetUnread(int unread)
    {
        _badge.SetActive(unread > 0);
        _txtUnread.text = unread.ToString();
    }
}
