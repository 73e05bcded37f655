/*
 * Tracks a card's quantity and level, both zero when built, on top of the dotted Id.
 * Equals(CardProgressData) reports two records as equal only when Id, level and quantity all
 * match.
 */
using System;
using BRIVETO.DataCache;
using BRIVETO.Json;
using BRIVETO;
using UnityEngine;

[System.Serializable]
public class CardProgressData : BaseServerData
{
    [JsonHeader("Qty")] public int Qty;
    [JsonHeader("Lvl")] public int Lvl;

    public CardProgressData()
    {
        Lvl = 0;
        Qty = 0;
    }

    virtual public bool Equals(CardProgressData progress)
    {
        if (this.Id != progress.Id) return false;
        if (this.Lvl != progress.Lvl) return false;
        if (this.Qty != progress.Qty) return false;
        return true;
    }


}
