/*
 * One shop offer: item id, quantity, price type and amount, and a purchased flag.
 */
using System;

[Serializable]
public class ShopItemData
{
    public string Id;
    public int Qty;
    public string PriceType;
    public float Price;
    public bool Purchased;
}
