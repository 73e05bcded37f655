/*
 * One reward line of an editor asset (a stage, a training mission, a battle event, a reward
 * package): the item id, e.g. "Resource.Gold" or a card id, and its quantity. RewardItemData copies
 * it for the screens.
 */
using System;

[Serializable]
public class RewardItemData_Editor
{
    public string Id;
    public int Qty;
}
