/*
 * One shop of the shop data (KEYS.SHOP: special deals, diamonds, gold, chests, daily cards, the
 * free chest): its offers and when it is next refreshed, in milliseconds like ServerTime.Now.
 */
using System;
using System.Collections.Generic;
using BRIVETO.Json;

[Serializable]
public class ShopModel
{
    [JsonHeader("Items")]
    public List<ShopItemModel> Items = new List<ShopItemModel>();

    [JsonHeader("RefreshTime")]
    public double _refreshTime;
}
