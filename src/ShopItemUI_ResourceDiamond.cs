/*
 * A pack of diamonds. A cash pack shows the store's local price, which the popup sets before the
 * data.
 */
public class ShopItemUI_ResourceDiamond : ShopItemUI
{
    private string _localPrice;

    public void SetLocalPrice(string price)
    {
        _localPrice = price;
    }

    protected override string PriceText(ShopItemModel model)
    {
        if (model._priceType == KEYS.PRICE_TYPE.CASH && !string.IsNullOrEmpty(_localPrice))
        {
            return _localPrice;
        }
        return base.PriceText(model);
    }
}
