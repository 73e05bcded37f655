/*
 * The count of unread inbox entries on the city's inbox button. It follows the inbox sidebar,
 * which counts them while it lives, and hides itself when none is unread.
 */
using TMPro;
using UnityEngine;

public class InboxUnreadBadge : MonoBehaviour
{
    [SerializeField] private Sidebar_Inbox _sidebar;
    [SerializeField] private TextMeshProUGUI _txtUnread;

    private void Awake()
    {
        _sidebar.SetUnreadMessageChangedListener(unread =>
        {
            if (this == null)
            {
                return;
            }
            _txtUnread.text = unread.ToString();
            _txtUnread.gameObject.SetActive(unread > 0);
        });
        _txtUnread.gameObject.SetActive(false);
    }
}
