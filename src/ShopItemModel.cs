/*
 * One offer of the shop: its pack id (the product id of a cash pack) and the item it gives, its
 * price and the currency it is paid in ("Resource.Gold", "Resource.Diamond", "Resource.Crown" or
 * "Cash"), which Player.CanBuy checks; the quantity given, whether it is bought already, what the
 * item is (ShopItemFlag) and which shop offers it.
 */
using System;
using BRIVETO.Json;

[Serializable]
public class ShopItemModel
{
    public enum ShopType
    {
        SpecialDeal,
        Diamond,
        Gold,
        Chest,
        Card,
        Free,
        Daily
    }

    [JsonHeader("PackId")]
    public string _packId;

    [JsonHeader("ItemId")]
    public string _itemId;

    [JsonHeader("PriceType")]
    public string _priceType;

    [JsonHeader("Price")]
    public float _price;

    [JsonHeader("Qty")]
    public int _quantity;

    /// <summary>
    /// Given on top of the quantity, e.g. the extra gold of a bigger pack.
    /// </summary>
    [JsonHeader("Bonus")]
    public int _bonus;

    [JsonHeader("Purchased")]
    public bool _purchased;

    [JsonHeader("Flag")]
    public ShopItemFlag _itemFlag;

    [JsonHeader("ShopType")]
    public ShopType _shopType;

    /// <summary>
    /// All that buying the item gives: its quantity and its bonus.
    /// </summary>
    public int GetFullValue()
    {
        return _quantity + _bonus;
    }
}
