/// <summary>
/// The kinds of inbox entry, from plain messages to reward and news mails.
/// </summary>
public enum InboxType
{
    Message,
    Hyperlink,
    InviteMessage,
    ClanMail,
    ResourceReward,
    AppLink,
    PackReward,
    NewsFeed
}
