/*
 * The chat room of the player's clan, under Clans/Chat/<clanId> in the database: every message
 * there, old and new, arrives as a ChildAdded, is kept in Messages in the order of arrival and is
 * passed to the listeners. SendMessage writes a message of the local player into the room.
 */
using System.Collections.Generic;
using BRIVETO.Chat;
using BRIVETO.Json;
using BRIVETO.PlayFab;
using UnityEngine.Events;

public class ClanChatClient : ClanItemRoomClient
{
    public ClanChatClient(ClanManager clanManager) : base(clanManager, "Chat")
    {
    }

    public List<ChatItemData> Messages { get { return Items; } }

    public void AddMessageListener(UnityAction<ChatItemData> listener)
    {
        _onItemAdded.AddListener(listener);
    }

    public void RemoveMessageListener(UnityAction<ChatItemData> listener)
    {
        _onItemAdded.RemoveListener(listener);
    }

    public void SendMessage(string text)
    {
        if (!RoomJoined || string.IsNullOrEmpty(text))
        {
            return;
        }

        MemberBasicInfo me = _clanManager.MyInfo;
        ChatItemMsg_Json message = new ChatItemMsg_Json()
        {
            Sender = Player.Default.PlayerId,
            Date = ServerTime.Now,
            Type = ChatItemType.MsgDefault.ToString(),
            Content = new ChatContent_Json()
            {
                Name = Player.Default.Profile.DisplayName,
                Role = (me != null ? me.Role : ClanRole.Member).ToString(),
                Text = text
            }
        };
        _roomRef.Push().SetRawJsonValueAsync(JsonWriter.Serialize(message));
    }
}
