/*
 * Asks to buy a pack: what it is, what it gives and its price. Confirm answers CONFIRM and closes;
 * closing it otherwise answers nothing, so nothing is bought.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class Popup_ConfirmBuyCard : Popup
{
    [SerializeField] private TextMeshProUGUI _txtItem;
    [SerializeField] private TextMeshProUGUI _txtQuantity;
    [SerializeField] private TextMeshProUGUI _txtPrice;
    [SerializeField] private Button _btnConfirm;

    private Action<PopupResult> _callback;

    protected override void Awake()
    {
        base.Awake();
        if (MainHud.Default != null)
        {
            _hudDisplayFlag = MainHud.Default.DisplayFlag;
        }
        _btnConfirm.onClick.AddListener(OnConfirmClick);
    }

    public void Show(string itemId, int price, int quantity, Action<PopupResult> callback)
    {
        _callback = callback;
        _txtItem.text = itemId;
        _txtQuantity.text = "+" + quantity;
        _txtPrice.text = price.ToString();
        Show();
    }

    private void OnConfirmClick()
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
