using System.Collections.Generic;
using Sirenix.OdinInspector;

/// <summary>
/// The research levels, one asset per level; every tech costs the same at the same level.
/// </summary>
public class ResearchCostData_Container : SerializedScriptableObject
{
    public List<ResearchUpgradeAsset> ResearchUpgradeData = new List<ResearchUpgradeAsset>();
}
