/*
 * Holds the inspector-serialized lists of tech assets for the five research categories (infantry,
 * skirmisher, cavalry, general, advisor) as a ScriptableObject. Load fetches the instance from
 * Resources, and ResearchManager reads each list through its property when it initializes.
 */
using System.Collections.Generic;
using Sirenix.OdinInspector;
using UnityEngine;

public class ResearchItemsAsset : SerializedScriptableObject
{
    [SerializeField] List<TechAsset> _researchItems_Inf = new List<TechAsset>();
    [SerializeField] List<TechAsset> _researchItems_Skr = new List<TechAsset>();
    [SerializeField] List<TechAsset> _researchItems_Cav = new List<TechAsset>();
    [SerializeField] List<TechAsset> _researchItems_Gen = new List<TechAsset>();
    [SerializeField] List<TechAsset> _researchItems_Adv = new List<TechAsset>();

    /// <summary>
    /// Returns null when no asset named ResearchItems is found under Resources.
    /// </summary>
    public static ResearchItemsAsset Load()
    {
        var asset = Resources.Load<ResearchItemsAsset>("ResearchItems");
        return asset;
    }

    /// <summary>
    /// Each property returns the serialized list itself, so edits by callers change the loaded
    /// asset's list.
    /// </summary>
    public List<TechAsset> InfantryItems
    {
        get
        {
            return _researchItems_Inf;
        }
    }

    public List<TechAsset> SkirmisherItems
    {
        get
        {
            return _researchItems_Skr;
        }
    }

    public List<TechAsset> CalvaryItems
    {
        get
        {
            return _researchItems_Cav;
        }
    }

    public List<TechAsset> GeneralItems
    {
        get
        {
            return _researchItems_Gen;
        }
    }

    public List<TechAsset> AdvisorItems
    {
        get
        {
            return _researchItems_Adv;
        }
    }
}
