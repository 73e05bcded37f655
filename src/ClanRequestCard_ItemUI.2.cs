/*
 * Shows one card request from clan chat: whether it is the player's own, donated cards against the
 * limit as text and slider, and the card icon. SetRequestCard reads the chat item and must run
 * before OnDonateClick, which donates the stored card to the stored request id through the clan
 * donation manager.
 */
using UnityEngine;
using UnityEngine.UI;
using BRIVETO.Chat;
using BRIVETO.UI;

public class ClanRequestCard_ItemUI : MonoBehaviour
{
    [SerializeField]
    private Text _txtName;
    [SerializeField]
    private TMProRichText _txtAmount;
    [SerializeField]
    private TMProRichText _txtCardReceive;
    [SerializeField]
    private Slider _sliCardReceive;
    [SerializeField]
    private Image _imgIcon;
    [SerializeField]
    private Button _btnDonate;

    private ChatContentRequestCard _requestCard;
    private string _requestId;

    public string RequestId
    {
        get
        {
            return _requestId;
        }
    }

    public void SetRequestCard(ChatItemData item, bool owner)
    {
        // The item's content is expected to be a card request.
        var request = item.Content as ChatContentRequestCard;
        _requestId = item.Id;
        _requestCard = request;
        var cardId = request._cardId;
        var donated = request.CardDonated;
        var limit = request._limit;
        // A zero limit is treated as one, so the fill ratio below never divides by zero.
        if (limit == 0)
        {
            limit = 1;
        }
        // For example, 3 donated of a limit of 5 fills the slider to 0.6.
        var percent = (float)donated / (float)limit;
        _txtName.text = owner ? "You" : string.Empty;
        
        _txtCardReceive.texts = new string[] { donated.ToString(), limit.ToString() };
        _sliCardReceive.value = percent;
        var card = CardAsset.Load(cardId);
        if (card != null)
        {
            var sprite = card.charIcon;
            _imgIcon.sprite = sprite;
        }
        // Only other members see the donate button.
        _btnDonate.gameObject.SetActive(!owner);
    }

    public void OnDonateClick()
    {
        var clanDonation = DataManagement.Instance.ClanManager.ClanDonation;
        clanDonation.DonateCard(_requestCard._cardId, _requestId);
    }
}
