/*
 * Shop timing state: discount date, interval and rate, plus a refresh date; both dates are
 * DateTime-typed JSON.
 */
using System;
using BRIVETO.Json;

[Serializable]
public class ShopInfoData
{
    [JsonHeader("DiscountDate", JsType.DateTime)]
    public double DiscountDate;
    public int DiscountInterval;
    public float Discount;

    [JsonHeader("RefreshDate", JsType.DateTime)]
    public double RefreshDate;
}
