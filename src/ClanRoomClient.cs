/*
 * Base of the clients that follow one room of the player's clan in the database: its chat, its
 * card requests, its boss damage. The room id is the clan id. Refresh brings the client in line
 * with ClanManager: it leaves a room of another clan, and joins the clan's room when it has none.
 */
using System;

public abstract class ClanRoomClient
{
    protected ClanManager _clanManager;

    protected ClanRoomClient(ClanManager clanManager)
    {
        _clanManager = clanManager;
        RoomId = string.Empty;
    }

    public bool RoomJoined { get; protected set; }
    public string RoomId { get; protected set; }

    public abstract void Join(string roomId, Action<bool> callback);

    public virtual void Leave()
    {
        RoomJoined = false;
        RoomId = string.Empty;
    }

    public void Refresh()
    {
        string clanId = _clanManager.ClanId;
        if (RoomJoined && RoomId != clanId)
        {
            Leave();
        }
        if (!RoomJoined && _clanManager.HasClan)
        {
            Join(clanId, null);
        }
    }
}
