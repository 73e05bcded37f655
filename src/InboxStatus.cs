/// <summary>
/// An inbox entry's status; a row shows its unread mark only for Unread.
/// </summary>
public enum InboxStatus
{
    Unread,
    Read,
    Done
}
