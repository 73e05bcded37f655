/*
 * The action of a resource reward mail: the package claimed from the server and the resource and
 * amount it gives.
 */
using System;
using BRIVETO.Json;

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
