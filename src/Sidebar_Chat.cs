/*
 * The clan chat sidebar. While the player is in a clan it lists the clan's chat messages, events
 * and card requests, oldest first, following ClanManager's chat and donation clients; joining
 * another clan rebuilds the list and leaving empties it. The player types and sends messages, and
 * asks for a card through the card selection popup. Messages of others dated after the sidebar was
 * last seen count as unread; the new-message listeners hear each change of that count.
 */
using System.Collections.Generic;
using BRIVETO.Chat;
using BRIVETO.PlayFab;
using BRIVETO.Toast;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class Sidebar_Chat : Sidebar
{
    private class OnNewMessage : UnityEvent<int> { }

    [SerializeField] private Transform _content;
    [SerializeField] private GameObject _msgItemRef;
    [SerializeField] private GameObject _eventItemRef;
    [SerializeField] private GameObject _requestItemRef;
    [SerializeField] private GameObject _popupRequestCardRef;
    [SerializeField] private InputField _ifdMessage;

    private OnNewMessage _onNewMessage = new OnNewMessage();
    private ClanManager _clanManager;
    private ClanChatClient _chat;
    private ClanDonationClient _donation;
    /// <summary>
    /// The dates of the listed items, in the order of _content's children.
    /// </summary>
    private List<double> _itemDates = new List<double>();
    private double _lastSeen;
    private int _unread;

    public void SetNewMessageListener(UnityAction<int> listener)
    {
        _onNewMessage.AddListener(listener);
        Bind();
    }

    protected override void OnAwake()
    {
        base.OnAwake();
        SetShowListener(OnShown);
        Bind();
    }

    protected override void OnDestroying()
    {
        base.OnDestroying();
        if (_clanManager != null)
        {
            _clanManager.RemoveClanJoinedListener(OnClanJoined);
            _clanManager.RemoveClanLeavedListener(OnClanLeaved);
        }
        Unbind();
    }

    public void OnSendClick()
    {
        if (_chat != null && !string.IsNullOrEmpty(_ifdMessage.text))
        {
            _chat.SendMessage(_ifdMessage.text);
            _ifdMessage.text = string.Empty;
        }
    }

    public void OnRequestCardClick()
    {
        if (_donation == null)
        {
            return;
        }
        ClanDonationClient donation = _donation;
        Popup_SelectCard_ClanRequest popup = Instantiate(_popupRequestCardRef).GetComponent<Popup_SelectCard_ClanRequest>();
        popup.Show((CardDisplay card) =>
        {
            if (card != null)
            {
                donation.RequestCard(card.CardId, (success) =>
                {
                    if (!success)
                    {
                        Toast.Warning("clan.donation.warn_request_failed");
                    }
                });
            }
        });
    }

    /// <summary>
    /// Follows the clan manager once, and the clients of the player's clan when there is one.
    /// </summary>
    private void Bind()
    {
        if (_clanManager == null)
        {
            _clanManager = DataManagement.Instance.ClanManager;
            _clanManager.SetClanJoinedListener(OnClanJoined);
            _clanManager.SetClanLeavedListener(OnClanLeaved);
            _lastSeen = ServerTime.Now;
        }
        if (_chat == null && _clanManager.HasClan && _clanManager.ClanChat != null)
        {
            _chat = _clanManager.ClanChat;
            _donation = _clanManager.ClanDonation;
            foreach (ChatItemData item in _chat.Messages)
            {
                AddItem(item);
            }
            foreach (ChatItemData item in _donation.Requests)
            {
                AddItem(item);
            }
            _chat.AddMessageListener(AddItem);
            _donation.AddRequestListener(AddItem);
        }
    }

    private void Unbind()
    {
        if (_chat != null)
        {
            _chat.RemoveMessageListener(AddItem);
            _donation.RemoveRequestListener(AddItem);
            _chat = null;
            _donation = null;
        }
        // Taken off the list at once, since Destroy waits for the end of the frame.
        while (_content.childCount > 0)
        {
            Transform child = _content.GetChild(0);
            child.SetParent(null, false);
            Destroy(child.gameObject);
        }
        _itemDates.Clear();
        SetUnread(0);
    }

    private void OnClanJoined(string clanId)
    {
        if (Released())
        {
            return;
        }
        Unbind();
        Bind();
    }

    private void OnClanLeaved()
    {
        if (!Released())
        {
            Unbind();
        }
    }

    // A sidebar never shown gets no OnDestroy, so once its scene has ended it lets go of the clan
    // here; its list went with the scene (emptying it looped, as a destroyed child keeps its parent).
    private bool Released()
    {
        if (this != null)
        {
            return false;
        }
        _clanManager.RemoveClanJoinedListener(OnClanJoined);
        _clanManager.RemoveClanLeavedListener(OnClanLeaved);
        return true;
    }

    private void OnShown()
    {
        _lastSeen = ServerTime.Now;
        SetUnread(0);
    }

    private void AddItem(ChatItemData item)
    {
        GameObject itemObject;
        switch (item.Type)
        {
            case ChatItemType.MsgDefault:
                itemObject = Instantiate(_msgItemRef, _content, false);
                itemObject.GetComponent<ChatItemUI_Msg>().SetData(item);
                break;
            case ChatItemType.EvtPositive:
            case ChatItemType.EvtNegative:
                itemObject = Instantiate(_eventItemRef, _content, false);
                itemObject.GetComponent<ChatItemUI_Event>().SetData(item);
                break;
            case ChatItemType.ReqCard:
                itemObject = Instantiate(_requestItemRef, _content, false);
                itemObject.GetComponent<ClanRequestCard_ItemUI>().SetRequestCard(item);
                break;
            default:
                return;
        }

        // Kept in date order: the new item goes after every item not newer than it.
        int index = _itemDates.Count;
        while (index > 0 && _itemDates[index - 1] > item.Timestamp)
        {
            index--;
        }
        _itemDates.Insert(index, item.Timestamp);
        itemObject.transform.SetSiblingIndex(index);

        if (item.Sender != Player.Default.PlayerId && item.Timestamp > _lastSeen && !gameObject.activeInHierarchy)
        {
            SetUnread(_unread + 1);
        }
    }

    private void SetUnread(int unread)
    {
        if (unread != _unread)
        {
            _unread = unread;
            _onNewMessage.Invoke(_unread);
        }
    }
}
