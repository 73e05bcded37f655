/*
 * Holds a clan card request in chat. It loads the request fields and existing donations from JSON,
 * then subscribes to the request's Donations node in Firebase, so each new donation updates the
 * local dictionary and notifies listeners. CheckDonate reads that dictionary together with the
 * player's profile and card data to decide whether the local player may donate, returning a status
 * plus a localization key. AddTempBacker inserts a donation locally so it counts toward the limits
 * at once; a later Firebase event with the same id overwrites that entry rather than adding a
 * second one.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.Events;

using Sirenix.OdinInspector;

using BRIVETO.Json;
using BRIVETO.Chat;
using BRIVETO.PlayFab;
using BRIVETO.Utility;

using Firebase.Database;

public class ChatContentRequestCard : ChatContent
{
    OnDonationAdded _onDonationAdded = new OnDonationAdded();

    public double _expiredTime;
    [InlineButton("Donate")]
    public string _cardId;    
    public int _limit;
    public string _memberName;
    public string _requestId;
    public string _sender;
    public bool _isOwner;

    DatabaseReference _donationsRef;

    /// <summary>
    /// Keyed by donation id; CardDonated is simply its entry count.
    /// </summary>
    protected Dictionary<string, DonationInfo> _donations;

    public enum CheckDonateStatus
    {
        CanDonate,
        ReachLimit,
        InvalidCard,
        MemberOverDonate,
    }

    public ChatContentRequestCard(JsonReader reader, string requestId, bool isOwner)
    {
        _requestId = requestId;
        _isOwner = isOwner;
        Load(reader);
    }

    [ShowInInspector]
    public int CardDonated
    {
        get
        {
            return _donations.Count;
        }
    }

    public void Load(JsonReader reader)
    {
        _cardId = reader.GetString("CardId");

        _expiredTime = TimeConverter.IsoDateToDouble(reader.GetString("ExpiredTime"));
        _limit = reader.GetInt("Limit");
        _memberName = reader.GetString("MemberName");

        //sent donate
        JsonReader donations = reader.Get("Donations");
        _donations = new Dictionary<string, DonationInfo>();
        if (donations != null)
        {
            foreach (var key in donations.Keys)
            {
                _donations[key] = new DonationInfo(donations.Get(key), key);
            }
        }

        //listen by firebase
        string requestId = _requestId;

        // Firebase ChildAdded also fires for children that already exist when subscribing, so
        // donations loaded from JSON arrive again here and overwrite their entries by key.
        DatabaseReference dRef = DataManagement.Instance.FirebaseManager.DatabaseRoot.Child("Clans").Child("CardRequest").Child(Player.Default.Profile.ClanId).Child(requestId).Child("Content").Child("Donations");
        if (_donationsRef != null)
        {
            _donationsRef.ChildAdded -= TriggerOnDonationAdded;
        }
        _donationsRef = dRef;
        dRef.ChildAdded += TriggerOnDonationAdded;
    }

    public void ListenOnDonationAdded(UnityAction<DonationInfo> callback)
    {
        _onDonationAdded.AddListener(callback);
    }

    void TriggerOnDonationAdded(object sender, ChildChangedEventArgs e)
    {
        var snapshot = e.Snapshot;
        var json = snapshot.GetRawJsonValue();
        DonationInfo info = new DonationInfo(new JsonReader(json), snapshot.Key);

        // For the owner, only a donation id not seen before raises the local card quantity, so a
        // replayed existing child does not count twice.
        if (_isOwner)
        {
            if (!_donations.ContainsKey(info._id))
            {
                CardProgressData progress = Player.GetData<CardProgressData>(_cardId);
                if (progress != null)
                {
                    progress.Qty++;
                }
            }
        }

        // Stored after the ownership check; storing first would make ContainsKey always true and
        // the quantity would never increase.
        _donations[info._id] = info;

        _onDonationAdded.Invoke(info);
    }    

    public CheckDonateStatus CheckDonate(out string error)
    {
        FirebasePlayerProfile profile = Player.Default.FirebaseProfile;

        //reset daily donation
        if (profile.NextResetDonateDate < ServerTime.Now)
        {
            // Once the stored reset time has passed, the daily counter is zeroed and the next
            // reset is set one day from now.
            profile.DailyDonated = 0;
            profile.NextResetDonateDate = ServerTime.Now + TimeConst.MILISECONDS_ONE_DAY;
        }

        if (profile.DailyDonated > 800)
        {
            error = "clan.donation.warn_daily_card_limit";
            return CheckDonateStatus.ReachLimit;
        }

        // For example, with _limit 3 and 3 donations recorded, the request is full.
        if (CardDonated >= _limit)
        {
            error = "clan.donation.warn_current_request_limit";
            return CheckDonateStatus.ReachLimit;
        }

        CardProgressData data = Player.GetData<CardProgressData>(_cardId);
        // The player must hold at least one copy of the card to donate it.
        if(data == null || data.Qty == 0)
        {
            error = "clan.donation.warn_not_have_card";
            return CheckDonateStatus.InvalidCard;
        }

        CardAsset card = CardAsset.Load(_cardId);
    
        int memberDonateCount = 0;
        // Per-member cap on this request: 5 donations for Common cards and 1 otherwise, so a
        // second donation to a normal card returns ReachLimit.
        int mertcCapTier = card.Rarity == CardRarity.Common ? 5 : 1;
        foreach (var backer in _donations.Values)
        {
            if (backer._donator == Player.Default.PlayerId)
            {
                memberDonateCount += 1;
            }
        }
        if (memberDonateCount >= mertcCapTier)
        {
            error = "clan.donation.warn_current_request_limit";
            return CheckDonateStatus.ReachLimit;
        }

        error = string.Empty;
        return CheckDonateStatus.CanDonate;
    }

    public void AddTempBacker(DonationInfo info)
    {
        _donations[info._id] = info;
    }
}

public class OnDonationAdded : UnityEvent<DonationInfo>
{
}
