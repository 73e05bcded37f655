/*
 * Holds one country's name with its alpha-2, alpha-3 and numeric codes, set in the editor and
 * exposed through read-only properties.
 */
using UnityEngine;

public class CountryCodeAsset : ScriptableObject
{
    [SerializeField] int _codeNumeric;
    [SerializeField] string _countryName = string.Empty;
    [SerializeField] string _codeAlpha_2 = string.Empty;
    [SerializeField] string _codeAlpha_3 = string.Empty;

    public string CountryName{get{return _countryName;}}
    public string CodeAlpha_2{get{return _codeAlpha_2;}}
    public string CodeAlpha_3{get{return _codeAlpha_3;}}
    public int CodeNumeric{get{return _codeNumeric;}}
}
