/*
 * One reward line of an editor asset (a stage, a training level, a reward package): the item id,
 * e.g. "Resource.Gold" or "Card.Inf.Swordsman", and its quantity. RewardItemData copies it.
 */
using System;

[Serializable]
public class RewardItemData_Editor
{
    public string Id;
    public int Qty;
}
