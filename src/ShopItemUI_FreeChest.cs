/*
 * The free chest. A claimable one shows as free; once claimed (the popup then shows a stand-in item
 * priced -1) it shows the time until the shop refreshes (milliseconds like ServerTime.Now), and at
 * that time asks for the shop again so the new free chest shows.
 */
using BRIVETO.PlayFab;
using BRIVETO.Utility;
using TMPro;
using UnityEngine;

public class ShopItemUI_FreeChest : ShopItemUI
{
    [SerializeField] private TextMeshProUGUI _txtTimeLeft;

    private double _refreshTime;

    public void SetRefreshTime(double refreshTime)
    {
        _refreshTime = refreshTime;
        ShowTimeLeft();
        ClientTime.Instance.Unregister(Countdown);
        ClientTime.Instance.Register(Countdown, 1);
    }

    protected override void OnUpdateUI(ShopItemModel model)
    {
        base.OnUpdateUI(model);
        _txtTimeLeft.gameObject.SetActive(model._price < 0);
    }

    protected override string PriceText(ShopItemModel model)
    {
        return model._price < 0 ? string.Empty : base.PriceText(model);
    }

    private void Countdown()
    {
        ShowTimeLeft();
        if (_refreshTime <= ServerTime.Now)
        {
            ClientTime.Instance.Unregister(Countdown);
            RequestShopData();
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
