/*
 * Shows one member's card request from the clan chat and lets the local player donate to it.
 * SetRequestCard reads the request content and loads the card asset and the player's progress for
 * that card. It then subscribes to the content's donation-added notification and fills the
 * display. UpdateDisplay recomputes the progress bar, the player's own card count against the next
 * upgrade cost, and the donate button sprite. OnDonateClick donates one card through the clan
 * donation client, and ProceedDonate batches successful donations into a server command so that at
 * most one command is in flight at a time.
 */
using System;
using System.Collections.Generic;
using BRIVETO;
using BRIVETO.Chat;
using BRIVETO.PlayFab;
using BRIVETO.Toast;
using BRIVETO.UI;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class ClanRequestCard_ItemUI : MonoBehaviour
{
    [SerializeField] private Text _txtName;
    [SerializeField] private TMProRichText _txtAmount;
    [SerializeField] private TMProRichText _txtCardReceive;
    [SerializeField] private Slider _sliCardReceive;
    [SerializeField] private Image _imgIcon;
    [SerializeField] private Button _btnDonate;
    [SerializeField] private Image _imgDonate;
    [SerializeField] private Sprite _normalSprite;
    [SerializeField] private Sprite _disableSprite;

    ChatContentRequestCard _requestCard;
    string _sender;
    CardProgressData _cardProgressData;
    CardAsset _cardAsset;
    CardRarity _cardRarity;
    /// <summary>
    /// Starts at 1, so the amount text shows a nonzero requirement when no upgrade data is found.
    /// </summary>
    int _playerCardReqUpgrade = 1;
    int _playerCardAmount;

    string _requestId;

    int _gold;
    int _exp;

    /// <summary>
    /// _count holds donations not yet sent to the server, and _waiting is true while a DONATE_CARD
    /// command is pending.
    /// </summary>
    int _count;
    bool _waiting;

    OnDonationAdded _onDonationAdded = new OnDonationAdded();

    public string RequestId
    {
        get { return _requestId; }
    }

    public void SetRequestCard(ChatItemData item)
    {
        ChatContentRequestCard content = (ChatContentRequestCard)item.Content;
        _requestId = item.Id;
        _requestCard = content;
        _sender = item.Sender;

        string cardId = content._cardId;
        string senderName = content._memberName;

        // The request's owner sees "You" as the name and gets no donate button, since nobody
        // donates to their own request.
        _txtName.text = content._isOwner ? "You" : senderName;

        _cardAsset = CardAsset.Load(cardId);

        if (_cardAsset != null)
        {
            Sprite cardIcon = _cardAsset.cardIcon;
            _cardRarity = _cardAsset.Rarity;

            _imgIcon.sprite = cardIcon;

            _cardProgressData = Player.GetData<CardProgressData>(cardId);
        }

        _btnDonate.gameObject.SetActive(!content._isOwner);

        // Donations reported by the content are forwarded to listeners registered through
        // ListenOnDonationAdded.
        content.ListenOnDonationAdded(OnDonationAdded);

        UpdateDisplay();

        CardAsset asset = CardAsset.Load(_requestCard._cardId);
        if (asset == null)
        {
            return;
        }
        // Reward per donation by rarity: Common gives 1 exp and 10 gold, Rare gives 10 and 100,
        // and Epic gives 10 and 1000. Any other rarity keeps the earlier values, which are zero on
        // a fresh item.
        switch (asset.Rarity)
        {
            case CardRarity.Common:
                _exp = 1;
                _gold = 10;
                break;

            case CardRarity.Rare:
                _exp = 10;
                _gold = 100;
                break;

            case CardRarity.Epic:
                _exp = 10;
                _gold = 1000;
                break;
        }
    }

    public void ListenOnDonationAdded(UnityAction<DonationInfo> callback)
    {
        _onDonationAdded.AddListener(callback);
    }

    public void OnDonationAdded(DonationInfo info)
    {
        _onDonationAdded.Invoke(info);
        UpdateDisplay();
    }

    public void UpdateDisplay()
    {
        int donated = _requestCard.CardDonated;
        int limit = _requestCard._limit;

        // A zero limit is treated as 1 so the division cannot divide by zero. For example, 3
        // donated against a limit of 5 sets the slider to 0.6.
        if (limit == 0)
        {
            limit = 1;
        }

        float value = (float)donated / (float)limit;
        _txtCardReceive.texts = new[] { donated.ToString(), limit.ToString() };
        _sliCardReceive.value = value;

        if (_cardProgressData != null)
        {
            DatabaseManager dbManager = DataManagement.Instance.DatabaseManager;
            // Looks up the cost of upgrading to the next level. If no id or no data is found, the
            // count and requirement keep their earlier values.
            string cardUpgradeId = GameUtils.GetCardUpgradeId(_cardRarity, _cardProgressData.Lvl + 1);
            if (!string.IsNullOrEmpty(cardUpgradeId))
            {
                CardUpgradeData upgradeData = dbManager.GetCardUpgradeData(cardUpgradeId);
                if (upgradeData != null)
                {
                    _playerCardReqUpgrade = upgradeData.CardReq;
                    _playerCardAmount = _cardProgressData.Qty;
                }
            }
        }
        _txtAmount.texts = new[] { String.Empty + _playerCardAmount, String.Empty + _playerCardReqUpgrade };

        string errorText = string.Empty;
        // The sprite only reflects whether donating is allowed. The button stays clickable, and
        // OnDonateClick repeats the same check.
        ChatContentRequestCard.CheckDonateStatus donateStatus = _requestCard.CheckDonate(out errorText);
        if (donateStatus == ChatContentRequestCard.CheckDonateStatus.CanDonate)
        {
            _imgDonate.sprite = _normalSprite;
        }
        else
        {
            _imgDonate.sprite = _disableSprite;
        }
    }

    public void OnDonateClick()
    {
        string errorText = string.Empty;
        ChatContentRequestCard.CheckDonateStatus donateStatus = _requestCard.CheckDonate(out errorText);

        if (donateStatus == ChatContentRequestCard.CheckDonateStatus.CanDonate)
        {
            ClanDonationClient donationClient = DataManagement.Instance.ClanManager.ClanDonation;
            // On a non-null result the donation is recorded locally as a temporary backer, the
            // pending counter grows and the reward is shown at once. ProceedDonate sends the
            // server command afterwards.
            donationClient.DonateCard(_requestCard, _sender, delegate (DonationInfo donationInfo)
            {
                if (donationInfo != null)
                {
                    _count += 1;
                    _requestCard.AddTempBacker(donationInfo);
                    _playerCardAmount = _cardProgressData.Qty;

                    _txtAmount.texts = new[] { String.Empty + _playerCardAmount, String.Empty + _playerCardReqUpgrade };

                    ProceedDonate();

                    Toast.Message("clan.donation.resource_format", _gold + "", _exp + "");
                    MainHud.Default.ShowFlyingExp(_exp, transform.position);
                    MainHud.Default.ShowFlyingGold(_gold, transform.position);
                }
            });
        }
        else
        {
            Toast.Warning(errorText);
        }
    }

    public void ProceedDonate()
    {
        if (_waiting == false && _count > 0)
        {
            _waiting = true;

            // The count is copied before _count is reset, so the command carries exactly the
            // donations gathered so far. Donations made while it is pending accumulate in _count.
            int count = _count;
            CloudScriptCommand cmd = new CloudScriptCommand 
            {
                CommandKey = CMD.CLAN.DONATE_CARD,
                Parameters = new Dictionary<string, string>
                {
                    { "CardId", _requestCard._cardId },
                    { "RequestId", _requestCard._requestId },
                    { "TargetId", _sender },
                    { "Count", String.Empty + count},
                },
                CallBack = delegate (System.Object obj)
                {
                    // When the command completes, clearing the flag and calling again sends
                    // anything donated in the meantime. For example, clicks 2 and 3 made during
                    // the first command go out together with Count 2.
                    _waiting = false;

                    ProceedDonate();
                }
            };

            Network.PushCommand(cmd, Network.Priority.Required);

            _count = 0;
        }
    }

    
}
