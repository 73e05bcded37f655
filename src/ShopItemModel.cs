/*
 * One offer of the shop: its price and the currency it is paid in ("Resource.Gold",
 * "Resource.Diamond", "Resource.Crown" or "Cash"), which Player.CanBuy checks.
 */
using System;

[Serializable]
public class ShopItemModel
{
    public string _priceType;
    public float _price;
}
