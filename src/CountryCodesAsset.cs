/*
 * Holds an editor-filled list of country code assets.
 */
using UnityEngine;
using System.Collections.Generic;

public class CountryCodesAsset : ScriptableObject
{
    [SerializeField] List<CountryCodeAsset> _countryCodes = new List<CountryCodeAsset>();
}
