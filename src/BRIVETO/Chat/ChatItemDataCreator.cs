/*
 * Turns one chat JSON string and its id into a ChatItemData holding the content subclass that its
 * Type calls for.
 */
using BRIVETO.Json;
using System;

namespace BRIVETO.Chat
{
    public class ChatItemDataCreator
    {
        public static ChatItemData  Create(string     jsonString, string id)
        {
            JsonReader      reader      = new JsonReader(jsonString);
            ChatItemData    cData       = new ChatItemData(id);
            // Load must come first, because the switch below reads Type and the request-card
            // branch reads Sender.
            cData.Load(reader);
            JsonReader  jContent        = reader.Get("Content");

            // Types not listed here leave Content null.
            switch (cData.Type)
            {
                case ChatItemType.MsgDefault:
                {
                    cData.Content       = new ChatContentMessage(jContent);
                }
                break;
                case ChatItemType.EvtPositive:
                case ChatItemType.EvtNegative:
                {
                    cData.Content       = new ChatContentEvent(jContent);
                }
                break;
                case ChatItemType.ReqCard:
                {
                    // The flag is true when the current player sent this item.
                    cData.Content       = new ChatContentRequestCard(jContent, id, cData.Sender == Player.Default.PlayerId);
                }
                break;
            }
            return cData;
        }
    }
}
