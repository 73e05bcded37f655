/*
 * The card requests of the player's clan, under Clans/CardRequest/<clanId> in the database: each
 * request is a chat item of type ReqCard keyed by its request id. Old and new requests arrive as
 * ChildAdded, are kept in Requests and passed to the listeners. RequestCard asks the server to
 * open a request for a card; DonateCard gives one of the player's cards to another member's
 * request by writing the donation under it.
 */
using System;
using System.Collections.Generic;
using BRIVETO.Chat;
using BRIVETO.Json;
using BRIVETO.PlayFab;
using Firebase.Database;
using UnityEngine.Events;

public class ClanDonationClient : ClanItemRoomClient
{
    public ClanDonationClient(ClanManager clanManager) : base(clanManager, "CardRequest")
    {
    }

    public List<ChatItemData> Requests { get { return Items; } }

    public void AddRequestListener(UnityAction<ChatItemData> listener)
    {
        _onItemAdded.AddListener(listener);
    }

    public void RemoveRequestListener(UnityAction<ChatItemData> listener)
    {
        _onItemAdded.RemoveListener(listener);
    }

    /// <summary>
    /// The new request comes back through the room like any other; the callback tells whether the
    /// server opened it.
    /// </summary>
    public void RequestCard(string cardId, Action<bool> callback = null)
    {
        CloudScriptCommand cmd = new CloudScriptCommand()
        {
            CommandKey = CMD.CLAN.REQUEST_CARD,
            Parameters = new Dictionary<string, string>()
            {
                { "ClanId", RoomId },
                { "CardId", cardId }
            },
            CallBack = (result) =>
            {
                if (callback != null)
                {
                    callback(new JsonReader(result).GetBool("Success"));
                }
            }
        };
        Network.PushCommand(cmd, Network.Priority.Required);
    }

    /// <summary>
    /// Gives null when the request refuses the donation or is the player's own. Otherwise the
    /// donation is written under the request, the card leaves the player's stock and counts
    /// towards the daily donations; the server takes and rewards it when the batched donate
    /// command arrives.
    /// </summary>
    public void DonateCard(ChatContentRequestCard request, string sender, Action<DonationInfo> callback)
    {
        string playerId = Player.Default.PlayerId;
        string error;
        if (!RoomJoined || sender == playerId
            || request.CheckDonate(out error) != ChatContentRequestCard.CheckDonateStatus.CanDonate)
        {
            callback(null);
            return;
        }

        double date = ServerTime.Now;
        DatabaseReference donationRef = _roomRef.Child(request._requestId).Child("Content").Child("Donations").Push();
        Dictionary<string, object> donation = new Dictionary<string, object>()
        {
            { "Date", date },
            { "Donator", playerId }
        };
        donationRef.SetRawJsonValueAsync(JsonWriter.Serialize(donation));

        Player.GetData<CardProgressData>(request._cardId).Qty--;
        Player.Default.FirebaseProfile.DailyDonated++;

        callback(new DonationInfo(donationRef.Key, date, playerId));
    }
}
