/*
 * The chat room of the player's clan, under Clans/Chat/<clanId> in the database: every message
 * there, old and new, arrives as a ChildAdded, is kept in Messages in the order of arrival and is
 * passed to the listeners. SendMessage writes a message of the local player into the room.
 */
using System;
using System.Collections.Generic;
using BRIVETO.Chat;
using BRIVETO.Json;
using BRIVETO.PlayFab;
using Firebase.Database;
using UnityEngine.Events;

public class ClanChatClient : ClanRoomClient
{
    private class OnMessageAdded : UnityEvent<ChatItemData> { }

    private DatabaseReference _roomRef;
    private OnMessageAdded _onMessageAdded = new OnMessageAdded();

    public ClanChatClient(ClanManager clanManager) : base(clanManager)
    {
        Messages = new List<ChatItemData>();
    }

    public List<ChatItemData> Messages { get; private set; }

    public void AddMessageListener(UnityAction<ChatItemData> listener)
    {
        _onMessageAdded.AddListener(listener);
    }

    public void RemoveMessageListener(UnityAction<ChatItemData> listener)
    {
        _onMessageAdded.RemoveListener(listener);
    }

    public override void Join(string roomId, Action<bool> callback)
    {
        RoomJoined = true;
        RoomId = roomId;
        Messages.Clear();
        _roomRef = FirebaseManager.Instance.DatabaseRoot.Child("Clans").Child("Chat").Child(roomId);
        _roomRef.ChildAdded += OnChildAdded;
        if (callback != null)
        {
            callback(true);
        }
    }

    public override void Leave()
    {
        if (_roomRef != null)
        {
            _roomRef.ChildAdded -= OnChildAdded;
            _roomRef = null;
        }
        Messages.Clear();
        base.Leave();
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

    private void OnChildAdded(object sender, ChildChangedEventArgs e)
    {
        ChatItemData item = ChatItemDataCreator.Create(e.Snapshot.GetRawJsonValue(), e.Snapshot.Key);
        Messages.Add(item);
        _onMessageAdded.Invoke(item);
    }
}
