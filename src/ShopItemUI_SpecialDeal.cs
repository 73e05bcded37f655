/*
 * A special deal: a cash pack shown with the store's local price and the time left until the shop
 * refreshes (milliseconds like ServerTime.Now). When that time is up the deal leaves its shelf.
 */
using BRIVETO.PlayFab;
using BRIVETO.Utility;
using TMPro;
using UnityEngine;

public class ShopItemUI_SpecialDeal : ShopItemUI
{
    [SerializeField] private TextMeshProUGUI _txtTimeLeft;

    private string _localPrice;
    private double _refreshTime;

    public void SetLocalPrice(string price)
    {
        _localPrice = price;
    }

    public void SetRefreshTime(double refreshTime)
    {
        _refreshTime = refreshTime;
        ShowTimeLeft();
        ClientTime.Instance.Unregister(Countdown);
        ClientTime.Instance.Register(Countdown, 1);
    }

    protected override string PriceText(ShopItemModel model)
    {
        if (model._priceType == KEYS.PRICE_TYPE.CASH && !string.IsNullOrEmpty(_localPrice))
        {
            return _localPrice;
        }
        return base.PriceText(model);
    }

    private void Countdown()
    {
        ShowTimeLeft();
        if (_refreshTime <= ServerTime.Now)
        {
            ClientTime.Instance.Unregister(Countdown);
            Remove();
        }
    }

    private void ShowTimeLeft()
    {
        _txtTimeLeft.text = Formatter.TimeToString((_refreshTime - ServerTime.Now) * 0.001);
    }

    private void OnDestroy()
    {
        ClientTime.Instance.Unregister(Countdown);
    }
}
