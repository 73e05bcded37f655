using Sirenix.OdinInspector;
using System;
using System.Collections.Generic;
using BRIVETO.Json;
using UnityEngine;

[Serializable]
public class ShopServerData
{
    /// <summary>
    /// 상점 갱신일
    /// </summary>
    public string Date;

    /// <summary>
    /// 주기
    /// </summary>
    public int Interval;

    /// <summary>
    /// 할인가격
    /// </summary>
    public float Discount;

    public Dictionary<string, ShopItemData> Merchandise;

    public ShopServerData()
    {
        // Starts empty, so Merchandise is not null on a freshly constructed instance.
        Merchandise = new Dictionary<string, ShopItemData>();
    }
}
