/*
 * The action of a pack reward mail: the package claimed from the server, the chest it opens as and
 * the reward items inside. InboxModel builds it field by field.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class InboxActionData_PackReward : InboxActionData
{
    private List<RewardItemData> _items = new List<RewardItemData>();

    public string PackageId { get; private set; }

    public string ChestId { get; private set; }

    public List<RewardItemData> Items
    {
        get { return _items; }
    }

    public void SetPackageId(string packageId)
    {
        PackageId = packageId;
    }

    public void SetChestId(string chestId)
    {
        ChestId = chestId;
    }

    public void AddReward(RewardItemData item)
    {
        _items.Add(item);
    }
}
