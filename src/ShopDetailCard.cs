/*
 * The detail of a daily card offer: the card, how many copies and its price. The buy button
 * answers CONFIRM and closes; closing it otherwise answers nothing, so nothing is bought. The main
 * HUD shows as hudFlag while it is open.
 */
using System;
using BRIVETO.Localization;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ShopDetailCard : Popup
{
    [SerializeField] private Image _imgCard;
    [SerializeField] private TextMeshProUGUI _txtCardName;
    [SerializeField] private TextMeshProUGUI _txtQuantity;
    [SerializeField] private TextMeshProUGUI _txtPrice;
    [SerializeField] private Button _btnBuy;

    private Action<PopupResult> _callback;

    protected override void Awake()
    {
        base.Awake();
        _btnBuy.onClick.AddListener(OnBuyClick);
    }

    public void Show(string cardId, int price, string priceType, int quantity, Action<PopupResult> callback, MainHudDisplayFlag hudFlag)
    {
        _callback = callback;
        CardAsset card = CardAsset.Load(cardId);
        if (card != null)
        {
            _imgCard.sprite = card.cardIcon;
            _txtCardName.text = Translator.Default.GetTranslation(card.displayName);
        }
        _txtQuantity.text = "x" + quantity;
        _txtPrice.text = price + " " + priceType;
        _hudDisplayFlag = hudFlag;
        Show();
    }

    private void OnBuyClick()
    {
        Action<PopupResult> callback = _callback;
        _callback = null;
        Close();
        if (callback != null)
        {
            callback(PopupResult.CONFIRM);
        }
    }
}
