/*
 * A chat entry's type, parsed by name from the entry's "Type".
 */
namespace BRIVETO.Chat
{
    public enum ChatItemType
    {
        MsgDefault,
        EvtPositive,
        EvtNegative,
        ReqCard
    }
}
