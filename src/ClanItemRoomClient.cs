/*
 * Base of the clan rooms whose children are chat items, under Clans/<folder>/<clanId> in the
 * database (the chat, the card requests): every item there, old and new, arrives as a ChildAdded,
 * is kept in Items in the order of arrival and is passed to the listeners.
 */
using System;
using System.Collections.Generic;
using BRIVETO.Chat;
using Firebase.Database;
using UnityEngine.Events;

public abstract class ClanItemRoomClient : ClanRoomClient
{
    protected class OnItemAdded : UnityEvent<ChatItemData> { }

    private string _folder;
    protected DatabaseReference _roomRef;
    protected OnItemAdded _onItemAdded = new OnItemAdded();

    protected ClanItemRoomClient(ClanManager clanManager, string folder) : base(clanManager)
    {
        _folder = folder;
        Items = new List<ChatItemData>();
    }

    protected List<ChatItemData> Items { get; private set; }

    public override void Join(string roomId, Action<bool> callback)
    {
        RoomJoined = true;
        RoomId = roomId;
        Items.Clear();
        _roomRef = FirebaseManager.Instance.DatabaseRoot.Child("Clans").Child(_folder).Child(roomId);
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
        Items.Clear();
        base.Leave();
    }

    private void OnChildAdded(object sender, ChildChangedEventArgs e)
    {
        ChatItemData item = ChatItemDataCreator.Create(e.Snapshot.GetRawJsonValue(), e.Snapshot.Key);
        Items.Add(item);
        _onItemAdded.Invoke(item);
    }
}
