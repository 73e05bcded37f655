/*
 * The typed action of an inbox entry, parsed from InboxData's action JSON by InboxModel: a
 * resource reward, a link into another app, or a package of rewards opened as a chest.
 */
using System;
using System.Collections.Generic;
using BRIVETO.Json;

[Serializable]
public class InboxActionData
{
}

[Serializable]
public class InboxActionData_ResourceReward : InboxActionData
{
    [JsonHeader("PackageId")]
    public string PackageId { get; private set; }

    [JsonHeader("ResourceId")]
    public string ResourceId { get; private set; }

    [JsonHeader("ResourceValue")]
    public int ResourceValue { get; private set; }

    /// <summary>
    /// The button label while the reward is unclaimed.
    /// </summary>
    [JsonHeader("ActionText")]
    public string ActionText { get; private set; }
}

[Serializable]
public class InboxActionData_AppLink : InboxActionData
{
    [JsonHeader("AndroidPackage")]
    public string AnroidPackage { get; private set; }

    [JsonHeader("AndroidUri")]
    public string AndroidUri { get; private set; }

    /// <summary>
    /// Opened when the app is not installed.
    /// </summary>
    [JsonHeader("Url")]
    public string Url { get; private set; }
}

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
