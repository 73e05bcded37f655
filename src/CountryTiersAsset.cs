/*
 * Groups country code assets into editor-set tier lists. It answers whether a country, given by
 * its alpha-2 code, belongs to tier 1, 2 or 3. Load reads the single instance from the Resources
 * root.
 */
using System.Collections.Generic;
using UnityEngine;

public class CountryTiersAsset : ScriptableObject
{
    [SerializeField] List<CountryCodeAsset> _tier1 = new List<CountryCodeAsset>();
    [SerializeField] List<CountryCodeAsset> _tier2 = new List<CountryCodeAsset>();
    [SerializeField] List<CountryCodeAsset> _tier3 = new List<CountryCodeAsset>();
    [SerializeField] List<CountryCodeAsset> _tier4 = new List<CountryCodeAsset>();

    public static CountryTiersAsset Load()
    {
        // Returns null when no asset named CountryTiersAsset exists in a Resources folder.
        CountryTiersAsset asset = Resources.Load<CountryTiersAsset>("CountryTiersAsset");
        return asset;
    }

    /// <summary>
    /// Walks the list and compares alpha-2 codes exactly and case-sensitively, so "us" does not
    /// match "US". An empty list always gives false. IsInTier2 and IsInTier3 work the same way on
    /// their own lists.
    /// </summary>
    public bool IsInTier1(string countryCodeAlpha2)
    {
        for(int i = 0; i < _tier1.Count; i++)
        {
            if(_tier1[i].CodeAlpha_2 == countryCodeAlpha2)
                return true;
        }
        return false;
    }

    public bool IsInTier2(string countryCodeAlpha2)
    {
        for(int i = 0; i < _tier2.Count; i++)
        {
            if(_tier2[i].CodeAlpha_2 == countryCodeAlpha2)
                return true;
        }
        return false;
    }

    public bool IsInTier3(string countryCodeAlpha2)
    {
        for(int i = 0; i < _tier3.Count; i++)
        {
            if(_tier3[i].CodeAlpha_2 == countryCodeAlpha2)
                return true;
        }
        return false;
    }
}
