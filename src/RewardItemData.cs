/*
 * Reward entry of an item id and a quantity, built from raw values, from an editor reward, or
 * empty.
 */
using BRIVETO;
using System;
using UnityEngine;

[Serializable]
public class RewardItemData
{
    public string Id;
    public int Qty;

    public RewardItemData(string id, int qty)
    {
        this.Id = id;
        this.Qty = qty;
    }

    public RewardItemData()
    {

    }

    public RewardItemData(RewardItemData_Editor reward)
    {
        Id = reward.Id;
        Qty = reward.Qty;
    }

    public bool ContainsCard
    {
        get
        {
            // Matches "Card." anywhere in the id, not only as a prefix.
            return Id.Contains("Card.");
        }
    }
}
